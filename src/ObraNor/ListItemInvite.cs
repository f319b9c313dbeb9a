using UnityEngine;
using UnityEngine.UI;

namespace ObraNor{
	/// <summary>
	/// One friend of the invite list. Its toggle selects the friend, and each change makes
	/// InviteHandler recount the select-all state.
	/// </summary>
	public class ListItemInvite : MonoBehaviour {
		public string fId;
		public string picUrl;
		public Text txtName;
		public Image imgPic;
		public Toggle tglBtn;

		void Awake () {
			tglBtn.onValueChanged.AddListener (OnToggleChanged);
		}

		public void AssignValues (string id, string url, string fName, Sprite pic) {
			fId = id;
			picUrl = url;
			txtName.text = fName;
			imgPic.sprite = pic;
		}

		void OnToggleChanged (bool isOn) {
			InviteHandler.instance.ChangeToggleState (InviteHandler.ToggleState.Partial);
		}
	}
}
