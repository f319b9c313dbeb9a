/*
 * Keeps one persistent instance of the library and initializes Unity Ads from dataInfo.adsUnity.
 * On Start it sets up Vungle, analytics and the social controller. It can show a rewarded Unity ad
 * and pauses game time while the ad is on screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class VGLib : MonoBehaviour {

	public DataInfo dataInfo;
	public RewardInfo rewardInfo;
	public static VGLib vgLib;
	
	public List<MoreVo> MoreApp;
	public List<InstallItem> InstallApp;

	public GoogleAnalyticsV3 GA;

	public VungleController VideoAds;
	public int coinEachBoom = 20;
	public int coinEachHSet = 15;
	public int coinEachVSet = 15;
	public int coinEachMagic = 30;

	public int oneStar = 10;
	public int twoStar = 15;
	public int threeStar = 20;

	/// <summary>
	/// The first instance survives scene loads and later duplicates are destroyed. The Initialize
	/// call still runs for every instance and always reads the settings of the kept instance.
	/// </summary>
	void Awake () {
		if (vgLib == null) {
			DontDestroyOnLoad (gameObject);
			vgLib = this;
		}else if(vgLib != this) {
			Destroy(gameObject);
		}

		Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? vgLib.dataInfo.adsUnity.unityAdsIOS : vgLib.dataInfo.adsUnity.unityAdsAndroid, vgLib.dataInfo.adsUnity.isTest);
	}
	
	void Start () {
		Application.targetFrameRate = 60;
		VideoAds.InitVungle();
		GA.StartSession ();

		// A SocialController is created only if none exists yet.
		if (SocialController.instance == null) {
			SocialController.instance = new SocialController();
		}
	}

	public void SendLogScreen(string name){
		// Any error from analytics is swallowed, so a failed screen log never stops the caller.
		try{
		GA.LogScreen (name);
		}catch{
		}
	}

	public void Rate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id="+dataInfo.number_level_passed_to_rate.package_name_android);
	}

	public bool checkStatusUnityAds(){
		return Advertisement.IsReady();
	}

	public void ShowUnityAds(){
		var options = new ShowOptions {
			resultCallback = AdCallbackhandler
		};

		// If the zone is not ready, nothing is shown and time is not paused.
		if(Advertisement.IsReady(dataInfo.adsUnity.rewardedVideoZone)) {
			Advertisement.Show(dataInfo.adsUnity.rewardedVideoZone, options);
			StartCoroutine(WaitForAd());
		}
	}

	/// <summary>
	/// This callback only logs the result and grants no coins.
	/// </summary>
	void AdCallbackhandler (ShowResult result) {
		switch (result) {
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Finished:
			Debug.Log("Ad Finished. Rewarding player...");
			break;
		}
	}

	/// <summary>
	/// Time is frozen while the ad plays. One frame is skipped first so that isShowing can turn
	/// true. For example, a scale of 1 drops to 0 and comes back to 1 once the ad closes.
	/// </summary>
	IEnumerator WaitForAd () {
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		
		yield return null;
		
		while (Advertisement.isShowing) {
			yield return null;
		}
		
		Time.timeScale = currentTimeScale;
	}
}
