/*
 * Runs the post-game menu as a singleton that hides itself in Awake. When shown, it saves scores
 * and achievements, reports to Google Play Games, and then either detours to a message scene or
 * fades itself in. Other screens (prize, customize, settings, message) load additively while this
 * object is inactive. Re-enabling it reruns OnEnable, which reapplies audio and anti-aliasing
 * settings, refreshes the sign-in buttons and shows any newly available matter buttons. The flags
 * firstLoad, messageShown, earnPositioned and prizePositioned record whether the slide-in
 * animation has run and which buttons are already in place.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using DG.Tweening;

public class GameOverMenuScript : MonoBehaviour
{

    [SerializeField]
    CanvasGroup menuCG;

    [SerializeField]
    GameScoring gameScoring;

    [SerializeField]
    EarnAndPrizeSlideIn earnAnPrizeSlideInAnimator;

    [SerializeField]
    SetMessageValue setMessageValue;

    [SerializeField]
    Button[] delayedInteractiveButtons;

    [Space]

    [SerializeField]
    Button
        openPrizeB,
        earnMatterButton;

    [SerializeField]
    Text scoreT;

    [SerializeField]
    RectTransform waveLabel;

    [SerializeField]
    GameObject highScoreLabel, matterEarntOverlay, matterCounter;

    [SerializeField]
    Button leaderboardButton, achievementButton, playSignInButton;

    [SerializeField]
    SpriteRenderer rift;
    

    public static GameOverMenuScript instance { get; private set; }

    bool messageShown;

    //audio
    AudioSource[] soundFX;

    /// <summary>
    /// Stays true until MakeInteractive first runs, which lets OnEnable tell the initial display
    /// apart from later returns.
    /// </summary>
    bool firstLoad = true;

    //GPlay
    bool authd;
    //end GPlay

    //High Score
    [SerializeField]
    Text bestScoreText;
    //End High Score

    bool earnPositioned, prizePositioned;

    void Awake()
    {
        soundFX = GameObject.Find("EventSystem").GetComponents<AudioSource>();

        instance = this;
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Works in a fixed order: cloud autosave and sign-in buttons, achievement save, high-score
    /// update, leaderboard report, HUD removal, matter buttons, achievement checks, and last either
    /// a message scene or the fade-in.
    /// </summary>
    void Activate()
    {
        //GPlay on load setups
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            authd = true;
            //autosave cloud
            SaveAndLoadCloud.AutoSave();
            //End autosave cloud

            leaderboardButton.gameObject.SetActive(true);
            achievementButton.gameObject.SetActive(true);
        }
        else
        {
            playSignInButton.gameObject.SetActive(true);
        }
        //End of GPlayOnload setup

        SaveAndLoad.SaveAchievements();

        // On a new best, for example a score of 12 against a stored 9, the label shows "PREV.
        // BEST: 9", the stored best becomes 12, and it is saved.
        if (gameScoring.gameScore > Scores.instance.waves)
        {

            //High Score Display settings
            waveLabel.anchoredPosition = new Vector2(0, -130);
            highScoreLabel.SetActive(true);
            bestScoreText.text = "PREV.\nBEST: " + Scores.instance.waves;
            //End High Score Display settings


            Scores.instance.waves = gameScoring.gameScore;
            // survival works as an upload flag: 0 means the stored best has not yet been confirmed
            // on the leaderboard, and 1 means it has.
            Scores.instance.survival = 0;
            SaveAndLoad.SaveScore();

            scoreT.text = gameScoring.gameScore.ToString();
        }
        else
        {
            scoreT.text = gameScoring.gameScore.ToString();
            //High Score Display settings
            bestScoreText.text = "BEST: " + Scores.instance.waves;
            //End High Score Display settings
        }


        //GPGames
        if (authd)
        {
            // This game's score is reported first. On success, if the stored best differs and is
            // still unconfirmed, the best is re-sent as well. For example, a best of 20 from an
            // offline game followed by a score of 8 uploads 8, then 20.
            Social.ReportScore(gameScoring.gameScore, "LEADERBOARD_ID_PLACEHOLDER", success =>
            {
                if (success)
                {
                    Debug.Log("Score Uploaded");
                    if (gameScoring.gameScore != Scores.instance.waves && Scores.instance.survival == 0)
                    {
                        Debug.Log("Clearing Highscore Backlog");
                        Social.ReportScore(Scores.instance.waves, "LEADERBOARD_ID_PLACEHOLDER", backLoggedSuccess =>
                        {
                            if (backLoggedSuccess)
                            {
                                // The flag is set only when the backlogged report succeeds, so a
                                // failure leaves it at 0 and the next game retries.
                                Scores.instance.survival = 1;
                                SaveAndLoad.SaveScore();

                                Debug.Log("Backlogged Score Update Successful");
                            }
                        });
                    }
                    else
                    {
                        // Reached when this game's score is the stored best or the backlog is
                        // already cleared, so this one successful upload confirms it.
                        Scores.instance.survival = 1;
                        SaveAndLoad.SaveScore();
                    }
                }
            });
        }
        //End GPGames




        Destroy(ObjectsTracker.instance.HUD);

        // firstLoad is still true here, so MatterButtons only activates buttons and starts no
        // slide-in animation.
        MatterButtons();
        
        //GPGames
        if (authd)
        {
            CheckAchievementProgress();
        }
        //End GPGames
        


        if (!GSettings.instance.matterExplained && Matter.instance.amount > 0)
        {
            //Prompt matter message screen prior to display
            messageShown = true;

            // Each flag is saved before leaving, so each explanation appears once.
            GSettings.instance.matterExplained = true;
            SaveAndLoad.SaveSettings();

            // The menu hides while the additive message scene covers it. Because messageShown is
            // set, OnEnable later shows the menu at full opacity without a fade.
            gameObject.SetActive(false);
            //load Matter info scene
            setMessageValue.messageValue = 2;
            SceneManager.LoadScene("MessageScreen", LoadSceneMode.Additive);
        }
        else if (!GSettings.instance.unlocksExplained && Matter.instance.amount >= Prizes.prizeCost)
        {
            //Prompt first unlock message screen prior to display
            messageShown = true;

            GSettings.instance.unlocksExplained = true;
            SaveAndLoad.SaveSettings();

            // The unlock explanation runs only when the matter one did not run this time and
            // matter covers a prize.
            gameObject.SetActive(false);
            setMessageValue.messageValue = 3;
            SceneManager.LoadScene("MessageScreen", LoadSceneMode.Additive);
        }
        else
        {
            // This is the only path that fades the menu in and fades the rift out.
            StartCoroutine(Fader());
        }
    }

    public void RestartGame()
    {
        soundFX[0].Play();
        // Fades to black and then loads build index 1.
        StartCoroutine(BlackFade.instance.ExitTo(1));
    }


    public void PrizesButton()
    {
        soundFX[1].Play();
        openPrizeB.gameObject.SetActive(false);
        gameObject.SetActive(false);

        // The game camera is destroyed before the prize or message scene loads on top.
        Destroy(ObjectsTracker.instance.gameCamera);

        // The prize scene opens only while the unlocked count differs from the total winnable
        // across both lists. When they are equal, message 1 is shown instead.
        if (Unlocks.instance.unlockedItems.Count != Prizes.winnable[0].Length + Prizes.winnable[1].Length)
        {
            SceneManager.LoadScene("OpenPrize", LoadSceneMode.Additive);
        }
        else
        {
            setMessageValue.messageValue = 1;
            SceneManager.LoadScene("MessageScreen", LoadSceneMode.Additive);
        }
    }

    public void ShipButton()
    {
        soundFX[1].Play();

        gameObject.SetActive(false);
        SceneManager.LoadScene("Customize", LoadSceneMode.Additive);
    }

    public void SettingsButtonPressed()
    {
        soundFX[1].Play();

        gameObject.SetActive(false);
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    //Earn Matter
    public void EarnButton()
    {
        // The button hides at once, and if no rewarded video is ready nothing else happens.
        earnMatterButton.gameObject.SetActive(false);

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    } //End Earn matter



    //GPGames
    public void LeaderboardButton()
    {
        // Opens the leaderboard directly when signed in. Otherwise it opens only after
        // authentication succeeds, which also enables automatic login.
        if (authd)
        {
            //authd
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
        }
        else
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    GSettings.instance.GPlayLoginAutomatically = true;

                    authd = true;
                    PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
                }
            });
        }
    }

    public void AchievementsButton()
    {
        if (authd)
        {
            //authd
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    GSettings.instance.GPlayLoginAutomatically = true;

                    authd = true;
                    PlayGamesPlatform.Instance.ShowAchievementsUI();
                }
            });
        }
    }
    //End GPGames



    IEnumerator Fader()
    {
        // The fades start after 0.2 seconds and last 1 second. Buttons become interactive at 0.8
        // seconds into the fade, before it finishes. With InExpo, most of the visible change comes
        // near the end.
        yield return new WaitForSeconds(0.2f);

        rift.DOFade(0, 1f).SetEase(Ease.InExpo);
        menuCG.DOFade(1, 1f).SetEase(Ease.InExpo);

        yield return new WaitForSeconds(0.8f);
        MakeInteractive();
    }

    /// <summary>
    /// Enables the delayed buttons and activates the parents of the earn and prize buttons when
    /// each qualifies. It marks them positioned, plays the shared slide-in, and then ends
    /// first-load mode.
    /// </summary>
    void MakeInteractive()
    {
        foreach (Button b in delayedInteractiveButtons)
        {
            b.interactable = true;
        }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Requires more than 7 minutes since the last finished ad. For example, 7.5 minutes
            // passes and exactly 7 does not.
            if (DateTime.Now.Subtract(GSettings.instance.lastAdWatched).TotalMinutes > 7)
            {
                earnMatterButton.transform.parent.gameObject.SetActive(true);
                earnPositioned = true;
            }
        }
        if (Matter.instance.amount >= Prizes.prizeCost)
        {
            openPrizeB.transform.parent.gameObject.SetActive(true);
            prizePositioned = true;
        }

        earnAnPrizeSlideInAnimator.Play();

        firstLoad = false;
    }

    /// <summary>
    /// Only a finished ad pays out: 65 matter saved, the ad timestamp reset and saved, the counter
    /// refreshed through SendMessage, and the earnt overlay shown. Skipped and failed ads give
    /// nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Matter.instance.amount += 65;
                SaveAndLoad.SaveMatter();

                // This timestamp starts the 7-minute cooldown checked by MakeInteractive and
                // MatterButtons.
                GSettings.instance.lastAdWatched = DateTime.Now;
                SaveAndLoad.SaveSettings();

                matterCounter.SendMessage("UpdateMatter");
                matterEarntOverlay.SetActive(true);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Activates the buttons themselves, whereas MakeInteractive activates their parents. After
    /// first load, a button that was not yet in place slides in on its own (index 1 for earn, 0 for
    /// prize), and its flag stops a repeat.
    /// </summary>
    void MatterButtons()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            if (DateTime.Now.Subtract(GSettings.instance.lastAdWatched).TotalMinutes > 7)
            {
                earnMatterButton.gameObject.SetActive(true);

                if (!earnPositioned && !firstLoad)
                {
                    earnAnPrizeSlideInAnimator.ManualSlideIn(1);
                    earnPositioned = true;
                }
            }
        }
        if (Matter.instance.amount >= Prizes.prizeCost)
        {
            openPrizeB.gameObject.SetActive(true);

            if (!prizePositioned && !firstLoad)
            {
                earnAnPrizeSlideInAnimator.ManualSlideIn(0);
                prizePositioned = true;
            }
        }
    }

    /// <summary>
    /// Runs each time the menu is re-enabled, for example when BackButton closes an additive scene.
    /// </summary>
    void OnEnable()
    {
        if (GSettings.instance.muteAudio)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

        if (GSettings.instance.antiAliasing)
        {
            QualitySettings.antiAliasing = 2;
        }
        else
        {
            QualitySettings.antiAliasing = 0;
        }

        // This handles a return from a message scene shown before any fade ran. The menu is made
        // fully visible, the rift is hidden, and MakeInteractive runs directly, which clears
        // firstLoad for later returns.
        if (messageShown && firstLoad)
        {
            GetComponent<CanvasGroup>().alpha = 1;
            rift.color = new Color(1, 1, 1, 0);

            MakeInteractive();
        }

        // On later returns the sign-in state is read again, and the sign-in button is swapped
        // against the leaderboard and achievement buttons.
        if(!firstLoad)
        {
            //check if authd
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                authd = true;
            }
            else
            {
                authd = false;
            }
            //end of check

            if (authd)
            {
                //disable sign in button 
                playSignInButton.gameObject.SetActive(false);
                //enable leaderboard/achievements
                leaderboardButton.gameObject.SetActive(true);
                achievementButton.gameObject.SetActive(true);
            }
            else
            {
                playSignInButton.gameObject.SetActive(true);
                leaderboardButton.gameObject.SetActive(false);
                achievementButton.gameObject.SetActive(false);
            }

            // Minutes is only the minutes component of the span, so 75 elapsed minutes logs 15.
            Debug.Log("AdTimer Minutes: " + DateTime.Now.Subtract(GSettings.instance.lastAdWatched).Minutes);
            MatterButtons();
        }
    }

    /// <summary>
    /// Each achievement is reported at 100 percent once its counter reaches the threshold and its
    /// local flag is clear. The flag is set only in the success callback, so a failed report is
    /// retried after the next game.
    /// </summary>
    void CheckAchievementProgress()
    {
        if (authd)
        {
            //Dodge Machine achievement
            if (AchievementTracking.instance.asteroidsDodged >= 5000 && !AchievementTracking.instance.dodgeMachineUnlocked)
            {
                Social.ReportProgress("ACHIEVEMENT_DODGE_MACHINE_ID", 100, success => {
                    if (success)
                    {
                        AchievementTracking.instance.dodgeMachineUnlocked = true;
                    }
                });
            }
            //End Dodge Machine achievement

            //Made Of Matter achievement
            if (AchievementTracking.instance.matterPrizesOpened >= 5 && !AchievementTracking.instance.madeOfMatterUnlocked)
            {
                Social.ReportProgress("ACHIEVEMENT_MADE_OF_MATTER_ID", 100, success => {
                    if (success)
                    {
                        AchievementTracking.instance.madeOfMatterUnlocked = true;
                    }
                });
            }
            //End Made Of Matter achievement

            //Shields At Full Power achievement
            if (AchievementTracking.instance.maxShieldsMade >= 10 && !AchievementTracking.instance.shieldsFullPowerUnlocked)
            {
                Social.ReportProgress("ACHIEVEMENT_SHIELDS_FULL_POWER_ID", 100, success => {
                    if (success)
                    {
                        AchievementTracking.instance.shieldsFullPowerUnlocked = true;
                    }
                });
            }
            //End Shields At Full Power achievement

            //Survival Showdown achievement
            if (Scores.instance.waves >= 15 && !AchievementTracking.instance.survivalistUnlocked)
            {
                Social.ReportProgress("ACHIEVEMENT_SURVIVALIST_ID", 100, success => {
                    if (success)
                    {
                        AchievementTracking.instance.survivalistUnlocked = true;
                    }
                });
            }
            //End Survival Showdown achievement
        }
    }
}
