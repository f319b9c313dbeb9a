/*
 * Handles the popup buttons for a scene. On start it requests an interstitial, shows the banner
 * and logs a screen named after the player's level. Its methods open and close the rate and invite
 * panels and set the game state, and invite and share presses are passed on to other singletons.
 */
using UnityEngine;
using VELVADOR;
using UnityEngine.UI;
using ObraNor;

public class Ads : MonoBehaviour {
	public static Ads ads;
	public GameObject rate;
	public GameObject invitepanel;
	public static int wincount;
	public static float adsTime = 120f;

	void Awake(){
		// Each Awake overwrites the static reference, so the most recently loaded instance is the
		// one reached.
		ads = this;
	}
	void Start(){
		GoogleMobileAdsScript.advertise.RequestInterstitial ();
		GoogleMobileAdsScript.advertise.ShowBanner ();
		VGLib.vgLib.GA.LogScreen ("ARCADE Level" + PLayerInfo.MapPlayer.Level);
	}

	//show rate popup
	public void showRatePopup(){
		MusicController.Music.audiosource.Pause ();
		GameController.action.GameState = 5;
		rate.SetActive (true);
	}
	public void NotNow(){
		// This undoes showRatePopup: the paused music resumes and the state is set to 2.
		MusicController.Music.audiosource.Play ();
		GameController.action.GameState = 2;
		rate.SetActive (false);
	}
	public void Rate(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + VGLib.vgLib.dataInfo.number_level_passed_to_rate.package_name_android);
		// This stores 10 under "RATE", then closes the popup through NotNow.
		PlayerPrefs.SetInt ("RATE", 10);
		NotNow ();
	}

	//show invite popup
	public void InviteFriends(){
		InviteHandler.instance.StartInviting ();
	}
	public void CloseInvite(){
		GoogleMobileAdsScript.advertise.ShowBanner ();
		GameController.action.GameState = 3;
		invitepanel.SetActive (false);
	}
	public void OpenInvite(){
		// The banner stays hidden while the invite panel is open, and CloseInvite shows it again.
		GoogleMobileAdsScript.advertise.HideBanner ();
		GameController.action.GameState = 4;
		invitepanel.SetActive (true);
	}

	//share fb
	public void ShareFacebook(){
		SocialHandler.instance.Button_ShareFB ();
	}
	public void ShareTwitter(){
		SocialHandler.instance.Button_ShareTwitter ();
	}
}
