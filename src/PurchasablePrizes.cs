/*
 * Lists store items by category, pairing each display name with a store product ID. Index 0 holds
 * thrusters and index 1 ships, matching the layout of Prizes.winnable.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class PurchasablePrizes : UnityEngine.MonoBehaviour {
    /// <summary>
    /// A display name plus the product identifier used for the store.
    /// </summary>
    public class PurchasableItem {
            public string name { get; set; }
            public string storeID { get; set; }
    }
    /// <summary>
    /// The thruster list includes Lava, which does not appear in Prizes.winnable; names here must
    /// match those lists exactly to refer to the same item.
    /// </summary>
    public List<PurchasableItem[]> purchasable = new List<PurchasableItem[]>()
    {
        new PurchasableItem[] {
            new PurchasableItem() { name="Anti-Matter", storeID="anti_matter_thruster" },
            new PurchasableItem() { name="Rainbow", storeID="rainbow_thruster" },
            new PurchasableItem() { name="Red", storeID="red_thruster" },
            new PurchasableItem() { name="Orange", storeID="orange_thruster" },
            new PurchasableItem() { name="Purple", storeID="purple_thruster" },
            new PurchasableItem() { name="Pink", storeID="pink_thruster" },
            new PurchasableItem() { name="Ghost", storeID="ghostly_thruster" },
            new PurchasableItem() { name="Water", storeID="water_thruster" },
            new PurchasableItem() { name="Lava", storeID="lava_thruster" }
        },
        new PurchasableItem[] {
            new PurchasableItem() { name="Explorer", storeID="explorer_ship" },
            new PurchasableItem() { name="Matter Harvester", storeID="matter_harvester_ship" },
            new PurchasableItem() { name="Strafer", storeID="strafer_ship" },
            new PurchasableItem() { name="Matter Carrier", storeID="matter_carrier_ship" }
        }
    };
}
