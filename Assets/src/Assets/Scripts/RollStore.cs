/*
 * Runs the in-app store screen and tracks which products the platform store has confirmed. Init
 * creates the store object from a prefab, and its Awake copies the inspector-assigned views and
 * back button into static fields the static API relies on, so Init must come before other calls.
 * ConfirmProduct marks entries of releaseProducts as confirmed and priced; Open, BackToList and
 * Close drive the list view, detail view, back button and a shared fade sprite, with isOpen
 * tracking whether the store is up. Purchases go out through NativeBridge and are granted in
 * CompletePurchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class RollStore : MonoBehaviour {
	static RollStore instance;
	public static bool isOpen { get; private set; }
	public static List<StoreProduct> releaseProducts;
	static PackedSprite modalFade;
	static StoreListView _storeListView;
	static StoreDetailView _storeDetailView;
	static RollSprite _backButton;
	public StoreListView storeListView;
	public StoreDetailView storeDetailView;
	public RollSprite backButton;

	public static void Init(){
		instance = CW.NewGO<RollStore>("GUI/RollStore");
	}

	void Awake(){
		// The store and its fade sprite both survive scene loads, so the static references set
		// here remain valid across scenes.
		DontDestroyOnLoad(this);
		
		modalFade = CW.NewGO<PackedSprite>("GUI/ModalFade");
		modalFade.gameObject.SetActive(false);
		CW.Set_Z(modalFade.transform, 6.2f);
		DontDestroyOnLoad(modalFade);
		storeListView.Init();
		storeListView.Deactivate();
		storeDetailView.Deactivate();
		backButton.SetTapDelegate(Close, false, false);
		backButton.gameObject.SetActive(false);
		_storeListView = storeListView;
		_storeDetailView = storeDetailView;
		_backButton = backButton;
	}

	/// <summary>
	/// Marks a known SKU as confirmed and stores its price; an SKU missing from releaseProducts
	/// only logs a warning.
	/// </summary>
	public static void ConfirmProduct(string SKU, string price, string title, string description){
		StoreProduct target = GetProduct(SKU);
		if(target != null){
			target.price = price;
			target.confirmed = true;
		} else {
			Debug.LogWarning("The SKU " + SKU + " is not available in this build, but is present on the store.  This install needs to be updated to support this new product.");
		}
	}

	/// <summary>
	/// Converts each product to its SKU string through StoreProduct's explicit string conversion,
	/// keeping list order.
	/// </summary>
	public static string[] GetReleaseSKUs(){
		string[] allSKUS = new string[releaseProducts.Count];
		for(int i = 0; i < releaseProducts.Count; i++){
			allSKUS[i] = (string)releaseProducts[i];
		}
		return allSKUS;
	}


	public static List<StoreProduct> GetConfirmedProducts(){
		List<StoreProduct> collection = new List<StoreProduct>();
		foreach(StoreProduct product in releaseProducts){
			if(product.confirmed)
				collection.Add(product);
		}
		return collection;
	}

	/// <summary>
	/// Linear search returning the first product whose string form equals SKU, or null when none
	/// matches.
	/// </summary>
	public static StoreProduct GetProduct(string SKU){
		foreach(StoreProduct product in releaseProducts){
			if((string)product == SKU)
				return product;
		}
		return null;
	}

	public static StoreProduct GetProduct(RollEnums.RSKU SKU){
		return GetProduct(SKU.ToString());
	}

	public static bool CheckIfProductConfirmed(RollEnums.RSKU SKU){
		StoreProduct p = GetProduct(SKU);
		if(p == null){
			return false;
		} else {
			return p.confirmed;
		}
	}

	/// <summary>
	/// Both unlock packs report the same count of available unlocks; every other SKU counts as 0.
	/// </summary>
	public static int GetConsumableCount(RollEnums.RSKU SKU){
		switch(SKU){
		case RollEnums.RSKU.roll_unlock_x5:
			return RollData.AvailableUnlocks();
		case RollEnums.RSKU.roll_unlock_x10:
			return RollData.AvailableUnlocks();
		default:
			return 0;
		}
	}

	public static int GetNonConsumableCount(){
		int amount = 0;
		foreach(StoreProduct product in releaseProducts){
			if(product.confirmed && !product.isConsumable)
				amount++;
		}
		return amount;
	}

	/// <summary>
	/// Calling this while the store is already open only logs and changes nothing.
	/// </summary>
	public static void Open(){
		if(!isOpen)
		{
			ModalFadeTo(0.85f, 0.3f);
			_storeListView.Display();
			isOpen = true;
			_backButton.gameObject.SetActive(true);
		} else {
			Debug.Log("ALREADY OPEN");
		}
	}

	/// <summary>
	/// Shows the detail view only for a confirmed product while no detail view is open. If the list
	/// view is showing, it animates out and the fade already on screen is kept; otherwise the fade
	/// starts here. Any other case logs the reasons and shows a localized error.
	/// </summary>
	public static void Open(RollEnums.RSKU SKU){
		StoreProduct target = GetProduct(SKU);
		if(target != null && target.confirmed && !_storeDetailView.isOpen){
			if(_storeListView.isOpen){
				_storeListView.AnimateOut();
			} else {
				ModalFadeTo(0.85f, 0.3f);
			}
			isOpen = true;
			_storeDetailView.Display(target); //make sure the product is confirmed
			_backButton.gameObject.SetActive(true);
		} else {
			Debug.Log("target " + (string)target);
			Debug.Log("targetConfirmed " + (target != null && target.confirmed));
			Debug.Log("isOpen " + _storeDetailView.isOpen);
			ModalWindow.instance.Display(Localization.GetText("showProductError"));
		}
	}

	public static void Purchase(StoreProduct product){
		NativeBridge.SendPurchaseRequest((string)product);
	}

	/// <summary>
	/// Grants the item by SKU and thanks the player; the complete version also resets world
	/// elements when a menu system exists. The detail view refreshes afterwards in every case,
	/// unknown SKUs included.
	/// </summary>
	public static void CompletePurchase(string SKU){
		StoreProduct target = GetProduct(SKU);
		if(target != null){
			switch(target.SKU){
			case RollEnums.RSKU.roll_unlock_x5:
				RollData.AddUnlock(5);
				ShowPurchaseThanks();
				break;
			case RollEnums.RSKU.roll_unlock_x10:
				RollData.AddUnlock(10);
				ShowPurchaseThanks();
				break;
			case RollEnums.RSKU.roll_unlock_infinite:
				RollData.AddSkeletonKey();
				ShowPurchaseThanks();
				break;
			case RollEnums.RSKU.roll_complete:
				RollData.SetToCompleteVersion();
				ShowPurchaseThanks();
				if(RollModel.menuSystem != null)
					RollModel.menuSystem.ResetWorldElements();
				break;
			default:
				ModalWindow.instance.Display(Localization.GetText("purchaseError"));
				Debug.LogWarning("Error with purchase: " + SKU);
				break;
			}

		} else {
			Debug.LogWarning("Error with purchase: " + SKU);
		}
		instance.storeDetailView.Refresh();
	}

	static void ShowPurchaseThanks(){
		ModalWindow.instance.Display(Localization.GetText("purchaseThanks"));
	}

	/// <summary>
	/// Returns an empty string when the SKU can be bought, otherwise a localized reason. With 3
	/// locked levels and 5 unlocks on hand, 3 &lt;= 5, so unlock packs are refused.
	/// </summary>
	public static string CanPurchaseItem(RollEnums.RSKU SKU){
		switch(SKU){
		case RollEnums.RSKU.roll_unlock_x5:
			if(RollData.CheckForSkeletonKey()) return Localization.GetText("unlockNotNeeded");//already have skeleton
			if(RollData.LockedLevelCount() <= RollData.AvailableUnlocks()) return Localization.GetText("tooManyUnlocks");
			return string.Empty;
		case RollEnums.RSKU.roll_unlock_x10:
			if(RollData.CheckForSkeletonKey()) return Localization.GetText("unlockNotNeeded");//already have skeleton
			if(RollData.LockedLevelCount() <= RollData.AvailableUnlocks()) return Localization.GetText("tooManyUnlocks");
			return string.Empty;
		case RollEnums.RSKU.roll_unlock_infinite:
			if(RollData.data.infiniteUnlocks) return Localization.GetText("itemAlreadyOwned");//already have skeleton
			if(RollData.LockedLevelCount() <= RollData.AvailableUnlocks()) return Localization.GetText("skeletonNotNeeded");
			return string.Empty;
		case RollEnums.RSKU.roll_complete:
			if(RollData.CheckForCompleteVersion()) return Localization.GetText("itemAlreadyOwned");
			return string.Empty;
		default:
			return Localization.GetText("showProductError");
		}
	}

	public static void BackToList(){
		_storeDetailView.AnimateOut();
		_storeListView.Display();
	}

	/// <summary>
	/// Fades out over 0.2 seconds; the fade sprite is deactivated only when that fade ends, through
	/// DeactivateFade.
	/// </summary>
	public static void Close(){
		if(isOpen)
		{
			_backButton.gameObject.SetActive(false);
			ModalFadeTo(0, 0.2f, DeactivateFade);
			_storeDetailView.AnimateOut();
			_storeListView.AnimateOut();
			isOpen = false;
		}
	}
	static void ModalFadeTo(float endAlpha, float fadeTime, EZAnimation.CompletionDelegate onComplete = null){
		// An inactive fade sprite is first made fully transparent and enabled, so each fade starts
		// from the sprite's current alpha without a jump.
		if(!modalFade.gameObject.activeInHierarchy){
			modalFade.color = CW.NewColor(modalFade.color, 0.0f);
			modalFade.gameObject.SetActive(true);
		}
		FadeSprite.Do(modalFade, EZAnimation.ANIM_MODE.FromTo, modalFade.color, CW.NewColor(modalFade.color, endAlpha), EZAnimation.sinusInOut, fadeTime, 0.0f, null, onComplete);

	}

	static void DeactivateFade(EZAnimation a){
		modalFade.gameObject.SetActive(false);
	}

	/// <summary>
	/// True when the store is reachable and an unlock product is confirmed, or when the player
	/// already holds unlocks or the skeleton key.
	/// </summary>
	public static bool CanOfferUnlocks(){
		if(NativeBridge.StoreCheck() && CheckForUnlockProducts()) {
			return true;
		} else if(RollData.AvailableUnlocks() > 0 || RollData.CheckForSkeletonKey()) {
			return true;
		} else {
			return false;
		}
	}

	public static bool CheckForUnlockProducts(){
		return DefaultUnlockProduct() != RollEnums.RSKU.VOID;
	}

	/// <summary>
	/// Picks the first confirmed unlock product, preferring the 5-pack, then the 10-pack, then
	/// infinite; VOID when none is confirmed.
	/// </summary>
	public static RollEnums.RSKU DefaultUnlockProduct(){
		if(CheckIfProductConfirmed(RollEnums.RSKU.roll_unlock_x5)){
			return RollEnums.RSKU.roll_unlock_x5;
		} if (CheckIfProductConfirmed(RollEnums.RSKU.roll_unlock_x10)){
			return RollEnums.RSKU.roll_unlock_x10;
		} if (CheckIfProductConfirmed(RollEnums.RSKU.roll_unlock_infinite)){
			return RollEnums.RSKU.roll_unlock_infinite;
		}
		return RollEnums.RSKU.VOID;
	}
}
