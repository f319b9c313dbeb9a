/*
 * Builds and sends Facebook invites to friends. StartInviting logs in if needed. StartInvite then
 * keeps the loaded list, rebuilds list items from the static listInvites, or requests invitable
 * friends from the Graph API, creating one item per friend and downloading each picture by index.
 * A select-all button cycles through three toggle states, each with its sprite from stateSprites.
 * SendInvites collects the checked ids and sends them in dialogs of at most 50, each started from
 * the previous one's callback. A final dialog that was not cancelled unlocks the next level and
 * loads the level scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace ObraNor{
	public class InviteHandler : MonoBehaviour {

		public GameObject loadingPanel;

		public Sprite[] stateSprites;
		/// <summary>
		/// The enum values index stateSprites, so the array needs at least three sprites in this
		/// order.
		/// </summary>
		public enum ToggleState {Unchecked=0,Partial=1,Checked=2};

		private delegate void LoadPictureCallback (Texture2D texture, int index);
		
		public ToggleState tglStateSlctAll;
		public GameObject btnInvite;
		public GameObject btnSlctAll;
		public GameObject listInviteContainer;
		public ListItemInvite itemInvitePref;
		
		public static InviteHandler instance;
		
		public bool everythingLoaded = false;
		public string invMessage;
		public string invTitle;

		/// <summary>
		/// Static, so the entries outlive this component and LoadData can rebuild them in a later
		/// instance. Picture callbacks address items by their index in this list.
		/// </summary>
		private static List<ListItemInvite> listInvites = new List<ListItemInvite>();
		/// <summary>
		/// The callback reads only the data array of the response, so no further page beyond these
		/// 50 is requested.
		/// </summary>
		private string loadInvitableFriendsString = "/v2.3/me/invitable_friends?limit=50";
		
		public static bool inviteLoaded = false;

		void Awake () {
			instance = this;
		}

		public void StartInviting () {
			if(!SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
				// LoginCallback continues to StartInvite only when the result has no error and FB
				// reports a login.
				FB.Login("public_profile,user_friends,read_friendlists,publish_actions",LoginCallback);
			} else {
				StartInvite();
			}
		}

		void LoginCallback (FBResult result ) {
			Debug.Log(result.Text);
			if(result.Error != null) {
			} else {
				if(FB.IsLoggedIn) {
					StartInvite();
				}
			}
		}
		
		/// <summary>
		/// There are three paths. With everythingLoaded the current items stay. With inviteLoaded
		/// alone, LoadData rebuilds them. Otherwise the list is requested, and the invite button
		/// stays hidden until CallBackLoadInvitableFriends shows it.
		/// </summary>
		void StartInvite () {
			Ads.ads.OpenInvite ();
			
			// Only the sprite is reset here, and tglStateSlctAll and the item toggles keep their
			// values.
			btnSlctAll.GetComponent<Image>().sprite = stateSprites[(int)ToggleState.Unchecked];
			
			btnInvite.SetActive (false);
			if(everythingLoaded) {btnInvite.SetActive (true);}
			else if(inviteLoaded){LoadData();btnInvite.SetActive (true);}
			else {
				if(FB.IsLoggedIn) {
					LoadInvitableFriends();
				}
			}
		}

		/// <summary>
		/// Polled every frame: once the friends list has loaded, the loading panel is hidden.
		/// </summary>
		void Update() {
			if(inviteLoaded) {
				loadingPanel.SetActive (false);
			}
		}

		public void TglSelectAllClickHandler () {

			// Unchecked and Partial both turn every item on, and Checked turns them all off.
			// ChangeToggleState then sets the stored state and the sprite together.
			switch (tglStateSlctAll)
			{
				case ToggleState.Unchecked:
				case ToggleState.Partial:
			
					foreach(ListItemInvite item in listInvites)
						item.tglBtn.isOn = true;
				
					tglStateSlctAll = ToggleState.Checked;
					ChangeToggleState(ToggleState.Checked);

					break;

				case ToggleState.Checked:

					foreach(ListItemInvite item in listInvites)
						item.tglBtn.isOn = false;

					ChangeToggleState(ToggleState.Unchecked);
					break;
			
			}

		}

		public void ChangeToggleState (ToggleState state) {
			switch (state) {
			
			case ToggleState.Unchecked:
				tglStateSlctAll = state;
				btnSlctAll.GetComponent<Image>().sprite = stateSprites[(int)ToggleState.Unchecked];
				break;

			case ToggleState.Partial:

				// The Partial request is checked against the items instead of being taken as
				// given.
				bool atLeastOneIsOn = false;
				bool atLeastOneIsOff = false;
				
				foreach(ListItemInvite item in listInvites) {
					if(item.tglBtn.isOn) {
						atLeastOneIsOn = true;
					} else {
						atLeastOneIsOff = true;
					}
				}

				// All on becomes Checked and all off becomes Unchecked. With an empty list neither
				// flag is set, so the state and the sprite stay unchanged.
				if(atLeastOneIsOn && atLeastOneIsOff) {
					tglStateSlctAll = state;
					btnSlctAll.GetComponent<Image>().sprite = stateSprites[(int)ToggleState.Partial];
				} else if(atLeastOneIsOn && !atLeastOneIsOff) {
					ChangeToggleState(ToggleState.Checked);
				} else if(!atLeastOneIsOn && atLeastOneIsOff) {
					ChangeToggleState(ToggleState.Unchecked);
				}
				break;

			case ToggleState.Checked:
				tglStateSlctAll = state;
				btnSlctAll.GetComponent<Image>().sprite = stateSprites[(int)ToggleState.Checked];
				break;
			
			}

		}

		public void LogoutFB () {
			Application.LoadLevel(0);
			FB.Logout ();
		}		

		public void LoadInvitableFriends()
		{
			FB.API(loadInvitableFriendsString,Facebook.HttpMethod.GET,CallBackLoadInvitableFriends);
		}

		void CallBackLoadInvitableFriends(FBResult result)
		{
			Debug.Log(result.Text);
			// On a failed request nothing is listed, and the next StartInvite asks again.
			if(result.Error != null) {
				Debug.Log(result.Error);
				return;
			}
			
			// Each entry of the data array is read for id, name and a picture object.
			Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
			List<object> dataList = dict["data"] as List<object>;
			
			for(int i=0; i<dataList.Count; i++)
			{
				string id = System.Convert.ToString((((Dictionary<string, object>)dataList[i])["id"]));
				string name = System.Convert.ToString(((Dictionary<string, object>)dataList[i])["name"]);
				
				Dictionary<string, object> picObj = ((Dictionary<string, object>)dataList[i])["picture"] as Dictionary<string, object>;
				
				string pic_url = Util.DeserializePictureURLObject(picObj);
				
				CreateListItemInvite (id, name, pic_url);
				
				// The loop index travels with the download, so the callback can find the item in
				// listInvites.
				StartCoroutine(LoadFPicRoutine(pic_url, PicCallBackInvitable, i ));
			}
			
			btnInvite.SetActive (true);
			// Both flags are set, so a later StartInvite skips the request.
			inviteLoaded = true;
			everythingLoaded = true;
			
		}
		
		private void CreateListItemInvite(string id, string fName, string url="") {
			ListItemInvite item = Instantiate(itemInvitePref);
			item.fId = id;
			item.picUrl = url;
			item.txtName.text = fName;
			item.transform.SetParent(listInviteContainer.transform, false);
			listInvites.Add(item);
		}

		/// <summary>
		/// yield return www waits until the download ends. The texture is then handed to the
		/// callback with the unchanged index.
		/// </summary>
		IEnumerator LoadFPicRoutine(string url, LoadPictureCallback Callback, int index)
		{
			WWW www = new WWW(url);
			
			yield return www;
			
			Callback(www.texture, index);
		}
	
		void PicCallBackInvitable (Texture2D texture, int index)
		{
			// A null texture starts another download of the same item's stored URL.
			if(texture == null) {
				StartCoroutine(LoadFPicRoutine(listInvites[index].picUrl, PicCallBackInvitable, index));
				return;
			}
			
			// The sprite covers the whole texture with a centered pivot.
			listInvites [index].imgPic.sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
		}

		public void SendInvites () {

			List<string> listIdToSend = new List<string>();

			foreach(ListItemInvite item in listInvites) {
				if(item.tglBtn.isOn) {
					listIdToSend.Add(item.fId);
				}
			}

			// For example, 120 checked ids give 120/50 = 2.4, rounded up to 3 dialogs. Zero
			// checked ids give 0, and CallInvites then does nothing.
			int totalDialog = Mathf.CeilToInt (listIdToSend.Count/50f);

			// This SPFacebook listener also leads to AppRequestSuccessEvent when a succeeded
			// request has at least one recipient.
			SA_Singleton<SPFacebook>.instance.OnAppRequestCompleteAction += AppRequestCompleteCallback;

			CallInvites(listIdToSend, totalDialog);
			Ads.ads.CloseInvite ();

		}

		void AppRequestCompleteCallback( FBAppRequestResult result ) {
			
			if (result.IsSucceeded) {
				Debug.Log ("App request succeeded");
				Debug.Log ("ReuqetsId: " + result.ReuqestId);
				
				foreach (string userId  in result.Recipients) {
					Debug.Log (userId);
				}
				Debug.Log ("Original Facebook Responce: " + result.Result.Text);
				if(result.Recipients.Count > 0)
					AppRequestSuccessEvent();
			} else {
				Debug.Log ("App request has failed");
			}
		}

		/// <summary>
		/// Unlocks the next level, then loads the scene named LevelScene.
		/// </summary>
		void AppRequestSuccessEvent () {
				GameController.action.UnlockNextLv ();
				Application.LoadLevel("LevelScene");
		}

		/// <summary>
		/// Each call sends the first min(50, remaining) ids and removes them from the shared list,
		/// so the next call in the callback starts at the following ids. For 120 ids the dialogs
		/// take 50, 50 and 20.
		/// </summary>
		void CallInvites(List<string> lstToSend, int dialogCount) {
			invMessage = VGLib.vgLib.dataInfo.facebook_invite.message;
			
			if (dialogCount > 0) {
				
				string[] lstid;
				
				if(lstToSend.Count >= 50) {
					lstid = new string[50];
				} else {
					lstid = new string[lstToSend.Count];
				}
				for(int i=0;i<lstid.Length;i++) {
					try {
						if(lstToSend[i] != null)
							lstid[i] = lstToSend[i];
					} catch(System.Exception e) {
						Debug.Log (e.Message);
					}
				}		
				
				lstToSend.RemoveRange(0,lstid.Length);
				
				FB.AppRequest(invMessage, lstid, null , null, null,string.Empty, invTitle,
				              delegate (FBResult result) {
					Debug.Log (result.Text);
					bool cancel = false;
					//handle  user cancel
					var responseObject = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
					// An error or an empty response sent nothing, so it counts as a cancel.
					if(result.Error != null || responseObject == null || responseObject.Count == 0) {
						cancel = true;
					}
					// A missing key throws here. The empty catch then leaves cancel as it is.
					try {
						if(responseObject["cancelled"] != null ) {
							if(System.Convert.ToString(responseObject["cancelled"]).Equals("True") || 
							   System.Convert.ToString(responseObject["cancelled"]).Equals("true")) {
								Debug.Log("FBResult cancelled = " + System.Convert.ToString(responseObject["cancelled"]));
								cancel = true;
							}
						}
					} catch {}
					try {
						// An error_code of 4201 in the response also counts as a cancel.
						if(responseObject["error_code"] != null && System.Convert.ToString(responseObject["error_code"]).Equals("4201")) {
							Debug.Log("FBResult error_code = " + System.Convert.ToString(responseObject["error_code"]));
							cancel = true;
						}
					} catch {}
					
					
					// dialogCount holds the dialogs still to show. Success is reached only after
					// the last one, and only that dialog's cancel flag is checked.
					if( ( --dialogCount > 0)) {
						CallInvites(lstToSend, dialogCount);
					}else if(!cancel)	{
						AppRequestSuccessEvent();
					}
				});
			} 
		}

		/// <summary>
		/// Each stored entry is replaced by a fresh item under the current container that copies
		/// its id, URL, name and sprite.
		/// </summary>
		public void LoadData () {
			for(int i=0;i<listInvites.Count;i++) {
				ListItemInvite item = Instantiate(itemInvitePref);
				item.AssignValues(listInvites[i].fId, listInvites[i].picUrl, listInvites[i].txtName.text, listInvites[i].imgPic.sprite);
				item.transform.SetParent(listInviteContainer.transform, false);
				listInvites[i] = item;
			}
			
			everythingLoaded = true;
		}

		public void BackMain () {
		}
	}
}
