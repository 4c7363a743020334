// Stand-in for Stan's Android Native in-app billing (AndroidInAppPurchaseManager). Setting up the store
// succeeds, but no payment is ever made on this machine: a purchase answers unpaid (a failed result),
// unless a test first calls the stand-in's own setter, BillingStandIn.payNext = true, for one purchase.
using System.Collections.Generic;
using UnityEngine;

// The only way to make a purchase pay: a test sets payNext, and the next purchase uses it up.
public static class BillingStandIn {
	public static bool payNext;
}

public class GooglePurchaseTemplate {
	public string SKU;
	public string orderId;

	public GooglePurchaseTemplate(string SKU, string orderId) {
		this.SKU = SKU;
		this.orderId = orderId;
	}
}

public class BillingResult {
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message) {
		this.response = response;
		this.message = message;
	}

	public bool isSuccess { get { return response == BILLING_RESPONSE_RESULT_OK; } }
	public bool isFailure { get { return !isSuccess; } }
}

public class AndroidInventory {
	public List<string> products = new List<string>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU) {
		return purchases.Exists(p => p.SKU == SKU);
	}
}

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager> {
	public const string ON_BILLING_SETUP_FINISHED = "on_billing_setup_finished";
	public const string ON_RETRIEVE_PRODUC_FINISHED = "on_retrieve_produc_finished";
	public const string ON_PRODUCT_PURCHASED = "on_product_purchased";
	public const string ON_PRODUCT_CONSUMED = "on_product_consumed";

	public AndroidInventory inventory = new AndroidInventory();
	private bool storeLoaded;
	private int orders;

	public bool IsConnected { get { return storeLoaded; } }

	public void addProduct(string SKU) {
		if (!inventory.products.Contains(SKU)) inventory.products.Add(SKU);
	}

	// Connects to the store and reads the product list: both succeed.
	public void loadStore() {
		storeLoaded = true;
		dispatchNextFrame(ON_BILLING_SETUP_FINISHED, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "billing set up"));
		dispatchNextFrame(ON_RETRIEVE_PRODUC_FINISHED, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, inventory.products.Count + " products"));
	}

	public void loadStore(string base64EncodedPublicKey) {
		loadStore();
	}

	public void purchase(string SKU) {
		BillingResult r;
		if (BillingStandIn.payNext && storeLoaded) {
			BillingStandIn.payNext = false;
			orders++;
			r = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "purchased " + SKU);
			r.purchase = new GooglePurchaseTemplate(SKU, "stand-in-order-" + orders);
			inventory.purchases.Add(r.purchase);
			Debug.Log("Billing: " + SKU + " paid (test)");
		} else {
			r = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_USER_CANCELED, "not paid: no payment is made on this machine");
			r.purchase = new GooglePurchaseTemplate(SKU, null);
			Debug.Log("Billing: " + SKU + " not paid");
		}
		dispatchNextFrame(ON_PRODUCT_PURCHASED, r);
	}

	public void consume(string SKU) {
		GooglePurchaseTemplate p = inventory.purchases.Find(x => x.SKU == SKU);
		BillingResult r;
		if (p == null) {
			r = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, SKU + " is not owned");
		} else {
			inventory.purchases.Remove(p);
			r = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, SKU + " consumed");
		}
		r.purchase = p ?? new GooglePurchaseTemplate(SKU, null);
		dispatchNextFrame(ON_PRODUCT_CONSUMED, r);
	}
}
