/*
 * Drives ads, rating, Facebook sharing and friend invites end to end. Each test loads the scene
 * with Game.Load, sometimes with a saved cart string whose five comma-separated counts start with
 * the coins. It then calls handler methods directly, advances frames or seconds with Game.Frame
 * and Game.Wait, and asserts on static state such as FreeCoinHandler.cart, PlayerPrefs, the GA hit
 * list and GameController.action.GameState. Static test switches such as Advertisement.testResult,
 * FB.testCancelRequests, testLoginFails and the platform are put back in finally blocks or right
 * after use, so a failing test does not leak them into the next one. Share, OpenInvite and
 * SendInvites hold the setup shared by the Facebook tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ObraNor;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdsAndSocialTests
{
	[Fact]
	public void VideoRewardIsSavedAndTheLabelsCountUp ()
	{
		// The saved cart starts at 100 coins, and the video reward adds 20, so the cart reads 120
		// both in memory and in the saved string.
		Game.Load ("100,0,0,0,0");
		Game.Get<FreeCoinHandler> ("FreeCoin").PopupGetFreeCoin ();
		VGLib.vgLib.VideoAds.StartVideo ();
		Assert.Equal (120, FreeCoinHandler.cart.coin);
		Assert.Equal ("120,0,0,0,0", PlayerPrefs.GetString (CartHandler.KEY_CART));
		// Right after the reward the first label still reads 100. It reaches 120 only after three
		// seconds of frames, so the labels count up over time rather than jumping.
		Assert.Equal ("100", Game.Label (0));
		Game.Wait (3f);
		Assert.Equal ("120", Game.Label (0));
		Assert.Equal ("120", Game.Label (1));
	}

	[Fact]
	public void MinusCoinTakesCoinsOffTheSavedCart ()
	{
		Game.Load ("30,1,0,0,0");
		VGLib.vgLib.VideoAds.MinusCoin (12);
		Game.Get<FreeCoinHandler> ("FreeCoin").PopupShop ();
		// 30 coins minus 12 leaves 18, and the assert checks that the saved cart matches the one
		// in memory.
		Assert.Equal (18, FreeCoinHandler.cart.coin);
		Assert.Equal ("18,1,0,0,0", PlayerPrefs.GetString (CartHandler.KEY_CART));
	}

	[Fact]
	public void OnlyAFinishedUnityAdGrantsAndSavesItsCoin ()
	{
		Game.Load ("50,0,0,0,0");
		UnityAdsManager manager = Game.Get<UnityAdsManager> ("UnityAds");
		try {
			// Neither a skipped nor a failed ad may change the 50 coins. Each result gets two
			// frames to deliver its callback before the next one is tried.
			foreach (ShowResult result in new [] { ShowResult.Skipped, ShowResult.Failed }) {
				Advertisement.testResult = result;
				manager.ShowUnityAds ();
				Game.Frame (2);
			}
		} finally {
			Advertisement.testResult = ShowResult.Finished;
		}
		Assert.Equal (50, FreeCoinHandler.cart.coin);
		// A finished ad shown on a named zone adds 10 coins, 50 to 60, and the reward is saved.
		manager.ShowUnityAds ("rewardedVideoZone");
		Game.Frame (2);
		Assert.Equal ("60,0,0,0,0", PlayerPrefs.GetString (CartHandler.KEY_CART));

		VGLib.vgLib.ShowUnityAds ();
		Assert.True (Advertisement.isShowing);
		// Time.timeScale is 0 while the ad is showing and goes back to 1 two frames later, once
		// the ad is over.
		Assert.Equal (0f, Time.timeScale);
		Game.Frame (2);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (VGLib.vgLib.checkStatusUnityAds ());

		// Sets up an iPhone release build. After a plain load the game id is the placeholder with
		// test mode off; sending Awake to VGLib again switches to the iOS id with test mode on.
		// The finally block restores Android and a debug build.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Debug.isDebugBuild = false;
		try {
			Game.Load ();
			Assert.Equal (("UNITY_ADS_IOS_GAME_ID", false), (Advertisement.gameId, Advertisement.testMode));
			VGLib.vgLib.gameObject.SendMessage ("Awake");
			Assert.Equal (("unity-ads-ios", true), (Advertisement.gameId, Advertisement.testMode));
		} finally {
			Application.platform = RuntimePlatform.Android;
			Debug.isDebugBuild = true;
		}
	}

	[Fact]
	public void RatePopupButtonsLeaveMusicStateAndStorePage ()
	{
		Game.Load ();
		Ads ads = Game.Get<Ads> ("Ads");
		ads.showRatePopup ();
		// Showing the rate popup stops the music and sets GameState to 5. NotNow restarts the
		// music and returns GameState to 2.
		Assert.False (MusicController.Music.audiosource.isPlaying);
		Assert.Equal (5, GameController.action.GameState);
		Assert.True (Game.Open ("RatePanel"));
		ads.NotNow ();
		Assert.True (MusicController.Music.audiosource.isPlaying);
		Assert.Equal (2, GameController.action.GameState);
		Assert.False (Game.Open ("RatePanel"));
		ads.showRatePopup ();
		// Rate opens the store page, stores 10 under "RATE" and leaves GameState at 2 with the
		// panel closed.
		ads.Rate ();
		Assert.Equal ("https://play.google.com/store/apps/details?id=com.example.match3", Application.openedURLs.Last ());
		Assert.Equal (10, PlayerPrefs.GetInt ("RATE", 0));
		Assert.False (Game.Open ("RatePanel"));
		Assert.Equal (2, GameController.action.GameState);
	}

	[Fact]
	public void LevelStartShowsBannerAndInterstitialAndLogsTheLevel ()
	{
		Game.Load ();
		// Loading a second time must not create a second VGLib, which Assert.Single checks.
		Game.Load ();
		Assert.Single (Engine.objects, go => go.name == "VGLib");
		Assert.True (GoogleMobileAdsScript.advertise.bannerShown);
		Assert.True (GoogleMobileAdsScript.advertise.interstitialLoaded);
		Assert.Equal ("screen ARCADE Level3", VGLib.vgLib.GA.hits.Last ());
		VGLib.vgLib.SendLogScreen ("Shop");
		Assert.Equal ("screen Shop", VGLib.vgLib.GA.hits.Last ());
	}

	/// <summary>
	/// Returns the number of completed posts and the number of new GA hits for one share started
	/// while logged out. The counting handler is removed and testLoginFails is reset afterwards, so
	/// repeated calls start clean.
	/// </summary>
	static int[] Share (bool loginFails)
	{
		Game.Load ();
		SPFacebook facebook = SA_Singleton<SPFacebook>.instance;
		SocialController.instance.LogoutFB ();
		int posts = 0, hits = VGLib.vgLib.GA.hits.Count;
		Action<FBResult> count = result => posts++;
		facebook.OnPostingCompleteAction += count;
		facebook.testLoginFails = loginFails;
		Game.Get<SocialHandler> ("Social").Button_ShareFB ();
		facebook.testLoginFails = false;
		facebook.OnPostingCompleteAction -= count;
		return new [] { posts, VGLib.vgLib.GA.hits.Count - hits };
	}

	[Fact]
	public void ShareFromLoggedOutLogsInThenPostsOnce ()
	{
		Assert.Equal (new [] { 1, 1 }, Share (false));
		Assert.True (SocialController.IsAuthenticated);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal ("event Social / Click / facebook-share-successfull / 1", VGLib.vgLib.GA.hits.Last ());
		int hits = VGLib.vgLib.GA.hits.Count;
		SocialController.instance.LogoutFB ();
		Assert.False (SocialController.IsAuthenticated);
		SocialController.instance.LoginFB ();
		Assert.True (SocialController.IsAuthenticated);
		Assert.Equal (hits, VGLib.vgLib.GA.hits.Count);
	}

	[Fact]
	public void FailedLoginPostsNothingAndLeavesNoPostBehind ()
	{
		Assert.Equal (new [] { 0, 0 }, Share (true));
		// A failed login gives 0 posts and 0 hits. The successful share that follows gives exactly
		// one of each, so the failed attempt left no queued post that would fire again.
		Assert.Equal (new [] { 1, 1 }, Share (false));
	}

	/// <summary>
	/// Writes a temp JSON file of friends with ids 1 to n, each named "Friend i", whose picture URL
	/// points at the file itself; backslashes become slashes so the path reads as a URL. With
	/// answered false the environment variable is cleared, so no friend list comes back. The static
	/// invite list is emptied through reflection, and inviteLoaded is reset, so friends from an
	/// earlier test do not carry over.
	/// </summary>
	static string OpenInvite (int friends, bool answered = true)
	{
		string file = Path.Combine (Path.GetTempPath (), "friends" + friends + ".json");
		File.WriteAllText (file, "{\"data\":[" + string.Join (",", Enumerable.Range (1, friends).Select (i => "{\"id\":\"" + i + "\",\"name\":\"Friend " + i + "\",\"picture\":{\"data\":{\"url\":\"" + file.Replace ('\\', '/') + "\"}}}")) + "]}");
		Environment.SetEnvironmentVariable ("FB_FRIENDS_FILE", answered ? file : null);
		InviteHandler.inviteLoaded = false;
		((IList)typeof (InviteHandler).GetField ("listInvites", BindingFlags.NonPublic | BindingFlags.Static).GetValue (null)).Clear ();
		Game.Load ();
		SA_Singleton<SPFacebook>.instance.Logout ();
		PlayerPrefs.SetInt (GameController.KEY_UNLOCKED_LEVEL, 1);
		Game.Get<Ads> ("Ads").InviteFriends ();
		Game.Frame (2);
		return file;
	}

	/// <summary>
	/// Records the result of each app-request dialog. levelsAsked is cleared first, so later
	/// asserts see only the scene loads that this send caused.
	/// </summary>
	static List<FBAppRequestResult> SendInvites ()
	{
		List<FBAppRequestResult> requests = new List<FBAppRequestResult> ();
		SA_Singleton<SPFacebook>.instance.OnAppRequestCompleteAction += requests.Add;
		Application.levelsAsked.Clear ();
		InviteHandler.instance.SendInvites ();
		SA_Singleton<SPFacebook>.instance.OnAppRequestCompleteAction -= requests.Add;
		return requests;
	}

	[Fact]
	public void InvitingFriendsOpensTheNextLevelAndReloadsLevelScene ()
	{
		// With no friend file the invite button stays hidden; once the file is set, a second
		// InviteFriends opens the panel with all three friends.
		string file = OpenInvite (3, false);
		Assert.False (Game.Open ("InviteButton"));
		Environment.SetEnvironmentVariable ("FB_FRIENDS_FILE", file);
		Game.Get<Ads> ("Ads").InviteFriends ();
		Game.Frame (2);
		Assert.True (Game.Open ("InvitePanel"));
		Assert.Equal (4, GameController.action.GameState);
		Assert.False (GoogleMobileAdsScript.advertise.bannerShown);
		ListItemInvite[] items = Engine.objects.Where (go => go.activeInHierarchy).Select (go => go.GetComponent<ListItemInvite> ()).Where (item => item != null).ToArray ();
		Assert.Equal (new [] { "Friend 1", "Friend 2", "Friend 3" }, items.Select (item => item.txtName.text));
		Assert.All (items, item => Assert.NotNull (item.imgPic.sprite));
		Assert.True (Game.Open ("InviteButton"));
		Assert.False (Game.Open ("Loading"));

		InviteHandler.instance.TglSelectAllClickHandler ();
		SendInvites ();
		// Sending to all three friends raises the unlocked level from 1 to 4, asks for LevelScene
		// and sets GameState to 3.
		Assert.Equal (4, PlayerPrefs.GetInt (GameController.KEY_UNLOCKED_LEVEL, 1));
		Assert.Contains ("LevelScene", Application.levelsAsked);
		Assert.Equal (3, GameController.action.GameState);

		// With the unlocked level already at 9, UnlockNextLv leaves it at 9.
		PlayerPrefs.SetInt (GameController.KEY_UNLOCKED_LEVEL, 9);
		GameController.action.UnlockNextLv ();
		Assert.Equal (9, PlayerPrefs.GetInt (GameController.KEY_UNLOCKED_LEVEL, 1));
	}

	[Fact]
	public void InvitesGoOutInDialogsOfAtMostFifty ()
	{
		OpenInvite (120);
		InviteHandler.instance.TglSelectAllClickHandler ();
		List<FBAppRequestResult> requests = SendInvites ();
		// 120 selected friends go out as dialogs of 50, 50 and 20. The counts are sorted because
		// the order of the results is not checked, and the distinct count shows that no friend is
		// sent twice.
		Assert.Equal (new [] { 50, 50, 20 }, requests.Select (r => r.Recipients.Count).OrderDescending ());
		Assert.Equal (120, requests.SelectMany (r => r.Recipients).Distinct ().Count ());
	}

	[Fact]
	public void ACancelledInviteUnlocksNothing ()
	{
		OpenInvite (3);
		InviteHandler.instance.TglSelectAllClickHandler ();
		FB.testCancelRequests = true;
		try {
			SendInvites ();
		} finally {
			FB.testCancelRequests = false;
		}
		// A cancelled request leaves the unlocked level at 1 and loads no scene.
		Assert.Equal (1, PlayerPrefs.GetInt (GameController.KEY_UNLOCKED_LEVEL, 1));
		Assert.DoesNotContain ("LevelScene", Application.levelsAsked);
	}

	[Fact]
	public void SelectAllChecksThenClearsAndOneClearedItemMakesItPartial ()
	{
		OpenInvite (3);
		InviteHandler handler = InviteHandler.instance;
		Image selectAll = Game.Get<Image> ("SelectAll");
		handler.TglSelectAllClickHandler ();
		Assert.Equal ((InviteHandler.ToggleState.Checked, "Checked"), (handler.tglStateSlctAll, selectAll.sprite.name));
		handler.TglSelectAllClickHandler ();
		Assert.Equal ((InviteHandler.ToggleState.Unchecked, "Unchecked"), (handler.tglStateSlctAll, selectAll.sprite.name));
		handler.TglSelectAllClickHandler ();
		// The Toggle's isOn setter raises onValueChanged only when the value changes. Clearing one
		// item's toggle after select-all is therefore what turns the select-all state and sprite
		// to Partial.
		Game.Get<Toggle> ("Toggle").isOn = false;
		Assert.Equal ((InviteHandler.ToggleState.Partial, "Partial"), (handler.tglStateSlctAll, selectAll.sprite.name));
	}
}
