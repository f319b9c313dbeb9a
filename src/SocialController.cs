/*
 * Wraps Facebook and Twitter sharing behind one object. The constructor subscribes to SPFacebook's
 * init and focus events before calling Init, so OnInit can record an existing login. PostFB posts
 * only when IsAuthenticated is set. Otherwise it logs in first, and OnAuthThenPost repeats the
 * post. Focus changes pause and resume game time.
 */
using UnityEngine;
public class SocialController
{
	public SocialController ()
	{
		SA_Singleton<SPFacebook>.instance.OnInitCompleteAction += OnInit;
		SA_Singleton<SPFacebook>.instance.OnFocusChangedAction += OnFocusChanged;
		// The subscriptions come first so that an init completion reaches OnInit.
		SA_Singleton<SPFacebook>.instance.Init ();
	}

	public static SocialController instance = null;

	/// <summary>
	/// Static login flags, set by OnAuth and OnAuthThenPost; LogoutFB clears IsAuthenticated.
	/// </summary>
	public static bool IsAuthenticated = false;
	public static bool IsInitialized = false;

	public void LoginFB ()
	{
		SA_Singleton<SPFacebook>.instance.OnAuthCompleteAction += OnAuth;
		SA_Singleton<SPFacebook>.instance.Login ();
	}

	public void LogoutFB ()
	{
		SA_Singleton<SPFacebook>.instance.Logout ();
		IsAuthenticated = false;
	}

	public void PostFB ()
	{
		if (SocialController.IsAuthenticated) {
			// OnPostFBComplete removes itself when called, so each subscription here serves one
			// post.
			SA_Singleton<SPFacebook>.instance.OnPostingCompleteAction += OnPostFBComplete;
			SA_Singleton<SPFacebook>.instance.Post (string.Empty, 
			                                       VGLib.vgLib.dataInfo.facebook_share.link,
			                                       VGLib.vgLib.dataInfo.facebook_share.name,
			                                       VGLib.vgLib.dataInfo.facebook_share.caption,
			                                       VGLib.vgLib.dataInfo.facebook_share.description,
			                                       VGLib.vgLib.dataInfo.facebook_share.picture,
			                                       string.Empty,
			                                       string.Empty,
			                                       string.Empty);
			                                       
		} else {
			SA_Singleton<SPFacebook>.instance.OnAuthCompleteAction += OnAuthThenPost;
			SA_Singleton<SPFacebook>.instance.Login ();
		}
	}

	private void OnPostFBComplete (FBResult rs)
	{
		SA_Singleton<SPFacebook>.instance.OnPostingCompleteAction -= OnPostFBComplete;
		if (rs.Error == null){
			// Only a post without error is logged, as an analytics event with value 1.
			VGLib.vgLib.GA.LogEvent (new EventHitBuilder ().SetEventAction ("Click").SetEventCategory ("Social").SetEventLabel ("facebook-share-successfull").SetEventValue (1).Validate ());
		}
	}
	
	public void PostTwitter ()
	{
		if (VGLib.vgLib.dataInfo.twiter_share != null) {
			SPShareUtility.TwitterShare(VGLib.vgLib.dataInfo.twiter_share.message,VGLib.vgLib.dataInfo.twiter_share.twitterImage);
		}
		else {
			// Used when no Twitter share data is configured.
			SPShareUtility.TwitterShare("Let's play Jewels Star");
		}
	}

	private void OnAuth (FBResult result)
	{
		IsInitialized = true;
		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			IsAuthenticated = true;
		} else {
			IsAuthenticated = false;
		}
	}
	
	/// <summary>
	/// This overload takes no parameters and is used from OnInit. The FBResult overload handles
	/// auth completion. Both set IsInitialized and copy IsLoggedIn into IsAuthenticated.
	/// </summary>
	private void OnAuth ()
	{
		IsInitialized = true;
		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			IsAuthenticated = true;
		} else {
			IsAuthenticated = false;
		}
	}
	
	/// <summary>
	/// Serves one share: if the login fails, no post is made.
	/// </summary>
	private void OnAuthThenPost (FBResult result)
	{
		SA_Singleton<SPFacebook>.instance.OnAuthCompleteAction -= OnAuthThenPost;
		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			IsAuthenticated = true;
			// IsAuthenticated is set first, so this call takes the posting branch instead of
			// logging in again.
			PostFB ();
		}
	}
	
	private void OnInit ()
	{
		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			OnAuth ();
		}
	}
	
	private void OnFocusChanged (bool focus)
	{
		// A timeScale of 0 freezes time-scaled updates while the app is out of focus, and 1
		// restores normal speed.
		if (!focus) {
			// Pause game stuff
			Time.timeScale = 0;
		} else {
			// Continue game
			Time.timeScale = 1;
		}
	}
}
