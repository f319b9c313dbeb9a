using UnityEngine;

/// <summary>
/// A piece on the board. While it moves its collider is off, so it cannot be hit.
/// </summary>
public class JewelObj : MonoBehaviour {
	public bool isMove;

	public void StartMove () {
		collider2D.enabled = false;
		isMove = true;
	}

	public void FinishMove () {
	}
}
