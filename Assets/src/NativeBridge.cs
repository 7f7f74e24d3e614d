/*
 * Bridges the game to Android store, rating and leaderboard plugins, with the active branch picked
 * by RollModel.releaseVersion for the Google Play, Amazon and OUYA releases. Init sets display
 * flags, hooks the rating callback, starts the OUYA SDK and then starts purchasing. Purchasing
 * runs as a chain of plugin events: billing init, then a product query that confirms products with
 * RollStore, and later purchase callbacks that complete or consume items. Shared static state
 * (purchasingInitialized, waitingForPurchaseInit, purchaseStatus) gates each step. Leaderboard and
 * achievement members are stubs that report leaderboards as unavailable.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

public static class NativeBridge
{
	//***********************//
	//****ENVIROMENT***********//
	//***********************//

	//global

	static RollEnums.LeaderboardStatus leaderboardStatus = RollEnums.LeaderboardStatus.Unavailable;
	/// <summary>
	/// Achievements reported while leaderboards are unavailable wait here; ReportAchievement keeps
	/// each entry unique.
	/// </summary>
	static Queue<AchievementInfo> achievementQueue = new Queue<AchievementInfo> ();

	/// <summary>
	/// Prefixes for the platform IDs that GetStoryLeaderboardID and GetAchievementID build.
	/// </summary>
	static string storyScoreID_Prefix = "grp.roll_story_";
	static string achievementID_Prefix = "grp.roll_achieve_";

	//android
	#region DEFINES
	//****GENERAL
	public static bool purchasingInitialized {
		get;
		private set;
	}
	/// <summary>
	/// True from the moment billing init is requested until one of the product-query or
	/// billing-availability callbacks clears it, so InitPurchasing cannot start a second init in
	/// between.
	/// </summary>
	public static bool waitingForPurchaseInit = false;
	/// <summary>
	/// Ready means no purchase is in flight; StartPurchase sets Waiting and StopPurchase restores
	/// Ready.
	/// </summary>
	public static RollEnums.PurchaseStatus purchaseStatus = RollEnums.PurchaseStatus.Ready;
	
	//****STORE LINKS
	static string appleLink = "https://itunes.apple.com/app/roll-boulder-smash!/id574335701?ls=1&mt=8";
	static string googleLink = "http://www.gamestudio.example";
	static string amazonLink = "http://www.gamestudio.example";

	//****RATE WALLPAPER
	static string rollWallpaper = "RollWallpaper.png";
	#endregion



	//***********************//
	//****MAIN FUNCTIONS*******//
	//***********************//
	
	
	public static void Init ()
	{
		RollDisplay.HQcapable = true;
		// Screen height in inches: 800 px at 400 dpi gives 2.0, below 2.5, so big UI is used; 1280
		// px at 320 dpi gives 4.0, so it is not. If dpi reports 0 the float division gives
		// infinity and big UI stays off.
		if (Screen.height / Screen.dpi < 2.5f) {
			RollDisplay.useBigUI = true;
		} else {
			RollDisplay.useBigUI = false;
		}
		// OUYA overrides the size check above and turns on both HQ flags; the two Android stores
		// unlock the complete version.
		switch (RollModel.releaseVersion) {
		case RollEnums.RollRelease.Droid_GooglePlay:
			RollData.SetToCompleteVersion ();
			break;
		case RollEnums.RollRelease.Droid_Amazon:
			RollData.SetToCompleteVersion ();
			break;
		case RollEnums.RollRelease.Droid_OUYA:
			RollDisplay.useBigUI = false;
			RollDisplay.HQcapable = true;
			RollDisplay.superHQcapable = true;
			break;  
		}
		// GiveRatingReward runs when the review prompt is about to open the market, not after a
		// rating is confirmed.
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += GiveRatingReward;
		
		
		// OUYA must be initialized here, before InitPurchasing registers OUYA listeners and
		// requests the product list.
		switch (RollModel.releaseVersion) {
		case RollEnums.RollRelease.Droid_GooglePlay:
			RollData.SetToCompleteVersion ();
			break;
		case RollEnums.RollRelease.Droid_Amazon:
			RollData.SetToCompleteVersion ();
			break;
		case RollEnums.RollRelease.Droid_OUYA:
			OuyaSDK.initialize (ouyaID);
			break;
		}
		// Leaderboards are set unavailable before purchasing starts; the two calls share no state.
		InitLeaderboardsAndAchievements ();
		InitPurchasing ();
	}
	#region OVERRIDEABLES
	static void InitLeaderboardsAndAchievements ()
	{
		leaderboardStatus = RollEnums.LeaderboardStatus.Unavailable;
	}
	public static void AuthenticatePlayer ()
	{
	}
	public static bool CheckLeaderboardAvailability ()
	{
		// Always false, so SendQueuedAchievements always takes its clearing branch.
		return false;
	}
	public static void ShowAchievements ()
	{
	}
	public static void ShowHighScoreList (int worldID, int levelID)
	{
	}
	public static void ReportHighScore (int worldID, int levelID, int scoreValue)
	{
	}
	public static void ReportAchievement (int achievementID)
	{
		// Throws if achievementID is not a valid index into AchievementManager.allAchievements.
		AchievementInfo thisAchievement = AchievementManager.allAchievements [achievementID];
		// Contains uses the queue's equality check, so reporting the same achievement twice queues
		// it once.
		if (!achievementQueue.Contains (thisAchievement)) {
			achievementQueue.Enqueue (thisAchievement);
		}
	}
	public static void SendQueuedAchievements ()
	{
		// With leaderboards unavailable the queued achievements are dropped rather than kept for
		// later.
		if (CheckLeaderboardAvailability ()) {
			while (achievementQueue.Count > 0) {
				AchievementInfo thisAchievement = achievementQueue.Dequeue ();
				break;
			}
		} else {
			ClearQueuedAchievements ();
		}
	}
	public static void ClearQueuedAchievements ()
	{
		achievementQueue.Clear ();
	}
	
	static string GetStoryLeaderboardID (int worldID, int levelID)
	{
		// "D2" pads to two digits: world 3, level 12 gives the story prefix followed by "03_12".
		return storyScoreID_Prefix + worldID.ToString ("D2") + "_" + levelID.ToString ("D2");
	}
	static string GetAchievementID (int achievementID)
	{
		return achievementID_Prefix + achievementID;
	}
	#endregion
	
	
	//**PURCHASING
	public static void InitPurchasing ()
	{
		// Skips init when the store already has confirmed products or a request is still pending;
		// the callbacks reset the pending flag so a later call can retry after failure.
		if (!StoreCheck () && !waitingForPurchaseInit) {
			// don't do anything if we're succesfullly signed in, or if we're already initting.
			InitAndroidBilling ();
			waitingForPurchaseInit = true;
		}
	}
	public static bool StoreCheck ()
	{
		// Purchasing counts as ready only when init succeeded and at least one product was
		// confirmed; an empty product list leaves the store unusable.
		if (purchasingInitialized && RollStore.GetConfirmedProducts ().Count > 0) {
			return true;
		}
		return false;
	}
	public static void SendPurchaseRequest (string SKU)
	{
		// A second request while one is Waiting is ignored without any message.
		if (purchaseStatus == RollEnums.PurchaseStatus.Ready && StoreCheck ()) {
			SendAndroidPurchaseRequest (SKU);
		}
	}
	public static bool RestoreCheck ()
	{
		// Returns false on every path, so no release offers restoring purchases.
		if (StoreCheck ()) {
			switch (RollModel.releaseVersion) {
			case RollEnums.RollRelease.Droid_GooglePlay:
				return false;
			case RollEnums.RollRelease.Droid_Amazon:
				return false;
			case RollEnums.RollRelease.Droid_OUYA:
				return false;
			default:
				return false;
			}
		}
		return false;
	}
	public static void RestorePurchases ()
	{
		if (StoreCheck ()) {
			switch (RollModel.releaseVersion) {
			case RollEnums.RollRelease.Droid_GooglePlay:
				break;
			case RollEnums.RollRelease.Droid_Amazon:
				break;
			case RollEnums.RollRelease.Droid_OUYA:
				break;
			}
		}
	}
	
	static void StartPurchase ()
	{
		// Waiting blocks further requests in SendPurchaseRequest and BlockAll covers input until a
		// callback calls StopPurchase.
		purchaseStatus = RollEnums.PurchaseStatus.Waiting;
		BlockAll.StartBlock ();
	}
	static void StopPurchase ()
	{
		BlockAll.StopBlock ();
		purchaseStatus = RollEnums.PurchaseStatus.Ready;
	}
	
	
	
	#region ANDROID
	
	
	
	/// <summary>
	/// Event handlers are added with +=, so this must run once per session; the
	/// waitingForPurchaseInit guard and StoreCheck in InitPurchasing prevent repeat subscriptions
	/// while init is pending or complete.
	/// </summary>
	static void InitAndroidBilling ()
	{
		switch (RollModel.releaseVersion) {
		case RollEnums.RollRelease.Droid_GooglePlay:
			GoogleIABManager.billingSupportedEvent += GoogleBillingAvailable;
			GoogleIABManager.billingNotSupportedEvent += GoogleBillingNotAvailable;
			GoogleIABManager.queryInventorySucceededEvent += GoogleGetProducts;
			GoogleIABManager.queryInventoryFailedEvent += GoogleGetProductsFail;
			GoogleIABManager.purchaseSucceededEvent += GooglePurchaseSucceed;
			GoogleIABManager.purchaseFailedEvent += GooglePurchaseFail;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GooglePurchaseVerificationWait;
			GoogleIABManager.consumePurchaseSucceededEvent += GoogleConsumeSucceed;
			GoogleIABManager.consumePurchaseFailedEvent += GoogleConsumeFail;
			
			// Init only answers through billingSupportedEvent or billingNotSupportedEvent; the
			// product query starts from GoogleBillingAvailable.
			GoogleIAB.init (googleID);
			break;
		case RollEnums.RollRelease.Droid_Amazon:
			AmazonIAPManager.itemDataRequestFinishedEvent += AmazonGotProducts;
			AmazonIAPManager.itemDataRequestFailedEvent += AmazonGetProductsFail;
			AmazonIAPManager.purchaseSuccessfulEvent += AmazonCompletePurchase;
			AmazonIAPManager.purchaseFailedEvent += AmazonPurchaseFailed;
			
			// Amazon needs no separate billing init; the item data request both checks
			// availability and fetches products.
			AmazonIAP.initiateItemDataRequest (RollStore.GetReleaseSKUs ());
			break;
		case RollEnums.RollRelease.Droid_OUYA:
			// Listeners are registered before the product list request so its reply has a handler.
			OuyaSDK.registerProductListListener (new OuyaSDK.CancelIgnoringIapResponseListener<List<OuyaSDK.Product>> () {
				onSuccess = OuyaGotProducts,
				onFailure = OuyaGetProductsFail
			});
			OuyaSDK.registerRequestPurchaseListener (new OuyaSDK.CancelIgnoringIapResponseListener<OuyaSDK.Product> () {
				onSuccess = OuyaCompletePurchase, 
				onFailure = OuyaPurchaseFailed
			});
			
			// Every release SKU is wrapped as a Purchasable for the product list request.
			List<OuyaSDK.Purchasable> allReleaseProducts = new List<OuyaSDK.Purchasable> ();
			foreach (string thisSKU in RollStore.GetReleaseSKUs()) {
				allReleaseProducts.Add (new OuyaSDK.Purchasable (thisSKU));
			}
			OuyaSDK.requestProductList (allReleaseProducts, OuyaSDK.getProductListListener ());
			break;
		default:
			break;
		}
	}
	static void SendAndroidPurchaseRequest (string SKU)
	{
		switch (RollModel.releaseVersion) {
		case RollEnums.RollRelease.Droid_GooglePlay:
			StartPurchase ();
			GoogleIAB.purchaseProduct (SKU);
			break;
		case RollEnums.RollRelease.Droid_Amazon:
			StartPurchase ();
			AmazonIAP.initiatePurchaseRequest (SKU);
			break;
		case RollEnums.RollRelease.Droid_OUYA:
			StartPurchase ();
			// SKU is cast to Purchasable, the same wrapper used when requesting the product list.
			OuyaSDK.requestPurchase ((OuyaSDK.Purchasable)SKU, OuyaSDK.getRequestPurchaseListener ());
			break;
		default:
			break;
		}
	}
	static void GoogleBillingAvailable ()
	{
		UnityEngine.Debug.Log ("Google billing available");
		
		// Second step of Google init: fetches prices and past purchases for the release SKUs,
		// answered by GoogleGetProducts or GoogleGetProductsFail.
		GoogleIAB.queryInventory (RollStore.GetReleaseSKUs ());
	}
	static void GoogleBillingNotAvailable (string message)
	{
		UnityEngine.Debug.Log ("Register billing not available");
		purchasingInitialized = false;
		waitingForPurchaseInit = false;
	}
	static void GoogleGetProducts (List<GooglePurchase> purchaseHistory, List<GoogleSkuInfo> products)
	{
		UnityEngine.Debug.Log ("Registered products");
		// Set before the loops so StoreCheck reflects the confirmed products as soon as this
		// method returns.
		purchasingInitialized = true;
		
		//register products
		foreach (GoogleSkuInfo thisSku in products) {
			RollStore.ConfirmProduct (thisSku.productId, thisSku.price, thisSku.title, thisSku.description);
		}
		
		//complete purchase history
		foreach (GooglePurchase thisPurchase in purchaseHistory) {
			// Only purchases in the Purchased state are replayed; other states are skipped.
			if (thisPurchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
				StoreProduct thisProduct = RollStore.GetProduct (thisPurchase.productId);
				// Owned consumables are consumed and credited in GoogleConsumeSucceed; anything
				// else, including SKUs the store does not know, is completed directly.
				if (thisProduct != null && thisProduct.isConsumable) {
					UnityEngine.Debug.Log ("Purchasing one stored " + thisPurchase.productId);
					GoogleIAB.consumeProduct (thisPurchase.productId);
				} else {
					UnityEngine.Debug.Log ("Completing one stored " + thisPurchase.productId);
					RollStore.CompletePurchase (thisPurchase.productId);
				}
			}
		}
		waitingForPurchaseInit = false;
	}
	static void GoogleGetProductsFail (string message)
	{
		UnityEngine.Debug.Log ("Register Products Failed: " + message);
		purchasingInitialized = false;
		waitingForPurchaseInit = false;
	}
	
	static void GooglePurchaseSucceed (GooglePurchase item)
	{
		StoreProduct thisProduct = RollStore.GetProduct (item.productId);
		if (thisProduct != null) {
			// For consumables the purchase stays Waiting and input stays blocked until the consume
			// callback calls StopPurchase.
			if (thisProduct.isConsumable) {
				UnityEngine.Debug.Log ("Consume: " + item.productId);
				GoogleIAB.consumeProduct (item.productId);
			} else {
				RollStore.CompletePurchase (item.productId);
				StopPurchase ();
			}
		} else {
			// A purchase for a SKU RollStore does not know shows the error and completes nothing.
			ModalWindow.instance.Display (Localization.GetText ("purchaseError"));
			StopPurchase ();
		}
	}
	static void GooglePurchaseFail (string message)
	{
		StopPurchase ();
		ModalWindow.instance.Display (Localization.GetText ("purchaseError"));
		UnityEngine.Debug.Log ("Purchase fail: " + message);
	}
	
	static void GooglePurchaseVerificationWait (string purchaseData, string signature)
	{
		UnityEngine.Debug.Log ("Verified Purchase");
	}
	static void GoogleConsumeSucceed (GooglePurchase item)
	{
		// Also reached for consumes started by the purchase history replay, where StopPurchase
		// just resets an idle state.
		StopPurchase ();
		RollStore.CompletePurchase (item.productId);
	}
	static void GoogleConsumeFail (string message)
	{
		StopPurchase ();
		ModalWindow.instance.Display (Localization.GetText ("purchaseError"));
		UnityEngine.Debug.Log ("Consume fail: " + message);
	}
	
	
	
	
	
	static void AmazonGotProducts (List<string> unavailableItems, List<AmazonItem> products)
	{
		UnityEngine.Debug.Log ("Registered products");
		//register products
		foreach (AmazonItem amazonItem in products) {
			// Each returned item is confirmed with its store price string, title and description.
			RollStore.ConfirmProduct (amazonItem.sku, amazonItem.price, amazonItem.title, amazonItem.description);
		}
		// Set only after the loop, so StoreCheck sees the full product list once init counts as
		// done.
		purchasingInitialized = true;
		waitingForPurchaseInit = false;
	}
	
	static void AmazonGetProductsFail ()
	{
		UnityEngine.Debug.Log ("Register Products Failed");
		purchasingInitialized = false;
		waitingForPurchaseInit = false;
	}
	static void AmazonPurchaseFailed (string message)
	{
		StopPurchase ();
		ModalWindow.instance.Display (Localization.GetText ("purchaseError"));
		UnityEngine.Debug.Log ("Purchase fail: " + message);
	}
	static void AmazonCompletePurchase (AmazonReceipt receipt)
	{
		StopPurchase ();
		RollStore.CompletePurchase (receipt.sku);
	}
	
	
	static void OuyaGotProducts (List<OuyaSDK.Product> products)
	{
		UnityEngine.Debug.Log ("Registered products");
		foreach (OuyaSDK.Product product in products) {
			// OUYA gives price in cents, passed as its number string, and fixed placeholder text
			// for title and description.
			RollStore.ConfirmProduct (product.getIdentifier (), product.getPriceInCents ().ToString (), "OUYA Product", "OUYA Description");
		}
		purchasingInitialized = true;
		waitingForPurchaseInit = false;
	}
	static void OuyaGetProductsFail (int errorCode, string errorMessage)
	{
		UnityEngine.Debug.Log (string.Format ("Could not fetch product information (error {0}: {1})", errorCode, errorMessage));
		purchasingInitialized = false;
		waitingForPurchaseInit = false;
	}
	static void OuyaPurchaseFailed (int errorCode, string errorMessage)
	{
		StopPurchase ();
		ModalWindow.instance.Display (Localization.GetText ("purchaseError"));
		UnityEngine.Debug.Log (string.Format ("Could not fetch product information (error {0}: {1})", errorCode, errorMessage));
	}
	static void OuyaCompletePurchase (OuyaSDK.Product product)
	{
		StopPurchase ();
		RollStore.CompletePurchase (product.getIdentifier ());
	}
	#endregion
	
	
	
	
	
	
	
	//***********************//
	//****RATE ME POP UP*******//
	//***********************//
	
	//****ANDROID

	public static string googleID= "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public static string ouyaID = "YOUR_OUYA_DEVELOPER_ID";

	public static void RateMePopup ()
	{
		UnityEngine.Debug.Log ("=> RATE POPUP");
		// The prompt is offered only once every story or every challenge for argument 0 is won.
		if (RollData.CheckIfAllStoriesWon (0) || RollData.CheckIfAllChallengesWon (0)) {
			float waitTime;
			// The first prompt opens immediately and the flag is saved at once; later calls delay
			// it by 30 seconds.
			if (RollData.data.askedForInitialRating) {
				UnityEngine.Debug.Log ("==> WAIT RATE");
				waitTime = 30f;
			} else {
				UnityEngine.Debug.Log ("==> RATE NOW");
				waitTime = 0f;
				RollData.data.askedForInitialRating = true;
				RollData.Save ();
			}
			switch (RollModel.releaseVersion) {
			case RollEnums.RollRelease.Droid_GooglePlay:
				// Google Play and Amazon use the same prompt and differ only in the final boolean
				// argument; OUYA shows none.
				EtceteraAndroid.askForReview (0, 0, Mathf.RoundToInt (waitTime), "Rate Roll", "If you're enjoying Roll, please rate it and get a special wallpaper!", false);
				break;
			case RollEnums.RollRelease.Droid_Amazon:
				EtceteraAndroid.askForReview (0, 0, Mathf.RoundToInt (waitTime), "Rate Roll", "If you're enjoying Roll, please rate it and get a special wallpaper!", true);
				break;
			case RollEnums.RollRelease.Droid_OUYA:
				break;
			}
			
		}
	}
	
	public static void GiveRatingReward ()
	{
		UnityEngine.Debug.Log ("===> GIVE RATING REWARD");
		// The reward flag is saved before the file copy, so it survives even if loading the
		// wallpaper times out.
		RollData.data.needToGiveRatingReward = true;
		RollData.Save ();

		string fileURL = Path.Combine (Application.streamingAssetsPath, rollWallpaper);
		// The wallpaper is read through WWW from the streaming assets folder, which on Android
		// sits inside the package and cannot be read with File.
		WWW reader = new WWW (fileURL);
		Stopwatch timer = new Stopwatch ();
		timer.Start ();
		bool timeOut = false;
		// Busy-waits on the calling thread until the read finishes or 3 seconds pass.
		while (!reader.isDone) {
			if (timer.Elapsed.TotalSeconds > 3d) {
				timeOut = true;
				break;
			}
		}
		timer.Stop ();
		if (!timeOut) {
			// The bytes are written to a buffer file in persistent data first, because
			// saveImageToGallery takes a file path.
			string saveLocation = Path.Combine (Application.persistentDataPath, "rwp_buffer.png");
			File.WriteAllBytes (saveLocation, reader.bytes);
			EtceteraAndroid.saveImageToGallery (saveLocation, "Roll Wallpaper");
		} else {
			UnityEngine.Debug.Log ("Failed to load wallpaper");
		}
		// Runs on both the success and the timeout path.
		ScreenshotManager.MarkRateRewardGiven ();
		UnityEngine.Debug.Log ("===> GAVE RATING REWARD");
	}
	
	//***********************//
	//****URL UTILITIES********//
	//***********************//
	public static string GetThisVersionStoreLink ()
	{
		// Amazon gets its own link; OUYA and any other release use the Google link.
		switch (RollModel.releaseVersion) {
		case RollEnums.RollRelease.Droid_GooglePlay:
			return googleLink;
		case RollEnums.RollRelease.Droid_Amazon:
			return amazonLink;
		case RollEnums.RollRelease.Droid_OUYA:
			return googleLink;
		default:
			return googleLink;
		}
	}
	public static string GetFullVersionStoreLink ()
	{
		switch (RollModel.releaseVersion) {
		case RollEnums.RollRelease.Droid_GooglePlay:
			return googleLink;
		case RollEnums.RollRelease.Droid_Amazon:
			return amazonLink;
		case RollEnums.RollRelease.Droid_OUYA:
			return googleLink;
		default:
			return googleLink;
		}
	}
}
