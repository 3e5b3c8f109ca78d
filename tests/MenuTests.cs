/*
 * Tests for the game-over menu, its buttons, the ad reward, the settings screen and small UI
 * animations. Menu builds the game-over scene with Play Games activated but signed out, and leaves
 * the menu hidden, and EndRound sets the round's score and sends Activate. Tests set singletons
 * such as Scores, GSettings and Matter before building the scene. After acting they reload those
 * singletons through SaveAndLoad to check what was saved. Side effects are read from the recording
 * fakes: the scores, achievements and UIs reported on Play, and the scenes listed in
 * SceneManager.loaded and unloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuTests : GameTest
{
    static PlayGamesPlatform Play => PlayGamesPlatform.Instance;

    /// <summary>The game-over menu with its parts, hidden by its Awake as in the game scene.</summary>
    sealed class MenuScene
    {
        public GameOverMenuScript menu;
        public GameScoring scoring;
        public SetMessageValue message;
        public Text score, best, counter;
        public Button earn, prize, leaderboard, achievements, signIn, delayed;
        public GameObject hud, overlay;
        public CanvasGroup group;
        public AudioSource[] sounds;
    }

    /// <summary>
    /// Both the button and its panel start inactive, so tests can tell the panel sliding in apart
    /// from the button itself being shown.
    /// </summary>
    static Button InPanel(string name)
    {
        var panel = new GameObject(name + "Panel", typeof(RectTransform));
        panel.SetActive(false);
        var b = Make<Button>(name);
        b.transform.SetParent(panel.transform);
        b.gameObject.SetActive(false);
        return b;
    }

    MenuScene Menu()
    {
        // Activated but not authenticated, so the player is signed out unless a test calls
        // Authenticate.
        PlayGamesPlatform.Activate();
        var m = new MenuScene { sounds = EventSystem(), score = Make<Text>("Score"), best = Make<Text>("Best"), earn = InPanel("Earn"), prize = InPanel("Prize"),
            leaderboard = Make<Button>("Leaderboard"), achievements = Make<Button>("Achievements"), signIn = Make<Button>("PlaySignIn"), delayed = Make<Button>("Restart") };
        // The leaderboard, achievements and sign-in buttons start hidden, and the menu reveals the
        // ones that match the sign-in state.
        foreach (Button b in new[] { m.leaderboard, m.achievements, m.signIn }) b.gameObject.SetActive(false);
        // Starts non-interactable. The first test shows it becomes interactable by 1.6 s after the
        // round ends.
        m.delayed.interactable = false;
        m.hud = new GameObject("HUD");
        // The tracker holds the HUD, which the first test expects to be destroyed when the round
        // ends.
        Wire<ObjectsTracker>("Tracker", "HUD", m.hud, "gameCamera", new GameObject("GameCamera"));
        m.scoring = new GameObject("Scoring", typeof(GameScoring)).GetComponent<GameScoring>();
        m.message = new GameObject("EventSystemValue", typeof(SetMessageValue)).GetComponent<SetMessageValue>();
        m.counter = Make<Text>("Counter");
        Wire<MatterNumberUpdate>(m.counter.gameObject, "t", m.counter);
        m.overlay = new GameObject("Overlay");
        m.overlay.SetActive(false);
        var card = new GameObject("Card", typeof(RectTransform), typeof(Text), typeof(AudioSource));
        card.transform.SetParent(m.overlay.transform);
        Wire<EarningsOverlayAnimation>(card, "rT", card.transform, "t", card.GetComponent<Text>(), "soundFX", card.GetComponent<AudioSource>(),
            "cG", Make<CanvasGroup>("CardGroup"), "bgCG", Make<CanvasGroup>("Background"));
        // The prize panel is listed first and the earn panel second, so the earn panel's target is
        // (0, 20).
        var slide = Wire<EarnAndPrizeSlideIn>("SlideIn", "uiItems", new[] { (RectTransform)m.prize.transform.parent, (RectTransform)m.earn.transform.parent },
            "itemLocations", new[] { new Vector2(0, 10), new Vector2(0, 20) }, "slideSFX", Make<AudioSource>("Slide"));
        var go = new GameObject("Menu", typeof(RectTransform), typeof(CanvasGroup));
        m.group = Make<CanvasGroup>("MenuGroup");
        // Starts transparent, so the fade to 1 after Activate can be measured.
        m.group.alpha = 0;
        m.menu = Wire<GameOverMenuScript>(go, "menuCG", m.group, "gameScoring", m.scoring, "earnAnPrizeSlideInAnimator", slide, "setMessageValue", m.message,
            "delayedInteractiveButtons", new[] { m.delayed }, "openPrizeB", m.prize, "earnMatterButton", m.earn, "scoreT", m.score,
            "waveLabel", Make<RectTransform>("WaveLabel"), "highScoreLabel", new GameObject("HighScore"), "matterEarntOverlay", m.overlay,
            "matterCounter", m.counter.gameObject, "leaderboardButton", m.leaderboard, "achievementButton", m.achievements,
            "playSignInButton", m.signIn, "rift", Make<SpriteRenderer>("Rift"), "bestScoreText", m.best);
        return m;
    }

    /// <summary>The round's end: the menu is shown and told to Activate.</summary>
    static void EndRound(MenuScene m, int waves)
    {
        // The score is set before the menu is activated, because the menu's Activate message
        // produces the score text.
        m.scoring.gameScore = waves;
        m.menu.gameObject.SetActive(true);
        m.menu.gameObject.SendMessage("Activate");
    }

    [Fact]
    public void RoundResultsSendTheScoreReportAchievementsAndFadeIn()
    {
        Play.Authenticate(null);
        Scores.instance.waves = 5;
        // The dodge count set here is enough for the dodge achievement to be reported when the
        // round ends.
        AchievementTracking.instance.asteroidsDodged = 5000;
        MenuScene m = Menu();

        EndRound(m, 8);
        Assert.Equal("8", m.score.text);
        Assert.Equal("PREV.\nBEST: 5", m.best.text);
        Assert.Equal(new[] { (8L, "LEADERBOARD_ID_PLACEHOLDER") }, Play.reportedScores);
        Assert.Equal(new[] { "ACHIEVEMENT_DODGE_MACHINE_ID" }, Play.reportedAchievements);
        Assert.True(AchievementTracking.instance.dodgeMachineUnlocked);
        Assert.True(m.hud == null);
        Assert.True(m.leaderboard.gameObject.activeSelf && m.achievements.gameObject.activeSelf);
        // The reload shows the new best of 8 saved with survival 1. The next tests save survival 0
        // when the best stays unsent, and 1 once it is sent.
        Scores.instance = new Scores();
        SaveAndLoad.LoadScore();
        Assert.Equal((8, 1), (Scores.instance.waves, Scores.instance.survival));

        // After 1.6 s the menu has faded in, the delayed button works, and the earn panel has slid
        // to y 20.
        Host.Run(1.6f);
        Assert.Equal(1f, m.group.alpha, 2);
        Assert.True(m.delayed.interactable);
        Assert.True(m.earn.transform.parent.gameObject.activeSelf);
        Assert.Equal(20f, ((RectTransform)m.earn.transform.parent).anchoredPosition.y, 1);
        Assert.Empty(SceneManager.loaded);
    }

    [Fact]
    public void GameOver_ANewBestSignedOutIsSavedUnsent()
    {
        Scores.instance.waves = 3;
        MenuScene m = Menu();
        EndRound(m, 4);
        Assert.Equal("PREV.\nBEST: 3", m.best.text);
        Assert.Empty(Play.reportedScores);
        Assert.True(m.signIn.gameObject.activeSelf);
        // survival is set to 9 first, so the reload is seen overwriting it with the saved 0.
        Scores.instance = new Scores { survival = 9 };
        SaveAndLoad.LoadScore();
        Assert.Equal((4, 0), (Scores.instance.waves, Scores.instance.survival));
    }

    [Fact]
    public void GameOver_SignedInARoundBelowAnOfflineBestSendsBoth()
    {
        Play.Authenticate(null);
        // An offline best of 20 was never sent, so signing in sends both this round's 12 and the
        // old 20.
        Scores.instance = new Scores { waves = 20, survival = 0 };
        MenuScene m = Menu();
        EndRound(m, 12);
        Assert.Equal("BEST: 20", m.best.text);
        Assert.Equal(new long[] { 12, 20 }, Play.reportedScores.Select(s => s.score));
        Assert.Equal(1, Scores.instance.survival);
    }

    [Fact]
    public void GameOver_MatterThenUnlockExplanationsEachOnce()
    {
        Matter.instance.amount = 150;
        var shown = new List<int>();
        // Each round starts after Host.Reset with a fresh menu. The list records which message
        // value the round loaded, or 0 if none.
        for (int round = 0; round < 3; round++)
        {
            Host.Reset();
            MenuScene m = Menu();
            EndRound(m, 1);
            shown.Add(SceneManager.loaded.Contains("MessageScreen") ? m.message.messageValue : 0);
            // The menu stays active only in rounds that load no message.
            Assert.Equal(shown[round] == 0, m.menu.gameObject.activeSelf);
        }
        Assert.Equal(new[] { 2, 3, 0 }, shown);
        GSettings.instance = new GSettings();
        SaveAndLoad.LoadSettings();
        Assert.True(GSettings.instance.matterExplained && GSettings.instance.unlocksExplained);
    }

    [Fact]
    public void GameOver_TheEarnButtonComesOnlySevenMinutesAfterTheLastAd()
    {
        // Six minutes is under the seven that the test's name gives, so neither the earn button
        // nor its panel appears.
        GSettings.instance.lastAdWatched = DateTime.Now.AddMinutes(-6);
        MenuScene m = Menu();
        EndRound(m, 1);
        Host.Run(1.3f);
        Assert.False(m.earn.gameObject.activeSelf || m.earn.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void AFinishedAdGives65MatterAndTheOverlayCountsItUp()
    {
        MenuScene m = Menu();
        EndRound(m, 1);
        Host.Run(1.3f);
        Assert.True(m.earn.gameObject.activeSelf);

        // A finished ad hides the button, adds 65 matter, updates the counter, stamps
        // lastAdWatched and opens the overlay.
        m.menu.EarnButton();
        Assert.False(m.earn.gameObject.activeSelf);
        Assert.Equal(65, Matter.instance.amount);
        Assert.Equal("65", m.counter.text);
        Assert.True((DateTime.Now - GSettings.instance.lastAdWatched).TotalSeconds < 5);
        Assert.True(m.overlay.activeSelf);
        var card = m.overlay.GetComponentInChildren<Text>();
        var counted = new HashSet<string>();
        // Steps for up to 300 frames until the overlay closes itself, collecting each text the
        // card shows.
        for (int i = 0; i < 300 && m.overlay.activeSelf; i++)
        {
            Host.Step();
            counted.Add(card.text);
        }
        // The card counts up in fives, so 0 to 65 gives fourteen distinct values.
        Assert.Equal(Enumerable.Range(0, 14).Select(i => (i * 5).ToString()), counted.OrderBy(int.Parse));
        Assert.False(m.overlay.activeSelf);
        Matter.instance = new Matter();
        SaveAndLoad.LoadMatter();
        Assert.Equal(65, Matter.instance.amount);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void ASkippedOrFailedAdGivesNothing(ShowResult result)
    {
        // Whether the ad is skipped or fails, no matter is given and the overlay stays shut.
        Advertisement.result = result;
        MenuScene m = Menu();
        EndRound(m, 1);
        m.menu.EarnButton();
        Assert.Equal(0, Matter.instance.amount);
        Assert.False(m.overlay.activeSelf);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndBackShowsTheMenuAgain()
    {
        // A BlackFade object is present for the scene-changing buttons.
        new GameObject("BlackFade", typeof(CanvasGroup), typeof(BlackFade));
        MenuScene m = Menu();
        EndRound(m, 1);
        Host.Run(1.3f);

        // Leaving for the Customize screen hides the menu. Signing in while away means Back shows
        // the leaderboard and hides sign-in.
        m.menu.ShipButton();
        Assert.False(m.menu.gameObject.activeSelf);
        Play.Authenticate(null);
        var back = Wire<BackButton>("Back", "currentScene", "Customize", "playSound", true);
        Host.Step();
        back.Press();
        Assert.Equal(new[] { "Customize" }, SceneManager.unloaded);
        Assert.True(m.menu.gameObject.activeSelf);
        Assert.True(m.leaderboard.gameObject.activeSelf);
        Assert.False(m.signIn.gameObject.activeSelf);
        // Back was wired with playSound, and it plays the third event-system sound once.
        Assert.Equal(1, m.sounds[2].playCount);

        m.menu.SettingsButtonPressed();
        GameObject junk = new GameObject("Junk");
        // Clean destroys the listed objects.
        Wire<CleanScreen>("Clean", "itemsToClean", new[] { junk }, "backButton", back).Clean();
        Assert.True(junk == null);
        m.menu.PrizesButton();
        // Once every winnable prize is unlocked, the next Prizes press loads the message screen
        // with value 1 instead of the prize scene.
        Unlocks.instance.unlockedItems.AddRange(Prizes.winnable.SelectMany(w => w));
        back.Press();
        m.menu.PrizesButton();
        Assert.Equal(1, m.message.messageValue);
        m.menu.RestartGame();
        Host.Run(0.2f);
        // The loaded scenes in order: Customize, Settings, one prize opening, the message screen,
        // then the game scene "1" after the restart delay.
        Assert.Equal(new[] { "Customize", "Settings", "OpenPrize", "MessageScreen", "1" }, SceneManager.loaded);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void PickMessageShowsTheMessageForItsValue(int value)
    {
        GameObject[] messages = { new GameObject("AllPrizes"), new GameObject("Matter"), new GameObject("Unlocked") };
        foreach (var o in messages) o.SetActive(false);
        new GameObject("EventSystem", typeof(SetMessageValue)).GetComponent<SetMessageValue>().messageValue = value;
        Wire<PickMessage>("Pick", "allPrizesUnlocked", messages[0], "matterCollected", messages[1], "unlockedEarned", messages[2]);
        Host.Step();
        // Values 1, 2 and 3 show AllPrizes, Matter and Unlocked respectively, and only that one.
        Assert.Equal(Enumerable.Range(1, 3).Select(i => i == value), messages.Select(o => o.activeSelf));
    }

    [Fact]
    public void LeaderboardAndAchievementsSignInFirstWhenSignedOut()
    {
        MenuScene m = Menu();
        EndRound(m, 1);
        // While signed out, the leaderboard button signs in first, turns on automatic login and
        // then shows the leaderboard.
        m.menu.LeaderboardButton();
        Assert.True(Play.IsAuthenticated());
        Assert.True(GSettings.instance.GPlayLoginAutomatically);
        m.menu.AchievementsButton();
        Assert.Equal(new[] { "Play Games: leaderboard LEADERBOARD_ID_PLACEHOLDER shown", "Play Games: achievements shown" }, Play.shownUIs);
    }

    /// <summary>
    /// Index i must equal the matching value of SettingsButton's setting enum, because Choice
    /// converts the index straight to that enum.
    /// </summary>
    static readonly string[] settingFields = { "oneHandedLeft", "oneHandedRight", "dodgeSoundFX", "muteAudio", "lowQuality", "antiAliasing", "inAppPurchasing" };
    /// <summary>
    /// Reads the named bool field from the current GSettings instance by reflection.
    /// </summary>
    static bool Setting(int i) => (bool)typeof(GSettings).GetField(settingFields[i]).GetValue(GSettings.instance);
    /// <summary>
    /// Converts an int into the enum type of SettingsButton's private field, since those fields are
    /// not public.
    /// </summary>
    static object Choice(string field, int value) =>
        Enum.ToObject(typeof(SettingsButton).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).FieldType, value);

    /// <summary>
    /// Every toggle shows its dependant when the setting's enum value is 0.
    /// </summary>
    static SettingsButton Toggle(int setting, GameObject dependant = null) =>
        Wire<SettingsButton>("Setting" + setting, "soundFX", Make<AudioSource>("Click"), "off", new GameObject("Off"), "on", new GameObject("On"),
            "dependant", dependant, "chooseASetting", Choice("chooseASetting", setting), "showDependantWhen", Choice("showDependantWhen", 0));

    [Fact]
    public void EachSettingTogglesWithItsGraphicAndIsAppliedAndSavedOnReturn()
    {
        MenuScene m = Menu();
        for (int i = 0; i < settingFields.Length; i++)
        {
            bool before = Setting(i);
            SettingsButton b = Toggle(i);
            var on = (GameObject)typeof(SettingsButton).GetField("on", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(b);
            // The on graphic starts out matching the setting, and after one press both the setting
            // and the graphic are flipped.
            Assert.Equal(before, on.activeSelf);
            b.Press();
            Assert.Equal(!before, Setting(i));
            Assert.Equal(!before, on.activeSelf);
        }
        Assert.True(GSettings.instance.settingChanged);

        var back = Wire<BackButton>("Back", "currentScene", "Settings");
        // Saving applies the settings: muted audio sets the volume to 0, and anti-aliasing becomes
        // 2. It then unloads Settings and stores settingChanged as false.
        Wire<SaveSettingsOnReturn>("Return").Set("backButton", back).Save();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(new[] { "Settings" }, SceneManager.unloaded);
        GSettings.instance = new GSettings();
        SaveAndLoad.LoadSettings();
        Assert.True(GSettings.instance.muteAudio && !GSettings.instance.settingChanged);
    }

    [Fact]
    public void Settings_ADependantHiddenByItsParentIsTurnedOff()
    {
        GSettings.instance.muteAudio = true;
        // The mute toggle is the dependant of the dodge sound toggle.
        var dependant = Toggle(3).gameObject;
        SettingsButton parent = Toggle(2, dependant);
        Assert.True(dependant.activeSelf);

        // Turning dodge sound off hides its dependant and also turns muting off.
        parent.Press();

        Assert.False(GSettings.instance.dodgeSoundFX);
        Assert.False(dependant.activeSelf);
        Assert.False(GSettings.instance.muteAudio);
    }

    [Fact]
    public void Settings_ReturnWithNoChangeSavesNothingButGoesBack()
    {
        MenuScene m = Menu();
        GSettings.instance.muteAudio = true;
        var back = Wire<BackButton>("Back", "currentScene", "Settings");
        Wire<SaveSettingsOnReturn>("Return").Set("backButton", back).Save();
        // Nothing changed, so no settings file is written, yet Settings is still unloaded and the
        // menu shows again.
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(saves, "gsettings.s")));
        Assert.Equal(new[] { "Settings" }, SceneManager.unloaded);
        Assert.True(m.menu.gameObject.activeSelf);
    }

    [Fact]
    public void UiAnimationsSlideWipeBlinkAndStretch()
    {
        RectTransform[] items = { Make<RectTransform>("One"), Make<RectTransform>("Two") };
        Vector2[] places = { new Vector2(0, 100), new Vector2(0, 50) };
        AudioSource sound = Make<AudioSource>("Whoosh");
        // Both items start at (500, 0) and tween for 0.3 s, the second 0.1 s after the first. By
        // 0.8 s both are in place and the sound has played once for each.
        var cascade = Wire<CascadeUI>("Cascade", "uiItems", items, "itemLocations", places, "customStartPositions", new[] { new Vector2(500, 0), new Vector2(500, 0) },
            "delay", 0.1f, "tweenDuration", 0.3f, "soundFX", sound);
        Host.Step();
        cascade.Play();
        Host.Run(0.8f);
        Assert.Equal(places, items.Select(i => i.anchoredPosition));
        Assert.Equal(2, sound.playCount);

        RectTransform[] icons = { Make<RectTransform>("Icon1"), Make<RectTransform>("Icon2") };
        Wire<IconsSlideIn>("Icons", "uiItems", icons, "itemLocations", places).SendMessage("Play");
        var slide = Wire<EarnAndPrizeSlideIn>("Slide", "uiItems", new[] { Make<RectTransform>("Earn") }, "itemLocations", new[] { new Vector2(7, 7) }, "slideSFX", sound);
        // Slides the first, and only, earn item to its place.
        slide.ManualSlideIn(0);
        Host.Run(1.1f);
        Assert.Equal(places, icons.Select(i => i.anchoredPosition));
        Assert.Equal(new Vector2(7, 7), GameObject.Find("Earn").GetComponent<RectTransform>().anchoredPosition);

        Image image = Make<Image>("Highlight");
        image.fillAmount = 0;
        Text tap = Make<Text>("Tap");
        Wire<HighlighterImage>("Highlighter", "image", image);
        Wire<TapToReturnColor>("TapColor", "t", tap);
        float fullest = 0;
        bool wipedFromTheOtherSide = false;
        // Over 90 steps the highlight fills to above 0.9, then wipes from the other origin and
        // ends empty at origin 0.
        for (int i = 0; i < 90; i++)
        {
            Host.Step();
            fullest = Math.Max(fullest, image.fillAmount);
            wipedFromTheOtherSide |= image.fillOrigin == 1;
        }
        Assert.True(fullest > 0.9f && wipedFromTheOtherSide);
        Assert.Equal((0f, 0), (image.fillAmount, image.fillOrigin));
        // The tap text starts opaque and is at half alpha 0.6 s later.
        Assert.Equal(1f, tap.color.a);
        Host.Run(0.6f);
        Assert.Equal(0.5f, tap.color.a);

        var stream = new List<UIVertex> { new UIVertex { position = new Vector3(10, 2, 0) }, new UIVertex { position = new Vector3(-4, 0, 0) } };
        var mesh = new VertexHelper(stream);
        Wire<WaveNumberUpdateEffect>("WaveNumber").ModifyMesh(mesh);
        mesh.GetUIVertexStream(stream);
        // Only x is scaled by 1.5, so 10 becomes 15 and −4 becomes −6, while y stays the same.
        Assert.Equal(new[] { new Vector3(15, 2, 0), new Vector3(-6, 0, 0) }, stream.Select(v => v.position));
    }
}
