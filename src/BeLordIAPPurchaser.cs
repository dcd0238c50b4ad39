/*
 * Sells shop items and pack offers for real money through Unity IAP. InitializePurchasing
 * registers every IN_APP shop entry and every pack offer as a consumable under its catalog id, and
 * the store later calls OnInitialized, which stores the controller that BuyProductID needs. Each
 * purchase keeps its callback by product id until ProcessPurchase answers true or OnPurchaseFailed
 * answers false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Purchases for real money through the store (Unity IAP). The products are the shop items sold
/// IN_APP and the pack offers, each under its catalog id. A purchase succeeds only when the store
/// says it was paid.
/// </summary>
public class BeLordIAPPurchaser : MonoBehaviorSingleton<BeLordIAPPurchaser>, IStoreListener
{
    IStoreController storeController;
    IExtensionProvider storeExtensionProvider;
    /// <summary>
    /// Holds one callback per product id; a second BuyProductID for the same id before its answer
    /// replaces the first callback, which is then never called.
    /// </summary>
    Dictionary<string, Action<bool>> pendingPurchases = new Dictionary<string, Action<bool>>();

    public bool IsInitialized()
    {
        return storeController != null && storeExtensionProvider != null;
    }

    public void InitializePurchasing()
    {
        // Both fields are set only in OnInitialized, so a call made before that answer arrives
        // starts another initialization.
        if (IsInitialized())
            return;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ShopEntry entry in MasterList<ShopMasterList, ShopEntry>.Instance.Entries)
        {
            if (entry.CurrencyType == CurrencyType.IN_APP)
                builder.AddProduct(entry.Id, ProductType.Consumable);
        }
        foreach (PacksOffersEntry entry in MasterList<PacksOffersMasterList, PacksOffersEntry>.Instance.Entries)
        {
            builder.AddProduct(entry.Id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Starts buying a product; the callback gets true only once the store has processed the
    /// payment.
    /// </summary>
    public void BuyProductID(string productId, Action<bool> callback)
    {
        // Until OnInitialized has run, every request is answered false at once.
        Product product = IsInitialized() ? storeController.products.WithID(productId) : null;
        if (product == null || !product.availableToPurchase)
        {
            Debug.LogFormat("BuyProductID: {0} is not available", productId);
            if (callback != null)
                callback(false);
            return;
        }
        pendingPurchases[productId] = callback;
        storeController.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogFormat("IAP initialization failed: {0}", error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Complete tells the store the purchase is finished, even when no callback is pending for
        // this id.
        Answer(args.purchasedProduct.definition.id, true);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.LogFormat("Purchase of {0} failed: {1}", product.definition.id, failureReason);
        Answer(product.definition.id, false);
    }

    void Answer(string productId, bool res)
    {
        Action<bool> callback;
        if (pendingPurchases.TryGetValue(productId, out callback))
        {
            // Removing the entry before calling back means the callback runs once and can start a
            // new purchase of the same product.
            pendingPurchases.Remove(productId);
            if (callback != null)
                callback(res);
        }
    }
}
