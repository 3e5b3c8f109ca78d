using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CascadeUI : MonoBehaviour {
    [SerializeField]
    RectTransform[] uiItems;
    [SerializeField]
    Vector2[] itemLocations;
    [SerializeField, Space]
    float delay;
    [SerializeField]
    float tweenDuration;
    [SerializeField]
    Ease easing = Ease.OutQuart;
    [SerializeField]
    AudioSource soundFX;
    [SerializeField]
    Vector2[] customStartPositions;

    public enum Mode { single, all };
    /// <summary>
    /// Records each item's position as it was at Start, so that resetPositions can restore it.
    /// </summary>
    List<Vector2> startingPositions = new List<Vector2>();

    void Start() {
        foreach(RectTransform item in uiItems) {
            startingPositions.Add(item.anchoredPosition);
        }
    }

    public void Play() {
        StartCoroutine(SlideIn());
    }

    /// <summary>
    ///  Slides in UI items one after another, or if on Single mode, slides a single item.
    /// </summary>
    /// <param name="mode">Which mode may be used.</param>
    /// <param name="singleModeChosenItem">Can only be used is single mode is used to determine which item to be animated.</param>
    /// <param name="singleModeChosenLocation">Can only be used if single mode is used to determine where the chosen item will be animated to.</param>
    /// <param name="customStartPosition">If a custom start position is used, so will the custom start position list defined in the editor.</param>
    /// <param name="resetPositions">If resetPositions is true, all UI items will be set to the starting position they were at when the game loaded. This is useful for when the UI items are already animated, but will need to be played again, such as with a retry.</param>
    /// <returns></returns>
    IEnumerator SlideIn(Mode mode = Mode.all, int singleModeChosenItem = 0, int singleModeChosenLocation = 0, bool customStartPosition = true, bool resetPositions = false) {
        if (resetPositions)
            for (int i = 0; i < uiItems.Length; i++) {
                uiItems[i].anchoredPosition = startingPositions[i];
            }

        // customStartPositions must be at least as long as uiItems. Because customStartPosition
        // defaults to true, this overrides any reset made above.
        if(customStartPosition) {
            for(int i = 0; i < uiItems.Length; i++) {
                uiItems[i].anchoredPosition = customStartPositions[i];
            }
        }

        yield return new WaitForSeconds(delay);
        switch(mode) {
            case Mode.all:
                // The items move as a stack: in step i, every item from i to the end goes to
                // location i. The last item's tween is awaited, which leaves item i at location i,
                // so itemLocations needs one entry per item.
                for(int i = 0; i < uiItems.Length; i++) {
                    for(int j = i; j < uiItems.Length - 1; j++) {
                        uiItems[j].DOAnchorPos(itemLocations[i], tweenDuration).SetEase(easing);
                    }
                    soundFX.Play();
                    yield return uiItems[uiItems.Length - 1].DOAnchorPos(itemLocations[i], tweenDuration).SetEase(easing).WaitForCompletion();
                }
                break;

            case Mode.single:
                // Only one item moves here, and nothing waits for it, so the coroutine ends at
                // once.
                uiItems[singleModeChosenItem].DOAnchorPos(itemLocations[singleModeChosenLocation], tweenDuration).SetEase(easing);
                soundFX.Play();
                break;
        }
    }
}
