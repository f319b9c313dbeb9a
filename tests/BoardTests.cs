/*
 * Covers jewel movement coroutines from Common, the power item that follows the pointer, the
 * layout of a more-apps list item, and a toggle clicked through OnMouseDown. Each test loads the
 * scene, starts a coroutine or calls the component, advances frames or seconds and checks
 * positions and flags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
	[Fact]
	public void MoveFromListAndMoveFromLocalLandTheJewelAndFreeItAfterwards ()
	{
		Game.Load ();
		JewelObj jewel = Game.Get<JewelObj> ("Jewel");
		jewel.transform.localPosition = new Vector3 (0f, 5f, 0f);
		// DELAYNOMOVE is zeroed first, so the later assert shows that moveFromList sets it back to
		// GameController.TIMEWAIT.
		GameController.action.drop.DELAYNOMOVE = 0f;
		jewel.StartCoroutine (Common.moveFromList (jewel, new List<Vector2> { new Vector2 (0f, 3f), new Vector2 (1f, 1f) }, 10f));
		Assert.True (jewel.isMove);
		// After 30 frames the jewel sits on the last point, (1, 1), but its collider is still off
		// and isMove still true. Both are released only after another 0.2 seconds.
		Game.Frame (30);
		Game.Near (new Vector3 (1f, 1f, 0f), jewel.transform.localPosition);
		Assert.Equal (GameController.TIMEWAIT, GameController.action.drop.DELAYNOMOVE);
		Assert.False (jewel.collider2D.enabled);
		Assert.True (jewel.isMove);
		Game.Wait (0.2f);
		Assert.True (jewel.collider2D.enabled);
		Assert.False (jewel.isMove);

		jewel.StartCoroutine (Common.moveFromLocal (jewel, new Vector2 (1f, -2f), 10f));
		Assert.False (jewel.collider2D.enabled);
		Game.Wait (0.6f);
		Game.Near (new Vector3 (1f, -2f, 0f), jewel.transform.localPosition);
		Assert.True (jewel.collider2D.enabled);
	}

	[Fact]
	public void MoveTolocalDestroyMovesTheJewelThenRemovesIt ()
	{
		Game.Load ();
		JewelObj jewel = Game.Get<JewelObj> ("Jewel");
		jewel.StartCoroutine (Common.moveTolocalDestroy (jewel, new Vector3 (2f, 0f, 0f), 0.2f));
		Game.Wait (0.3f);
		Game.Near (new Vector3 (2f, 0f, 0f), jewel.transform.localPosition);
		Assert.DoesNotContain (jewel.gameObject, Engine.objects);
	}

	[Fact]
	public void PowerItemFollowsThePointerAndStepsAsideWhenDisabled ()
	{
		Game.Load ();
		GameObject item = LevelScene.Find ("PowerItem");
		item.SetActive (true);
		Assert.Equal (GameState.PROCESSINGFIELD, GameController.action.GameState);
		// A pointer at (288, 480) puts the item at (0.6, 1.3, -5.1). Disabling the item moves it
		// by 10 on x and y.
		Input.mousePosition = new Vector3 (288f, 480f, 0f);
		Game.Frame ();
		Game.Near (new Vector3 (0.6f, 1.3f, -5.1f), item.transform.position);
		item.SetActive (false);
		Game.Near (new Vector3 (10.6f, 11.3f, -5.1f), item.transform.position);
	}

	[Fact]
	public void MoreAppItemCutsOnlyLongTextsAndLaysOutItsStars ()
	{
		Game.Load ();
		Item item = Game.Get<Item> ("MoreAppItem");
		int before = Engine.objects.Count (go => go.name == "Star(Clone)");
		item.SetItem (new MoreVo { title = "Sixteen chars!!!", description = new string ('d', 50), star = "3", appUrl = "https://example.com/app" });
		// The 16-character title is cut to its first 15 characters plus "...", while the
		// 50-character description is kept whole.
		Assert.Equal ("Sixteen chars!!...", item.Title.text);
		Assert.Equal (new string ('d', 50), item.Description.text);
		RectTransform[] stars = Engine.objects.Where (go => go.name == "Star(Clone)").Select (go => go.GetComponent<RectTransform> ()).ToArray ();
		// A star value of "3" adds two new Star clones at x 15 and 30, each parented to the item.
		Assert.Equal (before + 2, stars.Length);
		Assert.Equal (new [] { 15f, 30f }, stars.Skip (before).Select (star => star.anchoredPosition.x));
		Assert.All (stars, star => Assert.Same (item.transform, star.parent));
		item.ItemClick ();
		Assert.Equal ("https://example.com/app", Application.openedURLs.Last ());
	}

	[Fact]
	public void ClickOnTheCustomToggleRunsItsListener ()
	{
		Game.Load ();
		MusicController.Music.audiosource.Play ();
		// OnMouseDown, sent as a message, stands for a click on the sound toggle and stops the
		// playing music.
		LevelScene.Find ("SoundToggle").SendMessage ("OnMouseDown");
		Assert.False (MusicController.Music.audiosource.isPlaying);
	}
}
