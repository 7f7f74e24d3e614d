// Stand-in for the OUYA SDK (OuyaSDK, OuyaInputManager): not rebuilt. The store lists the products asked for and every
// purchase fails unpaid unless a test's own call sets `pays`; the controller reads the engine's Input, which the host sets.
using System.Collections.Generic;
using UnityEngine;

public static class OuyaSDK {
	public enum OuyaPlayer { player1 }

	public class Purchasable {
		public string productId;
		public Purchasable(string productId) { this.productId = productId; }
		public static implicit operator Purchasable(string productId) { return new Purchasable(productId); }
	}
	public class Product {
		string identifier;
		int priceInCents;
		public Product(string identifier, int priceInCents) { this.identifier = identifier; this.priceInCents = priceInCents; }
		public string getIdentifier() { return identifier; }
		public int getPriceInCents() { return priceInCents; }
	}
	public class GenericListener<T> {
		public delegate void SuccessDelegate(T data);
		public delegate void FailureDelegate(int errorCode, string errorMessage);
		public SuccessDelegate onSuccess;
		public FailureDelegate onFailure;
	}
	public class CancelIgnoringIapResponseListener<T> : GenericListener<T> {}

	public static bool pays;
	static CancelIgnoringIapResponseListener<List<Product>> productListListener;
	static CancelIgnoringIapResponseListener<Product> requestPurchaseListener;

	public static void initialize(string developerId) {}
	public static void registerProductListListener(CancelIgnoringIapResponseListener<List<Product>> listener) { productListListener = listener; }
	public static void registerRequestPurchaseListener(CancelIgnoringIapResponseListener<Product> listener) { requestPurchaseListener = listener; }
	public static CancelIgnoringIapResponseListener<List<Product>> getProductListListener() { return productListListener; }
	public static CancelIgnoringIapResponseListener<Product> getRequestPurchaseListener() { return requestPurchaseListener; }

	public static void requestProductList(List<Purchasable> purchasables, CancelIgnoringIapResponseListener<List<Product>> listener) {
		// Every product comes back priced at 0 cents, whatever the store would charge for it.
		listener.onSuccess(purchasables.ConvertAll(p => new Product(p.productId, 0)));
	}
	public static void requestPurchase(Purchasable purchasable, CancelIgnoringIapResponseListener<Product> listener) {
		if (pays) listener.onSuccess(new Product(purchasable.productId, 0));
		else listener.onFailure(-1, "Purchase of " + purchasable.productId + " was not paid");
	}
}

public static class OuyaInputManager {
	/// <summary>
	/// The player argument is ignored in both methods, so every player reads the same engine input,
	/// whereas the OUYA input manager reads the named player's controller.
	/// </summary>
	public static float GetAxis(string axisName, OuyaSDK.OuyaPlayer player) { return Input.GetAxis(axisName); }
	public static bool GetButtonDown(string buttonName, OuyaSDK.OuyaPlayer player) { return Input.GetButtonDown(buttonName); }
}
