/*
 * Chooses and displays a won prize. ShowItem calls PickPrize, which gathers every winnable
 * thruster and ship not yet unlocked and picks one at random. DetermineItemCategory sets the spawn
 * pose and the menu's category as a side effect. ShowItem then loads the prefab, frames the item
 * camera and records the unlock. It optionally deducts matter, saves locally and, when signed in,
 * to the cloud, then sets the menu button to finish or error. NewPrize clears the shown prize for
 * another round.
 */
using _Scripts;
using DG.Tweening;
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockPrize : MonoBehaviour
{
    private string unlockedItem;
    private string itemCategory;
    public Text nameT;
    public GameObject prizeBox;
    private GameObject prizeShown;
    [SerializeField]
    private Camera itemCam;
    [SerializeField]
    private PrizeMenuScript prizeMenuScript;
    [SerializeField]
    private NextStepButton continueButton;
    private Vector3 spawnPos;
    private Quaternion spawnRot;
    private Quaternion itemCamShipViewRot = new Quaternion(0.3f, 0.0f, 0.0f, 1f);
    private Vector3 itemCamShipViewPos = new Vector3(0.0f, 15f, 0.0f);
    private Vector3 itemCamThrusterViewPos = new Vector3(0.0f, 13.5f, 0.0f);

    public bool PickPrize()
    {
        var remainingItems = new List<string>();
        // Parallel to remainingItems: the entry at the same index holds 0 for a thruster or 1 for
        // a ship.
        var remainingCategories = new List<int>();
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
            unlockedItem = remainingItems[0];
            itemCategory = DetermineItemCategory(remainingCategories[0]);
        }
        else
        {
            // Integer Random.Range excludes the upper bound, so 5 remaining items give a pick from
            // 0 to 4.
            var pick = Random.Range(0, remainingItems.Count);
            itemCategory = DetermineItemCategory(remainingCategories[pick]);
            unlockedItem = remainingItems[pick];
        }
        return true;
    }

    public void ShowItem(bool useCoins)
    {
        if (PickPrize())
        {
            var prefab = Resources.Load<GameObject>("Unlocks/" + itemCategory + "/" + unlockedItem);
            var prize = Instantiate(prefab, spawnPos, spawnRot);
            prize.AddComponent<ItemRotater>();
            // SetParent keeps the world position by default, so the next line places the prize at
            // spawnPos relative to this object.
            prize.transform.SetParent(transform);
            prize.transform.localPosition = spawnPos;
            // The label comes from the prefab asset's name, not from the list entry.
            nameT.text = prefab.name;
            if (itemCategory == "Thrusters")
            {
                nameT.text += " Thruster";
                itemCam.transform.position = itemCamThrusterViewPos;
                itemCam.transform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 1f);
            }
            if (itemCategory == "Ships")
            {
                itemCam.transform.position = itemCamShipViewPos;
                itemCam.transform.rotation = itemCamShipViewRot;
            }
            prizeShown = prize;
            // Added before SaveUnlocks so the new item is saved and PickPrize no longer offers it.
            Unlocks.instance.unlockedItems.Add(unlockedItem);
            // With useCoins false, the prize is given without touching matter.
            if (useCoins)
            {
                Matter.instance.amount -= Prizes.prizeCost;
                SaveAndLoad.SaveMatter();
            }
            prizeMenuScript.item = unlockedItem;
            AchievementTracking.instance.matterPrizesOpened++;
            SaveAndLoad.SaveAchievements();
            SaveAndLoad.SaveUnlocks();
            if (PlayGamesPlatform.Instance.IsAuthenticated())
                SaveAndLoadCloud.AutoSave();
            prizeMenuScript.buttonMode = PrizeMenuScript.ButtonMode.finish;
            prizeMenuScript.canvasButtonImage.raycastTarget = true;
        }
        else
        {
            // Nothing is left to win, so nothing is deducted or saved, and error mode makes the
            // next tap go back.
            prizeBox.SetActive(true);
            prizeMenuScript.buttonMode = PrizeMenuScript.ButtonMode.error;
            prizeMenuScript.canvasButtonImage.raycastTarget = true;
            nameT.text = "ERROR. NO MATTER HAS BEEN DEDUCTED";
        }
    }

    public void NewPrize()
    {
        // Resets only when another prize is affordable; otherwise the previous prize stays on
        // screen.
        if (Matter.instance.amount >= Prizes.prizeCost)
        {
            if (prizeShown != null)
                Destroy(prizeShown);
            prizeBox.SetActive(true);
            nameT.text = "CREATE A PRIZE!";
        }
    }

    /// <summary>
    /// The returned name also forms the Resources path, e.g. index 1 with Explorer loads
    /// "Unlocks/Ships/Explorer".
    /// </summary>
    private string DetermineItemCategory(int i) 
    {
        switch (i)
        {
            case 0:
                spawnPos = new Vector3(0.0f, -0.35f, 0.3f);
                spawnRot = Quaternion.Euler(90f, 0.0f, 0.0f);
                prizeMenuScript.category = "Thrusters";
                return "Thrusters";
            case 1:
                spawnPos = new Vector3(0.0f, 0.0f, 1.75f);
                spawnRot = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                prizeMenuScript.category = "Ships";
                return "Ships";
            // Any other index returns null and leaves spawnPos and spawnRot as they were.
            default:
                return null;
        }
    }
}
