/*
 * Shows the game speed as timeScale times 40 (1.5 gives "Speed: 60") and refreshes it through
 * repeated Invoke calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedTextUpdater : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        Invoke("UpdateSpeed", 0);
    }

    void UpdateSpeed()
    {
        gameObject.GetComponent<Text>().text = "Speed: " + (Time.timeScale * 40).ToString();

        Invoke("UpdateSpeed", (0.75f * Time.timeScale));
    }
}
