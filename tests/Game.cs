/*
 * Tests use this to drive the level scene: they store a cart string in PlayerPrefs, load the scene
 * and step the engine at a fixed 1/60 s. They also inject key presses and compare positions. These
 * helpers share global scene and input state, so test parallelization is disabled.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Loads the example's LevelScene with a given cart and runs its frames.</summary>
static class Game
{
	public static void Load (string cart = "0,0,0,0,0")
	{
		PlayerPrefs.SetString (CartHandler.KEY_CART, cart);
		LevelScene.Load ();
		Frame ();
	}

	public static void Frame (int frames = 1)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame (1f / 60f);
	}

	/// <summary>
	/// The frame count is truncated, then two frames are added: 0.5 s gives 30 + 2 = 32 frames.
	/// </summary>
	public static void Wait (float seconds) => Frame ((int)(seconds * 60f) + 2);

	public static void Key (KeyCode key)
	{
		Input.keysDown.Add (key);
		Frame ();
	}

	public static T Get<T> (string name) => LevelScene.Get<T> (name);

	public static bool Open (string name) => LevelScene.Find (name).activeInHierarchy;

	public static void Near (Vector3 expected, Vector3 actual)
	{
		// The Vector2 conversion drops z, so x and y are checked by distance and z separately to
		// four decimal places.
		Assert.InRange (Vector2.Distance (expected, actual), 0f, 0.0001f);
		Assert.Equal (expected.z, actual.z, 4);
	}

	public static string Label (int index) => VGLib.vgLib.VideoAds.CoinText [index].text;
}
