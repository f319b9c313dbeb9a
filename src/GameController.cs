using UnityEngine;

/// <summary>
/// The level being played: its state, the board's drop timer and the levels it opens.
/// </summary>
public class GameController : MonoBehaviour {
	public const float TIMEWAIT = 0.5f;
	public const string KEY_UNLOCKED_LEVEL = "UNLOCKED_LEVEL";

	public static GameController action;

	public int GameState;
	public Drop drop = new Drop ();

	void Awake () {
		action = this;
	}

	/// <summary>
	/// Opens the level after the one being played. The highest open level is kept, so a level
	/// already open stays open.
	/// </summary>
	public void UnlockNextLv () {
		int next = PLayerInfo.MapPlayer.Level + 1;
		if (next > PlayerPrefs.GetInt (KEY_UNLOCKED_LEVEL, 1)) {
			PlayerPrefs.SetInt (KEY_UNLOCKED_LEVEL, next);
		}
	}
}

/// <summary>
/// The board's wait, in seconds, before it treats the pieces as settled.
/// </summary>
[System.Serializable]
public class Drop {
	public float DELAYNOMOVE;
}

/// <summary>
/// Values of GameController.GameState.
/// </summary>
public class GameState {
	public const int PROCESSINGFIELD = 1;
}
