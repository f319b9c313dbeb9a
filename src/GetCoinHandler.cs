/*
 * Runs a shop screen. On start it registers itself as the purchase listener and then refreshes
 * every item button whenever billing becomes ready, a purchase completes or is deferred,
 * transactions are restored or cleared, or gold is spent. Purchases go through Unibiller, and
 * cancellations or failures leave the display unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetCoinHandler : MonoBehaviour, IPurchaseListener {
	
	public Text textGold;
	public List<ItemButtonController> itemButtonList;

	void Start() {
		// Callbacks reach this object only while it is the registered listener, so another
		// handler's Start would take over.
		IAPController.purchaseListener = this;
		UpdateShopItems();
	}

	/// <summary>
	/// Currently this only refreshes the item buttons, so the callbacks below refresh them twice.
	/// </summary>
	void UpdateUI() {
		UpdateShopItems();
	}

	void UpdateShopItems() {
		foreach(ItemButtonController item in itemButtonList) {
			item.UpdateDisplay();
		}
	}

	void PurchaseItem(string id) {
		Unibiller.initiatePurchase(id, string.Empty);
	}
	
	#region UNIBILLER callbacks

	public void onBillerReady (UnibillState state) {
		if (state == UnibillState.SUCCESS) {
			UpdateUI();
			UpdateShopItems();
		}
	}
	
	public void onTransactionsRestored (bool success) {
		if (success == true) {
			UpdateUI();
			UpdateShopItems();
		}
		else {
			UpdateShopItems();
		}
	}
	
	public void onPurchased(PurchaseEvent pEvent) {
		UpdateUI();
		UpdateShopItems();
	}
	
	public void onCancelled(PurchasableItem item) {
	}
	
	public void onFailed(PurchasableItem item) {
	}
	
	public void onDeferred(PurchasableItem item) {
		UpdateUI();
		UpdateShopItems();
	}

	#endregion

	public void Button_UseGold(int amount) {
		Unibiller.DebitBalance("gold", amount);
		UpdateUI();
	}

	public void Button_ClearTransactions() {
		IAPController.Instance.ClearTransactions();
		UpdateUI();
		UpdateShopItems();
	}

	public void Button_RestoreTransactions() {
		// The refresh happens later, when onTransactionsRestored reports the outcome.
		IAPController.Instance.RestoreTransactions();
	}

	public void Button_ReloadLevel() {
		Application.LoadLevel(0);
	}

}
