using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using RenneVio.Patterns;

/// <summary>
/// Routes a completed purchase to its game effect by product type and by a substring of the product
/// id.
/// </summary>
public class BillingListener : MonoBehaviour
{
    public Action<int> OnBuyedCoin;         // CoinIndex
    public Action OnBuyedRemoveAd;
    public Action RestoreAction;
    public void OnBuyed(ProductType pt, string pID)
    {
        switch (pt)
        {
            case ProductType.Consumable:
                // Matches any consumable id that contains "coin". The coin index comes from the
                // id's last character minus one, so "coin_3" gives index 2. Only a single trailing
                // digit is read, and int.Parse throws if that last character is not a digit.
                if (pID.IndexOf("coin") >= 0)
                {
                    if (OnBuyedCoin != null)
                        OnBuyedCoin(int.Parse(pID[pID.Length - 1].ToString()) - 1);
                }
                break;
            case ProductType.NonConsumable:
                // The ad-removal flag and banner change apply even when no OnBuyedRemoveAd
                // listener is set. The popup is removed only when a listener exists.
                if (pID.IndexOf("remove_ad") >= 0)
                {
                    Main.Instance.RemoveAd = true;
                    Singleton<AdManager>.Instance.ShowBanner(false);

                    if (OnBuyedRemoveAd != null)
                    {
                        OnBuyedRemoveAd();
                        PopupManager.Instance.RemoveAdRemovePopup();
                    }
                }
                break;
            default:
                break;
        }
    }
}
/// <summary>
/// Wraps Unity IAP. The store calls the IStoreListener methods in the EVENTS region.
/// </summary>
public class BillingManager2 : Singleton<BillingManager2>, IStoreListener
{
    public BillingListener billingListener;

#region Variables
    private string unloadText = "unknown";
    public string[] consumableProductsID;
    public string[] nonConsumableProductsID;

    /// <summary>
    /// These are static, so the initialized state is shared by every instance and survives scene
    /// reloads.
    /// </summary>
    private static IStoreController storeController;
    private static IExtensionProvider extensionProvider;
#endregion


#region InitAndBuyProgressing
    public void InitBillingManager2()
    {
        // If already been initialized, return
        if (IsInitialized())
        {
            return;
        }

        // Ids are lowercased before they are registered. ProcessPurchase compares ids exactly and
        // keyword lookups are case-sensitive, so callers must pass lowercase ids and keywords.
        for (int i = 0; i < consumableProductsID.Length; i++)
            consumableProductsID[i] = consumableProductsID[i].ToLower();
        for (int i = 0; i < nonConsumableProductsID.Length; i++)
            nonConsumableProductsID[i] = nonConsumableProductsID[i].ToLower();

        // Create a builder, first passing in a suite of Unity provided stores.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        InitProducts(builder, ProductType.Consumable, consumableProductsID);
        InitProducts(builder, ProductType.NonConsumable, nonConsumableProductsID);
        // Initialization is asynchronous. The store counts as ready only after OnInitialized has
        // set both references.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Returns unloadText when the store is not initialized, the id is not registered, or the store
    /// gives an empty price string.
    /// </summary>
    public string GetPriceByIdentifier(ProductType productType, string id)
    {
        if (!IsInitialized())
        {
            return unloadText;
        }

        Product product = storeController.products.WithID(id);
        if (product == null)
        {
            return unloadText;
        }

        if (product.metadata.localizedPriceString != "")
        {
            return product.metadata.localizedPriceString;
        }
        else
        {
            return unloadText;
        }
    }

    /// <summary> 웹상점에 해당 id가 등록된 상점인지 조사하고 판매활성화된 경우 BuyProductID호출해 결제 </summary>
    public void BuyItem(string id, ProductType pt) {
        if (!IsInitialized())
            return;

        Product pip = storeController.products.WithID(id);
        if (pip == null) return;

        BuyProductID(id);
    }

    /// <summary>
    /// Restore runs only on Apple platforms and does nothing elsewhere. Restored items arrive
    /// through ProcessPurchase, while this callback only clears the loading indicator.
    /// </summary>
    public void RestorePurchase()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            return;
        }

        // If we are running on an Apple device ...
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            PopupManager.Instance.SetLoading(true);
            // ... begin restoring purchases
            extensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(
                (result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                PopupManager.Instance.SetLoading(false);
            });
        }
    }

    /// <summary>
    /// Matching is a case-sensitive substring test. Returns an empty array when nothing matches and
    /// null for product types other than consumable and non-consumable.
    /// </summary>
    public string[] GetProductIdsByKeywords(ProductType pt, string keyWord)
    {
        string[] ProductIds = pt == ProductType.Consumable ? consumableProductsID :
            pt == ProductType.NonConsumable ? nonConsumableProductsID : null;

        if (ProductIds == null)
            return null;

        List<string> ps = new List<string>();
        for (int i = 0; i < ProductIds.Length; i++)
        {
            if (ProductIds[i].IndexOf(keyWord) >= 0)
                ps.Add(ProductIds[i]);
        }

        return ps.ToArray();
    }

    public string[] GetPriceByKeyword(ProductType productType, string keyWord)
    {
        if (!IsInitialized())
        {
            return null;
        }

        List<string> priceValues = new List<string>();
        var ids = GetProductIdsByKeywords(productType, keyWord);
        if (ids == null)
        {
            return null;
        }

        for (int i = 0; i < ids.Length; i++)
        {
            Product product = storeController.products.WithID(ids[i]);
            // Unregistered ids are skipped, so the prices may be fewer than the matched ids and
            // their indices may not line up.
            if (!object.ReferenceEquals(product, null))
            {
                priceValues.Add(product.metadata.localizedPriceString);
            }
        }

        return priceValues.ToArray();
    }

    #endregion

#region EVENTS.

    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        // Overall Purchasing system, configured with products for this application.
        storeController = sc;
        // Store specific subsystem, for accessing device-specific store features.
        extensionProvider = ep;
    }

    private void InitProducts(ConfigurationBuilder builder, ProductType productType, string[] productIDs)
    {
        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        for (var i = 0; i < productIDs.Length; i++)
        {
            var product = productIDs[i];
            // The same id is used as the identifier for both the Apple and the Google Play store.
            builder.AddProduct(product, productType, new IDs()
            {
                { product, AppleAppStore.Name },
                { product, GooglePlay.Name }
            });
        }
    }

    /// <summary> Returns the product ID list for the given ProductType, or null for other types.</summary>
    private string[] GetProductIdsByType(ProductType pt)
    {
        switch (pt)
        {
            case ProductType.Consumable:
                {
                    return consumableProductsID;
                }

            case ProductType.NonConsumable:
                {
                    return nonConsumableProductsID;
                }

            default:
                return null;
        }
    }

    /// <summary>BuyProductID() tries to turn on inAppBilling library,  call InitiatingPurchase() and turn off
    /// when Purchase meets exception logs.</summary>
    private void BuyProductID(string productId)
    {
        // The loading indicator is shown only when a purchase actually starts. If InitiatePurchase
        // throws, it is cleared again here.
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing
                // system's products collection.
                Product product = storeController.products.WithID(productId);
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    PopupManager.Instance.SetLoading(true);
                    storeController.InitiatePurchase(product);
                }
            }
        }
        catch (Exception)
        {
            PopupManager.Instance.SetLoading(false);
        }
    }

    /// <summary> Called when a purchase completes </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;

        // Cleared before the reward is dispatched, so the UI is unblocked even if OnBuyed throws.
        PopupManager.Instance.SetLoading(false);

        // An id listed in both arrays would be dispatched twice, once for each type.
        for (int i = 0; i < consumableProductsID.Length; i++)
        {
            if (consumableProductsID[i] == id)
                billingListener.OnBuyed(ProductType.Consumable, id);
        }
        for (int i = 0; i < nonConsumableProductsID.Length; i++)
        {
            if (nonConsumableProductsID[i] == id)
                billingListener.OnBuyed(ProductType.NonConsumable, id);
        }

        // Return a flag indicating wither this product has completely been received, or if the application needs
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still
        // saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary> Called when a purchase fails </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        PopupManager.Instance.SetLoading(false);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    #endregion

    // Returns true when Unity IAP(BillingInit) is initialized.
    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return storeController != null && extensionProvider != null;
    }

}
