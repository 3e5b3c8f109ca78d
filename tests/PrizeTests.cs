/*
 * Drives the prize flow end to end. Prize builds the OpenPrize scene in code and wires the menu,
 * the gem machine and the unlock step to one another. The tests then press the menu button, call
 * ShowItem directly or step the host clock, and check the text, matter, unlocks, saves and scene
 * unloading. The last two tests cover the item camera, which toggles between a small and a
 * full-screen viewport, and the tap that clears the prize view and sends Continue to a receiver.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PrizeTests : GameTest
{
    /// <summary>
    /// Keeps the objects that the tests read after Prize returns, so they need no scene lookups.
    /// </summary>
    sealed class PrizeScene
    {
        public PrizeMenuScript menu;
        public UnlockPrize unlock;
        public Text name, menuText;
        public GameObject box, machine;
        public Renderer[] indicators;
    }

    /// <summary>The OpenPrize scene over a hidden game-over menu, as PrizesButton leaves it.</summary>
    static PrizeScene Prize(bool start = true)
    {
        EventSystem();
        Wire<GameOverMenuScript>("GameOverMenu");
        new GameObject("GameFade", typeof(Canvas));
        new GameObject("PrizeMenuCamera", typeof(Camera));
        var p = new PrizeScene { name = Make<Text>("PrizeName"), menuText = Make<Text>("ItemName"), box = new GameObject("PrizeBox"), machine = new GameObject("Machine") };
        // The machine and menu stay inactive until every reference is wired and unlock points back
        // at the menu; Unity defers Awake and OnEnable on inactive objects, so no component wakes
        // with an empty field.
        p.machine.SetActive(false);
        var menuObject = new GameObject("PrizeMenu");
        menuObject.SetActive(false);
        p.unlock = Wire<UnlockPrize>("Unlock", "nameT", p.name, "prizeBox", p.box, "itemCam", Make<Camera>("ItemCamera"));
        // All ten gems start ten units above the origin; the first test expects every one of them
        // to be destroyed once the sequence ends.
        var gems = Enumerable.Range(0, 10).Select(i => new GameObject("Gem" + i)).ToArray();
        foreach (var g in gems) g.transform.position = new Vector3(0, 10, 0);
        p.indicators = Enumerable.Range(0, 10).Select(i => Make<MeshRenderer>("Power" + i)).ToArray();
        var sequence = Wire<PrizeGemSequence>(p.machine, "gemPool", gems, "powerOn", new Material { name = "On" }, "powerIndicators", p.indicators,
            "machineButton", new GameObject("MachineButton").transform, "soundFX", Enumerable.Range(0, 4).Select(i => Make<AudioSource>("Sound" + i)).ToArray(),
            "blastFlash", Make<Image>("Flash"), "unlockPrizeScript", p.unlock, "flickerParticles", Make<ParticleSystem>("Flicker"));
        p.menu = Wire<PrizeMenuScript>(menuObject, "unlockPrizeScript", p.unlock, "canvasButtonImage", Make<Image>("Button"), "itemNameText", p.menuText,
            "prizeGemSequence", sequence, "backButton", Wire<BackButton>("Back", "currentScene", "OpenPrize"));
        p.unlock.Set("prizeMenuScript", p.menu);
        p.machine.SetActive(true);
        // When start is false the menu never activates, so the tests can call ShowItem on their
        // own.
        menuObject.SetActive(start);
        Host.Step();
        return p;
    }

    [Fact]
    public void TenGemsLandAndARandomUnownedPrizeIsShownAndPaidFor()
    {
        // Worked number: 130 matter pays for one prize and leaves 30, as the later asserts expect.
        Matter.instance.amount = 130;
        Unlocks.instance.unlockedItems.Add("Red");
        PrizeScene p = Prize();
        Assert.Equal(PrizeMenuScript.ButtonMode.open, p.menu.buttonMode);
        Assert.Equal("CREATE A PRIZE!", p.name.text);

        p.menu.Press();
        // While the sequence runs, the button stops taking raycasts; it takes them again once the
        // prize is shown.
        Assert.False(p.menu.canvasButtonImage.raycastTarget);
        Host.Run(3f);

        Assert.All(p.indicators, r => Assert.Equal("On", r.material.name));
        Assert.All(Enumerable.Range(0, 10), i => Assert.Null(GameObject.Find("Gem" + i)));
        Assert.False(p.machine.activeSelf);
        string prize = p.menu.item;
        // The prize must be winnable and not already owned, so Red is excluded.
        Assert.Contains(prize, Prizes.winnable.SelectMany(w => w).Where(n => n != "Red"));
        Assert.StartsWith(prize, p.name.text);
        Assert.Single(Host.Objects(prize + "(Clone)"));
        Assert.Equal(30, Matter.instance.amount);
        Assert.Equal(new[] { "Red", prize }, Unlocks.instance.unlockedItems);
        Assert.Equal(1, AchievementTracking.instance.matterPrizesOpened);
        Assert.True(p.menu.canvasButtonImage.raycastTarget);
        // Replacing Unlocks and loading again proves the purchase reached disk: 30 matter and two
        // unlocked items.
        Unlocks.instance = new Unlocks();
        SaveAndLoad.LoadAll();
        Assert.Equal((30, 2), (Matter.instance.amount, Unlocks.instance.unlockedItems.Count));

        // In finish mode a second press unloads OpenPrize and shows the game-over menu again.
        p.menu.Press();
        Assert.Equal(new[] { "OpenPrize" }, SceneManager.unloaded);
        Assert.True(GameOverMenuScript.instance.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("Strafer", "Strafer", "Ships")]
    [InlineData("Anti-Matter", "Anti-Matter Thruster", "Thrusters")]
    public void UnlockPrize_NeverAnOwnedPrizeAndItsCategorySetsFolderAndName(string left, string shown, string category)
    {
        // Leaves exactly one prize unowned, so the random pick is forced to it.
        Unlocks.instance.unlockedItems.AddRange(Prizes.winnable.SelectMany(w => w).Where(n => n != left));
        Matter.instance.amount = 100;
        // Signs in first, so the test can read the cloud save that ShowItem writes.
        PlayGamesPlatform.Instance.Authenticate(null);
        PrizeScene p = Prize(start: false);

        p.unlock.ShowItem(false);

        Assert.Equal(shown, p.name.text);
        Assert.Equal(category, p.menu.category);
        // With false, ShowItem leaves matter at 100.
        Assert.Equal(100, Matter.instance.amount);
        Assert.Equal(PrizeMenuScript.ButtonMode.finish, p.menu.buttonMode);
        string written = null;
        PlayGamesPlatform.Instance.SavedGame.FetchAllSavedGames(GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork, (s, list) => written = list.Single().Description);
        Assert.StartsWith("Saved On: ", written);
    }

    [Fact]
    public void UnlockPrize_WithEveryPrizeOwnedShowsTheErrorAndTakesNoMatter()
    {
        Unlocks.instance.unlockedItems.AddRange(Prizes.winnable.SelectMany(w => w));
        Matter.instance.amount = 100;
        PrizeScene p = Prize(start: false);

        p.unlock.ShowItem(true);

        Assert.Equal("ERROR. NO MATTER HAS BEEN DEDUCTED", p.name.text);
        Assert.Equal(100, Matter.instance.amount);
        Assert.Equal(PrizeMenuScript.ButtonMode.error, p.menu.buttonMode);
        // No matter file is written at all when nothing is unlocked.
        Assert.False(File.Exists(Path.Combine(saves, "matter.s")));
    }

    [Fact]
    public void PrizeMenu_UnderAHundredMatterTellsToTapAndGoesBack()
    {
        // Worked number: 99 is one short of the 100 a prize costs, so the menu opens in its
        // return-only state.
        Matter.instance.amount = 99;
        PrizeScene p = Prize();
        Assert.Equal("Error. Tap to return.", p.menuText.text);
        p.menu.Press();
        Assert.Equal(new[] { "OpenPrize" }, SceneManager.unloaded);
        Assert.Equal(99, Matter.instance.amount);
    }

    /// <summary>
    /// Counts the Continue messages that NextStepButton delivers to the receiver object.
    /// </summary>
    sealed class Receiver : MonoBehaviour
    {
        public int continued;
        void Continue() => continued++;
    }

    static readonly Rect mini = new Rect(0.25f, 0.25f, 0.5f, 0.5f), max = new Rect(0, 0, 1, 1);

    static Camera PrizeView()
    {
        var cam = Make<Camera>("ItemCamera");
        cam.rect = mini;
        Wire<FullscreenCameraToggle>(cam.gameObject, "max", max, "mini", mini, "targetBG", Make<CanvasGroup>("PrizeBG"));
        return cam;
    }

    [Fact]
    public void ATouchAfterASecondTogglesTheViewAndContinueIsSentOnce()
    {
        Camera cam = PrizeView();
        var tap = new GameObject("Tap");
        tap.transform.SetParent(cam.transform);
        tap.AddComponent<ClearPrizeTap>();
        var receiver = new GameObject("Receiver", typeof(Receiver)).GetComponent<Receiver>();
        Wire<NextStepButton>("Next", "receiver", receiver.gameObject);
        Host.Step();

        // A touch half a second in is ignored; the view stays small and nothing is sent.
        Input.SetTouches(new Touch());
        Host.Run(0.5f);
        Assert.Equal(mini, cam.rect);
        Assert.Equal(0, receiver.continued);
        // After 1.1 s one touch toggles the view to full screen; the following touches must not
        // send Continue more than once.
        Host.Run(0.6f);
        Input.SetTouches(new Touch());
        Host.Step();
        Input.SetTouches(new Touch());
        Host.Run(0.3f);

        Assert.Equal(max, cam.rect);
        Assert.Null(tap.GetComponent<ClearPrizeTap>());
        Assert.Equal(1, receiver.continued);
        // With timeScale at 0, a fresh NextStepButton is still expected to deliver Continue after
        // 0.7 s.
        Time.timeScale = 0;
        Wire<NextStepButton>("Next", "receiver", receiver.gameObject);
        Host.Run(0.7f);
        Input.SetTouches(new Touch());
        Host.Step();
        Assert.Equal(2, receiver.continued);
    }

    [Fact]
    public void FullscreenCamera_PressesDuringATransitionAreIgnored()
    {
        Camera cam = PrizeView();
        cam.SendMessage("ToggleSize");
        Host.Step();
        // A second toggle one step later falls inside the transition and is dropped, so the camera
        // ends at max, not back at mini.
        cam.SendMessage("ToggleSize");
        Host.Run(0.5f);
        Assert.Equal(max, cam.rect);

        cam.SendMessage("ToggleSize");
        Host.Run(0.1f);
        // Likewise 0.1 s into the return trip, so the camera finishes at mini.
        cam.SendMessage("ToggleSize");
        Host.Run(0.4f);
        Assert.Equal(mini, cam.rect);
    }
}
