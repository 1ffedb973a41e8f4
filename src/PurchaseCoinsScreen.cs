/*
 * Coin store screen. Start initializes the in-app store and subscribes to its completion and
 * failure events, and Show fills the four bundle labels from CoinPurchaseData before displaying. A
 * Buy* button asks for confirmation, StartPurchase records the chosen item and begins the store
 * purchase, and the completion handler credits coins, unlocks extras for the larger bundles and
 * logs an analytics event.
 */
using UnityEngine;
using System;

public class PurchaseCoinsScreen : UIScreenManager.UIScreen {
    [SerializeField]
    GameObject blackBG;

    CoinPurchaseData.CoinPurchaseTypes purchaseScheme;

    /// <summary>
    /// Item id of the purchase in progress; the completion handler reads it instead of its key
    /// argument and clears it after crediting.
    /// </summary>
    string currentSelectedItem = string.Empty;
    /// <summary>
    /// Store bundle identifier plus a dot, put in front of item ids when a purchase begins.
    /// </summary>
    string bundleIdprefix;

    /// <summary>
    /// Any exception in store setup is caught and logged; steps after the failing call are skipped,
    /// so bundleIdprefix, for example, can stay null.
    /// </summary>
    protected override void Start() {
        base.Start();

        try {
            InAppPlugin.Instance.initializeStore();
            InAppPlugin.Instance.OnPurchaseCompleteEvent += HandleOnPurchaseCompleteEvent;
            InAppPlugin.Instance.OnPurchaseFailedEvent += HandleOnPurchaseFailedEvent;

            bundleIdprefix = InAppPlugin.Instance.getBundleIdentifier() + ".";
        } catch(Exception) {
            Debug.Log("IAP instance is null.");
        }
    }

    #region public functions
    //called on Purchase Coins Button
    public override void Show() {
        // Show is routed through SetPaymentScheme, which calls base.Show only after the labels are
        // filled.
        SetPaymentScheme();
    }

    //Called from PurchaseCoinsScreen
    public void StartPurchase(string bundleID) {
        //flag app has to show interstitial
        ApplicationMain.Instance.hasAction = true;

        // hasAction is set first so MainMenuScreen shows an interstitial the next time it opens.
        // The item is stored before beginPurchase so the completion handler knows what was bought;
        // for the mega bundle the store receives the bundle identifier, a dot, and coins_tier2.
        currentSelectedItem = bundleID;
        InAppPlugin.Instance.beginPurchase(bundleIdprefix + bundleID);
    }

    /// <summary>
    /// Looks up each tier's coin amount and price text under the current purchaseScheme, publishes
    /// them under that tier's UI data keys, then shows the screen.
    /// </summary>
    void SetPaymentScheme() {
        UIDataManager.Instance.ChangeValue("StandardBundleCoins", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier1").coinValue.ToString());
        UIDataManager.Instance.ChangeValue("StandardBundlePrice", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier1").priceDisplay);

        UIDataManager.Instance.ChangeValue("MegaBundleCoins", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier2").coinValue.ToString());
        UIDataManager.Instance.ChangeValue("MegaBundlePrice", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier2").priceDisplay);

        UIDataManager.Instance.ChangeValue("PremiumPackageCoins", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier3").coinValue.ToString());
        UIDataManager.Instance.ChangeValue("PremiumPackagePrice", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier3").priceDisplay);

        UIDataManager.Instance.ChangeValue("SupremePackageCoins", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier4").coinValue.ToString());
        UIDataManager.Instance.ChangeValue("SupremePackagePrice", CoinPurchaseData.GetPurchaseData(purchaseScheme, "coins_tier4").priceDisplay);

        base.Show();
    }

    void HandleOnPurchaseCompleteEvent(string key) {
        Debug.Log("Purchase complete: " + currentSelectedItem);
        // Credits the coins of the item recorded in StartPurchase.
        GameData.Instance.AddCoins(CoinPurchaseData.GetPurchaseData(purchaseScheme, currentSelectedItem).coinValue);

        //unlock skins and backgrounds - for bundles 3 & 4
        string eventKey = string.Empty;

        // Tiers 3 and 4, also accepted under the ids bundle3 and bundle4, add skin and background
        // unlocks on top of the coins.
        if(currentSelectedItem == "coins_tier1") {
            eventKey = "purchase-standard-bundle";
        } else if(currentSelectedItem == "coins_tier2") {
            eventKey = "purchase-mega-bundle";
        } else if(currentSelectedItem == "coins_tier3" || currentSelectedItem == "bundle3") {
            //backwards compatibility
            GameData.Instance.AddUnlockedSkin(1);

            eventKey = "purchase-premium-package";
        } else if(currentSelectedItem == "coins_tier4" || currentSelectedItem == "bundle4") {
            //backwards compatibility
            GameData.Instance.AddUnlockedSkin(2);
            GameData.Instance.AddUnlockedBackground(1);

            eventKey = "purchase-supreme-package";
        }

        // The scheme adds a suffix: coins_tier2 under Globe logs purchase-mega-bundle-globe, while
        // other schemes log the bare key.
        if(purchaseScheme == CoinPurchaseData.CoinPurchaseTypes.Globe) {
            eventKey += "-globe";
        } else if(purchaseScheme == CoinPurchaseData.CoinPurchaseTypes.Smart) {
            eventKey += "-smart";
        }

        TSPlugin.Instance.LogEvent(eventKey);

        //reset purchase item
        currentSelectedItem = string.Empty;
    }

    /// <summary>
    /// A failed purchase credits nothing and only shows an OK error dialog.
    /// </summary>
    void HandleOnPurchaseFailedEvent(string key) {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("An error occured with your transaction!");
    }
    #endregion

    #region Android

    /// <summary>
    /// Opening the store clears hasAction; the black background is shown only when a
    /// GameplayManager instance exists.
    /// </summary>
    void OnEnable() {
        if(ApplicationMain.Instance != null) {
            ApplicationMain.Instance.hasAction = false;
        }

        blackBG.SetActive(GameplayManager.Instance != null);
    }

    /// <summary>
    /// Each Buy* button asks for confirmation and starts its tier's purchase only on yes.
    /// </summary>
    public void BuyStandard() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Do you want to purchase this item?", () => {
            StartPurchase("coins_tier1");
        });
    }

    public void BuyMega() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Do you want to purchase this item?", () => {
            StartPurchase("coins_tier2");
        });
    }

    public void BuyPremium() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Do you want to purchase this item?", () => {
            StartPurchase("coins_tier3");
        });
    }

    public void BuySupreme() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Do you want to purchase this item?", () => {
            StartPurchase("coins_tier4");
        });
    }

	public override void OnBack() {
		base.OnBack();
    }

	#endregion
}
