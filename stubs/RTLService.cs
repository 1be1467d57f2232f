// Stand-in for the right-to-left text library (RTLService): gives a text as a left-to-right renderer must be
// given it, each Persian or Arabic letter in its joined form and the order reversed, runs of digits and Latin
// letters kept in reading order.
using System.Collections.Generic;
using System.Text;

namespace RTLService {
	public static class RTL {
		public enum NumberFormat {
			Arabic
		}

		// The isolated form of each letter; the final, initial and medial forms follow it.
		static readonly Dictionary<char, int> forms = new Dictionary<char, int> {
			{ 'آ', 0xFE81 }, { 'ا', 0xFE8D }, { 'ب', 0xFE8F }, { 'پ', 0xFB56 }, { 'ت', 0xFE95 }, { 'ث', 0xFE99 },
			{ 'ج', 0xFE9D }, { 'چ', 0xFB7A }, { 'ح', 0xFEA1 }, { 'خ', 0xFEA5 }, { 'د', 0xFEA9 }, { 'ذ', 0xFEAB },
			{ 'ر', 0xFEAD }, { 'ز', 0xFEAF }, { 'ژ', 0xFB8A }, { 'س', 0xFEB1 }, { 'ش', 0xFEB5 }, { 'ص', 0xFEB9 },
			{ 'ض', 0xFEBD }, { 'ط', 0xFEC1 }, { 'ظ', 0xFEC5 }, { 'ع', 0xFEC9 }, { 'غ', 0xFECD }, { 'ف', 0xFED1 },
			{ 'ق', 0xFED5 }, { 'ک', 0xFB8E }, { 'ك', 0xFED9 }, { 'گ', 0xFB92 }, { 'ل', 0xFEDD }, { 'م', 0xFEE1 },
			{ 'ن', 0xFEE5 }, { 'و', 0xFEED }, { 'ه', 0xFEE9 }, { 'ی', 0xFBFC }, { 'ي', 0xFEF1 }
		};

		// These join only the letter before them.
		const string joinBeforeOnly = "آادذرزژو";

		public static string GetText (string text, NumberFormat format, bool b, int i) {
			StringBuilder shaped = new StringBuilder ();
			bool arabic = false;
			for (int k = 0; k < text.Length; k++) {
				char c = text [k];
				if (c >= '0' && c <= '9') {
					shaped.Append ((char)(c - '0' + 0x660));
				} else if (forms.ContainsKey (c)) {
					arabic = true;
					bool before = k > 0 && JoinsNext (text [k - 1]);
					bool after = JoinsNext (c) && k + 1 < text.Length && forms.ContainsKey (text [k + 1]);
					shaped.Append ((char)(forms [c] + (before ? (after ? 3 : 1) : (after ? 2 : 0))));
				} else {
					shaped.Append (c);
				}
			}
			if (!arabic) {
				return shaped.ToString ();
			}
			List<string> runs = new List<string> ();
			for (int k = 0; k < shaped.Length;) {
				int start = k++;
				while (IsLeftToRight (shaped [start]) && k < shaped.Length && IsLeftToRight (shaped [k])) {
					k++;
				}
				runs.Add (shaped.ToString (start, k - start));
			}
			runs.Reverse ();
			return string.Concat (runs);
		}

		static bool JoinsNext (char c) {
			return forms.ContainsKey (c) && joinBeforeOnly.IndexOf (c) < 0;
		}

		static bool IsLeftToRight (char c) {
			return char.IsDigit (c) || c < 0x80 && char.IsLetter (c);
		}
	}
}
