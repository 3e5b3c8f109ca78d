/*
 * Runs the splash screen exit. Animate slides the title pieces off-screen. Then the flow either
 * leaves through BlackFade with 1, or first shows a Google Play sign-in pop-up. Either answer to
 * the pop-up marks it as shown and saves, so it appears only until it has been answered once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class SplashScreen : MonoBehaviour {

    [SerializeField]
    RectTransform strafe;
    [SerializeField]
    RectTransform ship;

    [SerializeField]
    RectTransform GPSignInPopUp;
    [SerializeField]
    Button[] buttons;
    [SerializeField]
    GameObject tapToContinueText;

    [SerializeField]
    AudioSource[] soundFX;

    public void Animate() {

        // Stops the splash image catching further taps, so Animate cannot be started twice.
        GetComponent<Image>().raycastTarget = false;

        StartCoroutine(Animation());
        
    }
    
    IEnumerator Animation()
    {
        tapToContinueText.SetActive(false);

        // The two pieces move apart, strafe left and ship right, each 1000 units over 0.3 s.
        strafe.DOAnchorPosX(-1000f, .3f).SetEase(Ease.Unset);
        ship.DOAnchorPosX(1000f, .3f).SetEase(Ease.Unset);

        yield return new WaitForSeconds(.5f);
        // Once the pop-up has been answered, the scene change comes straight after the slide-out.
        if(GSettings.instance.GPMessageShown) {
            StartCoroutine(BlackFade.instance.ExitTo(1));
        }
        else {
            GPSignInPopUp.gameObject.SetActive(true);
            GPSignInPopUp.DOAnchorPosY(0f, .5f).SetEase(Ease.OutElastic, .5f, .3f);
            // The buttons turn interactable only after the pop-up has had time to settle.
            yield return new WaitForSeconds(.5f);
            foreach(Button b in buttons) {
                b.interactable = true;
            }
        }
    }


    public void SignIn() {
        soundFX[0].Play();
        foreach(Button b in buttons) {
            b.interactable = false;
        }

        // Buttons stay disabled until the callback returns, so a second answer cannot be sent.
        Social.localUser.Authenticate((bool success) => {
            if(success) {
                GSettings.instance.GPlayLoginAutomatically = true;
                StartCoroutine(PopupAnimateAway());
                Debug.Log("Login Successful");
                SaveAndLoadCloud.AutoLoad();
            }
            else {
                Debug.Log("Login Failed");
                // Auto-login is stored as true on failure as well as on success, and only success
                // loads cloud data.
                GSettings.instance.GPlayLoginAutomatically = true;
                StartCoroutine(PopupAnimateAway());
            }
        });
    }
    /// <summary>
    /// Declining dismisses the pop-up without touching the auto-login setting.
    /// </summary>
    public void PressNo() {
        soundFX[1].Play();
        foreach(Button b in buttons) {
            b.interactable = false;
        }
        StartCoroutine(PopupAnimateAway());
    }

    IEnumerator PopupAnimateAway() {
        // Stored and saved before the pop-up leaves, so the next splash skips it.
        GSettings.instance.GPMessageShown = true;
        SaveAndLoad.SaveSettings();
        yield return new WaitForSeconds(.1f);
        GPSignInPopUp.DOAnchorPosY(-560f, .2f).SetEase(Ease.Unset);
        StartCoroutine(BlackFade.instance.ExitTo(1));
    }
}
