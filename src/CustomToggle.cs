/*
 * Forwards a mouse press on this object's collider to an event assigned in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CustomToggle : MonoBehaviour
{
	[Serializable]
	public class myToggleEvent : UnityEvent {}

	[SerializeField]
	public myToggleEvent OnClick;

	void OnMouseDown () {
		OnClick.Invoke ();
	}
}
