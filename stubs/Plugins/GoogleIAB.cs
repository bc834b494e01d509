// Stand-in for Google Play billing; it never takes payment: every purchase fails as unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0067

public class GooglePurchase
{
    public string productId;
    public GooglePurchase() { }
    public GooglePurchase(string productId) { this.productId = productId; }
}

public class GoogleSkuInfo
{
}

public static class GoogleIAB
{
    public static void init(string publicKey) => Debug.Write("billing", "init");

    public static void purchaseProduct(string sku)
    {
        Debug.Write("billing", "purchase " + sku);
        GoogleIABManager.purchaseFailed("billing unavailable: no payment was made");
    }

    public static void consumeProduct(string sku) => Debug.Write("billing", "consume " + sku);
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    // A fresh start of the player has no listeners left from the last one.
    static GoogleIABManager() => Engine.Restarted += () =>
    {
        billingSupportedEvent = null; billingNotSupportedEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null;
        queryInventorySucceededEvent = null; queryInventoryFailedEvent = null; consumePurchaseFailedEvent = null;
    };

    public static void purchaseFailed(string error)
    {
        Debug.Write("billing", "purchase failed: " + error);
        purchaseFailedEvent?.Invoke(error);
    }

    // Only tests call this; the stand-in itself never reports a success.
    public static void purchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
}
