/*
 * A sign-in and sign-out button for Google Play Games. CheckUser sets signedIn and the label from
 * the platform's authentication state. Press either signs out, or signs in and on success loads
 * cloud data. Either way it stores the auto-login choice in GSettings and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class PlaySignInOut : MonoBehaviour {
    [SerializeField]
    Text label;

    bool signedIn;

    void Start() {
        CheckUser();
    }

    void CheckUser() {
        if(PlayGamesPlatform.Instance.IsAuthenticated()) {
            signedIn = true;
            label.text = "SIGN OUT";
        }
        else {
            signedIn = false;
            label.text = "SIGN IN";
        }
    }

    public void Press() {
        if(signedIn) {
            PlayGamesPlatform.Instance.SignOut();
            // The label is refreshed from the platform instead of being set directly.
            CheckUser();
            GSettings.instance.GPlayLoginAutomatically = false;
            SaveAndLoad.SaveSettings();
        }
        else {
            // The flag, label and save change only inside the callback and only on success; a
            // failed sign-in leaves everything as it was.
            Social.localUser.Authenticate((bool success) => {
                if(success) {
                    GSettings.instance.GPlayLoginAutomatically = true;
                    SaveAndLoad.SaveSettings();
                    signedIn = true;
                    label.text = "SIGN OUT";
                    SaveAndLoadCloud.AutoLoad();
                }
            });
        }
    }

}
