using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sets up the store with every storeID of PurchasablePrizes, gives their prices, and unlocks an
/// item once the store completes its purchase.
/// </summary>
public class InAppPurchasing : MonoBehaviour, IStoreListener
{
    [SerializeField]
    PurchasablePrizes purchasablePrizes;

    IStoreController storeController;

    void Start()
    {
        var builder = ConfigurationBuilder.Instance();
        foreach (PurchasablePrizes.PurchasableItem[] category in purchasablePrizes.purchasable)
            foreach (PurchasablePrizes.PurchasableItem item in category)
                builder.AddProduct(item.storeID, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return storeController != null;
    }

    /// <summary>
    /// "OWNED" when the store holds a receipt for the product, else its price text.
    /// </summary>
    public string ProductPrice(string purchaseID)
    {
        Product product = storeController.WithID(purchaseID);
        if (product.hasReceipt)
            return "OWNED";
        return product.metadata.localizedPriceString;
    }

    public void BuyItem(string purchaseID)
    {
        if (IsInitialized())
            storeController.InitiatePurchase(purchaseID);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store setup failed: " + error);
    }

    /// <summary>
    /// A completed purchase unlocks the item of that storeID and refreshes the selection.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        foreach (PurchasablePrizes.PurchasableItem[] category in purchasablePrizes.purchasable)
            foreach (PurchasablePrizes.PurchasableItem item in category)
                if (item.storeID == e.purchasedProduct.id && !Unlocks.instance.unlockedItems.Contains(item.name))
                    Unlocks.instance.unlockedItems.Add(item.name);
        SaveAndLoad.SaveUnlocks();
        ItemScrollerSelection.instance.RefreshSelection();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.id + " failed: " + reason);
    }
}
