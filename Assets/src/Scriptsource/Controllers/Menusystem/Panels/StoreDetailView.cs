/*
 * Shows one store product in detail, filling the title, price, description, screenshot and
 * particle color from it, plus the count already owned for consumables. Display sets the product,
 * refreshes the fields and plays the panel's entry animation. The buy button asks RollStore for a
 * refusal message before purchasing.
 */
using UnityEngine;

public class StoreDetailView : StorePanel {

	public RollSprite closeBtn;
	public RollSprite buyButton;
	public RollSprite backBtn;
	public SpriteText title;
	public SpriteText description;
	public SpriteText existingText;
	public SpriteText price;
	public Renderer screenshotRenderer;
	public ParticleSystem detailScreenshotParticles;
	
	StoreProduct currentProduct;
	
	void Awake() {
		allButtons.Add(closeBtn);
		allButtons.Add(buyButton);
		allButtons.Add(backBtn);
		closeBtn.SetTapDelegate(RollStore.Close);
		backBtn.SetTapDelegate(RollStore.BackToList);
		buyButton.SetTapDelegate(PurchaseProduct);
	}
	
	public void Display(StoreProduct targetProduct) {
		currentProduct = targetProduct;
		Refresh();
		AnimateIn();
	}
	
	public override void Refresh ()
	{
		// With no product set, nothing is changed.
		if(currentProduct!=null) {
			title.Text = Localization.GetText(currentProduct.titleKey);
			price.Text = currentProduct.price;
			description.Text = Localization.GetText(currentProduct.descriptionKey);
			screenshotRenderer.sharedMaterial = currentProduct.screenshot;
			detailScreenshotParticles.startColor = currentProduct.screenshotParticleColor;
			// Stopping before playing restarts the emission with the new start color.
			detailScreenshotParticles.Stop();
			detailScreenshotParticles.Play();
			if(currentProduct.isConsumable) {
				existingText.gameObject.SetActive(true);
				// Exactly one owned item uses the singular name, and any other count, zero
				// included, uses the plural.
				if(RollStore.GetConsumableCount(currentProduct.SKU)==1) {
					existingText.Text = Localization.GetText("inventoryCountPrefix")+RollStore.GetConsumableCount(currentProduct.SKU)+" "+Localization.GetText(currentProduct.singularKey);
				} else {
					existingText.Text = Localization.GetText("inventoryCountPrefix")+RollStore.GetConsumableCount(currentProduct.SKU)+" "+Localization.GetText(currentProduct.pluralKey);
				}
			} else {
				existingText.gameObject.SetActive(false);
			}
		}
	}
	
	void PurchaseProduct() {
		string modalString = RollStore.CanPurchaseItem(currentProduct.SKU);
		// A non-empty string from CanPurchaseItem is the reason shown instead of buying, and an
		// empty one lets the purchase go ahead.
		if(modalString.Length>0) {
			ModalWindow.instance.Display(modalString);
		} else {
			RollStore.Purchase(currentProduct);
		}
	}
}
