using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class UnityAdsManager : MonoBehaviour {
	public int coin;

	public string unityAdsAndroid = "UNITY_ADS_ANDROID_GAME_ID";
	public string unityAdsIOS = "UNITY_ADS_IOS_GAME_ID"; 

	public string rewardedVideoZone = "rewardedVideoZone";

	// Use this for initialization: the id of the platform, with test ads only in debug builds
	private void Awake() {
		Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? unityAdsIOS : unityAdsAndroid, Debug.isDebugBuild);
	}

	public void ShowUnityAds(){
		var options = new ShowOptions { resultCallback = AdCallbackhandler };
		if(Advertisement.IsReady(rewardedVideoZone)) {
			Advertisement.Show(rewardedVideoZone, options);
		}
	}

	/// <summary>
	/// A call with no argument binds to the parameterless overload above, so this one runs only
	/// when a zone is passed. An empty zone becomes null, which selects the default placement.
	/// </summary>
	public void ShowUnityAds(string zone = ""){
		if (string.Equals(zone, string.Empty))
		{
			//this simply translate to `null`, which is the default zone
			zone = null;
		}

		var options = new ShowOptions { resultCallback = AdCallbackhandler };
		if(Advertisement.IsReady(zone)) {
			Advertisement.Show(zone, options);
		}
	}

	void AdCallbackhandler (ShowResult result) {
		switch (result) {
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Finished:
			// Only a finished ad adds the coin field to the cart, saved at once. Failed or skipped
			// ads grant nothing.
			FreeCoinHandler.cart.coin += coin; 
			FreeCoinHandler.SaveDataToPlayerPref (FreeCoinHandler.cart);
			Debug.Log("Ad Finished. Rewarding player...");
			break;
		}
	}
}
