// Stand-in for Prime31's Android plug-ins (Google IAB, Amazon IAP, Etcetera): not rebuilt. Billing starts, a product query
// answers with the SKUs asked for, and every purchase fails unpaid unless a test's own call sets `pays`. The review prompt
// is answered (the player goes to rate) only when a test's own call sets `rates`; an image saved to the gallery is copied
// into the Gallery folder under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class GooglePurchase {
	public enum GooglePurchaseState { Purchased }
	public string productId;
	public GooglePurchaseState purchaseState;
}
public class GoogleSkuInfo {
	public string productId, price = "", title, description = "";
}

public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;

	internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void Inventory(List<GooglePurchase> owned, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(owned, skus); }
	internal static void Purchased(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	internal static void Consumed(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
	internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public static class GoogleIAB {
	public static bool pays;
	static List<GooglePurchase> owned = new List<GooglePurchase>();
	/// <summary>
	/// Billing is always reported as supported here, so billingNotSupportedEvent never fires,
	/// unlike on a device without billing.
	/// </summary>
	public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }
	public static void queryInventory(string[] skus) {
		// Each SKU comes back titled with its own ID and with no price or description, and owned
		// purchases last only for this run, unlike Google Play's real listings and account.
		GoogleIABManager.Inventory(owned.ToList(), skus.Select(s => new GoogleSkuInfo { productId = s, title = s }).ToList());
	}
	public static void purchaseProduct(string sku) {
		if (!pays) {
			GoogleIABManager.PurchaseFailed("Purchase of " + sku + " was not paid");
			return;
		}
		GooglePurchase p = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
		owned.Add(p);
		GoogleIABManager.Purchased(p);
	}
	public static void consumeProduct(string sku) {
		GooglePurchase p = owned.Find(x => x.productId == sku);
		if (p == null) {
			GoogleIABManager.ConsumeFailed(sku + " is not owned");
			return;
		}
		owned.Remove(p);
		GoogleIABManager.Consumed(p);
	}
}

public class AmazonItem {
	public string sku, price = "", title, description = "";
}
public class AmazonReceipt {
	public string sku;
}
public static class AmazonIAPManager {
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	/// <summary>
	/// The first list, the unavailable SKUs, is always empty, so every SKU asked for is reported as
	/// available.
	/// </summary>
	internal static void Items(List<AmazonItem> items) { if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(new List<string>(), items); }
	internal static void Purchased(AmazonReceipt r) { if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(r); }
	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}
public static class AmazonIAP {
	public static bool pays;
	public static void initiateItemDataRequest(string[] skus) { AmazonIAPManager.Items(skus.Select(s => new AmazonItem { sku = s, title = s }).ToList()); }
	public static void initiatePurchaseRequest(string sku) {
		if (pays) AmazonIAPManager.Purchased(new AmazonReceipt { sku = sku });
		else AmazonIAPManager.PurchaseFailed("Purchase of " + sku + " was not paid");
	}
}

public static class EtceteraAndroidManager {
	public static event Action askForReviewWillOpenMarketEvent;
	internal static void WillOpenMarket() { if (askForReviewWillOpenMarketEvent != null) askForReviewWillOpenMarketEvent(); }
}
public static class EtceteraAndroid {
	public static bool rates;
	/// <summary>
	/// The three timing counts are ignored and no rating dialog appears; the call only logs the
	/// title and, when rates is set, reports the market opening.
	/// </summary>
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore) {
		Debug.Log("askForReview: " + title);
		if (rates) EtceteraAndroidManager.WillOpenMarket();
	}
	public static bool saveImageToGallery(string pathToPhoto, string title) {
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(gallery);
		File.Copy(pathToPhoto, Path.Combine(gallery, title + Path.GetExtension(pathToPhoto)), true);
		return true;
	}
}
