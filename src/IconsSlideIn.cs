/*
 * Cascades icons into place. At step i every item from i onward moves to location i, and the step
 * waits for the last item. With three items, all three go to location 0, then items 1 and 2 go to
 * location 1, then item 2 goes to location 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class IconsSlideIn : MonoBehaviour {
    [SerializeField]
    RectTransform[] uiItems;
    [SerializeField]
    Vector2[] itemLocations;
    [SerializeField]
    float tweenSpeed = .5f;
    [SerializeField]
    Ease easing = Ease.OutQuart;

    void Play() {
        StartCoroutine(SlideIn());
    }

    IEnumerator SlideIn() {
        for(int i = 0; i < uiItems.Length; i++) {
            for(int j = i; j < uiItems.Length-1; j++) {
                uiItems[j].DOAnchorPos(itemLocations[i], tweenSpeed).SetEase(easing);
            }
            yield return uiItems[uiItems.Length-1].DOAnchorPos(itemLocations[i], tweenSpeed).SetEase(easing).WaitForCompletion();
        }
    }
}
