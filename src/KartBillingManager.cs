using UnityEngine;
using System.Collections;

/// <summary>
/// The game's link to the store's billing: starts it with the gold packs, buys a pack by its sku
/// and, on the store's answer, adds the pack's gold to InAppShop, saves it and shows BotonBuy's
/// bought or failed message.
/// </summary>
public class KartBillingManager {

	// Gold packs in the order of InAppShop.GoldBuyUnits and of BotonBuy's choices.
	private static readonly string[] skus = { "150_gold_coins", "300_gold_coins", "500_gold_coins", "1000_gold_coins", "3000_gold_coins" };
	private static AndroidInAppPurchaseManager billing;
	private static bool isConnected = false;

	public static bool isInited {
		get { return isConnected && billing != null; }
	}

	public static void init() {
		if (billing == null) {
			billing = AndroidInAppPurchaseManager.instance;
			foreach (string sku in skus)
				billing.addProduct(sku);
			billing.addEventListener(AndroidInAppPurchaseManager.ON_BILLING_SETUP_FINISHED, OnBillingConnected);
			billing.addEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_PURCHASED, OnProductPurchased);
			billing.addEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_CONSUMED, OnProductConsumed);
		}
		billing.loadStore();
	}

	public static void purchase(string sku) {
		billing.purchase(sku);
	}

	private static void OnBillingConnected(CEvent e) {
		isConnected = ((BillingResult)e.data).isSuccess;
	}

	private static void OnProductPurchased(CEvent e) {
		BillingResult result = (BillingResult)e.data;
		// Gold packs are consumable: the gold is given once the store has consumed the pack.
		if (result.isSuccess) {
			billing.consume(result.purchase.SKU);
		} else {
			BotonBuy boton = (BotonBuy)Object.FindObjectOfType(typeof(BotonBuy));
			if (boton != null) boton.ShowBuyFailedMessage();
		}
	}

	private static void OnProductConsumed(CEvent e) {
		BillingResult result = (BillingResult)e.data;
		int pack = System.Array.IndexOf(skus, result.purchase.SKU);
		BotonBuy boton = (BotonBuy)Object.FindObjectOfType(typeof(BotonBuy));
		// A pack the store could not consume gives no gold: the player is told so.
		if (!result.isSuccess || pack < 0) {
			if (boton != null) boton.ShowBuyFailedMessage();
			return;
		}
		InAppShop shop = Singletone<InAppShop>.instance;
		shop.AddGold(shop.GoldBuyUnits[pack].cantidad);
		shop.SaveInAppValues();
		shop.SaveToCloud();
		if (boton != null) boton.ShowBuyedMessage();
	}
}
