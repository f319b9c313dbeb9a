using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class VungleController : MonoBehaviour {

	public string androidAppID;
	public string iosAppID;

	public Text[] CoinText;

	/// <summary>
	/// Call this once, because every call subscribes the handlers again.
	/// </summary>
	public void InitVungle(){
		Vungle.init(androidAppID, iosAppID);

		/* optional initialization event callbacks, feel free to use your own methods */
		Vungle.onAdStartedEvent += adStarted;
		Vungle.onAdEndedEvent += adFinished;
		Vungle.onAdViewedEvent += videoViewed;
	}

	public void StartVideo(){
		if (Vungle.isAdvertAvailable()) {
			Vungle.playAd(true, String.Empty);
		}
	}

	#region Callbacks
	public void adStarted() {
		
	}
	
	/// <summary>
	/// Coins are granted on every ad-ended event.
	/// </summary>
	public void adFinished() {
		AddCoin(VGLib.vgLib.rewardInfo.video_reward.coin);
	}
	
	public  void videoViewed(double timeWatched, double totalDuration) {
	}
	#endregion


	/// <summary>
	/// The new total is saved immediately, while both labels count up from the old value. For
	/// example, 100 + 20 shows 100, then 101 to 120 every 0.1 s after a 0.5 s delay, about 2.5 s in
	/// total.
	/// </summary>
	public void AddCoin(int coin){
		int tempCoin = FreeCoinHandler.cart.coin;
		FreeCoinHandler.cart.coin += coin;
		FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);

		// CoinText needs at least two entries.
		CoinText [0].text = tempCoin.ToString ();
		CoinText[1].text = tempCoin.ToString ();

		StartCoroutine (IEIncCoins (coin, tempCoin));
	}

	public void MinusCoin(int coin){
		// The coins are taken off the shared cart, which is saved at once. The result can go
		// below zero.
		FreeCoinHandler.cart.coin -= coin;
		FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);
	}

	IEnumerator IEIncCoins(int coins, int start){
		yield return new WaitForSeconds (0.5f);

		for (int i=0; i<coins; i++) {
			start++;
			CoinText [0].text = start.ToString ();
			CoinText[1].text = start.ToString ();

			yield return new WaitForSeconds (0.1f);
		}
	}
}
