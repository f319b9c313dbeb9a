using UnityEngine;
using System.Collections;

/// <summary>
/// Drops dialogs in from hidePosition to their place at the local origin, and out again. The
/// backdrop stays up while one dialog hands over to the next.
/// </summary>
public class PopupController : MonoBehaviour {
	public static PopupController popup;
	public static float dropInDuration = 0.4f;
	public static float dropOutDuration = 0.4f;

	public GameObject backdrop;
	public Vector3 hidePosition = new Vector3 (0f, 1000f, 0f);

	void Awake () {
		popup = this;
	}

	public IEnumerator DropInDialog (GameObject dialog, float duration) {
		backdrop.SetActive (true);
		dialog.transform.localPosition = hidePosition;
		dialog.SetActive (true);
		yield return StartCoroutine (Common.moveTolocal (dialog, Vector3.zero, duration));
	}

	public IEnumerator DropOutDialog (GameObject dialog, float duration, bool nextDialog) {
		if (!nextDialog) {
			backdrop.SetActive (false);
		}
		yield return StartCoroutine (Common.moveTolocal (dialog, hidePosition, duration));
		dialog.SetActive (false);
	}
}
