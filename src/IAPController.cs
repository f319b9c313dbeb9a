using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Unibill;
using System;
using Unibill.Impl;
using System.Collections.Generic;
using ObraNor;
using VELVADOR;


public class IAPController : MonoBehaviour {
	

	private const string GETCOIN100 = "com.dravelia.test.100goldcoins";
	private const string GETCOIN250 = "com.dravelia.test.250goldcoins"; 
	private const string GETCOIN500 = "com.dravelia.test.500goldcoins";
	private const string GETCOIN1000 = "com.dravelia.test.1000goldcoins"; 
	private const string GETCOIN2000 = "com.dravelia.test.2000goldcoins"; 


	private const int COIN100 = 100;
	private const int COIN250 = 250;
	private const int COIN500 = 500;
	private const int COIN1000 = 1000;
	private const int COIN2000 = 2000;

	public static IAPController Instance;
	public static IPurchaseListener purchaseListener;
	private static Dictionary<string, int> ia;

	// Use this for initialization
	void Awake(){
		// Keeps one instance alive across scenes. Later copies are destroyed in Awake, so their
		// Start never runs and the Unibill events are hooked only once.
		if(Instance == null){
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			DestroyImmediate(gameObject);
		}
	}
	void Start () {
		InitUnibill ();
	}

	/**
		 * Initialise Unibill
		 */
	private void InitUnibill(){
		// Hook up event listeners.
		Unibiller.onBillerReady += onBillerReady;
		// The handlers are attached before Initialise so that callbacks raised during start-up
		// already have a listener. They are never detached.
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		
		// Start Unibill.
		Unibiller.Initialise(null);
	}
	
	
	/// Initiate purchase of the item whose purchasable id is equal to 'id'.
	public void PurchaseItem(string id){
		Unibiller.initiatePurchase(id, String.Empty);
	}
	
	
	/// For android purchases, you must mark transactions as handled by the user.
	/// After doing so, Unibill will no longer track them and they will not
	/// be automatically restored.
	public void ClearTransactions(){
		Unibiller.clearTransactions();
	}
	
	
	/// On iOS your users may need the app to restore their purchases
	/// after an app reinstall.
	public void RestoreTransactions(){
		Unibiller.restoreTransactions();
	}
	
	
	/// Called when Unibill has successfully initialised.
	/// You may now launch UI that allows users to initiate purchases.
	private void onBillerReady(UnibillState state){
		if(purchaseListener != null){
			purchaseListener.onBillerReady(state);
		}
	}
	
	
	/// Called when a purchase completes, as the result of a user restoring
	/// purchased items.
	private void onTransactionsRestored(bool success){
		if(purchaseListener != null){
			purchaseListener.onTransactionsRestored(success);
		}
	}
	
	
	/// Called when a purchase was cancelled by the user.
	private void onCancelled(PurchasableItem item){
		if(purchaseListener != null){
			purchaseListener.onCancelled(item);
		}
	}
	
	
	/// Called when a purchase failed.
	private void onFailed(PurchasableItem item){
		if(purchaseListener != null){
			purchaseListener.onFailed(item);
		}
	}
	
	
	/// Called when a purchase completes.
	private void onPurchased(PurchaseEvent e){
		// The optional listener is told before any coins are credited.
		if(purchaseListener != null){
			purchaseListener.onPurchased(e);
		}

		Debug.Log (e.PurchasedItem.Id);
		// Holds the balance before the credit so the counter can count up from it. An id that
		// matches no case credits nothing.
		int coins = 0;
		switch(e.PurchasedItem.Id){						// add number of gold coin
		case GETCOIN100:
			// The balance is saved at once; the coroutine only animates the text.
			coins = FreeCoinHandler.cart.coin;
			FreeCoinHandler.cart.coin+=COIN100;
			FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);
			SetcoinNumber(coins);
			StopCoroutine("IEIncCoins");
			StartCoroutine(IEIncCoins(COIN100,coins));
			break;
		case GETCOIN250:
			coins = FreeCoinHandler.cart.coin;
			FreeCoinHandler.cart.coin+=COIN250;
			FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);
			SetcoinNumber(coins);
			StopCoroutine("IEIncCoins");
			StartCoroutine(IEIncCoins(COIN250,coins));
			break;
		case GETCOIN500:
			coins = FreeCoinHandler.cart.coin;
			FreeCoinHandler.cart.coin+=COIN500;
			FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);
			SetcoinNumber(coins);
			StopCoroutine("IEIncCoins");
			StartCoroutine(IEIncCoins(COIN500,coins));
			break;
		case GETCOIN1000:
			coins = FreeCoinHandler.cart.coin;
			FreeCoinHandler.cart.coin+=COIN1000;
			FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);
			SetcoinNumber(coins);
			StopCoroutine("IEIncCoins");
			StartCoroutine(IEIncCoins(COIN1000,coins));
			break;
		case GETCOIN2000:
			coins = FreeCoinHandler.cart.coin;
			FreeCoinHandler.cart.coin+=COIN2000;
			FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);
			SetcoinNumber(coins);
			StopCoroutine("IEIncCoins");
			StartCoroutine(IEIncCoins(COIN2000,coins));
			break;
		}
	}
	private IEnumerator IEIncCoins(int coins,int start){						// increase the coin numbergradually
		int i =0;
		// Steps by 5 each frame. For example, 250 coins from a start of 40 take 50 frames and end
		// on 290, the saved balance. This works because every amount is a multiple of 5.
		while(i<coins){
			start+=5;
			SetcoinNumber (start);
			yield return null;
			i+=5;
		}
	}
	
	private void SetcoinNumber(int coins = 0){
		// CoinText must have at least three entries.
		VGLib.vgLib.VideoAds.CoinText [0].text = coins.ToString ();
		VGLib.vgLib.VideoAds.CoinText [1].text = coins.ToString ();
		VGLib.vgLib.VideoAds.CoinText [2].text = coins.ToString ();
	}

	/// Called when a purchase is deferred.
	private void onDeferred(PurchasableItem item){
		if(purchaseListener != null){
			purchaseListener.onDeferred(item);
		}
	}
}
