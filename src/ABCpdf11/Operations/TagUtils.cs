/*
 * Helpers for turning positioned PDF text into tagged HTML-like output. They recognise list
 * markers at the start of text and map them to UL/OL tags with CSS list styles. They resolve a
 * font name to family, italic, oblique and weight, using a shared cache, and write small CSS
 * fragments into a caller's StringBuilder. Other helpers flip PDF rectangles from bottom-up to
 * top-down page coordinates for absolute boxes and debug outlines. The public static tuning fields
 * and reading-direction flags are mutable shared state read by the detection code elsewhere.
 */
namespace WebAlvetor.ABCpdf11.Operations {
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Linq;
	
	using WebAlvetor.ABCpdf11.Objects;
	using WebAlvetor.ABCpdf11.Atoms;
	
	internal static class TagUtils {
		/// <summary>
		/// GetListTag maps Disc, Square and Circle to UL and the other markers to OL, and returns
		/// an empty string for None.
		/// </summary>
		internal enum ListType {
			None,
			Disc,
			Square,
			Circle,
			Decimal,
			LowerRoman,
			UpperRoman,
			LowerAlpha,
			UpperAlpha
		}
		/// <summary>
		/// CssMakeTextAlignStyle writes these names lowercased as CSS values, so Justify becomes
		/// "justify", and never writes None.
		/// </summary>
		internal enum TextAlign {
			None,
			Left,
			Right,
			Center,
			Justify
		}
		public static int ArbitraryMaxLinesInHeader = 4; // not more than this many lines of text in a heading
		public static int ArbitraryMaxLinesInTableHeader = 3; // not more than this many lines of text in a table heading
		public static int ArbitraryMaxLineSpacing = 5; // never more than this much vertical space between successive lines
		public static double ArbitraryTextAlignmentLeniency = 2.0; // x text positions within this amount are considered equivalent
		public static double ArbitraryGroupAlignmentLeniency = 0.05; // groups of open text with x values within this factor of the greatest x value supplied are considered aligned
		public static double ArbitraryFontSizeLeniency = 0.49; // font sizes within this much of each other compare equal
		public static double ArbitraryTableOverlapMinimum = 0.1; // rows and columns groups must overlap by at least this much not to be excluded by MakeTables()
		public static int ArbitraryMinimumTableWidth = 2; // a table must be at least this many cells wide
		public static int ArbitraryMinimumTableHeight = 3; // a table must be at least this many cells high
		public static int ArbitraryMinimumListItems = 2; // a list must have at least this many items
		public static double ArbitraryMinimumTabGroupOverlap = 0.7; // this much of each tab group must overlap after resizing by factor of 1.5
		public static int ArbitraryRepeatedContentMinimumRepeatedPages = 3; // repeated content must be repeated on at least this many pages
		public static int ArbitraryRepeatedContentMaxPageSeparation = 2; // repeated content must be repeated on at least MinPages of any MaxPageSeparation pages
		public static double ArbitrarySignificantFontSizeFactor = 0.01; // font positions within this amount are considered equivalent
		public static int ArbitraryMaxHeaderLevel = 6; // headers can be no greater than this level - creates H1..6 tags
		public static double ArbitraryMaxSeparation = 1.0; // paragraphs are considered separate if there is a difference in baseline of more than this amount

		public static bool ReadingDirectionTopDown = true;
		public static bool ReadingDirectionLeftRight = true;

		public static bool IsWhiteSpace(char c) {
			return char.IsWhiteSpace(c) || c == '\ufffd';
		}

		/// <summary>
		/// Stops at the first non-whitespace character, so "  a b" gives 2, and a string made only
		/// of whitespace gives its full length.
		/// </summary>
		public static int CountWhiteSpaceAtStart(string text) {
			int res = 0;
			for (int i = 0; i < text.Length; i++) {
				if (!IsWhiteSpace(text[i])) break;
				res++;
			}
			return res;
		}

		/// <summary>
		/// The minimum is the lowest index the scan may reach, so trailing and leading counts need
		/// not overlap: for "   " with minimum 3 the result is 0, and with minimum 0 it is 3.
		/// </summary>
		public static int CountWhiteSpaceAtEnd(string text, int minimum) {
			int res = 0;
			for (int i = text.Length - 1; i >= minimum; i--) {
				if (!IsWhiteSpace(text[i])) break;
				res++;
			}
			return res;
		}

		public static XRect RotateRect(XRect rect, int angle) {
			// C# % keeps the sign, so -450 becomes -90 and 450 becomes 90, while any angle that is
			// not a multiple of 90 reaches the throw.
			var ra = angle % 360;
			switch (ra) {
				// Each rotation is a permutation of the four sides, and equivalent angles share
				// one: -270 matches 90, -90 matches 270, and -180 matches 180.
				case -270:
				return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
				case -180:
				case 180:
				return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
				case -90:
				case 270:
				return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
				case 0:
				return rect;
				case 90:
				return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
			}
			throw new ArgumentException("unhandled angle");
		}

		/// <summary>
		/// Opening strings stop after the style attribute, without a closing '&gt;', while closing
		/// strings are complete tags.
		/// </summary>
		public static string GetListTag(ListType marker, bool open) {
			switch (marker) {
				case ListType.Disc: return open ? "<UL style=\"list-style-type:disc\"" : "</UL>";
				case ListType.Square: return open ? "<UL style=\"list-style-type:square\"" : "</UL>";
				case ListType.Circle: return open ? "<UL style=\"list-style-type:circle\"" : "</UL>";
				case ListType.Decimal: return open ? "<OL style=\"list-style-type:decimal\"" : "</OL>";
				case ListType.LowerRoman: return open ? "<OL style=\"list-style-type:lower-roman\"" : "</OL>";
				case ListType.UpperRoman: return open ? "<OL style=\"list-style-type:upper-roman\"" : "</OL>";
				case ListType.LowerAlpha: return open ? "<OL style=\"list-style-type:lower-alpha\"" : "</OL>";
				case ListType.UpperAlpha: return open ? "<OL style=\"list-style-type:upper-alpha\"" : "</OL>";
			}
			return string.Empty;
		}

		/// <summary>
		/// Whitespace is skipped first only when trim is true, and only the yes or no answer is
		/// kept, not the symbol or list type.
		/// </summary>
		public static bool GetListSymbol(string text, bool trim) {
			var type = ListType.None;
			string symbol = null;
			var wscount = trim ? CountWhiteSpaceAtStart(text) : 0;
			if (wscount > 0) {
				text = text.Substring(wscount);
			}
			return GetListSymbol(text, ref symbol, ref type);
		}

		/// <summary>
		/// A candidate counts only when it is the whole text or is followed by a char.IsWhiteSpace
		/// character: "1. Item" matches, "1.5" does not.
		/// </summary>
		public static bool GetListSymbol(string text, ref string symbol, ref ListType marker) {
			var res = false;
			var type = ListType.None;
			var sym = GetListSymbol(text, ref type);
			if (sym != null && sym.Length <= text.Length) {
				if (sym.Length == text.Length || char.IsWhiteSpace(text[sym.Length])) {
					symbol = sym;
					marker = type;
					res = true;
				}
			}
			return res;
		}

		/// <summary>
		/// Checks run in a fixed order: bullet character ranges, then Roman numerals, then single
		/// letters, then one or two digits. The first match sets marker and returns the prefix, and
		/// null means no marker was found.
		/// </summary>
		public static string GetListSymbol(string text, ref ListType marker) {
			if (text == null || text.Length == 0) return null;
			if (text[0] >= '\u2022' && text[0] <= '\u2026') {
				marker = ListType.Disc;
				return new string(text[0], 1);
			}
			if (text[0] >= '\u2700' && text[0] <= '\u27bf') {
				marker = ListType.Disc;
				return new string(text[0], 1);
			}
			// Roman numerals need at least two numeral letters before the dot and a text longer
			// than 3. "iv. x" gives "iv.", while "i. x" falls through to the single-letter check
			// and becomes LowerAlpha "i.".
			if (text.Length > 3) {
				var lim = Math.Min(text.Length, 6);
				for (int i = 0; i < lim - 1; i++) {
					if (text[i] == 'i' || text[i] == 'v' || text[i] == 'x') continue;
					if (i > 1 && text[i] == '.') {
						marker = ListType.LowerRoman;
						return text.Substring(0, i + 1);
					}
					break;
				}
				for (int i = 0; i < lim - 1; i++) {
					if (text[i] == 'I' || text[i] == 'V' || text[i] == 'X') continue;
					if (i > 1 && text[i] == '.') {
						marker = ListType.UpperRoman;
						return text.Substring(0, i + 1);
					}
					break;
				}
			}
			if (text.Length > 2) {
				if (char.IsLetter(text[0]) && char.IsLower(text[0]) && (text[1] == '.' || text[1] == ')')) {
					marker = ListType.LowerAlpha;
					return text.Substring(0, 2);
				}
				if (char.IsLetter(text[0]) && char.IsUpper(text[0]) && (text[1] == '.' || text[1] == ')')) {
					marker = ListType.UpperAlpha;
					return text.Substring(0, 2);
				}
				// One digit followed by '.' or ')' gives a two-character Decimal symbol, for
				// example "3)". Two digits give three characters, for example "12.", and "123."
				// gives none.
				if (char.IsNumber(text[0]) && (text[1] == '.' || text[1] == ')')) {
					marker = ListType.Decimal;
					return text.Substring(0, 2);
				}
				if (text.Length < 2)
					return null;
				if (char.IsNumber(text[0]) && char.IsNumber(text[1]) && (text[2] == '.' || text[2] == ')')) {
					marker = ListType.Decimal;
					return text.Substring(0, 3);
				}
			}
			return null;
		}

		public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight) {
			fontFamily = fontName;
			italic = oblique = false;
			weight = 400;
			XFont[] fonts;
			// Results are cached per name, including empty ones, so an unknown name is looked up
			// only once.
			if (!fontCache.TryGetValue(fontName, out fonts)) {
				fonts = XFont.FindByName(fontName);
				fontCache[fontName] = fonts;
			}
			// A found font supplies family, italic and weight from its first match, and oblique
			// stays false in that case.
			if (fonts.Length > 0) {
				var f = fonts[0];
				fontFamily = f.FamilyName;
				if (f.Italic) italic = true;
				weight = f.Weight;
			} else {
				if (fontName != null) {
					// If no font matches, a name like "Arial-BoldItalic" is split at its last
					// hyphen into face "Arial" and style "-BoldItalic", which yields italic and
					// weight 700. The checks are case-sensitive and run in order, so a later match
					// overrides weight, and a hyphen at index 0 leaves the whole name as the
					// family.
					var hyphen = fontName.LastIndexOf('-');
					var style = hyphen > 0 ? fontName.Substring(hyphen) : string.Empty;
					var face = hyphen > 0 ? fontName.Substring(0, hyphen) : fontName;
					fontFamily = face;
					if (style.Contains("Italic")) italic = true;
					if (style.Contains("Oblique")) oblique = true;
					if (style.Contains("Bold")) weight = 700;
					if (style.Contains("Semibold")) weight = 600;
					if (style.Contains("Light")) weight = 300;
				}
			}
		}

		/// <summary>
		/// Uses the invariant culture's number format, so the decimal separator is always a dot.
		/// </summary>
		public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints) {
			// Unlike the other Css helpers it writes no leading space, for example "font-size:
			// 10.5pt;".
			sb.Append("font-size: ");
			sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append("pt;");
		}

		public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force) {
			var color = new XColor();
			color.String = pdfColor;
			// Setting ColorSpace converts the parsed color to DeviceRGB before its string is read
			// back.
			color.ColorSpace = ColorOperatorType.DeviceRGB;
			// Black is left out unless force is set, and the spaces of the color string become
			// commas inside rgb().
			if (color.String != "0 0 0 rg" || force) {
				sb.Append(" color: rgb(");
				sb.Append(color.String.Replace(' ', ','));
				sb.Append(");");
			}
		}

		public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force) {
			// Italic wins over oblique, and a trailing space follows whenever anything was
			// written.
			if (italic) {
				sb.Append(" font-style: italic;");
			} else if (oblique) {
				sb.Append(" font-style: oblique;");
			} else if (force) {
				sb.Append(" font-style: normal;");
			}
			if (italic || oblique || force) {
				sb.Append(' ');
			}
		}

		public static void CssMakeFontFamilyStyle(StringBuilder sb, string family) {
			if (String.IsNullOrWhiteSpace(family)) { return; }
			sb.Append(" font-family: ");
			sb.Append(family);
			sb.Append(';');
		}

		public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force) {
			// 400 is the default weight these helpers assume, so it is written only when forced.
			if (weight != 400 || force) {
				sb.Append(" font-weight: ");
				sb.Append(weight);
				sb.Append(';');
			}
		}

		public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force) {
			// None is never written, and Left is written only when forced.
			if ((align != 0) && ((align != TextAlign.Left) || force)) {
				sb.Append(" text-align: ");
				sb.Append(align.ToString().ToLower());
				sb.Append(';');
			}
		}

		public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation) {
			var t = string.Empty;
			switch (rotation) {
				case 90: t = " transform: rotate(90deg);"; break;
				case 180: t = " transform: rotate(180deg);"; break;
				case 270: t = " transform: rotate(270deg);"; break;
			}
			// PDF y grows upward, so top is measured down from the page top: pageHeight 792 with
			// rect.Top 700 gives top 92pt. Values are truncated to int, and rotations other than
			// 90, 180 and 270 add no transform.
			sb.Append(String.Format(" left: {0}pt; top: {1}pt;{2}", (int)(rect.Left), (int)(pageHeight - rect.Top), t));
		}

		public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation) {
			var t = string.Empty;
			switch (rotation) {
				case 90: t = " transform: rotate(90deg);"; break;
				case 180: t = " transform: rotate(180deg);"; break;
				case 270: t = " transform: rotate(270deg);"; break;
			}
			// Same as CssMakeTextBoxStyle1, plus the rectangle's truncated width and height.
			sb.Append(String.Format(" left: {0}pt; top: {1}pt; width: {2}pt; height: {3}pt;{4}", (int)(rect.Left), (int)(pageHeight - rect.Top), (int)(rect.Width), (int)(rect.Height), t));
		}

		/// <summary>
		/// Recurses into the kids first, so each child's markup comes before its parent's. It also
		/// collects the ParaID of each kid that has a Para for the parent's title.
		/// </summary>
		public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth) {
			var kidlist = new List<int>();
			if (block.Kids != null) {
				foreach (var kid in block.Kids) {
					MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
					if (kid.Para != null) kidlist.Add(kid.Para.ParaID);
				}
			}
			var dcolors = "#F4A460,#90EE90,#FFB6C1,#E9FFE9,#FFFFE0,#20B2AA".Split(',');
			// Colors cycle by depth through six entries, so depths 0 and 6 share a color.
			var dcolor = dcolors[depth % dcolors.Length];
			var did = (block.Para != null ? "Para " : block.IsColumn ? "Column " : "Block ") + block.BlockID.ToString() + " Children [" + string.Join(", ", kidlist) + "]";
			var selector = string.Format("<span data-color=\"{0}\" title=\"{1}\">", dcolor, did);
			// Flips the block to top-down coordinates, then widens it by maxDepth - depth + 1 on
			// each side. With maxDepth 3, depth 0 grows by 4 and depth 3 by 1, so outer boxes
			// enclose inner ones.
			var ir = new System.Drawing.Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)block.Rect.Width, (int)block.Rect.Height);
			ir.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
			sb.AppendLine(string.Format("<img src=\"data:image/svg+xml;base64,PHN2ZyB4bWxucz0naHR0cDovL3d3dy53My5vcmcvMjAwMC9zdmcnIHZlcnNpb249JzEuMScgd2lkdGg9JzAnIGhlaWdodD0nMCc+PC9zdmc+\" onload=\"hbmdsZUNsaWNrKHRoaXMsJmx0OyZndDsmbHQ7ZGl2IHN0eWxlPSZhcG9zO3Bvc2l0aW9uOmFic29sdXRlOyBsZWZ0OnswfXB4OyB0b3A6ezF9cHg7IHdpZHRoOnsyfXB4OyBoZWlnaHQ6ezN9cHg7IGJvcmRlcjoyMHB4IHNvbGlkIHJnYmEoezR9LDAuNSk7IGJvcmRlci1yYWRpdXM6MXB4OyB6LWluZGV4OiAxMGZmOyBwb2ludGVyLWV2ZW50czogbm9uZTsmYXBvcztjbGFzcz0mYXBvczthbmdsZWRvbSZhcG9zOyZndDsmbHQ7c3BhbiBzdHlsZT0mYm9yZGVyLXJhZGl1czoxMHB4OyBiYWNrZ3JvdW5kOiByZ2JhKDI1NSwyNTUsMjU1LDAuOSk7IHBvc2l0aW9uOiBhYnNvbHV0ZTsgdG9wOiA1cHg7IGxlZnQ6IDVweDsgcGFkZGluZzogMnB4OyBmb250LXNpemU6IHhzbWFsbDsmYXBvczs+ezZ9PCEtLSBjbGFzcyAtLT4mbHQ7L3NwYW4+Jmx0Oy9kaXY+Jmd0OyZndDs= \"/>{5}", ir.Left, ir.Top, ir.Width, ir.Height, dcolor, selector));
		}

		#region Utilities

		public static bool IsFormXObject(Doc doc, int id) {
			// True only when the object found under id in the document's object soup is a
			// FormXObject.
			return (doc.ObjectSoup[id] is FormXObject);
		}

		#endregion
	}
}
