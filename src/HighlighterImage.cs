using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class HighlighterImage : MonoBehaviour {

    public Image image;

    /// <summary>
    /// Start and OnEnable both run on the first activation; Start stops the loop OnEnable began, so
    /// only one loop runs.
    /// </summary>
    void Start() {
        StopAllCoroutines();
        StartCoroutine(animateImage());
    }
    void OnEnable() {
        StartCoroutine(animateImage());
    }

    IEnumerator animateImage() {
        while(true) {
            yield return new WaitForSeconds(.8f);
            yield return image.DOFillAmount(1f, .3f).WaitForCompletion();
            // Switching the fill origin between the fills makes the image wipe in from one side
            // and out from the other.
            image.fillOrigin = 1;
            yield return image.DOFillAmount(0f, .3f).WaitForCompletion();
            image.fillOrigin = 0;
        }
    }
}
