/*
 * Sells and grants in-app products through Google Play billing and drives the two-tab shop screen
 * that picks which product to buy. Start works out whether it runs in a game scene or the main
 * menu, subscribes to the billing events and starts billing. The shop buttons call
 * CheckboxPurchase or the tab methods to set productChecked, and MakePurchase sends that id to the
 * store. A successful purchase is consumed and passed to RewardPurchase, which matches the id
 * against myProducts by index to pick the gold or gem amount. myProducts must be filled by Main
 * before any of these lookups can match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class InApps : MonoBehaviour
{
    /// <summary>
    /// Product ids indexed 0 to 14. RewardPurchase ties each index to a fixed reward, so reordering
    /// entries changes what a purchase grants.
    /// </summary>
    public string[] myProducts;
    public GoogleAnalyticsV3 googleAnalytics;
    public GameManager gameManager;
    public MainMenu mainMenu;
    /// <summary>
    /// True when a GameManager sits on this object. RewardPurchase then credits through
    /// gameManager, and otherwise through mainMenu.
    /// </summary>
    public bool ingame;
    public bool androidCanMakePayments;
    /// <summary>
    /// Full product id that MakePurchase will buy. It is set by CheckboxPurchase and by the tab
    /// methods.
    /// </summary>
    public string productChecked;
    /// <summary>
    /// Button whose checkbox is currently ticked. CheckboxPurchase unticks it before ticking a new
    /// one, so it has to refer to a button that has a Checkbox and a tk2dSprite child.
    /// </summary>
    public tk2dUIItem itemChecked;
    /// <summary>
    /// Set by ShowCoinsMenu and cleared by ShowGemsMenu.
    /// </summary>
    public bool showingCoinsMenu;
    public tk2dUIItem coinsDefaultProductButton;
    public tk2dUIItem gemsDefaultProductButton;
    public Transform coinsTabButton;
    public Transform gemsTabButton;
    public Transform coinsMenu;
    public Transform gemsMenu;

    /// <summary>
    /// Sizes myProducts to the 15 slots that Main fills, and starts on the coins tab.
    /// </summary>
    public InApps()
    {
        myProducts = new string[15];
        showingCoinsMenu = true;
    }

    public virtual void Start()
    {
        googleAnalytics = (GoogleAnalyticsV3)UnityEngine.Object.FindObjectOfType(typeof(GoogleAnalyticsV3));
        // The bool cast on a Unity object is false when the component is absent, so a GameManager
        // on the same object takes precedence over a MainMenu.
        if ((bool)(GameManager)GetComponent(typeof(GameManager)))
        {
            gameManager = (GameManager)GetComponent(typeof(GameManager));
            ingame = true;
        }
        else if ((bool)(MainMenu)GetComponent(typeof(MainMenu)))
        {
            mainMenu = (MainMenu)GetComponent(typeof(MainMenu));
        }
        // The manager events are reached through the type, so they are static and keep this
        // instance subscribed until UnsubscribeToEvents removes the same seven handlers.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSuccessful;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySuccess;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
        // Billing not supported, a failed inventory query and a failed consume all end in the same
        // "did not complete" message as a failed purchase.
        GoogleIABManager.billingNotSupportedEvent += PurchaseFailed;
        GoogleIABManager.queryInventoryFailedEvent += PurchaseFailed;
        GoogleIABManager.consumePurchaseFailedEvent += PurchaseFailed;
        string base64EncodedPublicKey = "your public key from the Android developer portal here";
        base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        // Billing is started only after the handlers are attached, so the billing-supported
        // callback is not missed.
        GoogleIAB.init(base64EncodedPublicKey);
        // Ticks the coins default button so that a product is already selected when the shop first
        // shows.
        CheckboxPurchase(coinsDefaultProductButton);
    }

    public virtual void OnDisable()
    {
    }

    public virtual void QueryInventorySuccess(List<GooglePurchase> inv, List<GoogleSkuInfo> history)
    {
    }

    public virtual void ProductListReceived(List<string> aProducts)
    {
    }

    /// <summary>
    /// The purchase is consumed before the reward is granted, which lets the same consumable be
    /// bought again. The reward is always for one unit.
    /// </summary>
    public virtual void PurchaseSuccessful(GooglePurchase aPurchase)
    {
        GoogleIAB.consumeProduct(aPurchase.productId);
        RewardPurchase(aPurchase.productId, 1);
    }

    /// <summary>
    /// Each matching branch credits the currency, raises the "IAPDollars" total, saves it through
    /// ParseSaver and records the amount under "Coins" or "Gems". For example, with myProducts[1]
    /// and quantity 1 it credits 12000 gold, adds 5 to IAPDollars and stores "499". An id that
    /// matches no slot grants nothing, but the closing steps after the chains still run.
    /// </summary>
    public virtual void RewardPurchase(string productIdentifier, int quantity)
    {
        Dictionary<string, string> hashtable = new Dictionary<string, string>();
        double num = 0;
        if (productIdentifier == myProducts[0])
        {
            if (ingame)
            {
                gameManager.AdjustGold((3300 * quantity));
            }
            else
            {
                // In the menu, AdjustGold is run as a coroutine, while the in-game
                // GameManager.AdjustGold is a plain call.
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((3300 * quantity)));
            }
            // IAPDollars is a running total. For example, 2 units of this product add 4 to
            // whatever value is stored.
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (2 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            // The "n0" format rounds to whole numbers and adds culture group separators. For
            // example, quantity 10 gives 1990, which is shown as "1,990" under an English culture.
            num = (199 * quantity);
            hashtable.Add("Coins", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[1])
        {
            if (ingame)
            {
                gameManager.AdjustGold((12000 * quantity));
            }
            else
            {
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((12000 * quantity)));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (5 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (499 * quantity);
            hashtable.Add("Coins", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[2])
        {
            if (ingame)
            {
                gameManager.AdjustGold((78000 * quantity));
            }
            else
            {
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((78000 * quantity)));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (10 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (999 * quantity);
            hashtable.Add("Coins", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[3])
        {
            if (ingame)
            {
                gameManager.AdjustGold((300000 * quantity));
            }
            else
            {
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((300000 * quantity)));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (20 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (1999 * quantity);
            hashtable.Add("Coins", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[4])
        {
            if (ingame)
            {
                gameManager.AdjustGold((700000 * quantity));
            }
            else
            {
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((700000 * quantity)));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (50 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (4999 * quantity);
            hashtable.Add("Coins", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[5])
        {
            if (ingame)
            {
                gameManager.AdjustGold((2500000 * quantity));
            }
            else
            {
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((2500000 * quantity)));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (100 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (9999 * quantity);
            hashtable.Add("Coins", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[6])
        {
            // Grants the same gold as slot 5, but only the IAPDollars and recorded value of slot
            // 4.
            if (ingame)
            {
                gameManager.AdjustGold((2500000 * quantity));
            }
            else
            {
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((2500000 * quantity)));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (50 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (4999 * quantity);
            hashtable.Add("Coins", num.ToString("n0"));
        }
        // The gem products form a second if chain that is checked after the coin chain has
        // finished.
        if (productIdentifier == myProducts[7])
        {
            if (ingame)
            {
                gameManager.AdjustGems((10 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((10 * quantity));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (2 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (199 * quantity);
            hashtable.Add("Gems", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[8])
        {
            if (ingame)
            {
                gameManager.AdjustGems((28 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((28 * quantity));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (5 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (499 * quantity);
            hashtable.Add("Gems", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[9])
        {
            if (ingame)
            {
                gameManager.AdjustGems((60 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((60 * quantity));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (10 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (999 * quantity);
            hashtable.Add("Gems", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[10])
        {
            if (ingame)
            {
                gameManager.AdjustGems((130 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((130 * quantity));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (20 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (1999 * quantity);
            hashtable.Add("Gems", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[11])
        {
            if (ingame)
            {
                gameManager.AdjustGems((350 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((350 * quantity));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (50 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (4999 * quantity);
            hashtable.Add("Gems", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[12])
        {
            if (ingame)
            {
                gameManager.AdjustGems((750 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((750 * quantity));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (100 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (9999 * quantity);
            hashtable.Add("Gems", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[13])
        {
            // Grants the same gems as slot 12, but with the smaller IAPDollars and recorded value
            // used by slot 11.
            if (ingame)
            {
                gameManager.AdjustGems((750 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((750 * quantity));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (50 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (4999 * quantity);
            hashtable.Add("Gems", num.ToString("n0"));
        }
        else if (productIdentifier == myProducts[14])
        {
            // The only product that credits both currencies. Its recorded value is split in half
            // between the two keys.
            if (ingame)
            {
                gameManager.AdjustGems((750 * quantity));
                gameManager.AdjustGold((2500000 * quantity));
            }
            else
            {
                mainMenu.AdjustGems((750 * quantity));
                StartCoroutine_Auto((IEnumerator)mainMenu.AdjustGold((2500000 * quantity)));
            }
            PlayerPrefs.SetInt("IAPDollars", (PlayerPrefs.GetInt("IAPDollars") + (100 * quantity)));
            ParseSaver.ParseSaveInfo("IAPDollars", PlayerPrefs.GetInt("IAPDollars"), true);
            num = (9999 * quantity);
            // num is a double, so the halves are not rounded. For example, 9999 / 2 gives "4999.5"
            // under each key.
            hashtable.Add("Gems", (num / 2).ToString());
            hashtable.Add("Coins", (num / 2).ToString());
        }
        ((GeneralGUI)GetComponent(typeof(GeneralGUI))).CloseActiveInterface();
        // ShowMessage's result is run as a coroutine. The interface is closed first so the message
        // is not shown behind it.
        StartCoroutine_Auto((IEnumerator)((GeneralGUI)GetComponent(typeof(GeneralGUI))).ShowMessage("YOUR PURCHASE WAS SUCCESSFUL!", string.Empty));
        // Any successful purchase turns off the "AdsMode" flag and takes one off the stored
        // "Sessions" count.
        PlayerPrefsX.SetBool("AdsMode", false);
        PlayerPrefs.SetInt("Sessions", (PlayerPrefs.GetInt("Sessions") - 1));
        productIdentifier = null;
    }

    /// <summary>
    /// Reports "buy_cancel" through ParseSaver and shows the same failure message that
    /// PurchaseFailed uses.
    /// </summary>
    public virtual void PurchaseCancelled(string productId)
    {
        ParseSaver.UpsightAnnounceAds("buy_cancel", false);
        StartCoroutine_Auto((IEnumerator)((GeneralGUI)GetComponent(typeof(GeneralGUI))).ShowMessage("YOUR PURCHASE DID NOT COMPLETE", string.Empty));
    }

    /// <summary>
    /// Forwards to the string overload with an empty id, so handlers that get no id end in the same
    /// reporting path.
    /// </summary>
    public virtual void PurchaseFailed()
    {
        PurchaseFailed(string.Empty);
    }

    public virtual void PurchaseFailed(string productId)
    {
        ParseSaver.UpsightAnnounceAds("buy_cancel", false);
        StartCoroutine_Auto((IEnumerator)((GeneralGUI)GetComponent(typeof(GeneralGUI))).ShowMessage("YOUR PURCHASE DID NOT COMPLETE", string.Empty));
    }

    /// <summary>
    /// A store request is sent only when productChecked equals one of the myProducts entries. The
    /// break stops the loop after the first match, so at most one request goes out per call.
    /// </summary>
    public virtual void MakePurchase()
    {
        for (int i = 0; i < myProducts.Length; i++)
        {
            if (myProducts[i] == productChecked)
            {
                StartCoroutine_Auto((IEnumerator)((GeneralGUI)GetComponent(typeof(GeneralGUI))).ShowMessage("PLEASE WAIT", "Gathering information."));
                Debug.Log((object)RuntimeServices.op_Addition("IAP to buy", productChecked));
                GoogleIAB.purchaseProduct(productChecked);
                break;
            }
        }
    }

    /// <summary>
    /// Records that the store reported billing as available.
    /// </summary>
    public virtual void billingSupportedEvent()
    {
        androidCanMakePayments = true;
    }

    /// <summary>
    /// Passes the error text where PurchaseCancelled takes a product id. That method does not use
    /// the value, so only the generic message is shown.
    /// </summary>
    public virtual void purchaseFailedEvent(string error)
    {
        PurchaseCancelled(error);
    }

    /// <summary>
    /// Removes exactly the handlers that Start added. Calling it more than once does no harm,
    /// because removing a handler that is no longer attached leaves the event unchanged.
    /// </summary>
    public virtual void UnsubscribeToEvents()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccessful;
        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySuccess;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
        GoogleIABManager.billingNotSupportedEvent -= PurchaseFailed;
        GoogleIABManager.queryInventoryFailedEvent -= PurchaseFailed;
        GoogleIABManager.consumePurchaseFailedEvent -= PurchaseFailed;
    }

    /// <summary>
    /// Makes the tapped button the only ticked one and selects its product. Tapping a button that
    /// is already ticked changes nothing.
    /// </summary>
    public virtual void CheckboxPurchase(tk2dUIItem uiitem)
    {
        Checkbox checkbox = (Checkbox)uiitem.GetComponent(typeof(Checkbox));
        if (!checkbox.@checked)
        {
            ((tk2dSprite)itemChecked.GetComponentInChildren(typeof(tk2dSprite))).SetSprite(((Checkbox)itemChecked.GetComponent(typeof(Checkbox))).uncheckedSprite);
            ((Checkbox)itemChecked.GetComponent(typeof(Checkbox))).@checked = false;
            // The checkbox stores only the suffix of the id. The full id is formed by adding the
            // shared prefix.
            string text = RuntimeServices.op_Addition("com.pelvelix.pirateschest.", checkbox.productCode);
            Debug.Log((object)RuntimeServices.op_Addition("Checked :", text));
            ((tk2dSprite)checkbox.GetComponentInChildren(typeof(tk2dSprite))).SetSprite(checkbox.checkedSprite);
            checkbox.@checked = true;
            // productChecked changes only when the built id is in myProducts. Otherwise the
            // earlier selection stays, even though the new box now shows as ticked.
            for (int i = 0; i < myProducts.Length; i++)
            {
                if (myProducts[i] == text)
                {
                    productChecked = myProducts[i];
                    break;
                }
            }
            // Stored last, so that the next tap unticks this button.
            itemChecked = uiitem;
        }
    }

    /// <summary>
    /// Brings the coins menu forward by setting its local z to -1 and pushing the gems menu back to
    /// 5. It then selects the coins default product and switches the two tab sprites.
    /// </summary>
    public virtual void ShowCoinsMenu()
    {
        showingCoinsMenu = true;
        Vector3 coinsPosition = coinsMenu.transform.localPosition;
        coinsPosition.z = -1;
        coinsMenu.transform.localPosition = coinsPosition;
        Vector3 gemsPosition = gemsMenu.transform.localPosition;
        gemsPosition.z = 5;
        gemsMenu.transform.localPosition = gemsPosition;
        // Set here directly because CheckboxPurchase returns early when the default button is
        // already ticked. Without this line, a product from the gems tab could stay selected.
        productChecked = RuntimeServices.op_Addition("com.pelvelix.pirateschest.", ((Checkbox)coinsDefaultProductButton.GetComponent(typeof(Checkbox))).productCode);
        Debug.Log((object)RuntimeServices.op_Addition("Product here : ", productChecked));
        CheckboxPurchase(coinsDefaultProductButton);
        ((tk2dSprite)coinsTabButton.GetComponentInChildren(typeof(tk2dSprite))).SetSprite("tab_buyCoins_on");
        ((tk2dSprite)gemsTabButton.GetComponentInChildren(typeof(tk2dSprite))).SetSprite("tab_buyGems_off");
    }

    /// <summary>
    /// Mirrors ShowCoinsMenu. The z values are swapped so the gems menu comes to the front, and the
    /// gems default product is selected.
    /// </summary>
    public virtual void ShowGemsMenu()
    {
        showingCoinsMenu = false;
        Vector3 coinsPosition = coinsMenu.transform.localPosition;
        coinsPosition.z = 5;
        coinsMenu.transform.localPosition = coinsPosition;
        Vector3 gemsPosition = gemsMenu.transform.localPosition;
        gemsPosition.z = -1;
        gemsMenu.transform.localPosition = gemsPosition;
        productChecked = RuntimeServices.op_Addition("com.pelvelix.pirateschest.", ((Checkbox)gemsDefaultProductButton.GetComponent(typeof(Checkbox))).productCode);
        Debug.Log((object)RuntimeServices.op_Addition("Product here : ", productChecked));
        CheckboxPurchase(gemsDefaultProductButton);
        ((tk2dSprite)coinsTabButton.GetComponentInChildren(typeof(tk2dSprite))).SetSprite("tab_buyCoins_off");
        ((tk2dSprite)gemsTabButton.GetComponentInChildren(typeof(tk2dSprite))).SetSprite("tab_buyGems_on");
    }

    /// <summary>
    /// Fills the 15 slots whose order RewardPurchase relies on. Until it runs, each slot is null
    /// and no selection or purchase can match.
    /// </summary>
    public virtual void Main()
    {
        myProducts[0] = "com.pelvelix.pirateschest.coins.1.99";
        myProducts[1] = "com.pelvelix.pirateschest.coins.4.99";
        myProducts[2] = "com.pelvelix.pirateschest.coins.9.99";
        myProducts[3] = "com.pelvelix.pirateschest.coins.19.99";
        myProducts[4] = "com.pelvelix.pirateschest.coins.49.99.1";
        myProducts[5] = "com.pelvelix.pirateschest.coins.99.99";
        myProducts[6] = "com.pelvelix.pirateschest.coins.offer.49.99";
        myProducts[7] = "com.pelvelix.pirateschest.gems.1.99";
        myProducts[8] = "com.pelvelix.pirateschest.gems.4.99";
        myProducts[9] = "com.pelvelix.pirateschest.gems.9.99";
        myProducts[10] = "com.pelvelix.pirateschest.gems.19.99";
        myProducts[11] = "com.pelvelix.pirateschest.gems.49.99";
        myProducts[12] = "com.pelvelix.pirateschest.gems.99.99";
        myProducts[13] = "com.pelvelix.pirateschest.gems.offer.49.99";
        // This id has a different prefix from the one CheckboxPurchase and the tab methods
        // prepend, so those methods cannot build it from a product code.
        myProducts[14] = "com.obdalio.wildwestslots.megabundle.99.99";
    }
}
