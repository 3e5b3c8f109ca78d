/*
 * Tests for the ship customize scene, covering item listing, scrolling, selection, equipping, the
 * store and the customizer achievement. Each test builds a fresh scene with Customize, which wires
 * the scroller, the item row, the selection box, the equip button with its purchasing and
 * BuildShip, then steps once so their startup runs. Select sets the equip button's category before
 * it fires the selection box's trigger, so the item is judged in that category. State lives in
 * shared singletons such as Ship, Unlocks and AchievementTracking. Tests replace a singleton and
 * reload it through SaveAndLoad to show that the value was written to disk.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class CustomizeTests : GameTest
{
    /// <summary>
    /// Handles to the scene parts that tests press or read after Customize returns.
    /// </summary>
    sealed class Shop
    {
        public EquipButton equip;
        public ItemScrollerSelection selection;
        public ItemScroller scroller;
        public EnumerateGameObjects list;
        public Text label, price;
        public Button button, left, right;
        public GameObject buy, assembly, thrusters;
    }

    /// <summary>The customize scene: the item row under its scroller, the selection box, the equip and buy buttons, and the ship.</summary>
    static Shop Customize(bool inGame = false)
    {
        // label and price are the equip button's two texts, and buy is the object shown only while
        // an item can be bought.
        var s = new Shop { label = Make<Text>("Label"), price = Make<Text>("Price"), button = Make<Button>("Equip"), left = Make<Button>("Left"), right = Make<Button>("Right"), buy = new GameObject("Buy") };
        Text selected = Make<Text>("Selected");
        var prizes = new GameObject("Prizes", typeof(PurchasablePrizes)).GetComponent<PurchasablePrizes>();
        // One PurchasablePrizes instance goes to both InAppPurchasing and the selection box, so
        // pricing and purchasing read the same prize set.
        s.equip = Wire<EquipButton>(new GameObject("EquipButton", typeof(AudioSource)), "selectedT", selected, "buttonB", s.button, "buttonBG", Make<Image>("BG"),
            "buttonT", s.label, "buyButtonT", s.price, "buyButton", s.buy, "shadow", Make<Shadow>("Shadow"), "iAP", Wire<InAppPurchasing>("IAP", "purchasablePrizes", prizes));
        var cam = Make<Camera>("Camera");
        var scroller = new GameObject("Scroller");
        // The Shop's left and right buttons are the arrows that the scroller enables and disables
        // at the ends of the row.
        s.scroller = Wire<ItemScroller>(scroller, "cam", cam, "scrollBeginning", scroller, "leftButton", s.left, "rightButton", s.right);
        var row = new GameObject("Row");
        // The row is parented to the scroller, so moving the scroller carries every listed item
        // with it.
        row.transform.SetParent(scroller.transform);
        s.list = Wire<EnumerateGameObjects>(row, "lockedMaterial", new Material(), "cam", cam.transform, "itemScroller", s.scroller);
        var box = new GameObject("Selection", typeof(SphereCollider));
        // The box sits at the row's height of -0.4, so items pass through its 0.3 radius trigger
        // as the row scrolls.
        box.transform.position = new Vector3(0, -0.4f, -19.8f);
        box.GetComponent<SphereCollider>().radius = 0.3f;
        s.selection = Wire<ItemScrollerSelection>(box, "textT", selected, "cameraPos", cam.transform, "purchasablePrizes", prizes);
        s.assembly = new GameObject("BodyAssembly");
        // BuildShip is handed the assembly's first child, this Body object, as the body it
        // replaces.
        new GameObject("Body").transform.SetParent(s.assembly.transform);
        var ship = new GameObject("ThrusterMount");
        s.thrusters = new GameObject("Thrusters");
        s.thrusters.transform.SetParent(ship.transform);
        // inGame is passed through because BuildShip builds the thrusters differently in game, as
        // the fallback test checks.
        Wire<BuildShip>(ship, "bodyAssembly", s.assembly.transform, "body", s.assembly.transform.GetChild(0).gameObject, "thrusters", s.thrusters,
            "thrusterMaterial", new Material(), "inGame", inGame);
        // One step lets every wired component run its startup before a test presses or reads
        // anything.
        Host.Step();
        return s;
    }

    /// <summary>An item entering the selection box, as the engine reports it.</summary>
    static void Select(Shop s, string name, string category)
    {
        // The category must be set before the trigger, because the same item name is labelled and
        // priced against this category.
        s.equip.currentCategory = category;
        // The item is identified only by its object's name, so a new object with that name and a
        // collider acts as the listed item entering the box.
        s.selection.SendMessage("OnTriggerEnter", new GameObject(name, typeof(SphereCollider)).GetComponent<Collider>());
    }

    /// <summary>
    /// Child names of the row in sibling order, which is the listing order.
    /// </summary>
    static string[] Names(Shop s) => s.list.transform.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void CategoriesListTheirItemsAndTheSelectionShowsNameAndButton()
    {
        Shop s = Customize();
        // After 0.6 s the default category has filled the row with nine items, and each one gets a
        // 0.4 radius collider and an ItemRotater.
        Host.Run(0.6f);
        Assert.Equal(9, Names(s).Length);
        Transform last = s.list.transform.GetChild(8);
        Assert.Equal(new Vector3(8, -0.4f, -21.3f), last.position);
        Assert.Equal(0.4f, last.GetComponent<SphereCollider>().radius);
        Assert.NotNull(last.GetComponent<ItemRotater>());

        // A second tab, so the test can check that pressing one tab leaves the other tab's
        // position alone.
        GameObject other = new GameObject("Thrusters tab", typeof(Button), typeof(CategoryButton));
        var ships = Wire<CategoryButton>(new GameObject("Ships tab", typeof(Button)), "otherCategories", new[] { other }, "equipButton", s.equip, "leftArrow", s.left, "rightArrow", s.right);
        Host.Step();
        // Pressing Ships relists the row as four ships with itemPosition 12 and spacing 4. It
        // lifts its own tab to y -5 and turns its button off. The left arrow is off because the
        // first ship starts selected.
        ships.Press("Ships");
        Host.Run(0.3f);
        Assert.Equal(new[] { "Explorer", "Matter Carrier", "Matter Harvester", "Strafer" }, Names(s));
        Assert.Equal((12f, 4f), (s.list.itemPosition, s.list.itemSpacing));
        Assert.Equal((-5f, 0f), (ships.transform.position.y, other.transform.position.y));
        Assert.False(ships.GetComponent<Button>().interactable || s.left.interactable);
        Assert.Equal("EXPLORER", GameObject.Find("Selected").GetComponent<Text>().text);
        // Explorer is not unlocked, so the equip button reads LOCKED and shows the store price.
        Assert.Equal(("LOCKED", "$0.99"), (s.label.text, s.price.text));

        // One tap moves the row by one item, and 0.2 s later the second ship is in the box.
        s.scroller.TapRight();
        Host.Run(0.2f);
        Assert.Equal("MATTER CARRIER", GameObject.Find("Selected").GetComponent<Text>().text);

        GameObject strafer = GameObject.Find("Strafer");
        var rotate = strafer.AddComponent<TouchRotate>();
        rotate.cam = Make<Camera>("TouchCamera");
        rotate.cam.transform.position = strafer.transform.position - new Vector3(0, 0, 10);
        Quaternion before = strafer.transform.rotation;
        Input.SetTouches(new Touch { phase = TouchPhase.Began });
        Host.Step();
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(30, 0) });
        Host.Step();
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(30, 0) });
        Host.Step(0.05f);
        // The expected yaw is 20 × (2/60 + 0.05) − 60, about −58.3 degrees, on the assumption that
        // the two plain steps last 1/60 s each.
        Assert.Equal(before * Quaternion.Euler(0, 20f * (2f / 60 + 0.05f) - 60, 0), strafer.transform.rotation);
    }

    [Fact]
    public void ItemScroller_TheArrowsStopAtTheFirstAndLastItem()
    {
        Shop s = Customize();
        // Shows the four ships directly, without pressing a category tab.
        s.list.ShowCosmetics("Unlocks/Ships");
        Host.Run(0.3f);
        // With four ships 4 apart, three taps reach the last item at x = -12, and the fourth tap
        // changes nothing because the right arrow is already off.
        for (int i = 0; i < 4; i++) s.scroller.TapRight();
        Assert.Equal(-12f, s.scroller.transform.position.x);
        Assert.False(s.right.interactable);
        for (int i = 0; i < 4; i++) s.scroller.TapLeft();
        Assert.Equal(0f, s.scroller.transform.position.x);
        Assert.False(s.left.interactable);
        Assert.True(s.right.interactable);
    }

    [Fact]
    public void ItemScrollerSelection_EquippedIgnoresCaseEmptyIsLockedTouchBoxIsIgnored()
    {
        Shop s = Customize();
        // The body is stored in lower case while the unlocked name is capitalised, so the UNEQUIP
        // label shows that the match ignores case.
        Ship.instance.body = "strafer";
        Unlocks.instance.unlockedItems.Add("Strafer");
        Select(s, "Strafer", "Ships");
        Assert.Equal("UNEQUIP", s.label.text);

        // An empty selection counts as locked, with no price and the buy object hidden.
        s.selection.SetSelection("");
        Assert.Equal(("LOCKED", "-", false), (s.label.text, s.price.text, s.buy.activeSelf));

        // A collider tagged TouchBox is ignored, so the selected text keeps the empty value left
        // by SetSelection("").
        var touchBox = new GameObject("TouchBox", typeof(SphereCollider)) { tag = "TouchBox" };
        s.selection.SendMessage("OnTriggerEnter", touchBox.GetComponent<Collider>());
        Assert.Equal("", GameObject.Find("Selected").GetComponent<Text>().text);
    }

    [Fact]
    public void EquipRebuildsTheShipAndUnequipGoesBackToDefault()
    {
        // Unlocks are added before Customize, so the scene starts up with them already owned.
        Unlocks.instance.unlockedItems.AddRange(new[] { "Strafer", "Red" });
        Shop s = Customize();
        Select(s, "Strafer", "Ships");
        Assert.Equal("EQUIP", s.label.text);

        // Equipping stores the body upper-cased and rebuilds the assembly with only the chosen
        // ship. The default thrusters are rebuilt at the scale and offset asserted below.
        s.equip.Press();
        Assert.Equal("STRAFER", Ship.instance.body);
        Assert.Equal(new[] { "Strafer" }, s.assembly.transform.Cast<Transform>().Select(t => t.name));
        Transform thrusters = s.thrusters.transform.parent.GetChild(0);
        Assert.Equal(("DefaultThrusters", new Vector3(1.25f, 1.4f, 1f), new Vector3(0, 0, -1.2f)), (thrusters.name, thrusters.localScale, thrusters.localPosition));
        Assert.Equal("UNEQUIP", s.label.text);
        Select(s, "Red", "Thrusters");
        s.equip.Press();
        Assert.Equal("Red", s.thrusters.transform.parent.GetChild(0).name);

        // Pressing the equipped thrusters again unequips them back to Default, while the body
        // stays equipped through the reload.
        s.equip.Press();
        Assert.Equal("Default", Ship.instance.thrusters);
        Ship.instance = new Ship();
        SaveAndLoad.LoadShip();
        Assert.Equal(("STRAFER", "Default"), (Ship.instance.body, Ship.instance.thrusters));
    }

    [Fact]
    public void BuildShip_AMissingPrefabFallsBackToDefaultAndInGameChainsTheThruster()
    {
        // Neither Golden item has a prefab to build, so both fall back to Default and the stored
        // ship is rewritten to match.
        Ship.instance = new Ship { body = "Golden", thrusters = "Golden" };
        Shop s = Customize(inGame: true);

        Assert.Equal(("Default", "Default"), (Ship.instance.body, Ship.instance.thrusters));
        Assert.Equal("DefaultShip", s.assembly.transform.GetChild(0).name);
        Transform thrusters = s.thrusters.transform.parent.GetChild(0);
        Assert.Equal("DefaultThrusters", thrusters.name);
        // In game the default thrusters hold a master as their first child and a cube as their
        // second. After one step both sit at y 0.015, and the cube's connectors point at the
        // master.
        Transform master = thrusters.GetChild(0), cube = thrusters.GetChild(1);
        Host.Step();
        Assert.Equal(0.015f, master.position.y, 4);
        Assert.Equal(0.015f, cube.position.y, 4);
        Assert.Same(master, cube.GetComponent<ThrusterCubeConnectors>().master);
    }

    [Fact]
    public void StorePricesOwnedItemsAndPurchasesThatComplete()
    {
        Shop s = Customize();
        Select(s, "Strafer", "Ships");
        // An unowned ship shows LOCKED, its price and the buy object.
        Assert.Equal(("LOCKED", "$0.99", true), (s.label.text, s.price.text, s.buy.activeSelf));

        // A press while purchases are not completing unlocks nothing and disables the button.
        // After CompletePurchases(true), the next press unlocks Strafer and the label becomes
        // EQUIP.
        s.equip.Press();
        Assert.Empty(Unlocks.instance.unlockedItems);
        Assert.False(s.button.interactable);
        UnityPurchasing.CompletePurchases(true);
        s.equip.Press();
        Assert.Equal(new[] { "Strafer" }, Unlocks.instance.unlockedItems);
        Assert.Equal("EQUIP", s.label.text);
        Unlocks.instance = new Unlocks();
        SaveAndLoad.LoadUnlocks();
        Assert.Equal(new[] { "Strafer" }, Unlocks.instance.unlockedItems);

        // An item whose product is already marked owned is unlocked as soon as it is selected.
        UnityPurchasing.MarkOwned("explorer_ship");
        Select(s, "Explorer", "Ships");
        Assert.Contains("Explorer", Unlocks.instance.unlockedItems);
        Assert.Equal("EQUIP", s.label.text);

        // With in-app purchasing turned off, a locked item shows no price and no buy object.
        GSettings.instance.inAppPurchasing = false;
        Select(s, "Water", "Thrusters");
        Assert.Equal(("LOCKED", "-", false), (s.label.text, s.price.text, s.buy.activeSelf));
    }

    [Fact]
    public void CustomizerIsReportedOnceWhenBodyAndThrustersAreBothNonDefault()
    {
        // Signing in lets achievement reports be recorded on the platform.
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.Authenticate(null);
        Unlocks.instance.unlockedItems.AddRange(new[] { "Strafer", "Red" });
        Shop s = Customize();
        Select(s, "Strafer", "Ships");
        s.equip.Press();
        // A non-default body alone is not enough to report.
        Assert.Empty(PlayGamesPlatform.Instance.reportedAchievements);
        Select(s, "Red", "Thrusters");
        s.equip.Press();
        // Later presses unequip and re-equip the thrusters, yet the achievement is reported only
        // once, and the unlocked flag survives a reload.
        s.equip.Press();
        s.equip.Press();
        Assert.Equal(new[] { "ACHIEVEMENT_ID_CUSTOMIZER" }, PlayGamesPlatform.Instance.reportedAchievements);
        AchievementTracking.instance = new AchievementTracking();
        SaveAndLoad.LoadAchievements();
        Assert.True(AchievementTracking.instance.customizerUnlocked);
    }
}
