/*
 * Tests the game's account flow: loading at start-up, the splash opt-in, the sign-in popup and
 * button, and cloud saves with their merge. Each test builds its scene from bare GameObjects and
 * wires fields by name with Wire. It advances time with Host.Step and Host.Run, then asserts on UI
 * state, SceneManager.loaded and the singleton instances. Persistence is checked by replacing an
 * instance and reloading it through SaveAndLoad, so a value seen afterwards must have come from
 * storage. The static helpers read the cloud through callbacks and return only what those
 * callbacks have set by the time the call returns.
 */
using System;
using System.Collections;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AccountTests : GameTest
{
    static PlayGamesPlatform Play => PlayGamesPlatform.Instance;

    /// <summary>A cloud save holding one unlock, written by the game itself; then signed out and forgotten.</summary>
    static void CloudSaveHolding(string unlock)
    {
        Play.Authenticate(null);
        var local = Unlocks.instance;
        Unlocks.instance = new Unlocks();
        Unlocks.instance.unlockedItems.Add(unlock);
        SaveAndLoadCloud.AutoSave();
        Unlocks.instance = local;
        Play.SignOut();
        ForgetCloud();
    }

    static CloudDataBundle ReadCloud(string name = "Save")
    {
        // Stays null unless both the open and the read callbacks run before
        // OpenWithAutomaticConflictResolution returns. Opening an unknown name also adds a save,
        // which the DeleteAllSaves test relies on.
        CloudDataBundle bundle = null;
        Play.SavedGame.OpenWithAutomaticConflictResolution(name, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (s, meta) => Play.SavedGame.ReadBinaryData(meta, (r, data) => bundle = CloudDataBundle.DeserializeBundle(data)));
        return bundle;
    }

    static ISavedGameMetadata[] AllSaves()
    {
        // Like ReadCloud, this depends on FetchAllSavedGames calling back before it returns;
        // otherwise null comes back.
        ISavedGameMetadata[] all = null;
        Play.SavedGame.FetchAllSavedGames(DataSource.ReadCacheOrNetwork, (s, list) => all = list.ToArray());
        return all;
    }

    [Fact]
    public void StartUpReadsTheSavesSetsUpPlayGamesAndLoadsTheCloudSave()
    {
        // Sets up a cloud holding Ghost and a local save holding Red, with other values that the
        // blank instances below must get back from disk.
        CloudSaveHolding("Ghost");
        Unlocks.instance.unlockedItems.Add("Red");
        Matter.instance.amount = 30;
        Scores.instance.waves = 9;
        GSettings.instance = new GSettings { muteAudio = true, antiAliasing = true, GPlayLoginAutomatically = true };
        AchievementTracking.instance = new AchievementTracking { maxShieldsMade = 12, customizerUnlocked = true };
        SaveAndLoad.SaveAll();
        AchievementTracking.instance = new AchievementTracking();
        Matter.instance = new Matter();
        Scores.instance = new Scores();
        Unlocks.instance = new Unlocks();
        GSettings.instance = new GSettings();

        // The stub's constructor adds LoadAll through AddComponent, and an active new object runs
        // the behaviour's activation at once. So the local load is visible before any step, while
        // the platform set-up and auto-login are checked only after one Host.Step.
        new GameObject("LoadAll", typeof(LoadAll));
        Assert.Equal((30, 12, true), (Matter.instance.amount, AchievementTracking.instance.maxShieldsMade, AchievementTracking.instance.customizerUnlocked));
        Host.Step();

        Assert.Same(Play, Social.Active);
        Assert.True(Play.configuration.EnableSavedGames);
        // Expects the stored muteAudio to give a volume of 0 and antiAliasing to give 2 samples.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.True(Play.IsAuthenticated());
        Assert.Equal(9, Scores.instance.waves);
        // Expects local order to come first and the cloud-only item to be appended: local {Red}
        // plus cloud {Ghost} gives {Red, Ghost}.
        Assert.Equal(new[] { "Red", "Ghost" }, Unlocks.instance.unlockedItems);
    }

    sealed class SplashScene
    {
        public SplashScreen splash;
        public RectTransform popup;
        public Button[] buttons;
        public CanvasGroup fade;
    }

    static SplashScene Splash()
    {
        var scene = new SplashScene { popup = Make<RectTransform>("Popup"), buttons = new[] { Make<Button>("Yes"), Make<Button>("No") } };
        // The buttons start unusable and the popup starts hidden 560 units below its rest
        // position, so the assertions after Animate show that the splash opened and moved them.
        foreach (Button b in scene.buttons) b.interactable = false;
        scene.popup.gameObject.SetActive(false);
        scene.popup.anchoredPosition = new Vector2(0, -560);
        scene.fade = new GameObject("BlackFade", typeof(CanvasGroup), typeof(BlackFade)).GetComponent<CanvasGroup>();
        // Wire takes field names paired with values. The Splash object is built with a
        // RectTransform so that its transform is one.
        scene.splash = Wire<SplashScreen>(new GameObject("Splash", typeof(RectTransform), typeof(Image)),
            "strafe", Make<RectTransform>("Strafe"), "ship", Make<RectTransform>("ShipArt"), "GPSignInPopUp", scene.popup,
            "buttons", scene.buttons, "tapToContinueText", new GameObject("TapToContinue"),
            "soundFX", new[] { Make<AudioSource>("Yes sound"), Make<AudioSource>("No sound") });
        PlayGamesPlatform.Activate();
        return scene;
    }

    [Fact]
    public void FirstRunShowsTheOptInAndSignInGoesOnToScene1()
    {
        CloudSaveHolding("Ghost");
        SplashScene s = Splash();

        s.splash.Animate();
        // After 1.1 s the popup should be active, slid to y 0 to one decimal place, and its
        // buttons usable.
        Host.Run(1.1f);
        Assert.True(s.popup.gameObject.activeSelf);
        Assert.Equal(0f, s.popup.anchoredPosition.y, 1);
        Assert.All(s.buttons, b => Assert.True(b.interactable));

        s.splash.SignIn();
        Host.Run(0.5f);
        // After SignIn the buttons lock and scene "1" is requested with the fade fully opaque. The
        // cloud's Ghost is merged and the opt-in is stored.
        Assert.All(s.buttons, b => Assert.False(b.interactable));
        Assert.Equal(new[] { "1" }, SceneManager.loaded);
        Assert.Equal(1f, s.fade.alpha, 3);
        Assert.True(GSettings.instance.GPlayLoginAutomatically);
        Assert.Contains("Ghost", Unlocks.instance.unlockedItems);
        // Reloading settings from storage shows that GPMessageShown was saved and not only set in
        // memory.
        SaveAndLoad.LoadSettings();
        Assert.True(GSettings.instance.GPMessageShown);
    }

    [Fact]
    public void LaterRunsFadeOutToScene1AndNoSavesTheChoice()
    {
        GSettings.instance.GPMessageShown = true;
        SplashScene s = Splash();
        s.splash.Animate();
        // With the message already shown, the popup never opens and scene "1" loads within one
        // second.
        Host.Run(1f);
        Assert.False(s.popup.gameObject.activeSelf);
        Assert.Equal(new[] { "1" }, SceneManager.loaded);

        // The single entry checked next shows that the reset cleared the scene list from the first
        // half.
        Host.Reset();
        GSettings.instance = new GSettings();
        s = Splash();
        s.splash.PressNo();
        Host.Run(0.5f);
        Assert.Equal(new[] { "1" }, SceneManager.loaded);
        Assert.False(GSettings.instance.GPlayLoginAutomatically);
        // A blank instance is installed before LoadSettings so that the true read next must come
        // from the saved file; pressing No still marks the message as shown.
        GSettings.instance = new GSettings();
        SaveAndLoad.LoadSettings();
        Assert.True(GSettings.instance.GPMessageShown);
    }

    sealed class PopupScene
    {
        public GPGSignInPopUp popup;
        public RectTransform rect;
        public Button[] buttons, playButtons;
        public GameObject loginButton;
    }

    static PopupScene Popup()
    {
        EventSystem();
        PlayGamesPlatform.Activate();
        var p = new PopupScene { rect = Make<RectTransform>("PopupRect"), buttons = new[] { Make<Button>("SignIn") }, playButtons = new[] { Make<Button>("Leaderboard") }, loginButton = new GameObject("Login") };
        // The popup starts 600 units above its rest position with sign-in disabled and the
        // leaderboard button hidden; the cascade gets empty arrays.
        p.rect.anchoredPosition = new Vector2(0, 600);
        p.buttons[0].interactable = p.playButtons[0].interactable = false;
        p.playButtons[0].gameObject.SetActive(false);
        var cascade = Wire<CascadeUI>("Cascade", "uiItems", new RectTransform[0], "itemLocations", new Vector2[0], "customStartPositions", new Vector2[0]);
        p.popup = Wire<GPGSignInPopUp>("Popup", "popupRT", p.rect, "buttons", p.buttons, "gPlayButtonsCascade", cascade,
            "gPlayButtons", p.playButtons, "gPlayLoginButton", p.loginButton, "clickBlocker", new GameObject("ClickBlocker"));
        return p;
    }

    [Fact]
    public void SignInOutButtonPopupAndSavePicker()
    {
        CloudSaveHolding("Ghost");
        PlayGamesPlatform.Activate();
        Text label = Make<Text>("Label");
        var button = Wire<PlaySignInOut>("SignInOut", "label", label);
        // One step lets the button set its label before any press.
        Host.Step();
        Assert.Equal("SIGN IN", label.text);

        // Each Press toggles sign-in: the first signs in and merges the cloud's Ghost, the second
        // signs out and stores auto-login as off.
        button.Press();
        Assert.Equal("SIGN OUT", label.text);
        Assert.Contains("Ghost", Unlocks.instance.unlockedItems);
        button.Press();
        Assert.Equal("SIGN IN", label.text);
        Assert.False(Play.IsAuthenticated());
        SaveAndLoad.LoadSettings();
        Assert.False(GSettings.instance.GPlayLoginAutomatically);

        PopupScene p = Popup();
        p.popup.SlideIn();
        // SlideIn brings the popup to y 0 within 0.6 s and enables its button. SignIn then returns
        // it to y 600 within 0.2 s and deactivates it.
        Host.Run(0.6f);
        Assert.Equal(0f, p.rect.anchoredPosition.y, 1);
        Assert.True(p.buttons[0].interactable);
        p.popup.SignIn();
        Host.Run(0.2f);
        Assert.Equal(600f, p.rect.anchoredPosition.y, 1);
        Assert.False(p.popup.gameObject.activeSelf);
        // A successful sign-in hides the login button and shows the play buttons in a usable
        // state.
        Assert.False(p.loginButton.activeSelf);
        Assert.True(p.playButtons[0].gameObject.activeSelf && p.playButtons[0].interactable);
        Assert.True(GSettings.instance.GPlayLoginAutomatically);

        Wire<ShowSaveUI>("Saves").ShowUI();
        // The save picker is expected to show up as a line containing "saved games" in the
        // platform's shownUIs.
        Assert.Contains(Play.shownUIs, line => line.Contains("saved games"));
    }

    [Fact]
    public void SignInRefused_KeepsSignInOffAndTheLoginButtonButTheSplashGoesOn()
    {
        // With sign-in refused, the label stays "SIGN IN" and auto-login stays off.
        PlayGamesPlatform.refuseSignIn = true;
        PlayGamesPlatform.Activate();
        Text label = Make<Text>("Label");
        var button = Wire<PlaySignInOut>("SignInOut", "label", label);
        Host.Step();
        button.Press();
        Assert.Equal("SIGN IN", label.text);
        Assert.False(GSettings.instance.GPlayLoginAutomatically);

        PopupScene p = Popup();
        p.popup.SignIn();
        Host.Run(0.2f);
        // The popup still closes, but the login button stays and the play buttons stay hidden.
        Assert.False(p.popup.gameObject.activeSelf);
        Assert.True(p.loginButton.activeSelf);
        Assert.False(p.playButtons[0].gameObject.activeSelf);

        SplashScene s = Splash();
        s.splash.SignIn();
        Host.Run(0.5f);
        // The splash moves on to scene "1" even though sign-in failed.
        Assert.Equal(new[] { "1" }, SceneManager.loaded);
    }

    [Fact]
    public void CloudSaveWritesLoadsMergesAndDeletes()
    {
        Play.Authenticate(null);
        Unlocks.instance.unlockedItems.Add("Red");
        // Two seconds of run time should show up as the save's TotalTimePlayed, 2.0 to one decimal
        // place.
        Host.Run(2f);
        SaveAndLoadCloud.AutoSave();
        ISavedGameMetadata saved = AllSaves().Single();
        Assert.StartsWith("Saved On: ", saved.Description);
        Assert.Equal(2.0, saved.TotalTimePlayed.TotalSeconds, 1);

        ForgetCloud();
        Unlocks.instance = new Unlocks();
        Unlocks.instance.unlockedItems.Add("Ghost");
        Ship.instance.body = "Explorer";
        // The local {Ghost} merged with the cloud {Red} gives {Ghost, Red}. The ship body comes
        // from the cloud ("Default") and replaces the local "Explorer".
        SaveAndLoadCloud.AutoLoad();
        Assert.Equal(new[] { "Ghost", "Red" }, Unlocks.instance.unlockedItems);
        Assert.Equal("Default", Ship.instance.body);
        Unlocks.instance = new Unlocks();
        // Reloading locally gives two unlocks, so the merge also wrote the local save.
        SaveAndLoad.LoadUnlocks();
        Assert.Equal(2, Unlocks.instance.unlockedItems.Count);
        // A save is attempted while signed out; only the signed-in save after it is checked, and
        // the cloud should then hold the merged list.
        Play.SignOut();
        SaveAndLoadCloud.AutoSave();
        Play.Authenticate(null);
        SaveAndLoadCloud.AutoSave();
        Assert.Equal(new[] { "Ghost", "Red" }, ReadCloud().unlocks.unlockedItems);

        SaveAndLoadCloud.DeleteAllSaves();
        Assert.Empty(AllSaves());
    }

    [Fact]
    public void SaveAndLoadCloud_AFirstSaveLoadsAndMergesBeforeItWrites()
    {
        CloudSaveHolding("Ghost");
        Play.Authenticate(null);
        Unlocks.instance.unlockedItems.Add("Red");

        SaveAndLoadCloud.AutoSave();

        // AutoSave first merges the cloud's Ghost into the local Red, so the written save holds
        // {Red, Ghost} and not just {Red}.
        Assert.Equal(new[] { "Red", "Ghost" }, ReadCloud().unlocks.unlockedItems);
    }

    [Fact]
    public void SaveAndLoadCloud_AnEmptySnapshotEnablesSavingWithoutAMerge()
    {
        Play.Authenticate(null);
        Ship.instance.body = "Explorer";

        // With no cloud save, loading leaves the local ship alone and does not mark the message as
        // shown. The next save then writes the local "Explorer" without a merge.
        SaveAndLoadCloud.AutoLoad();
        Assert.Equal("Explorer", Ship.instance.body);
        Assert.False(GSettings.instance.GPMessageShown);
        SaveAndLoadCloud.AutoSave();

        Assert.Equal("Explorer", ReadCloud().ship.body);
    }

    [Fact]
    public void SaveAndLoadCloud_DeleteAllSavesRemovesEverySave()
    {
        Play.Authenticate(null);
        SaveAndLoadCloud.AutoSave();
        // Opening "Other" adds a second save next to the default "Save", so DeleteAllSaves has to
        // remove more than one.
        ReadCloud("Other");
        Assert.Equal(2, AllSaves().Length);

        SaveAndLoadCloud.DeleteAllSaves();

        Assert.Empty(AllSaves());
    }

    [Fact]
    public void CloudDataBundle_RefusesForeignTypesAndEmptyData()
    {
        var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        var stream = new System.IO.MemoryStream();
        // A serialized Hashtable is valid formatter data but not a bundle, so it should give null
        // and log a "Deserialization Error". An empty array and null should give null too.
        formatter.Serialize(stream, new Hashtable { { "matter", 1000 } });

        Assert.Null(CloudDataBundle.DeserializeBundle(stream.ToArray()));
        Assert.Contains(Debug.errors, e => e.StartsWith("Deserialization Error"));
        Assert.Null(CloudDataBundle.DeserializeBundle(new byte[0]));
        Assert.Null(CloudDataBundle.DeserializeBundle(null));
        Assert.False(CloudDataBundle.MergeData(null));
    }

    [Fact]
    public void CloudDataBundle_MergeUnionsUnlocksTakesTheRestFromTheCloudAndSaves()
    {
        Unlocks.instance.unlockedItems.Add("Red");
        var cloud = new CloudDataBundle
        {
            ship = new Ship { body = "Strafer" },
            unlocks = new Unlocks(),
            gSettings = new GSettings { muteAudio = true },
            achievementTracking = new AchievementTracking { maxShieldsMade = 3 },
        };
        cloud.unlocks.unlockedItems.AddRange(new[] { "Ghost", "Red" });

        // The bundle goes through a serialize and deserialize round trip, so the merge works on a
        // deserialized copy.
        Assert.True(CloudDataBundle.MergeData(CloudDataBundle.DeserializeBundle(CloudDataBundle.SerializeBundle(cloud))));

        // Local {Red} and cloud {Ghost, Red} give {Red, Ghost}: the duplicate Red is kept once and
        // Ghost is appended.
        Assert.Equal(new[] { "Red", "Ghost" }, Unlocks.instance.unlockedItems);
        Assert.Equal("Strafer", Ship.instance.body);
        Assert.Equal(3, AchievementTracking.instance.maxShieldsMade);
        // Besides muteAudio from the cloud, the merge is expected to set GPMessageShown and
        // GPlayLoginAutomatically, though the cloud settings left both at their defaults.
        Assert.True(GSettings.instance.muteAudio && GSettings.instance.GPMessageShown && GSettings.instance.GPlayLoginAutomatically);
        Ship.instance = new Ship();
        GSettings.instance = new GSettings();
        // Blank instances reloaded from disk show that the merge saved its result.
        SaveAndLoad.LoadAll();
        Assert.Equal("Strafer", Ship.instance.body);
        Assert.True(GSettings.instance.GPlayLoginAutomatically);
    }

    [Fact]
    public void DebugMenuWritesEachLineWithItsEffect()
    {
        Play.Authenticate(null);
        Text output = Make<Text>("Output");
        var menu = Wire<DebugMenu>("Debug", "debugOutput", output);

        menu.GiveMatter();
        Assert.Equal("+1000 Matter Given", output.text);
        menu.UnlockAll();
        Assert.Equal("All items unlocked", output.text);
        menu.PrintStats();
        // Expects UnlockAll to have given 12 items, and the other counters to be untouched at 0.
        Assert.Equal("Matter: 1000 | Unlocks: 12 | Current Ship/Thruster: Default/Default | Asteroids Dodged: 0 | Shields Maxed: 0 | Prizes Opened: 0", output.text);
        // The expected texts are checked for lastAdWatched 3.5 and 10.5 minutes in the past.
        GSettings.instance.lastAdWatched = DateTime.Now.AddMinutes(-3.5);
        menu.AdTimer();
        Assert.Equal("Next Ad Available: 4 Minutes", output.text);
        GSettings.instance.lastAdWatched = DateTime.Now.AddMinutes(-10.5);
        menu.AdTimer();
        Assert.Equal("Ad has been ready for: 3 Minutes", output.text);

        // Saving before ResetData lets Load bring back the 12 unlocks that the reset cleared.
        menu.Save();
        Assert.Equal("Game Saved", output.text);
        menu.ResetData();
        Assert.Equal("Local data reset", output.text);
        Assert.Equal(0, Matter.instance.amount);
        Assert.Empty(Unlocks.instance.unlockedItems);
        menu.Load();
        Assert.Equal("Game Loaded", output.text);
        Assert.Equal(12, Unlocks.instance.unlockedItems.Count);
    }
}
