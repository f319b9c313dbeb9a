// Stand-in for the Vungle video-ad plug-in, an ad service: once initialised an ad is always
// available, and playing one raises its started, viewed and ended events.
using System;
using UnityEngine;

public static class Vungle
{
	static bool initialized;

	public static event Action onAdStartedEvent, onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static void init (string androidAppId, string iosAppId)
	{
		initialized = true;
		Debug.Log ("Vungle: initialised " + androidAppId);
	}

	public static bool isAdvertAvailable () => initialized;

	public static void playAd (bool incentivized, string user)
	{
		Debug.Log ("Vungle: playing an ad");
		onAdStartedEvent?.Invoke ();
		onAdViewedEvent?.Invoke (15.0, 15.0);
		onAdEndedEvent?.Invoke ();
	}
}
