/*
 * Boots the game. Awake loads every saved store through SaveAndLoad. Start then sets up Google
 * Play Games with saved-games support and applies the audio and anti-aliasing settings from the
 * loaded GSettings. Only when automatic login is enabled does it sign in and pull cloud data.
 */
using _Scripts;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;

public class LoadAll : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
        // Loading happens in Awake, which Unity runs before any Start in the scene, so Start can
        // read GSettings.instance already filled in.
        SaveAndLoad.LoadMatter();
        SaveAndLoad.LoadScore();
        SaveAndLoad.LoadUnlocks();
        SaveAndLoad.LoadShip();
        SaveAndLoad.LoadSettings();
        SaveAndLoad.LoadAchievements();
    }

    private void Start()
    {
        var config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        if (GSettings.instance.muteAudio)
            AudioListener.volume = 0f;
        else
            AudioListener.volume = 1f;
        if (GSettings.instance.antiAliasing)
            QualitySettings.antiAliasing = 2;
        if (!GSettings.instance.GPlayLoginAutomatically)
            return;
        // The callback runs once sign-in finishes, and cloud auto-load happens only on success.
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                if (Debug.isDebugBuild)
                    PlayGamesPlatform.DebugLogEnabled = true;
                Debug.Log("Login Successful");
                SaveAndLoadCloud.AutoLoad();
            }
            else
            {
                Debug.Log("Login Failed");
            }
        });
    }
}
