/*
 * Switches the camera viewport between the mini and max rects when ToggleSize is received, and the
 * transitioning flag drops calls made while a change runs. Growing hides the background and blocks
 * its input. Shrinking tweens back to mini, then makes the background interactable and sends it
 * OnTransitionComplete.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FullscreenCameraToggle : MonoBehaviour {
    new Camera camera;
    bool transitioning;

    public Rect max;
    public Rect mini;

    public CanvasGroup targetBG;
    
    void Awake() {
        camera = GetComponent<Camera>();
    }

    void ToggleSize() {
        if(!transitioning) {
            // Only an exact match with max counts as full; any other rect, including one partway
            // through a tween, grows.
            if(camera.rect == max) {
                StartCoroutine(ScaleDown());
            } else {
                StartCoroutine(ScaleUp());
            }
        }
    }

    IEnumerator ScaleUp() {
        targetBG.alpha = 0f;
        transitioning = true;
        targetBG.interactable = false;
        while(camera.rect != max) {
            // MoveTowards lands exactly on its target, so the loop ends. x and y step 0.05 per
            // pass and width and height step 0.1, so a width of 0.5 reaches 1 in five passes.
            camera.rect = new Rect(
                Mathf.MoveTowards(camera.rect.x, max.x, .05f),
                Mathf.MoveTowards(camera.rect.y, max.y, .05f),
                Mathf.MoveTowards(camera.rect.width, max.width, .1f),
                Mathf.MoveTowards(camera.rect.height, max.height, .1f));
            yield return new WaitForSeconds(.25f * Time.deltaTime);
        }
        transitioning = false;
    }

    IEnumerator ScaleDown() {
        transitioning = true;
        targetBG.alpha = 1f;
        yield return camera.DORect(mini, .3f).WaitForCompletion();
        targetBG.gameObject.SendMessage("OnTransitionComplete");
        targetBG.interactable = true;
        transitioning = false;
    }
}
