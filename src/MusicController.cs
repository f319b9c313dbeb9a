/*
 * Awake stores the component in the static Music, so other scripts can reach its audiosource.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	public static MusicController Music;
	public AudioSource audiosource;

	void Awake () {
		Music = this;
	}
}
