// Stand-in for the Unibill billing plug-in: reads the coin-pack inventory that ships with the
// scripts (Resources/unibillInventory.txt: id, title, price, purchase type). A purchase answers
// unpaid (failed) unless a test's own call sets testStorePays.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum UnibillState { SUCCESS }

public enum PurchaseType { Consumable, NonConsumable }

public class PurchasableItem
{
	public string Id, localizedTitle, localizedPriceString;
	public PurchaseType PurchaseType;
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; internal set; }
}

public static class Unibiller
{
	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem> ();
	static readonly Dictionary<PurchasableItem, int> purchases = new Dictionary<PurchasableItem, int> ();
	static readonly Dictionary<string, decimal> balances = new Dictionary<string, decimal> ();
	public static bool testStorePays;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled, onPurchaseFailed, onPurchaseDeferred;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	public static void Initialise (object runtimeProducts)
	{
		foreach (string line in File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Resources", "unibillInventory.txt"))) {
			string[] f = line.Split (',');
			items [f [0]] = new PurchasableItem { Id = f [0], localizedTitle = f [1], localizedPriceString = f [2], PurchaseType = Enum.Parse<PurchaseType> (f [3]) };
		}
		Debug.Log ("Unibill: " + items.Count + " items ready");
		onBillerReady?.Invoke (UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById (string id) => id != null && items.TryGetValue (id, out PurchasableItem item) ? item : null;

	public static int GetPurchaseCount (PurchasableItem item) => purchases.TryGetValue (item, out int n) ? n : 0;

	/// <summary>
	/// Unlike a real store, this stub charges nothing: a purchase fails unless testStorePays is
	/// set, and an unknown id fails with a null item.
	/// </summary>
	public static void initiatePurchase (string id, string developerPayload)
	{
		PurchasableItem item = GetPurchasableItemById (id);
		if (item == null || !testStorePays) {
			Debug.Log ("Unibill: purchase of " + id + " refused: unpaid");
			onPurchaseFailed?.Invoke (item);
			return;
		}
		purchases [item] = GetPurchaseCount (item) + 1;
		Debug.Log ("Unibill: purchased " + id);
		onPurchaseCompleteEvent?.Invoke (new PurchaseEvent { PurchasedItem = item });
	}

	public static bool DebitBalance (string currencyId, decimal amount)
	{
		balances.TryGetValue (currencyId, out decimal balance);
		bool paid = balance >= amount;
		if (paid)
			balances [currencyId] = balance - amount;
		Debug.Log ("Unibill: debit " + amount + " " + currencyId + (paid ? "" : " refused, balance " + balance));
		return paid;
	}

	public static void clearTransactions ()
	{
		purchases.Clear ();
		Debug.Log ("Unibill: transactions cleared");
	}

	/// <summary>
	/// No store is asked: restoring always reports success and adds no purchases.
	/// </summary>
	public static void restoreTransactions ()
	{
		Debug.Log ("Unibill: transactions restored");
		onTransactionsRestored?.Invoke (true);
	}
}
