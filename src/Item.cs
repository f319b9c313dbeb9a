/*
 * Fills one list entry from a MoreVo: the title and description are cut to their character limits,
 * copies of the Star object are laid out to show the rating, and the thumbnail sprite is set.
 * Clicking the entry opens the entry's app URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour {
	private const int TITLE_CHAR_LIMIT = 15;
	private const int DES_CHAR_LIMIT = 50;
	private MoreVo item;
	public Text Description;
	public Text Title;
	public Image image;
	public GameObject Star;
	WWW www;
	
	public void SetItem (MoreVo _item) {
		item = _item;
		// Text longer than limit characters is cut to limit characters plus "...". For example, a
		// 16-character title becomes 18 characters.
		Description.text = getLimit(item.description, DES_CHAR_LIMIT);
		Title.text = getLimit(item.title, TITLE_CHAR_LIMIT);
		// int.Parse throws if the star text is not a whole number, so the thumbnail is then never
		// set.
		setStar(int.Parse(item.star));
		image.GetComponent<Image> ().sprite = item.thumbnailUrl;
	}

	/// <summary>
	/// Makes stars-1 copies. A value of 3 gives two copies, shifted 15 and 30 units from their
	/// anchored position. They stack upward in landscape and run sideways in any other orientation.
	/// A value of 1 or less makes no copies.
	/// </summary>
	private void setStar(int stars){
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
			for (int i=1; i<stars; i++) {
				GameObject go = GameObject.Instantiate (Star);
				go.transform.SetParent (transform, false);
				RectTransform rect = go.GetComponent<RectTransform> ();
				rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x, rect.anchoredPosition.y + 15 * i);
			}
		} else {
			for (int i=1; i<stars; i++) {
				GameObject go = GameObject.Instantiate (Star);
				go.transform.SetParent (transform, false);
				RectTransform rect = go.GetComponent<RectTransform> ();
				rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x + 15*i, rect.anchoredPosition.y);
			}
		}
	}

	private string getLimit(string input, int limit){
		if (input.Length > limit) {
			return input.Substring(0, limit) + "...";
		}
		return input;
	}
	
	public void DestroyItem () {
		Destroy (gameObject);
	}

	public void ItemClick(){
		Application.OpenURL(item.appUrl);
	}
}
