/*
 * Sends Continue to the receiver on the first touch after a short delay, then removes this
 * component so it fires once.
 */
using UnityEngine;
using DG.Tweening;

public class NextStepButton : MonoBehaviour {

    [SerializeField]
    GameObject receiver;

    float cdTimerStart;
    [SerializeField]
    float buttonActivationDelay = 0.6f;
    
    void Start() {
        // Unscaled time keeps the delay counting even while the time scale is zero.
        cdTimerStart = Time.unscaledTime + buttonActivationDelay;
    }

    void Update() {
        if(Input.touchCount > 0 && cdTimerStart < Time.unscaledTime) {
            receiver.SendMessage("Continue");
            Destroy(this);
        }
    }
}
