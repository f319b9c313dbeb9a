// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: it keeps the game id and test
// mode it was initialised with; an ad shows for one frame, then reports its result, Finished unless
// a test sets testResult.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static string gameId { get; private set; }
		public static bool testMode { get; private set; }
		public static bool isShowing { get; private set; }
		public static ShowResult testResult = ShowResult.Finished;

		public static void Initialize (string appId, bool testMode)
		{
			initialized = true;
			gameId = appId;
			Advertisement.testMode = testMode;
			Debug.Log ("Unity Ads: initialised " + appId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady (string zoneId = null) => initialized && !isShowing;

		public static void Show (string zoneId, ShowOptions options)
		{
			isShowing = true;
			Debug.Log ("Unity Ads: showing " + (zoneId ?? "the default zone"));
			Engine.nextFrame.Add (() => {
				isShowing = false;
				Debug.Log ("Unity Ads: " + testResult);
				options?.resultCallback?.Invoke (testResult);
			});
		}
	}
}
