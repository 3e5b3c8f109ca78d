/*
 * Blinks the text forever by switching it between the faded and bright colours once a second,
 * starting faded.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TapToReturnColor : MonoBehaviour {

    public Text t;

    Color faded = new Color(255f, 255f, 255f, 0.5f);
    Color bright = new Color(255f, 255f, 255f, 1f);


    void Start() {
        StartCoroutine(AnimateColour());
    }

    IEnumerator AnimateColour() {
        while(true) {
            t.color = faded;
            yield return new WaitForSeconds(1f);
            t.color = bright;
            yield return new WaitForSeconds(1f);
        }
    }

}
