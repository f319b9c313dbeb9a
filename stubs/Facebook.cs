// Stand-in for the Facebook SDK (FB, Facebook.HttpMethod, Facebook.MiniJSON, FBResult, Util) and
// the social plug-in over it (SA_Singleton, SPFacebook, FBAppRequestResult, SPShareUtility), a
// sign-in and social service. FB and SPFacebook share one login state. The Graph reply for the
// invitable friends is read from the JSON file that the FB_FRIENDS_FILE environment variable
// names; each app request is answered with its id and recipients, or as cancelled when a test sets
// FB.testCancelRequests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public delegate void FacebookDelegate (FBResult result);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult (string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public class FBAppRequestResult
{
	public FBResult Result;
	public string ReuqestId;
	public List<string> Recipients = new List<string> ();
	public bool IsSucceeded => Result.Error == null && ReuqestId != null;
}

public static class FB
{
	static int requests;
	public static bool testCancelRequests;

	public static bool IsLoggedIn => SA_Singleton<SPFacebook>.instance.IsLoggedIn;

	/// <summary>
	/// In the Facebook SDK, FB.Login shows a login dialog and calls back later; this stub signs in
	/// and calls back at once, succeeding unless SPFacebook.testLoginFails is set.
	/// </summary>
	public static void Login (string scope, FacebookDelegate callback) => callback (SA_Singleton<SPFacebook>.instance.SignIn ());

	public static void Logout () => SA_Singleton<SPFacebook>.instance.Logout ();

	/// <summary>
	/// This stub sends no Graph request: only an invitable-friends query gets a reply, read from
	/// the file FB_FRIENDS_FILE names, and every other query gets an error.
	/// </summary>
	public static void API (string query, Facebook.HttpMethod method, FacebookDelegate callback)
	{
		string file = Environment.GetEnvironmentVariable ("FB_FRIENDS_FILE");
		Debug.Log ("Facebook: Graph " + method + " " + query);
		callback (query.Contains ("/me/invitable_friends") && File.Exists (file) ? new FBResult (File.ReadAllText (file)) : new FBResult ("{}", "no reply for " + query));
	}

	/// <summary>
	/// Unlike the SDK, no dialog opens: every id in to becomes a recipient at once, and request ids
	/// count up from 1.
	/// </summary>
	public static void AppRequest (string message, string[] to, object filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		FBAppRequestResult answer = new FBAppRequestResult ();
		if (testCancelRequests) {
			answer.Result = new FBResult ("{\"cancelled\":true}");
		} else {
			answer.ReuqestId = (++requests).ToString ();
			answer.Recipients.AddRange (to);
			answer.Result = new FBResult ("{\"request\":\"" + answer.ReuqestId + "\",\"to\":" + JsonSerializer.Serialize (to) + "}");
		}
		Debug.Log ("Facebook: app request \"" + message + "\" to " + to.Length + " friends: " + answer.Result.Text);
		callback (answer.Result);
		SA_Singleton<SPFacebook>.instance.AppRequestComplete (answer);
	}
}

public static class Util
{
	public static string DeserializePictureURLObject (Dictionary<string, object> pictureObj) => (pictureObj ["data"] as Dictionary<string, object>) ["url"] as string;
}

namespace Facebook
{
	public enum HttpMethod { GET }
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, numbers as long or double; null for text that is not JSON.</summary>
		public static object Deserialize (string json)
		{
			try {
				using (JsonDocument doc = JsonDocument.Parse (json))
					return Value (doc.RootElement);
			} catch (Exception) {
				return null;
			}
		}

		static object Value (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object> ();
				foreach (JsonProperty p in e.EnumerateObject ())
					dict [p.Name] = Value (p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object> ();
				foreach (JsonElement item in e.EnumerateArray ())
					list.Add (Value (item));
				return list;
			case JsonValueKind.String:
				return e.GetString ();
			case JsonValueKind.Number:
				return e.TryGetInt64 (out long l) ? l : e.GetDouble ();
			case JsonValueKind.True:
			case JsonValueKind.False:
				return e.GetBoolean ();
			default:
				return null;
			}
		}
	}
}

public static class SA_Singleton<T> where T : new()
{
	public static readonly T instance = new T ();
}

public class SPFacebook
{
	public bool testLoginFails;
	public bool IsLoggedIn { get; private set; }

	public event Action OnInitCompleteAction = delegate {};
	public event Action<bool> OnFocusChangedAction = delegate {};
	public event Action<FBResult> OnAuthCompleteAction = delegate {};
	public event Action<FBResult> OnPostingCompleteAction = delegate {};
	public event Action<FBAppRequestResult> OnAppRequestCompleteAction = delegate {};

	public void Init ()
	{
		Debug.Log ("Facebook: initialised");
		OnInitCompleteAction ();
	}

	public void Login () => OnAuthCompleteAction (SignIn ());

	/// <summary>The login dialog takes the focus, then gives it back.</summary>
	internal FBResult SignIn ()
	{
		OnFocusChangedAction (false);
		IsLoggedIn = !testLoginFails;
		Debug.Log ("Facebook: login " + (IsLoggedIn ? "succeeded" : "failed"));
		OnFocusChangedAction (true);
		return IsLoggedIn ? new FBResult ("{\"is_logged_in\":true}") : new FBResult ("{}", "login failed");
	}

	public void Logout ()
	{
		IsLoggedIn = false;
		Debug.Log ("Facebook: logged out");
	}

	public void Post (string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
	{
		Debug.Log ("Facebook: posted \"" + linkName + "\" (" + linkCaption + ", " + linkDescription + ") " + link + " " + picture);
		OnPostingCompleteAction (new FBResult ("{\"id\":\"post\"}"));
	}

	internal void AppRequestComplete (FBAppRequestResult result) => OnAppRequestCompleteAction (result);
}

public static class SPShareUtility
{
	public static void TwitterShare (string status, Texture2D texture = null) => Debug.Log ("Twitter: tweeted \"" + status + "\"" + (texture != null ? " with an image" : ""));
}
