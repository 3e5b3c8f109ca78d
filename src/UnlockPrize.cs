using _Scripts;
using DG.Tweening;
using GooglePlayGames;

public class UnlockPrize : UnityEngine.MonoBehaviour
{
    private string unlockedItem;
    private string itemCategory;
    public UnityEngine.UI.Text nameT;
    public UnityEngine.GameObject prizeBox;
    private UnityEngine.GameObject prizeShown;
    [UnityEngine.SerializeField]
    private UnityEngine.Camera itemCam;
    [UnityEngine.SerializeField]
    private PrizeMenuScript prizeMenuScript;
    [UnityEngine.SerializeField]
    private NextStepButton continueButton;
    private UnityEngine.Vector3 spawnPos = default(UnityEngine.Vector3);
    private UnityEngine.Quaternion spawnRot = default(UnityEngine.Quaternion);
    private UnityEngine.Quaternion itemCamShipViewRot = new UnityEngine.Quaternion(0.3f, 0.0f, 0.0f, 1f);
    private UnityEngine.Vector3 itemCamShipViewPos = new UnityEngine.Vector3(0.0f, 15f, 0.0f);
    private UnityEngine.Vector3 itemCamThrusterViewPos = new UnityEngine.Vector3(0.0f, 13.5f, 0.0f);

    /// <summary>
    /// Gathers every winnable item not yet unlocked, keeping a parallel list of category indexes so
    /// both lists share one pick index. Returns false when everything is owned.
    /// </summary>
    public bool PickPrize()
    {
        var remainingItems = new System.Collections.Generic.List<string>();
        var remainingCategories = new System.Collections.Generic.List<int>();
        foreach (var thruster in Prizes.winnable[0])
        {
            if (!Unlocks.instance.unlockedItems.Contains(thruster))
            {
                remainingItems.Add(thruster);
                remainingCategories.Add(0);
            }
        }
        foreach (var ship in Prizes.winnable[1])
        {
            if (!Unlocks.instance.unlockedItems.Contains(ship))
            {
                remainingItems.Add(ship);
                remainingCategories.Add(1);
            }
        }
        if (remainingItems.Count == 0)
            return false;
        if (remainingItems.Count == 1)
        {
            this.unlockedItem = remainingItems[0];
            // DetermineItemCategory also sets the spawn pose and the menu's category, so it must
            // run before ShowItem spawns the item.
            this.itemCategory = this.DetermineItemCategory(remainingCategories[0]);
        }
        else
        {
            // The upper bound is exclusive, so with 3 remaining items the pick is 0, 1 or 2.
            var pick = UnityEngine.Random.Range(0, remainingItems.Count);
            this.itemCategory = this.DetermineItemCategory(remainingCategories[pick]);
            this.unlockedItem = remainingItems[pick];
        }
        return true;
    }

    /// <summary>
    /// The prize is recorded as unlocked, and matter deducted when useCoins is true, only after the
    /// item has spawned; on failure nothing is deducted.
    /// </summary>
    public void ShowItem(bool useCoins)
    {
        if (this.PickPrize())
        {
            // The path is Unlocks/<Thrusters|Ships>/<name>, so prefab names must match the prize
            // strings exactly.
            var original = UnityEngine.Resources.Load<UnityEngine.GameObject>("Unlocks/" + this.itemCategory + "/" + this.unlockedItem);
            var gameObject = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object)original, this.spawnPos, this.spawnRot);
            gameObject.AddComponent<ItemRotater>();
            gameObject.transform.SetParent(((UnityEngine.Component)this).transform);
            // Reset after parenting so spawnPos is taken relative to this object.
            gameObject.transform.localPosition = this.spawnPos;
            this.nameT.text = ((UnityEngine.Object)original).name.ToString();
            if (this.itemCategory == "Thrusters")
            {
                this.nameT.text = this.nameT.text + " Thruster";
                ((UnityEngine.Component)this.itemCam).transform.position = this.itemCamThrusterViewPos;
                ((UnityEngine.Component)this.itemCam).transform.rotation = new UnityEngine.Quaternion(0.0f, 0.0f, 0.0f, 1f);
            }
            if (this.itemCategory == "Ships")
            {
                ((UnityEngine.Component)this.itemCam).transform.position = this.itemCamShipViewPos;
                ((UnityEngine.Component)this.itemCam).transform.rotation = this.itemCamShipViewRot;
            }
            this.prizeShown = gameObject;
            // Saves follow the deduction so matter, achievements and unlocks are stored together;
            // the cloud copy is written only when signed in.
            Unlocks.instance.unlockedItems.Add(this.unlockedItem);
            if (useCoins)
            {
                Matter.instance.amount = Matter.instance.amount - Prizes.prizeCost;
                _Scripts.SaveAndLoad.SaveMatter();
            }
            this.prizeMenuScript.item = this.unlockedItem;
            AchievementTracking.instance.matterPrizesOpened = AchievementTracking.instance.matterPrizesOpened + 1;
            _Scripts.SaveAndLoad.SaveAchievements();
            _Scripts.SaveAndLoad.SaveUnlocks();
            if (PlayGamesPlatform.Instance.IsAuthenticated())
                _Scripts.SaveAndLoadCloud.AutoSave();
            this.prizeMenuScript.buttonMode =  PrizeMenuScript.ButtonMode.finish;
            ((UnityEngine.UI.Graphic)this.prizeMenuScript.canvasButtonImage).raycastTarget = true;
        }
        else
        {
            this.prizeBox.SetActive(true);
            this.prizeMenuScript.buttonMode = PrizeMenuScript.ButtonMode.error;
            ((UnityEngine.UI.Graphic)this.prizeMenuScript.canvasButtonImage).raycastTarget = true;
            this.nameT.text = "ERROR. NO MATTER HAS BEEN DEDUCTED";
        }
    }

    /// <summary>
    /// Clears the previous prize and rearms the box, only when another prize is affordable.
    /// </summary>
    public void NewPrize()
    {
        if (Matter.instance.amount >= Prizes.prizeCost)
        {
            if ((UnityEngine.Object)this.prizeShown != (UnityEngine.Object)null)
                UnityEngine.Object.Destroy((UnityEngine.Object)this.prizeShown);
            this.prizeBox.SetActive(true);
            this.nameT.text = "CREATE A PRIZE!";
        }
    }

    /// <summary>
    /// Maps a category index to its resource folder name; any other index returns null.
    /// </summary>
    private string DetermineItemCategory(int i) 
    {
        switch (i)
        {
            case 0:
                this.spawnPos = new UnityEngine.Vector3(0.0f, -0.35f, 0.3f);
                this.spawnRot = UnityEngine.Quaternion.Euler(90f, 0.0f, 0.0f);
                this.prizeMenuScript.category = "Thrusters";
                return "Thrusters";
            case 1:
                this.spawnPos = new UnityEngine.Vector3(0.0f, 0.0f, 1.75f);
                this.spawnRot = UnityEngine.Quaternion.Euler(0.0f, 0.0f, 0.0f);
                this.prizeMenuScript.category = "Ships";
                return "Ships";
            default:
                return (string)null;
        }
    }
}
