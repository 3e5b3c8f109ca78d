/*
 * Plays an earnings pop-up every time the object is enabled: fade and slide in, count up in steps
 * of five with a tick each step, shrink to nothing, fade the background, then deactivate the
 * parent. Awake records the starting size, position and colour, so every replay starts from the
 * same state.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EarningsOverlayAnimation : MonoBehaviour {
    public RectTransform rT;
    public Text t;
    public AudioSource soundFX;

    [SerializeField]
    CanvasGroup cG;
    [SerializeField]
    CanvasGroup bgCG;
    Color originalColour;
    Vector2 origSize;
    Vector2 origPos;

    void Awake() {
        origSize = rT.sizeDelta;
        origPos = rT.anchoredPosition;
        originalColour = t.color;
    }

    void OnEnable() {
        StartCoroutine(Animate(65));
    }

    IEnumerator Animate(int earnings) {
        rT.anchoredPosition = origPos;
        cG.alpha = 0f;
        bgCG.alpha = 1f;
        t.text = "0";
        rT.sizeDelta = origSize;
        yield return new WaitForSeconds(.1f);
        cG.DOFade(1f, .5f);
        yield return rT.DOAnchorPosY(0f, .5f).WaitForCompletion();
        // Counts 0, 5, 10 and so on up to the largest multiple of five not above earnings. For 65,
        // 65 / 5 + 1 = 14 steps ends on 65, and for 67 it ends on 65 as well.
        for(int i = 0; i < earnings / 5 + 1; i++) {
            t.color = originalColour;
            t.text = (i * 5).ToString();
            soundFX.Play();
            yield return t.DOColor(Color.grey, .08f).WaitForCompletion();
        }
        t.color = originalColour;
        yield return new WaitForSeconds(.5f);
        yield return rT.DOSizeDelta(new Vector2(0f, 0f), .5f).SetEase(Ease.InQuad).WaitForCompletion();
        yield return bgCG.DOFade(0f, .1f).WaitForCompletion();
        transform.parent.gameObject.SetActive(false);
    }
}
