/*
 * A store list entry that shows a product's price, title and icon, and opens the product's detail
 * in the store when tapped.
 */
using UnityEngine;

public class StoreItemView : MonoBehaviour {
	
	public StoreProduct currentProduct { get; private set; }
	public Renderer iconRenderer;
	public SpriteText price;
	public SpriteText title;
	public RollSprite button;
	
	void Awake() {
		button.SetTapDelegate(GoToDetail);
	}
	
	void GoToDetail() {
		RollStore.Open(currentProduct.SKU);
	}
	
	public void Init(StoreProduct targetProduct) {
		currentProduct = targetProduct;
		Refresh();
	}
	
	/// <summary>
	/// A non-consumable that RollStore refuses shows the "unavailable" text as its price and gets a
	/// modal delegate with the refusal message. Every other product gets the tap-to-detail handler
	/// back after ResetDelegates.
	/// </summary>
	public void Refresh() {
		price.Text = currentProduct.price;
		title.Text = Localization.GetText(currentProduct.titleKey);
		iconRenderer.sharedMaterial = currentProduct.icon;
		if(!currentProduct.isConsumable) {
			string modalString = RollStore.CanPurchaseItem(currentProduct.SKU);
			if(modalString.Length>0) {
				button.SetModalDelegate(modalString);
				price.Text = Localization.GetText("unavailableStatus");
			} else {
				button.ResetDelegates();
				button.SetTapDelegate(GoToDetail);
			}
		} else {
			button.ResetDelegates();
			button.SetTapDelegate(GoToDetail);
		}
	}
}
