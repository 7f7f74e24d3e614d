using System.Collections.Generic;
using UnityEngine;

///
/// Roll and Store List View for Ouya/Android. Manages the display of a horizontal list of objects in case of an expanded store. 
/// Each StoreItemView is instanced based on the list of products in RollStore.releaseProducts.
///

public class StoreListView : StorePanel 
{
	// Lists

	List<StoreItemView> listItems = new List<StoreItemView>();

	// Local view X,Y value of starting icon.

	float xStart = -81;
	float yStart = 36;
	float xOffset = 87.8f;
	float yOffset = -33.7f;

	public RollSprite restorePurchaseBtn;
	public RollSprite closeBtn;


	void Awake()
	{
		allButtons.Add(closeBtn);
		allButtons.Add(restorePurchaseBtn);

		closeBtn.SetTapDelegate(RollStore.Close,true,true);
		restorePurchaseBtn.SetTapDelegate(NativeBridge.RestorePurchases,true,true);
	}

	public void Init()
	{
		// Go through products list and add new items

		// Native posting: Every release product gets a view
		foreach (StoreProduct p in RollStore.releaseProducts)
		{
			// Each call adds one more view per product, so this runs once per panel.
			listItems.Add(CW.NewGO<StoreItemView>("GUI/StoreItemView", transform));

			CW.Last(listItems).Init(p);
			allButtons.Add(CW.Last(listItems).button);

		}

		Refresh();
	}

	public override void Refresh()
	{
		int m = 0;
		int n = 0;

		foreach (StoreItemView item in listItems){

			// Unconfirmed products are hidden and take no grid slot.
			if ( item.currentProduct.confirmed ){

				// Two items per row. The third confirmed item starts row 1 at (-81, 2.3).
				if (m > 1) {
					m = 0;
					n++;
				}

				CW.SetLocal_XY(item.transform, m*xOffset+xStart, n *yOffset+yStart);

				item.transform.localPosition = new Vector3 (
					m * xOffset + xStart, 
					n *yOffset+yStart, -.5f);

				item.Refresh();
				item.gameObject.SetActive(true);
			
				m++;

			} else {
				item.gameObject.SetActive(false);
			}

		}

		// If the grid ends before a fourth row, every item shifts by yOffset * 0.33, about -11.1
		// units.
		if ( n < 3 ) {
			SlideButtons( yOffset * 0.33f );
		}

		// Restore shows only where supported and when at least one non-consumable exists.
		if ( NativeBridge.RestoreCheck() && RollStore.GetNonConsumableCount() > 0 ) {
			restorePurchaseBtn.gameObject.SetActive(true);
		} else {
			restorePurchaseBtn.gameObject.SetActive(false);
		}
	}

	void SlideButtons ( float ySlide ) {
		foreach (StoreItemView item in listItems) {
			item.transform.localPosition += CW.NewV3_Y( ySlide );
		}
	}

	public void Display(){
		// Positions are refreshed before the panel scales in.
		Refresh();
		AnimateIn();
	}
}
