// Stand-in for GoogleMobileAdsScript, the AdMob banner and interstitial service: it keeps and
// prints what is shown.
using UnityEngine;

public class GoogleMobileAdsScript
{
	public static GoogleMobileAdsScript advertise = new GoogleMobileAdsScript ();
	public bool bannerShown, interstitialLoaded;

	public void RequestInterstitial ()
	{
		interstitialLoaded = true;
		Debug.Log ("AdMob: interstitial requested");
	}

	public void ShowBanner ()
	{
		bannerShown = true;
		Debug.Log ("AdMob: banner shown");
	}

	public void HideBanner ()
	{
		bannerShown = false;
		Debug.Log ("AdMob: banner hidden");
	}
}
