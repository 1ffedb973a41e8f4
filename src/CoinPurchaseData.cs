/*
 * Builds a fixed catalog of coin bundles once, in the static constructor, and lets callers fetch
 * one entry by store type and bundle ID or copy the whole list. Each tier has one entry per store
 * type with the coin amount, a description and a preformatted price string. Only the Globe and
 * Smart entries set the integer price.
 */
using System.Collections.Generic;
public class CoinPurchaseData
{

    /// <summary>
    /// One catalog entry; price stays 0 where the initializer leaves it out, as in every Google and
    /// Apple entry.
    /// </summary>
    public class PurchaseData
    {
        public CoinPurchaseTypes type;
		public string bundleID;
        public int price;
        public int coinValue;
		public string description;
        public string priceDisplay;
    }

    /// <summary>
    /// Google is fixed at 0 and the rest follow as 1, 2 and 3, so integers cast to this enum map in
    /// that order.
    /// </summary>
    public enum CoinPurchaseTypes
    {
        Google = 0,
        Globe,
        Smart,
        Apple
    }

    /// <summary>
    /// Filled by the static constructor, which the runtime runs once before the first call to
    /// either static method.
    /// </summary>
    private static List<PurchaseData> purchaseDataList;

    static CoinPurchaseData()
    {
        var data = new List<PurchaseData>();
		data.Add (new PurchaseData {
			bundleID = "coins_tier1",
			type = CoinPurchaseTypes.Globe,
			price = 10,
			coinValue = 2500,
			description = "Standard Bundle",
			priceDisplay = "P10.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier1",
			type = CoinPurchaseTypes.Smart,
			price = 10,
			coinValue = 2500,
			description = "Standard Bundle",
			priceDisplay = "P10.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier1",
			type = CoinPurchaseTypes.Google,
			coinValue = 2500,
			description = "Standard Bundle",
			priceDisplay = "$0.99"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier1",
			type = CoinPurchaseTypes.Apple,
			coinValue = 2500,
			description = "Standard Bundle",
			priceDisplay = "$0.99"
		});

		data.Add (new PurchaseData {
			bundleID = "coins_tier2",
			type = CoinPurchaseTypes.Globe,
			price = 20,
			coinValue = 6000,
			description = "Mega Bundle",
			priceDisplay = "P20.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier2",
			type = CoinPurchaseTypes.Smart,
			price = 20,
			coinValue = 6000,
			description = "Mega Bundle",
			priceDisplay = "P20.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier2",
			type = CoinPurchaseTypes.Google,
			coinValue = 6000,
			description = "Mega Bundle",
			priceDisplay = "$1.99"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier2",
			type = CoinPurchaseTypes.Apple,
			coinValue = 6000,
			description = "Mega Bundle",
			priceDisplay = "$1.99"
		});

		data.Add (new PurchaseData {
			bundleID = "coins_tier3",
			type = CoinPurchaseTypes.Globe,
			price = 50,
			coinValue = 20000,
			description = "Premium Package",
			priceDisplay = "P50.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier3",
			type = CoinPurchaseTypes.Smart,
			price = 50,
			coinValue = 20000,
			description = "Premium Package",
			priceDisplay = "P50.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier3",
			type = CoinPurchaseTypes.Google,
			coinValue = 20000,
			description = "Premium Package",
			priceDisplay = "$4.99"
		});
		// This Apple entry is listed as bundle3, not coins_tier3, so GetPurchaseData(Apple,
		// "coins_tier3") returns null; the Apple tier-four entry below is likewise listed as
		// bundle4.
		data.Add (new PurchaseData {
			bundleID = "bundle3",
			type = CoinPurchaseTypes.Apple,
			coinValue = 20000,
			description = "Premium Package",
			priceDisplay = "$4.99"
		});

		data.Add (new PurchaseData {
			bundleID = "coins_tier4",
			type = CoinPurchaseTypes.Globe,
			price = 100,
			coinValue = 50000,
			description = "Supreme Package",
			priceDisplay = "P100.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier4",
			type = CoinPurchaseTypes.Smart,
			price = 100,
			coinValue = 50000,
			description = "Supreme Package",
			priceDisplay = "P100.00"
		});
		data.Add (new PurchaseData {
			bundleID = "coins_tier4",
			type = CoinPurchaseTypes.Google,
			coinValue = 50000,
			description = "Supreme Package",
			priceDisplay = "$9.99"
		});
		data.Add (new PurchaseData {
			bundleID = "bundle4",
			type = CoinPurchaseTypes.Apple,
			coinValue = 50000,
			description = "Supreme Package",
			priceDisplay = "$9.99"
		});
  
        purchaseDataList = data;
    }

    /// <summary>
    /// Scans in insertion order and returns the first entry matching both fields, or null; (Smart,
    /// "coins_tier2") gives the 6000-coin entry priced 20.
    /// </summary>
    public static PurchaseData GetPurchaseData(CoinPurchaseTypes purchaseType, string bundleID)
    {
        for (int i = 0; i < purchaseDataList.Count; i++)
        {
            if (purchaseType == purchaseDataList[i].type && bundleID == purchaseDataList[i].bundleID)
                return purchaseDataList[i];
        }
        return null;
    }

    /// <summary>
    /// ToArray makes a new array, so reordering it leaves the catalog alone, but the elements are
    /// the same PurchaseData objects and editing one changes later lookups.
    /// </summary>
    public static PurchaseData[] GetAllPurchaseData()
    {
        return purchaseDataList.ToArray();
    }
}
