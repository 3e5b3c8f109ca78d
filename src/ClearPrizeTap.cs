/*
 * Lets a touch send ToggleSize to the parent object, but only once the one-second Timer has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClearPrizeTap : MonoBehaviour {
    bool timerEnded;
    void Start() {
        StartCoroutine(Timer());
    }

    void Update() {
        if(Input.touchCount > 0 && timerEnded) {
            gameObject.transform.parent.SendMessage("ToggleSize");
            // Removes only this component, not the GameObject, so the message is sent at most
            // once.
            Destroy(this);
        }
    }

    IEnumerator Timer() {
        yield return new WaitForSeconds(1f);
        timerEnded = true;
    }
}
