/*
 * Drives a sign-in popup. It slides in with an elastic tween and enables its buttons once the
 * tween ends. SignIn authenticates the local Social user, and both outcomes route through
 * SlideOut. On success it turns on automatic login and triggers a cloud load. After the popup
 * slides away, it hides the login button and shows the Google Play buttons with a cascade. Every
 * slide-out ends by deactivating the popup, and sound effects are indexed from the EventSystem's
 * AudioSource array fetched in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GPGSignInPopUp : MonoBehaviour
{
    [SerializeField]
    RectTransform popupRT;

    [SerializeField]
    Button[] buttons;

    [SerializeField]
    CascadeUI gPlayButtonsCascade;
    [SerializeField]
    Button[] gPlayButtons;
    [SerializeField]
    GameObject gPlayLoginButton;

    [SerializeField]
    GameObject clickBlocker;

    //sound fx
    AudioSource[] soundFX;

    void Awake()
    {
        soundFX = GameObject.Find("EventSystem").GetComponents<AudioSource>();
    }

    public void SlideIn()
    {
        //sound
        try
        {
            soundFX[1].Play();
        }
        catch (System.Exception e)
        {
            // Failure to play the sound is logged and swallowed, so the slide-in still runs.
            Debug.Log("Error playing sound: " + e);
        }
        //end sound

        DOTween.Sequence()
            .Append(popupRT.DOAnchorPosY(0, 0.5F, false).SetEase(Ease.OutElastic, .5F, 0.3F))
            .OnComplete(() =>
            {
                foreach (Button b in buttons)
                {
                    b.interactable = true;
                }
            });
    }

    public void SlideOut(bool signedIn = false)
    {
        //sound
        if (!signedIn)
        {
            // Skipped after a successful sign-in because SignIn already played this sound before
            // authenticating.
            soundFX[2].Play();
        }
        //end sound

        clickBlocker.SetActive(false);

        // The popup moves up to y=600 in 0.1 seconds, and all follow-up work waits for OnComplete.
        DOTween.Sequence()
            .Append(popupRT.DOAnchorPosY(600, 0.1F, false).SetEase(Ease.Unset))
            .OnComplete(() =>
            {
                if (signedIn)
                {
                    gPlayButtonsCascade.Play();
                    gPlayLoginButton.SetActive(false);

                    foreach (Button b in gPlayButtons)
                    {
                        b.interactable = true;
                        b.gameObject.SetActive(true);
                    }
                }
                gameObject.SetActive(false);
            });
    }


    public void SignIn()
    {
        //sound
        soundFX[2].Play();
        //end sound

        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // Setting this flag marks future sessions to sign in automatically.
                GSettings.instance.GPlayLoginAutomatically = true;

                SaveAndLoadCloud.AutoLoad();

                SlideOut(true);
            }
            else
            {
                SlideOut(false);
            }
        });
    }

}
