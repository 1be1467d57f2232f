/*
 * Checks the game's rules one at a time: the word grid, saved progress, swipes on the board, level
 * and chapter ends, the level list's paging, the store sale, the countdown and the tree stage.
 * Grid tests call TableGenerator directly. Others build bare objects after Engine.Reset and step
 * Engine frames by hand. Game-level tests start a fresh Session from a prefs file and read its
 * printed "look" and sound lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests {
	[Fact]
	public void TableGenerator_SameSeedSameGridWithTheWordOnTouchingCells () {
		foreach (int seed in Enumerable.Range (1, 40)) {
			// Arguments are the word, the decoy count, a flag, the decoy list, the seed and the
			// side length.
			string[,] grid = new TableGenerator ().MakeArray ("خورشید", 3, true, out List<KeyValuePair<int, int>> extra, seed, out int size);
			Assert.Equal (grid, new TableGenerator ().MakeArray ("خورشید", 3, true, out extra, seed, out size));
			// Session.Path searches for the word through touching cells, each used once, so a
			// non-null result means it can be swiped.
			Assert.NotNull (Session.Path ((i, j) => grid [i, j], size, "خورشید"));
		}
	}

	[Fact]
	public void TableGenerator_DecoysAreCountedListedAndCappedAtSixteenCells () {
		// "cat" with 4 decoys gives a 3 by 3 grid: 3 letters plus 4 decoys fill 7 of 9 cells,
		// leaving two "_".
		string[,] grid = new TableGenerator ().MakeArray ("cat", 4, false, out List<KeyValuePair<int, int>> extra, 5, out int size);
		Assert.Equal (3, size);
		Assert.Equal (4, extra.Count);
		Assert.Equal (7, grid.Cast<string> ().Count (cell => cell != "_"));
		// "apple" with 14 decoys gets a 4 by 4 grid, which has room for only 11 decoys after its 5
		// letters, so no cell is left "_".
		grid = new TableGenerator ().MakeArray ("apple", 14, false, out extra, 5, out size);
		Assert.Equal (4, size);
		Assert.Equal (11, extra.Count);
		Assert.DoesNotContain ("_", grid.Cast<string> ());
	}

	[Fact]
	public void SaveSystem_TheReachedLevelOnlyRisesAndKeysArePerLanguageAndLevel () {
		Engine.Reset ();
		SaveSystem save = SaveSystem.Instance;
		save.SetCurrentLanguage ("english");
		save.SetLanguageLevelRiched (3);
		// Setting a lower level afterwards must leave 3 in place.
		save.SetLanguageLevelRiched (1);
		Assert.Equal (3, save.GetLanguageLevelRiched ());
		save.SetNumberOfHintLetters (2);
		// The hint count was stored for level 0; moving to level 1 reads a separate key that holds
		// nothing, so it reads 0.
		save.SetCurrentLevelIndex (1);
		Assert.Equal (0, save.GetNumberOfHintLetters ());
		save.SetCurrentLanguage ("farsi");
		// A language with nothing saved reads -1.
		Assert.Equal (-1, save.GetLanguageLevelRiched ());
		Assert.Equal (3, save.GetLanguageLevelRiched ("english"));
		// The key joins language, level index and name.
		Assert.Equal (2, PlayerPrefs.GetInt ("english0numberOfHintLetters"));
	}

	[Fact]
	public void GameManager_ASwipeTakesOnlyTouchingUnusedCells () {
		Session game = Session.Playing (0, 0, 0);
		string[] path = Session.Answer ().Split (' ').Skip (1).ToArray ();
		int[] first = path [0].Split (',').Select (int.Parse).ToArray ();
		string far = (2 - first [0]) + "," + (first [1] == 0 ? 2 : 0);
		// Each letter sound splits the output once, so Single means the far end of the swipe was
		// not taken.
		Assert.Single (game.Do ("swipe " + path [0] + " " + far, "wait 1").Split ("sound: letter").Skip (1));
		// Going back to the first cell adds no third sound.
		Assert.Equal (2, game.Do ("swipe " + path [0] + " " + path [1] + " " + path [0], "wait 1").Split ("sound: letter").Length - 1);
	}

	[Fact]
	public void GameManager_AChapterEndGoesToTheMenuAndTheLastLevelOpensAll () {
		// Solving level index 3 in chapter 1 returns to the menu and raises the reached level to
		// 4.
		Session game = Session.Playing (3, 1, 0);
		Assert.Contains ("scene Menu", game.Do (Session.Answer (), "wait 6", "look"));
		Assert.Equal (4, PlayerPrefs.GetInt ("englishlevelRiched"));
		// Chapter 7 at index 15 is the last level: the menu then lists Level16, and Play opens it.
		game = Session.Playing (15, 7, 0);
		string menu = game.Do (Session.Answer (), "wait 6", "look");
		Assert.Contains ("scene Menu", menu);
		Assert.Contains ("[Level16]", menu);
		Assert.Contains ("Level: 16", game.Do ("tap Play", "wait 1.5", "look"));
	}

	// A page is 1080 wide: the list snaps to the nearer page and stays within the four.
	[Fact]
	public void ScrollController_SnapsToTheNearerPageWithinTheList () {
		// Four pages span 0 to -3240. -500 is nearer 0, -600 is past the -540 midpoint, -5000
		// clamps to the last page, and 300 clamps to the first.
		foreach ((float from, float to) in new[] { (-500f, 0f), (-600f, -1080f), (-5000f, -3240f), (300f, 0f) }) {
			ScrollController scroll = List ();
			scroll.GetComponent<ScrollRect> ().content.anchoredPosition = new Vector2 (from, 0);
			// A press and release starts the snap, and 90 frames let it settle.
			Engine.Pointer (true, Vector2.zero);
			Engine.Frame ();
			Engine.Pointer (false, Vector2.zero);
			for (int i = 0; i < 90; i++) {
				Engine.Frame ();
			}
			Assert.Equal (to, scroll.GetComponent<ScrollRect> ().content.anchoredPosition.x, 1);
		}
	}

	// Only a quick, long enough, mostly horizontal touch pages the list.
	[Fact]
	public void SwipeScript_NeedsAQuickLongHorizontalTouch () {
		// Only the first case pages. 40 frames is too slow, 40 units is too short, and a rise of
		// 400 outweighs a move of 300.
		foreach ((int frames, float dx, float dy, float to) in new[] { (10, -300f, 0f, -1080f), (40, -300f, 0f, 0f), (10, -40f, 0f, 0f), (10, -300f, 400f, 0f) }) {
			ScrollController scroll = List ();
			scroll.gameObject.AddComponent<SwipeScript> ();
			Engine.Frame ();
			Engine.Touch (TouchPhase.Began, new Vector2 (500, 500));
			for (int i = 0; i < frames; i++) {
				Engine.Frame ();
			}
			Engine.Touch (TouchPhase.Ended, new Vector2 (500 + dx, 500 + dy));
			for (int i = 0; i < 90; i++) {
				Engine.Frame ();
			}
			Assert.Equal (to, scroll.GetComponent<ScrollRect> ().content.anchoredPosition.x, 1);
		}
	}

	static ScrollController List () {
		Engine.Reset ();
		ScrollRect list = new GameObject ("Levels").AddComponent<ScrollRect> ();
		list.content = (RectTransform)new GameObject ("Pages").transform;
		// 4320 wide holds four 1080 pages, matching the four points below.
		list.content.rect = new Rect (0, 0, 4320, 500);
		ScrollController scroll = list.gameObject.AddComponent<ScrollController> ();
		scroll.numberOfIntrestPoints = 4;
		scroll.Init ();
		return scroll;
	}

	[Fact]
	public void StoreManager_TheSaleIsLiveOnlyWithinItsTwelveHours () {
		// A start 0.01 hours ago is live. One 0.01 hours ahead is not live but keeps its type. One
		// over 12 hours ago resets the type to -1. The start string is never rewritten.
		foreach ((double hours, bool live, int type) in new[] { (-0.01, true, 2), (0.01, false, 2), (-12.01, false, -1) }) {
			string start = DateTime.Now.AddHours (hours).ToString ();
			string look = new Session (Session.Prefs ("SaleDateTime", start, "SaleType", 2, "SalePer", 2, "Eeid_Sale", -1)).Do ("wait 1", "look");
			Assert.Equal (live, look.Contains ("OldPrice: 2400"));
			Assert.Equal (type, PlayerPrefs.GetInt ("SaleType"));
			Assert.Equal (start, PlayerPrefs.GetString ("SaleDateTime"));
		}
		string old = DateTime.Now.AddDays (-2).AddMinutes (-1).ToString ();
		// A sale that began over two days ago schedules notification 3.
		Assert.Contains ("notification 3", new Session (Session.Prefs ("SaleDateTime", old, "Eeid_Sale", -1)).Do ("wait 1"));
	}

	[Fact]
	public void Timer_ShowsHoursPastAnHourAndCallsBackOnceAtZero () {
		Engine.Reset ();
		Timer timer = new GameObject ("Countdown").AddComponent<Timer> ();
		timer.gameObject.AddComponent<Text> ();
		int calls = 0;
		// 3725 seconds is 1:02:05 and shows as 01:02:04 after a frame.
		timer.StartTimer (3725, () => calls++);
		Engine.Frame ();
		Assert.Equal ("01:02:04", timer.GetComponent<Text> ().text);
		// Restarting replaces the first countdown. Under an hour it drops the hours field, and
		// only this callback ever fires.
		timer.StartTimer (65, () => calls++);
		Engine.Frame ();
		Assert.Equal ("01:04", timer.GetComponent<Text> ().text);
		for (int i = 0; i < 70 * 60; i++) {
			Engine.Frame ();
		}
		Assert.Equal ("00:00", timer.GetComponent<Text> ().text);
		Assert.Equal (1, calls);
	}

	[Fact]
	public void TreeGrowth_TheStageFollowsTheChapterFile () {
		foreach ((int reached, int chapter, string stage) in new[] { (1, 0, "(Stage1)"), (2, 0, "(Stage2)"), (14, 6, "(Stage8)"), (4, 7, "(Stage8)") }) {
			string look = Session.English (reached, chapter, 0).Do ("look");
			Assert.Contains (stage, look);
			Assert.Single (look.Split ('\n'), line => line.StartsWith ("(Stage"));
			// The prize text shows only before chapter 7, when the stage is not chapter + 1. For
			// example, (2, 0) shows Stage2 against 1 and so shows the prize.
			Assert.Equal (chapter < 7 && stage != "(Stage" + (chapter + 1) + ")", look.Contains ("PrizeText"));
		}
	}
}
