/*
 * Drives the whole game through the Session host. Most tests build a Session in one of three ways:
 * fresh, from a prefs file made by Session.Prefs, or already inside a language or level through
 * Session.English and Session.Playing. Each test feeds it commands such as wait, tap, swipe,
 * fling, back and look through Do, then asserts on the text Do returns, which includes lines the
 * stubs print such as sound:, particles: and open url:. PlayerPrefs and Engine.objects are static
 * and are read directly after the commands. SoomlaStore.MarketPaid is a static switch that one
 * test turns on and then sets back.
 */
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// One short test a job of the game, run through the host's scenes and commands.
public class JobTests {
	[Fact]
	public void SplashShowsLoadingThenTheMenu () {
		Session game = new Session ();
		string look = game.Do ("look");
		Assert.Contains ("scene Splash", look);
		// The loading text starts with no dot and gains one by 0.25 s, the percent reads 50 by 0.5
		// s, and the Menu scene is up by 1 s.
		Assert.Contains ("Loading:  يراﺬﮔرﺎﺑ لﺎﺣ رد", look);
		Assert.Contains ("Loading: . يراﺬﮔرﺎﺑ لﺎﺣ رد", game.Do ("wait 0.25", "look"));
		Assert.Contains ("Percent: %50", game.Do ("wait 0.25", "look"));
		Assert.Contains ("scene Menu", game.Do ("wait 0.5", "look"));
	}

	[Fact]
	public void ChoosingALanguageListsItsLevelsAndGrowsTheTree () {
		Session game = new Session ();
		// Tapping a language after the one-second splash lists its levels with only the first
		// open, and stores the choice under currentLanguage.
		string look = game.Do ("wait 1", "tap english", "look");
		Assert.Contains ("[Level1]", look);
		Assert.Contains ("[Level2 locked]", look);
		Assert.Contains ("[Level16 locked]", look);
		Assert.Contains ("(Stage1)", look);
		Assert.Equal ("english", PlayerPrefs.GetString ("currentLanguage"));
	}

	[Fact]
	public void AReachedLevelOpensAndALockedOneIsRefused () {
		Session game = Session.English (1, 0, 0);
		// With English (1, 0, 0), Level9 is still locked, so its tap is refused and nothing loads;
		// Level2 is reachable and loads the Game scene within 1.5 s.
		Assert.Contains ("Level9 does not answer", game.Do ("tap Level9", "wait 1.5"));
		string look = game.Do ("tap Level2", "wait 1.5", "look");
		Assert.Contains ("scene Game", look);
		Assert.Contains ("Level: 2", look);
	}

	[Fact]
	public void PlayEntersTheFurthestLevelOnceALanguageIsChosen () {
		// Without a chosen language, Play leaves the player on the Menu; with English (2, 1, 0) it
		// opens Level 3.
		Assert.Contains ("scene Menu", new Session ().Do ("wait 1", "tap Play", "wait 1.5", "look"));
		Assert.Contains ("Level: 3", Session.English (2, 1, 0).Do ("tap Play", "wait 1.5", "look"));
	}

	[Fact]
	public void FlingPagesTheLevelListWithinItsPages () {
		Session game = Session.English (0, 0, 0);
		// The list has four pages: a fling left moves one page on, three more from page 2 stop at
		// page 4 instead of passing it, and a fling right goes back to page 3.
		Assert.Contains ("Levels: page 2 of 4", game.Do ("fling left", "look"));
		Assert.Contains ("Levels: page 4 of 4", game.Do ("fling left", "fling left", "fling left", "look"));
		Assert.Contains ("Levels: page 3 of 4", game.Do ("fling right", "look"));
	}

	[Fact]
	public void TheTreeGrowsAChapterAndItsPrizeIsPaidOnce () {
		Session game = new Session ();
		game.Do ("wait 1", "tap english");
		string tap = game.Do ("tap Tree", "wait 4", "look");
		Assert.Contains ("scene Game", tap);
		Assert.Equal (150, Session.Coins (tap));
		Assert.Equal (0, PlayerPrefs.GetInt ("englishChapterRiched"));
		game.Do (Session.Answer (), "wait 6");
		string look = game.Do (Session.Answer (), "wait 6", "look");
		Assert.Contains ("scene Menu", look);
		Assert.Contains ("(Stage2)", look);
		Assert.Contains ("(Glow2)", look);
		Assert.Contains ("PrizeText: دﺮﮐ", look);
		// Two answers at ten coins each take 150 to 170, so the 320 after the next Tree tap means
		// the chapter prize paid 150; the PrizeText is then gone, so it is not paid a second time.
		Assert.Equal (320, Session.Coins (game.Do ("tap Tree", "wait 2.5", "look")));
		Assert.DoesNotContain ("PrizeText", game.Do ("look"));
	}

	[Fact]
	public void SoundOffStaysOffAcrossARestart () {
		string prefs = Session.Prefs ();
		Assert.Contains ("(NoSound)", new Session (prefs).Do ("wait 1", "tap Sound", "look"));
		// Both sessions share one prefs file, so the second starts with sound already off; the
		// stub prints sound: only while the listener volume is above 0, so no such line may
		// appear.
		Session again = new Session (prefs);
		string played = again.Do ("wait 1", "look", "tap english", "tap Tree", "wait 4");
		Assert.Contains ("(NoSound)", played);
		played += again.Do (Session.Answer (), "wait 2");
		Assert.DoesNotContain ("sound:", played);
	}

	[Fact]
	public void TheCameraFitsTheScreen () {
		// Only the screen size differs between the two sessions, so the two camera sizes show the
		// camera following the screen's shape.
		Assert.Contains ("Main Camera: size 3.75, background at y -3.75", new Session (null, 1536, 2048).Do ("wait 1", "look"));
		Assert.Contains ("Main Camera: size 5.525", new Session (null, 720, 1600).Do ("wait 1", "look"));
	}

	[Fact]
	public void TheGridHoldsTheAnswerDecoysAndEmptyCells () {
		Session game = new Session ();
		string look = game.Do ("wait 1", "tap farsi", "tap Tree", "wait 4", "look");
		Assert.Contains ("TopText: ﻪﺑﺮﮔ (FarsiFont)", look);
		Assert.Contains ("Count: ﯽﻓﺮﺣ ٣", look);
		Assert.Contains ("Level: 1", look);
		string cells = Session.Grid (look);
		// Rows hold three space-separated cells, and empty cells show as dots; five letters in all
		// means two letters beyond one each of C, A and T.
		Assert.All (cells.Split ('\n'), row => Assert.Equal (3, row.Split (' ').Length));
		Assert.All (new[] { "C", "A", "T", "." }, letter => Assert.Contains (letter, cells));
		Assert.Equal (5, cells.Count (char.IsLetter));
	}

	[Fact]
	public void SpellingTheAnswerWinsTenCoinsAndGoesOn () {
		Session game = Session.Playing (0, 0, 0);
		// Spelling the answer shows the word and triggers Win; the ten coins appear after another
		// 4 s, and the next level follows 1.5 s later.
		string won = game.Do (Session.Answer (), "look");
		Assert.Contains ("ShowText: ﻪﺑﺮﮔ", won);
		Assert.Contains ("ShowTextPanel animator: trigger Win", won);
		Assert.Contains ("(WinAnimation)", won);
		Assert.Equal (10, Session.Coins (game.Do ("wait 4", "look")));
		Assert.Contains ("Level: 2", game.Do ("wait 1.5", "look"));
	}

	[Fact]
	public void AWrongWordIsTakenBackAndHintsComeBack () {
		Session game = Session.Playing (1, 0, 100);
		// The hint shows the next letter, the two-cell swipe then forms a wrong word, and within
		// 0.5 s the shown text returns to the hinted letter.
		game.Do ("tap Hint");
		string swiped = game.Do ("swipe 0,0 0,1", "look");
		Assert.Contains ("ShowText: ", swiped);
		Assert.Contains ("ShowText: ﺱ", game.Do ("wait 0.5", "look"));
	}

	[Fact]
	public void AHintShowsTheNextLetterForItsPriceOrOpensTheShop () {
		Session game = Session.Playing (1, 0, 30);
		// From 30 coins one hint costs all 30, and the second, with 0 coins, opens the shop
		// instead; the hinted letter is still shown after leaving for the Menu and coming back
		// with Play.
		string look = game.Do ("tap Hint", "wait 2.5", "look");
		Assert.Contains ("ShowText: ﺱ", look);
		Assert.Equal (0, Session.Coins (look));
		Assert.Contains ("Shop animator: showshoppanel", game.Do ("tap Hint", "look"));
		Assert.Contains ("ShowText: ﺱ", game.Do ("tap Menu", "wait 1.5", "tap Play", "wait 1.5", "look"));
	}

	[Fact]
	public void HidingADecoyIsPaidUntilNoneIsLeft () {
		Session game = Session.Playing (1, 0, 100, "firsthideTut", 1);
		// From 100 coins a hide costs 20 and leaves exactly one dot in the grid, and the next tap
		// finds the Hide button locked.
		string look = game.Do ("tap Hide", "wait 2.5", "look");
		Assert.Equal (80, Session.Coins (look));
		Assert.Contains ("[Hide]", look);
		Assert.Single (Session.Grid (look).Split ('.').Skip (1));
		Assert.Contains ("[Hide locked]", game.Do ("tap Hide", "look"));
	}

	[Fact]
	public void ANewGridIsPaidOrOpensTheShop () {
		Session game = Session.Playing (1, 0, 10);
		string before = game.Do ("look");
		// A new grid costs all 10 starting coins and changes the cells; a second try with 0 coins
		// opens the shop.
		string after = game.Do ("tap Regenerate", "wait 2.5", "look");
		Assert.Contains ("TopText: dog", after);
		Assert.NotEqual (Session.Grid (before), Session.Grid (after));
		Assert.Equal (0, Session.Coins (after));
		Assert.Contains ("Shop animator: showshoppanel", game.Do ("tap Regenerate", "look"));
	}

	[Fact]
	public void TheTutorialsOfTheFirstTwoLevels () {
		Session game = new Session ();
		string first = game.Do ("wait 1", "tap english", "tap Tree", "wait 4.5", "look");
		Assert.Contains ("[TopTextTutorial]", first);
		Assert.Contains ("[HideTutorial]", first);
		// On the first level the tutorials follow one another: TopText, then ShowText, then the
		// swipe tutorial, and hiding during the tutorial leaves the coins at 150 while recording
		// one hide button.
		Assert.Contains ("[ShowTextTutorial]", game.Do ("tap TopTextTutorial", "wait 1", "look"));
		Assert.Contains ("(SwipeTutorial)", game.Do ("tap ShowTextTutorial", "wait 1", "look"));
		string hidden = game.Do ("tap HideTutorial", "wait 1", "look");
		Assert.Equal (150, Session.Coins (hidden));
		Assert.Equal (1, PlayerPrefs.GetInt ("english0NumberOfHideButtons"));
		// Four one-cell swipes bring up the four-tap tutorial, which is gone again 5 s later.
		Assert.Contains ("(FourTapTutorial)", game.Do ("swipe 1,0", "wait 1", "swipe 1,0", "wait 1", "swipe 1,0", "wait 1", "swipe 1,0", "look"));
		Assert.DoesNotContain ("FourTapTutorial", game.Do ("wait 5", "look"));
		// Winning leads to the second level's regenerate tutorial, which records one reset; after
		// the hint tutorial shows a letter, 160 coins are the 150 plus the win's 10, so neither
		// tutorial charges.
		string second = game.Do (Session.Answer (), "wait 6.5", "look");
		Assert.Contains ("[RegenerateTutorial]", second);
		game.Do ("tap RegenerateTutorial", "wait 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("numberOfResetGame"));
		string hint = game.Do ("wait 1", "tap AddHintTutorial", "wait 3", "look");
		Assert.Contains ("ShowText: ﺱ", hint);
		Assert.Equal (160, Session.Coins (hint));
	}

	[Fact]
	public void BackClosesTheShopThenLeaves () {
		Session game = Session.Playing (1, 0, 0);
		// The first back only closes the open shop and stays in the Game scene, the second leaves
		// for the Menu, as the Menu button does.
		string back = game.Do ("tap Shop", "back", "wait 1.5", "look");
		Assert.Contains ("scene Game", back);
		Assert.Contains ("IsHidden", back);
		Assert.Contains ("scene Menu", game.Do ("back", "wait 1.5", "look"));
		Assert.Contains ("scene Menu", Session.Playing (1, 0, 0).Do ("tap Menu", "wait 1.5", "look"));
	}

	[Fact]
	public void TheShopButtonOpensTheShopPanel () {
		Assert.Contains ("Shop animator: showshoppanel", Session.Playing (1, 0, 0).Do ("tap Shop", "look"));
	}

	[Fact]
	public void TheCoinCounterCountsWithABurstAndASound () {
		Session game = new Session ();
		// Tapping Site starts a coin count with a burst and a sound: at 1.6 s the shown coins lie
		// between 1 and 29, and a second later they reach 30.
		string given = game.Do ("wait 1", "tap Site", "wait 1.6", "look");
		Assert.Contains ("particles: CoinBurst", given);
		Assert.Contains ("sound: giftCoin", given);
		Assert.InRange (Session.Coins (given), 1, 29);
		Assert.Equal (30, Session.Coins (game.Do ("wait 1", "look")));
		// A second gain within the count takes over from the first: the counter never goes back.
		string counted = game.Do (new[] { "tap Instagram", "wait 1", "tap Share" }.Concat (Enumerable.Repeat (new[] { "wait 0.1", "look" }, 30).SelectMany (c => c)).ToArray ());
		// Gathers every count shown over 30 steps of 0.1 s; the list must already be in order and
		// end at 90, which is 30 each from Site, Instagram and Share.
		int[] shown = System.Text.RegularExpressions.Regex.Matches (counted, @"Coins: (\d+)").Select (m => int.Parse (m.Groups [1].Value)).ToArray ();
		Assert.Equal (shown.OrderBy (c => c), shown);
		Assert.Equal (90, shown.Last ());
	}

	[Fact]
	public void APackIsNotPaidForAndGivesNothing () {
		Session game = new Session ();
		// With SoomlaStore.MarketPaid left false, the purchase is reported as not paid and no
		// coins are added.
		string bought = game.Do ("wait 1", "tap Pack2", "wait 2.5", "look");
		Assert.Contains ("purchase of 2_pack: not paid", bought);
		Assert.Equal (0, Session.Coins (bought));
	}

	[Fact]
	public void ADiscountIsScheduledShownCountedDownAndPaid () {
		string first = new Session ().Do ("wait 1");
		// The first run schedules notifications 3 and 5 and sets a sale start between 4.5 and 10.5
		// days ahead.
		Assert.Contains ("notification 3 in ", first);
		Assert.Contains ("notification 5 in ", first);
		Assert.InRange (DateTime.Parse (PlayerPrefs.GetString ("SaleDateTime")), DateTime.Today.AddDays (4.5), DateTime.Today.AddDays (10.5));

		// The sale start is set 12 hours less 3 seconds back; the test expects a countdown
		// beginning 00:0 that is gone after the later waits, and SalePer 3 shows as 30%.
		string start = DateTime.Now.AddHours (-12).AddSeconds (3).ToString ();
		Session game = new Session (Session.Prefs ("SaleDateTime", start, "SaleType", 1, "SalePer", 3, "Eeid_Sale", -1));
		string live = game.Do ("wait 1", "look");
		Assert.Contains ("SaleLabel: 30%", live);
		Assert.Contains ("OldPrice: 1300", live);
		Assert.Contains ("Countdown: 00:0", live);
		// MarketPaid is static, so the finally sets it back even when an assertion fails, leaving
		// later tests with unpaid purchases.
		SoomlaStore.MarketPaid = true;
		try {
			string paid = game.Do ("tap Pack3", "wait 2.5", "look");
			Assert.Equal (1300, Session.Coins (paid));
			Assert.Contains ("sound: kharid", paid);
		} finally {
			SoomlaStore.MarketPaid = false;
		}
		string over = game.Do ("wait 1", "look");
		Assert.DoesNotContain ("Countdown", over);
		Assert.Contains ("(ShopIcon)", over);
		// Once the sale is over, its type is reset to -1 and the plain shop icon returns.
		Assert.Equal (-1, PlayerPrefs.GetInt ("SaleType"));
	}

	[Fact]
	public void TheEidPromotionIsOver () {
		Session game = new Session ();
		// The Eid promotion is already over on the first run: its message is printed, Eeid_Sale
		// becomes -1 and no day count is shown.
		Assert.Contains ("Eide Tamom Shod", game.Do ("wait 1"));
		Assert.Equal (-1, PlayerPrefs.GetInt ("Eeid_Sale"));
		Assert.DoesNotContain ("EidDays", game.Do ("look"));
	}

	[Fact]
	public void TheStoreOpens () {
		Assert.Contains ("StorePanel animator: open", new Session ().Do ("wait 1", "tap Store", "look"));
	}

	[Fact]
	public void OurSitePaysThirtyCoinsOnce () {
		// Two taps open the site twice but pay the 30 coins only once.
		string site = new Session ().Do ("wait 1", "tap Site", "wait 2.5", "tap Site", "wait 2.5", "look");
		Assert.Equal (2, site.Split ("open url: http://garvaliostudio.com/").Length - 1);
		Assert.Equal (30, Session.Coins (site));
	}

	[Fact]
	public void ThePhoneIsAskedForEachActivity () {
		Session game = new Session ();
		// Instagram and Share are each tapped twice, yet the total is 60, so each pays 30 once,
		// and Rate and OtherGames add no coins.
		string asked = game.Do ("wait 1", "tap Instagram", "tap Share", "tap Rate", "tap OtherGames", "tap Instagram", "tap Share", "wait 2.5", "look");
		Assert.Contains ("start activity: android.content.Intent(android.content.Intent.ACTION_VIEW, android.net.Uri.parse(http://instagram.com/_u/garvaliostudio)).setPackage(com.instagram.android)", asked);
		Assert.Contains ("start activity: android.content.Intent().setAction(android.content.Intent.ACTION_SEND).putExtra(android.content.Intent.EXTRA_SUBJECT, ", asked);
		Assert.Contains (".setData(android.net.Uri.parse(myket://comment/", asked);
		Assert.Contains (".setData(android.net.Uri.parse(myket://myket.ir/DeveloperApps.aspx", asked);
		Assert.Equal (60, Session.Coins (asked));
		Assert.Equal (-1, PlayerPrefs.GetInt ("FirstRateOurGame"));
		Assert.Equal (1, PlayerPrefs.GetInt ("FirstOurOtherGames"));
	}

	[Fact]
	public void TapsellAnswersAndOneObjectIsKept () {
		Session game = new Session ();
		// Without the Tapsell service the offer wall reports so; after a round through the Game
		// scene, a second tap still leaves a single TapsellObject.
		Assert.Contains ("tapsell: the offer wall needs the Tapsell service", game.Do ("wait 1", "tap Tapsell"));
		game.Do ("tap english", "tap Tree", "wait 4", "tap Menu", "wait 1.5");
		game.Do ("tap Tapsell");
		Assert.Single (Engine.objects, o => o.name == "TapsellObject");
	}

	[Fact]
	public void TheEidGiftPaysOnceAndFades () {
		Session game = new Session ();
		game.Do ("wait 1");
		// Eeidi is called twice directly on the found Sekemajani; 300 coins show it paid once, and
		// a canvas group alpha below 0.01 shows the button faded out.
		Sekemajani free = UnityEngine.Object.FindObjectOfType<Sekemajani> ();
		free.Eeidi ();
		free.Eeidi ();
		Assert.Equal (300, Session.Coins (game.Do ("wait 2.5", "look")));
		Assert.True (free.EeidiButton.GetComponent<CanvasGroup> ().alpha < 0.01f);
	}

	[Fact]
	public void AButtonClicksAndItsSoundObjectGoes () {
		Session game = new Session ();
		// A click plays its sound through a temporary OneShotAudio object, which is gone 1.5 s
		// later.
		Assert.Contains ("sound: click", game.Do ("wait 1", "tap Store"));
		Assert.NotNull (Session.Named ("OneShotAudio"));
		game.Do ("wait 1.5");
		Assert.Null (Session.Named ("OneShotAudio"));
	}

	[Fact]
	public void ProgressIsKeptAcrossARestart () {
		string prefs = Session.Prefs ();
		Session game = new Session (prefs);
		game.Do ("wait 1", "tap english", "tap Tree", "wait 4");
		game.Do (Session.Answer (), "wait 6");
		// The new Session reads the same prefs file: the won first level unlocks only Level2, and
		// 160 coins are the 150 plus the win's 10.
		string again = new Session (prefs).Do ("wait 1", "look");
		Assert.Contains ("[Level2]", again);
		Assert.Contains ("[Level3 locked]", again);
		Assert.Equal (160, Session.Coins (again));
	}

	[Fact]
	public void KeptObjectsStayOneOfEachAcrossScenes () {
		Session game = Session.Playing (0, 0, 0);
		// Going back to the Menu keeps one of each listed object rather than a second copy, and
		// Site still pays its 30 coins afterwards.
		string menu = game.Do ("tap Menu", "wait 1.5", "look");
		foreach (string kept in new[] { "DataParser", "SaveSystem", "IAPBazzar", "Music" }) {
			Assert.Single (Engine.objects, o => o.name == kept);
		}
		Assert.Contains ("[Level1]", menu);
		Assert.Equal (30, Session.Coins (game.Do ("tap Site", "wait 2.5", "look")));
	}

	[Fact]
	public void AdEventsReachTheirHandlers () {
		// Console output is captured so that the two handlers' printed lines can be compared
		// exactly, with \n line ends.
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		AdListener listener = new AdListener ();
		listener.Invoke ("onAdLoaded");
		listener.Invoke ("onMessageReceive", "hello");
		Assert.Equal ("Banner ad loaded\nMessage recived: hello\n", output.ToString ());
	}
}
