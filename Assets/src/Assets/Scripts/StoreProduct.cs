/*
 * Holds one store product's SKU, price, text keys and pictures; casting it to string gives the
 * SKU's enum name, or null for a null product.
 */
using UnityEngine;

//a product of the release's store, set in GameSettings' inspector
[System.Serializable]
public class StoreProduct {
	public RollEnums.RSKU SKU;
	public string price;
	public bool confirmed;
	public bool isConsumable;
	public string titleKey;
	public string descriptionKey;
	public string singularKey;
	public string pluralKey;
	public Material icon;
	public Material screenshot;
	public Color screenshotParticleColor = Color.white;

	public static explicit operator string(StoreProduct product) {
		return product == null ? null : product.SKU.ToString();
	}
}
