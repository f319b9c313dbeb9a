/*
 * Builds the level scene entirely in code: each top-level object is made inactive, given its
 * components and has their fields wired to labels, dialogs and other scripts, and only when all of
 * that is done are the tracked roots activated. Load hands Build to Engine.LoadScene, so every
 * reload repeats the same construction from a cleared roots list. Find and Get look objects up by
 * name, trying GameObject.Find first and then searching Engine.objects. Show walks Engine.objects
 * and prints what a player would read, each line prefixed with the object's path from its root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ObraNor;

/// <summary>
/// The engine's part: builds LevelScene with every component wired as the Inspector would, then
/// wakes it as a scene load does. Missing art is a blank sprite.
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// Show lists each of these names that GameObject.Find returns; all but Loading are built
	/// inactive below, and Loading is an active child of the inactive InvitePanel.
	/// </summary>
	public static readonly string[] Panels = { "Backdrop", "ShopDialog", "GetCoinDialog", "GetFreeCoinDialog", "NotEnoughCoinDialog", "RatePanel", "InvitePanel", "Loading" };
	/// <summary>
	/// Build takes the fourth dot-separated part of each id and drops "goldcoins" to name its pack
	/// button, so the id ending in 250goldcoins gives Pack250; each id therefore needs at least
	/// four parts.
	/// </summary>
	public static readonly string[] PackIds = { "com.dravelia.test.100goldcoins", "com.dravelia.test.250goldcoins", "com.dravelia.test.500goldcoins", "com.dravelia.test.1000goldcoins", "com.dravelia.test.2000goldcoins" };

	/// <summary>
	/// Holds the objects Root made with wake left true; Build clears it first and activates them
	/// only after all wiring, so it always holds the roots of the latest build.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject> ();

	/// <summary>Loads the scene: what DontDestroyOnLoad did not keep goes, then the scene is built and woken.</summary>
	public static void Load () => Engine.LoadScene (Build);

	/// <summary>An object of the scene by name, active ones first.</summary>
	public static GameObject Find (string name) => GameObject.Find (name) ?? Engine.objects.Find (go => go.name == name);

	/// <summary>
	/// Find gives null for an unknown name, so the GetComponent call then throws; the name must
	/// exist.
	/// </summary>
	public static T Get<T> (string name) => Find (name).GetComponent<T> ();

	/// <summary>Each active label with its object's path, then the open dialogs and panels.</summary>
	public static void Show ()
	{
		// Only objects active in the hierarchy print, so the labels of closed dialogs stay out of
		// the listing.
		foreach (GameObject go in Engine.objects.Where (go => go.activeInHierarchy)) {
			// A Text wins over a TextMesh, and either wins over an Image's sprite name; an object
			// with none of them gives null and is skipped, while an empty label still prints.
			string text = go.GetComponent<Text> ()?.text ?? go.GetComponent<TextMesh> ()?.text ?? go.GetComponent<Image> ()?.sprite?.name;
			if (text != null)
				Console.WriteLine (Path (go.transform) + ": " + text);
		}
		Console.WriteLine ("open: " + string.Join (", ", Panels.Where (name => GameObject.Find (name) != null)));
	}

	/// <summary>
	/// Recurses up to the root, so the boom price label reads Canvas/ShopDialog/BoomPrice.
	/// </summary>
	static string Path (Transform t) => t.parent == null ? t.gameObject.name : Path (t.parent) + "/" + t.gameObject.name;

	/// <summary>
	/// Every root starts inactive; with wake false (Prefabs, PowerItem) it never joins roots, so
	/// the final loop leaves it inactive.
	/// </summary>
	static GameObject Root (string name, bool wake = true)
	{
		GameObject go = new GameObject (name, typeof (RectTransform));
		go.SetActive (false);
		if (wake)
			roots.Add (go);
		return go;
	}

	/// <summary>
	/// SetParent with false keeps the local position rather than the world one; children default to
	/// active, so they show once their parent does, while dialogs pass false to stay closed until
	/// opened.
	/// </summary>
	static GameObject Child (GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject (name, typeof (RectTransform));
		go.transform.SetParent (parent.transform, false);
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// The text defaults to empty, for scripts to fill in later.
	/// </summary>
	static Text Label (GameObject parent, string name, string text = "")
	{
		Text label = Child (parent, name).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Show prints a sprite's name, so naming each blank tells which art it holds.
	/// </summary>
	static Sprite Blank (string name)
	{
		Sprite sprite = Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 1, 1), new Vector2 (0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static void Build ()
	{
		// Without this, a reload would also activate the roots of the previous build.
		roots.Clear ();
		// Set before any root is activated, so a script reading the level name as it wakes already
		// sees LevelScene.
		Application.loadedLevelName = "LevelScene";

		Root ("Main Camera").AddComponent<Camera> ().transform.position = new Vector3 (0f, 0f, -10f);
		Root ("GameController").AddComponent<GameController> ();
		// Level 3 is the level being played, so GameController.UnlockNextLv computes 3 + 1 = 4 and
		// stores 4 when the stored value is below it (1 when nothing is stored).
		Root ("PlayerInfo").AddComponent<PLayerInfo> ().Level = 3;
		GameObject music = Root ("Music");
		// The music's AudioSource sits on the same object; the sound toggle built at the end
		// pauses this same source.
		music.AddComponent<MusicController> ().audiosource = music.AddComponent<AudioSource> ();

		GameObject canvas = Root ("Canvas");
		Label (Child (canvas, "CoinBar"), "Text");
		GameObject backdrop = Child (canvas, "Backdrop", false);

		GameObject shopDlg = Child (canvas, "ShopDialog", false);
		ShopController shop = shopDlg.AddComponent<ShopController> ();
		shop.coinTxt = Label (shopDlg, "Coins");
		shop.boomPriceTxt = Label (shopDlg, "BoomPrice");
		shop.hSetPriceTxt = Label (shopDlg, "HSetPrice");
		shop.vSetPriceTxt = Label (shopDlg, "VSetPrice");
		shop.magicPriceTxt = Label (shopDlg, "MagicPrice");

		GameObject getCoinDlg = Child (canvas, "GetCoinDialog", false);
		GetCoinHandler getCoin = getCoinDlg.AddComponent<GetCoinHandler> ();
		getCoin.textGold = Label (getCoinDlg, "Coins");
		getCoin.itemButtonList = new List<ItemButtonController> ();
		foreach (string id in PackIds) {
			// For the five ids this makes Pack100, Pack250, Pack500, Pack1000 and Pack2000, in
			// list order.
			GameObject pack = Child (getCoinDlg, "Pack" + id.Split ('.') [3].Replace ("goldcoins", ""));
			pack.AddComponent<Button> ();
			ItemButtonController item = pack.AddComponent<ItemButtonController> ();
			item.itemID = id;
			item.textItemName = Label (pack, "Name");
			item.textItemPrice = Label (pack, "Price");
			getCoin.itemButtonList.Add (item);
		}

		GameObject freeCoinDlg = Child (canvas, "GetFreeCoinDialog", false);
		// The free-coin dialog's two labels and the get-coin dialog's gold label go to
		// VungleController.CoinText below, so one array reaches labels in two dialogs.
		Text[] coinTexts = { Label (freeCoinDlg, "Coins"), Label (freeCoinDlg, "VideoCoins"), getCoin.textGold };
		GameObject notEnoughDlg = Child (canvas, "NotEnoughCoinDialog", false);
		Label (notEnoughDlg, "Message", "Not enough coins");
		GameObject ratePanel = Child (canvas, "RatePanel", false);
		Label (ratePanel, "Message", "Do you like the game?");

		GameObject invitePanel = Child (canvas, "InvitePanel", false);
		// InviteHandler is its own root, while the panel it drives lives under the canvas; it is
		// wired through fields, not found by parent.
		GameObject inviteRoot = Root ("InviteHandler");
		InviteHandler invite = inviteRoot.AddComponent<InviteHandler> ();
		invite.loadingPanel = Child (invitePanel, "Loading");
		Label (invite.loadingPanel, "Message", "Loading friends...");
		invite.btnInvite = Child (invitePanel, "InviteButton");
		invite.btnSlctAll = Child (invitePanel, "SelectAll");
		invite.btnSlctAll.AddComponent<Image> ();
		// Three sprites, in the order Unchecked, Partial, Checked.
		invite.stateSprites = new [] { Blank ("Unchecked"), Blank ("Partial"), Blank ("Checked") };
		invite.listInviteContainer = Child (invitePanel, "List");
		invite.invTitle = "Invite friends";
		// Prefabs is never activated, so the list-item template under it never shows.
		GameObject itemPrefab = Child (Root ("Prefabs", false), "ListItemInvite");
		invite.itemInvitePref = itemPrefab.AddComponent<ListItemInvite> ();
		invite.itemInvitePref.txtName = Label (itemPrefab, "Name");
		invite.itemInvitePref.imgPic = Child (itemPrefab, "Picture").AddComponent<Image> ();
		invite.itemInvitePref.tglBtn = Child (itemPrefab, "Toggle").AddComponent<Toggle> ();

		GameObject moreApp = Child (canvas, "MoreAppItem");
		Item moreItem = moreApp.AddComponent<Item> ();
		moreItem.Title = Label (moreApp, "Title");
		moreItem.Description = Label (moreApp, "Description");
		moreItem.image = Child (moreApp, "Image").AddComponent<Image> ();
		moreItem.Star = Child (moreApp, "Star");

		GameObject lib = Root ("VGLib");
		VGLib vgLib = lib.AddComponent<VGLib> ();
		vgLib.VideoAds = lib.AddComponent<VungleController> ();
		vgLib.VideoAds.androidAppID = "vungle-android-app";
		vgLib.VideoAds.iosAppID = "vungle-ios-app";
		vgLib.VideoAds.CoinText = coinTexts;
		vgLib.GA = lib.AddComponent<GoogleAnalyticsV3> ();
		vgLib.dataInfo = new DataInfo ();
		vgLib.dataInfo.facebook_share.link = "https://example.com/match3";
		vgLib.dataInfo.facebook_share.name = "Match the jewels";
		vgLib.dataInfo.facebook_share.caption = "A match-3 puzzle";
		vgLib.dataInfo.facebook_share.description = "Can you beat my score?";
		vgLib.dataInfo.facebook_share.picture = "https://example.com/match3.png";
		vgLib.dataInfo.twiter_share.message = "I am playing a match-3 puzzle";
		vgLib.dataInfo.facebook_invite.message = "Come and match jewels with me";
		vgLib.dataInfo.number_level_passed_to_rate.package_name_android = "com.example.match3";
		vgLib.dataInfo.adsUnity.unityAdsAndroid = "unity-ads-android";
		vgLib.dataInfo.adsUnity.unityAdsIOS = "unity-ads-ios";
		vgLib.dataInfo.adsUnity.coin = 10;
		vgLib.dataInfo.adsUnity.isTest = true;
		vgLib.rewardInfo = new RewardInfo ();
		vgLib.rewardInfo.video_reward.coin = 20;
		// The single entry here is the one the final SetItem call shows.
		vgLib.MoreApp = new List<MoreVo> { new MoreVo { title = "Jewel Quest Adventures", description = "Swap the jewels, clear the board and collect every star on the way", star = "3", thumbnailUrl = Blank ("Thumbnail"), appUrl = "https://example.com/more-apps/jewel-quest" } };
		vgLib.InstallApp = new List<InstallItem> ();

		Root ("IAP").AddComponent<IAPController> ();
		// The same backdrop object sits under the canvas, so every dialog dropped in by
		// PopupController raises that one backdrop.
		Root ("Popup").AddComponent<PopupController> ().backdrop = backdrop;

		GameObject cartBar = Root ("CartBar");
		CartHandler cart = cartBar.AddComponent<CartHandler> ();
		// CartHandler and FreeCoinHandler below are handed the same ShopController and shop
		// dialog, so both act on one shop.
		cart.shopController = shop;
		cart.shopDlg = shopDlg;
		cart.shopBtn = Child (cartBar, "ShopButton");
		cart.boomTxt = Child (cartBar, "Boom").AddComponent<TextMesh> ();
		cart.hSetTxt = Child (cartBar, "HSet").AddComponent<TextMesh> ();
		cart.vSetTxt = Child (cartBar, "VSet").AddComponent<TextMesh> ();
		cart.magicTxt = Child (cartBar, "Magic").AddComponent<TextMesh> ();

		FreeCoinHandler freeCoin = Root ("FreeCoin").AddComponent<FreeCoinHandler> ();
		freeCoin.shopController = shop;
		freeCoin.cartHandler = cart;
		freeCoin.shopDlg = shopDlg;
		freeCoin.getCoinDlg = getCoinDlg;
		freeCoin.getFreeCoinDlg = freeCoinDlg;
		freeCoin.notEnoughCoinDlg = notEnoughDlg;

		Ads ads = Root ("Ads").AddComponent<Ads> ();
		ads.rate = ratePanel;
		ads.invitepanel = invitePanel;
		GameObject social = Root ("Social");
		SocialHandler socialHandler = social.AddComponent<SocialHandler> ();
		socialHandler.BTN_Facebook = Child (social, "FacebookButton").AddComponent<Button> ();
		socialHandler.BTN_Twitter = Child (social, "TwitterButton").AddComponent<Button> ();
		// Both this coin value and dataInfo.adsUnity.coin are set to 10.
		Root ("UnityAds").AddComponent<UnityAdsManager> ().coin = 10;

		GameObject jewel = Root ("Jewel");
		jewel.AddComponent<Collider2D> ();
		jewel.AddComponent<JewelObj> ();
		// Made with wake false, so this object stays inactive for the whole scene.
		Root ("PowerItem", false).AddComponent<pItemUpdate> ();
		GameObject toggle = Root ("SoundToggle");
		toggle.AddComponent<Collider2D> ();
		CustomToggle customToggle = toggle.AddComponent<CustomToggle> ();
		customToggle.OnClick = new CustomToggle.myToggleEvent ();
		// Each click of the sound toggle calls Pause on the music object's AudioSource.
		customToggle.OnClick.AddListener (music.GetComponent<AudioSource> ().Pause);

		// Activation comes only after every field is set; children built active become active in
		// the hierarchy together with their root.
		foreach (GameObject root in roots)
			root.SetActive (true);
		// Comes after the activation loop; it reads the static VGLib.vgLib rather than the local
		// vgLib and takes the one MoreApp entry built above.
		moreItem.SetItem (VGLib.vgLib.MoreApp [0]);
	}
}
