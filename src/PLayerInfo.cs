using UnityEngine;

/// <summary>
/// The player on the map; Level is the level being played.
/// </summary>
public class PLayerInfo : MonoBehaviour {
	public static PLayerInfo MapPlayer;
	public int Level = 1;

	void Awake () {
		MapPlayer = this;
	}
}
