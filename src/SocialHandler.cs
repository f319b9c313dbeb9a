/*
 * Routes UI button presses to the invite and social controllers. Awake registers this as the
 * static instance and, if none exists yet, creates the shared SocialController, which starts
 * Facebook initialization.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialHandler : MonoBehaviour {
	
	public static SocialHandler instance;
	
	public Button BTN_Facebook;
	public Button BTN_Twitter;
	
	
	void Awake () {
		instance = this;
		if(SocialController.instance == null) {
			SocialController.instance = new SocialController();
		}
	}

	public void Button_Invite () {
		ObraNor.InviteHandler.instance.StartInviting ();
	}

	public void PrepairShareButtons ()
	{
	}

	public void Button_ShareFB () {
		SocialController.instance.PostFB ();
	}

	public void Button_ShareTwitter () {
		SocialController.instance.PostTwitter();
	}
}
