// Small working stand-in for the ArabicSupport library's ArabicFixer: shapes Arabic letters and puts each line in display order.
using System.Text;
using System.Collections.Generic;

namespace ArabicSupport {

	public class ArabicFixer {

		// For each letter U+0621..U+064A: isolated presentation form, number of forms.
		// 1 = joins neither way, 2 = joins only to the letter before it, 4 = joins both ways.
		// Forms follow in the order isolated, final, initial, medial. A code below U+FE70 is kept as
		// it is (tatweel joins both ways; U+063B..U+063F have no presentation forms here).
		static readonly int[] Table = {
			0xFE80, 1, 0xFE81, 2, 0xFE83, 2, 0xFE85, 2, 0xFE87, 2, 0xFE89, 4, 0xFE8D, 2, 0xFE8F, 4, // 0621..0628
			0xFE93, 2, 0xFE95, 4, 0xFE99, 4, 0xFE9D, 4, 0xFEA1, 4, 0xFEA5, 4, 0xFEA9, 2, 0xFEAB, 2, // 0629..0630
			0xFEAD, 2, 0xFEAF, 2, 0xFEB1, 4, 0xFEB5, 4, 0xFEB9, 4, 0xFEBD, 4, 0xFEC1, 4, 0xFEC5, 4, // 0631..0638
			0xFEC9, 4, 0xFECD, 4, 0x063B, 1, 0x063C, 1, 0x063D, 1, 0x063E, 1, 0x063F, 1, 0x0640, 4, // 0639..0640
			0xFED1, 4, 0xFED5, 4, 0xFED9, 4, 0xFEDD, 4, 0xFEE1, 4, 0xFEE5, 4, 0xFEE9, 4, 0xFEED, 2, // 0641..0648
			0xFEEF, 2, 0xFEF1, 4                                                                    // 0649..064A
		};

		/// <summary>
		/// Returns str with Arabic letters in their joined forms and each line in left-to-right display
		/// order. Text without any char in U+0600..U+06FF comes back as it is.
		/// </summary>
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) {
			bool arabic = false;
			if (str != null)
				foreach (char c in str)
					if (c >= 0x0600 && c <= 0x06FF)
						arabic = true;
			if (!arabic)
				return str;
			string[] lines = str.Split('\n');
			for (int n = 0; n < lines.Length; n++)
				lines[n] = FixLine(lines[n], showTashkeel, useHinduNumbers);
			return string.Join("\n", lines);
		}

		static int Forms(char c) { return c >= 0x0621 && c <= 0x064A ? Table[(c - 0x0621) * 2 + 1] : 0; }
		static bool IsMark(char c) { return c >= 0x064B && c <= 0x0652; }
		static bool IsArabic(char c) { return (c >= 0x0600 && c <= 0x06FF) || (c >= 0xFB50 && c <= 0xFDFF) || (c >= 0xFE70 && c <= 0xFEFF); }
		static bool IsLtr(char c) { return (c >= 0x0660 && c <= 0x0669) || (char.IsLetterOrDigit(c) && !IsArabic(c)); }

		static string FixLine(string line, bool showTashkeel, bool useHinduNumbers) {
			string cr = line.EndsWith("\r") ? "\r" : "";
			var s = new StringBuilder();
			for (int i = 0; i < line.Length - cr.Length; i++) {
				char c = line[i];
				if (IsMark(c) && !showTashkeel)
					continue;
				s.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)(c - '0' + 0x0660) : c);
			}
			// Shaping, in logical order. Marks are skipped when looking for the letters beside one.
			var o = new StringBuilder();
			bool rtl = false;
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				int f = Forms(c);
				rtl |= IsArabic(c) && !IsLtr(c);
				if (f == 0) { o.Append(c); continue; }
				int p = i - 1, q = i + 1;
				while (p >= 0 && IsMark(s[p])) p--;
				while (q < s.Length && IsMark(s[q])) q++;
				char next = q < s.Length ? s[q] : '\0';
				bool before = f >= 2 && p >= 0 && Forms(s[p]) == 4;
				bool after = f == 4 && Forms(next) >= 2;
				int alef = "\u0622\u0623\u0625\u0627".IndexOf(next);
				int code = Table[(c - 0x0621) * 2];
				if (c == '\u0644' && alef >= 0) {
					// Lam-alef ligature; marks between the two letters follow it.
					o.Append((char)(0xFEF5 + alef * 2 + (before ? 1 : 0)));
					o.Append(s.ToString(i + 1, q - i - 1));
					i = q;
				} else {
					// isolated +0, final +1, initial +2, medial +3
					o.Append(code < 0xFE70 ? c : (char)(code + (before ? 1 : 0) + (after ? 2 : 0)));
				}
			}
			if (!rtl)
				return o.ToString() + cr;
			// Display order: runs of Latin letters/digits (with what lies between them) keep their order;
			// every other char, with the marks after it, is reversed one by one, brackets mirrored.
			var units = new List<string>();
			for (int i = 0; i < o.Length; ) {
				int end = i + 1;
				if (IsLtr(o[i])) {
					for (int j = i; j < o.Length && (IsLtr(o[j]) || !IsArabic(o[j])); j++)
						if (IsLtr(o[j]))
							end = j + 1;
					units.Add(o.ToString(i, end - i));
				} else {
					while (end < o.Length && IsMark(o[end])) end++;
					int m = "()[]{}<>".IndexOf(o[i]);
					units.Add((m >= 0 ? ")(][}{><"[m].ToString() : o[i].ToString()) + o.ToString(i + 1, end - i - 1));
				}
				i = end;
			}
			units.Reverse();
			return string.Concat(units) + cr;
		}
	}
}
