using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the game as the host joins it, from a fresh start; Do gives what its commands printed.
public class Session {
	readonly StringWriter output = new StringWriter ();

	public Session (string prefs = null, int width = 1080, int height = 1920) {
		Console.SetOut (output);
		Engine.Reset ();
		Host.Start (width, height, prefs);
	}

	public string Do (params string[] commands) {
		output.GetStringBuilder ().Clear ();
		foreach (string command in commands) {
			Host.Command (command);
		}
		return output.ToString ();
	}

	// A prefs file holding these keys and values.
	public static string Prefs (params object[] pairs) {
		string file = System.IO.Path.GetTempFileName ();
		File.WriteAllLines (file, Enumerable.Range (0, pairs.Length / 2).Select (i => pairs [2 * i] + "\t" + (pairs [2 * i + 1] is int ? "int" : "string") + "\t" + pairs [2 * i + 1]));
		return file;
	}

	// English in the menu with the level index reached, the chapter's prize taken, and the coins.
	public static Session English (int reached, int chapter, int coins, params object[] more) {
		Session game = new Session (Prefs (new object[] { "currentLanguage", "english", "englishlevelRiched", reached, "englishChapterRiched", chapter, "TreePrize", -1, "currency_seke_balance", coins }.Concat (more).ToArray ()));
		game.Do ("wait 1");
		return game;
	}

	// The same, playing the furthest level reached.
	public static Session Playing (int reached, int chapter, int coins, params object[] more) {
		Session game = English (reached, chapter, coins, more);
		game.Do ("tap Play", "wait 1.5");
		return game;
	}

	public static int Coins (string look) {
		return int.Parse (Regex.Matches (look, @"Coins: (\d+)").Last ().Groups [1].Value);
	}

	// The grid's rows as look shows them.
	public static string Grid (string look) {
		return string.Join ("\n", look.Split ('\n').SkipWhile (l => !l.StartsWith ("Count:")).Skip (1).TakeWhile (l => l.Split (' ').All (c => c.Length == 1)));
	}

	public static GameObject Named (string name) {
		return Engine.objects.FirstOrDefault (o => o.name == name);
	}

	// The swipe that spells the level's answer on the grid as it shows.
	public static string Answer () {
		Transform grid = Named ("Grid").transform;
		string answer = DataParser.Instance.GetNameAndTranslation () [1].ToLower ().Replace ("آ", "ا").Replace (" ", "");
		Func<int, int, string> letter = (i, j) => {
			ButtonController cell = grid.GetChild (i).GetChild (j).GetComponent<ButtonController> ();
			return cell.isActive ? cell.GetComponentInChildren<Text> ().text.ToLower () : null;
		};
		return "swipe " + string.Join (" ", Path (letter, grid.childCount, answer));
	}

	// Cells "i,j" of touching cells, each used once, that spell the word.
	public static List<string> Path (Func<int, int, string> letter, int n, string word) {
		for (int k = 0; k < n * n; k++) {
			List<string> found = Path (letter, n, word, k / n, k % n, new List<string> ());
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	static List<string> Path (Func<int, int, string> letter, int n, string word, int i, int j, List<string> path) {
		if (i < 0 || j < 0 || i >= n || j >= n || path.Contains (i + "," + j) || letter (i, j) != word.Substring (0, 1)) {
			return null;
		}
		path = path.Append (i + "," + j).ToList ();
		for (int k = 0; k < 9 && word.Length > 1; k++) {
			List<string> found = Path (letter, n, word.Substring (1), i + k / 3 - 1, j + k % 3 - 1, path);
			if (found != null) {
				return found;
			}
		}
		return word.Length == 1 ? path : null;
	}
}
