/*
 * On Start, activates one of three message objects, chosen by the messageValue on the
 * SetMessageValue of the object named EventSystem.
 */
using UnityEngine;

public class PickMessage : MonoBehaviour {
    [SerializeField]
    GameObject allPrizesUnlocked;
    [SerializeField]
    GameObject matterCollected;
    [SerializeField]
    GameObject unlockedEarned;
    void Start() {
        GameObject target = GameObject.Find("EventSystem");
        // Any value other than 1, 2 or 3 leaves every message hidden.
        switch (target.GetComponent<SetMessageValue>().messageValue) {
            case 1:
                allPrizesUnlocked.SetActive(true);
                break;
            case 2:
                matterCollected.SetActive(true);
                break;
            case 3:
                unlockedEarned.SetActive(true);
                break;
        }
    }
}
