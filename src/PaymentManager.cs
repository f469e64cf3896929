using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plain C# class rather than a MonoBehaviour, so it is created with new.
/// </summary>
public class PaymentManager {

	public Dictionary<string, string> localizedPrices = new Dictionary<string, string>();

	public PaymentManager () {}

	/// <summary>
	/// Asks the store service for the items' products. On success their localized prices are kept
	/// and shown with the store; on failure the market shows its reinitiate text.
	/// </summary>
	public void Initialize(List<StoreItem> items) {
		Dictionary<string, decimal> products = new Dictionary<string, decimal>();
		foreach (StoreItem item in items) {
			products[item.productID] = (decimal)item.itemPrice;
		}
		StoreService.Initialize(products, prices => {
			localizedPrices = prices;
			MarketUiController.instance.SyncLocalizedPrices();
			MarketUiController.instance.storePanel.ShowStore();
		}, error => {
			Debug.LogWarning("Market failed: " + error);
			MarketUiController.instance.MarketInitFailed();
		});
	}

	/// <summary>
	/// onPaid gets the receipt and the price paid; onFailed gets the store's error.
	/// </summary>
	public void Purchase(StoreItem item, Action<string, decimal> onPaid, Action<string> onFailed) {
		StoreService.Purchase(item.productID, onPaid, onFailed);
	}

}
