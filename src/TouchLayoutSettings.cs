using UnityEngine;
using UnityEngine.UI;

public class TouchLayoutSettings : MonoBehaviour {
    public GameObject[] defaultTouchBoxes;
    public GameObject oneHandLeftBoxes;
    public GameObject oneHandRightBoxes;
	/// <summary>
	/// Applied once at Start. If neither one-handed flag is set, the default touch boxes stay as
	/// they are. If both are set, both one-handed layouts are turned on.
	/// </summary>
	void Start () {
	    if(GSettings.instance.oneHandedLeft || GSettings.instance.oneHandedRight) {
            // Only the first two default boxes are hidden.
            defaultTouchBoxes[0].SetActive(false);
            defaultTouchBoxes[1].SetActive(false);
            if(GSettings.instance.oneHandedLeft)
                oneHandLeftBoxes.SetActive(true);
            if(GSettings.instance.oneHandedRight)
                oneHandRightBoxes.SetActive(true);
        }
	}
}
