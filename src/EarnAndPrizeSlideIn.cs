/*
 * Slides UI items into their target positions one at a time. Each tween's OnComplete starts the
 * next, and items inactive in the hierarchy are skipped. The index i is kept between calls and
 * never reset, so once the last item has moved, Play does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EarnAndPrizeSlideIn : MonoBehaviour {
    [SerializeField]
    RectTransform[] uiItems;
    [SerializeField]
    Vector2[] itemLocations;

    [SerializeField]
    float tweenDuration = .5f;
    [SerializeField]
    Ease easing = Ease.OutQuart;
    [SerializeField]
    AudioSource slideSFX;

    int i;

    public void Play() {
        LoopThrough();
    }

    /// <summary>
    /// Moves a single item at once, outside the chained sequence and without touching i.
    /// </summary>
    public void ManualSlideIn(int index) {
        slideSFX.Play();
        uiItems[index].DOAnchorPos(itemLocations[index], tweenDuration).SetEase(easing);
    }

    void LoopThrough() {
        if(i < uiItems.Length) {
            if(uiItems[i].gameObject.activeInHierarchy) {
                slideSFX.Play();
                uiItems[i].DOAnchorPos(itemLocations[i], tweenDuration).SetEase(easing).OnComplete(LoopThrough);
                ++i;
            }
            else {
                ++i;
                LoopThrough();
            }
        }
    }

}
