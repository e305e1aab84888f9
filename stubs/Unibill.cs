// Stand-in for the Unibill in-app billing plug-in: a plain stand-in written for this project from the
// game's callers, not the vendor's code. There is no store: billing answers unpaid. Every purchase
// count is 0 unless a test sets one through SetPurchaseCountForTest; a purchase fails, a restore
// restores nothing, and prices are empty. Answers come on the next frame, as from the store's dialog.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { SUCCESS }

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedPriceString { get; private set; }
	public decimal priceInLocalCurrency { get; private set; }
	public string isoCurrencySymbol { get; private set; }

	internal PurchasableItem(string id)
	{
		Id = id;
		name = id;
		localizedPriceString = string.Empty;
		priceInLocalCurrency = 0m;
		isoCurrencySymbol = string.Empty;
	}
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }

	internal PurchaseEvent(PurchasableItem item, string receipt)
	{
		PurchasedItem = item;
		Receipt = receipt;
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	/// <summary>Starts the biller; the game hands in no extra items.</summary>
	public static void Initialise(IEnumerable<string> extraItems)
	{
		Debug.Log("Unibill: initialised, no store here (purchases answer unpaid)");
		Engine.NextFrame(() => {
			Action<UnibillState> handlers = onBillerReady;
			if (handlers != null) handlers(UnibillState.SUCCESS);
		});
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		if (!items.TryGetValue(id, out item)) {
			item = new PurchasableItem(id);
			items[id] = item;
		}
		return item;
	}

	public static int GetPurchaseCount(string id)
	{
		int count;
		return purchaseCounts.TryGetValue(id, out count) ? count : 0;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return GetPurchaseCount(item.Id);
	}

	public static void initiatePurchase(string id, string developerPayload)
	{
		PurchasableItem item = GetPurchasableItemById(id);
		Debug.Log("Unibill: purchase of " + id + " asked; no store here, so it is not paid");
		Engine.NextFrame(() => {
			Action<PurchasableItem> handlers = onPurchaseFailed;
			if (handlers != null) handlers(item);
		});
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibill: restore asked; no store here, nothing to restore");
		Engine.NextFrame(() => {
			Action<bool> handlers = onTransactionsRestored;
			if (handlers != null) handlers(true);
		});
	}

	/// <summary>For tests only: nothing in the game or the start program may call this.</summary>
	public static void SetPurchaseCountForTest(string id, int count)
	{
		purchaseCounts[id] = count;
	}
}
