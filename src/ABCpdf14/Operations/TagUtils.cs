/*
 * Static helpers for detecting list markers at the start of extracted text, resolving a font's
 * family, style and weight, and appending CSS style fragments and HTML outline markup built from
 * text layout data. List detection works in layers. The (string, ref ListType) overload classifies
 * the leading marker. The ref-symbol overload also requires whitespace or end of text after that
 * marker. The (string, bool) overload can strip leading whitespace first and returns only the
 * verdict. Each CssMake* method appends one fragment to the caller's StringBuilder, so a full
 * style comes from calling several in turn, and the public static thresholds and flags are mutable
 * values shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	internal static class TagUtils
	{
		/// <summary>
		/// None is the value GetListTag maps to an empty string.
		/// </summary>
		internal enum ListType
		{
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
		/// None writes no CSS at all in CssMakeTextAlignStyle, and Left is written only when
		/// forced.
		/// </summary>
		internal enum TextAlign
		{
			None,
			Left,
			Right,
			Center,
			Justify
		}

		/// <summary>
		/// Public mutable statics: assigning one changes the value that every later reader sees.
		/// </summary>
		public static int ArbitraryMaxLinesInHeader = 4;

		public static int ArbitraryMaxLinesInTableHeader = 3;

		public static int ArbitraryMaxLineSpacing = 5;

		public static double ArbitraryTextAlignmentLeniency = 2.0;

		public static double ArbitraryGroupAlignmentLeniency = 0.05;

		public static double ArbitraryFontSizeLeniency = 0.49;

		public static double ArbitraryTableOverlapMinimum = 0.1;

		public static int ArbitraryMinimumTableWidth = 2;

		public static int ArbitraryMinimumTableHeight = 3;

		public static int ArbitraryMinimumListItems = 2;

		public static double ArbitraryMinimumTabGroupOverlap = 0.7;

		public static int ArbitraryRepeatedContentMinimumRepeatedPages = 3;

		public static int ArbitraryRepeatedContentMaxPageSeparation = 2;

		public static double ArbitrarySignificantFontSizeFactor = 0.01;

		public static int ArbitraryMaxHeaderLevel = 6;

		public static double ArbitraryMaxSeparation = 1.0;

		public static bool ReadingDirectionTopDown = true;

		public static bool ReadingDirectionLeftRight = true;

		/// <summary>
		/// Counts U+FFFD, the replacement character, as whitespace in addition to everything
		/// char.IsWhiteSpace accepts.
		/// </summary>
		public static bool IsWhiteSpace(char c)
		{
			if (!char.IsWhiteSpace(c))
			{
				return c == '\ufffd';
			}
			return true;
		}

		/// <summary>
		/// Stops at the first non-whitespace character; an empty string gives 0.
		/// </summary>
		public static int CountWhiteSpaceAtStart(string text)
		{
			int count = 0;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (!IsWhiteSpace(c))
				{
					break;
				}
				count++;
			}
			return count;
		}

		/// <summary>
		/// Counts trailing whitespace but never inspects indexes below minimum; for "ab  " it
		/// returns 2 with minimum 0 and 1 with minimum 3.
		/// </summary>
		public static int CountWhiteSpaceAtEnd(string text, int minimum)
		{
			int count = 0;
			int index = text.Length - 1;
			while (index >= minimum)
			{
				char c = text[index];
				if (!IsWhiteSpace(c))
				{
					break;
				}
				count++;
				index--;
			}
			return count;
		}

		public static XRect RotateRect(XRect rect, int angle)
		{
			// The C# remainder keeps the sign, so 450 maps to 90 while -90 stays -90, which is why
			// the negative equivalents have their own cases; any angle that is not a multiple of
			// 90 throws.
			switch (angle % 360)
			{
			default:
				throw new ArgumentException(am.bkh(-420773544));
			case 0:
				return rect;
			case 90:
			case -270:
				return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
			case 180:
			case -180:
				return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
			case 270:
			case -90:
				return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
			}
		}

		/// <summary>
		/// Every non-None marker shares one closing string and only the opening string differs;
		/// None or an unknown value gives an empty string.
		/// </summary>
		public static string GetListTag(ListType marker, bool open)
		{
			switch (marker)
			{
			case ListType.None:
				return string.Empty;
			case ListType.Disc:
				return open ? am.bkh(-420752009) : am.bkh(-420752005);
			case ListType.Square:
				return open ? am.bkh(-420752051) : am.bkh(-420752005);
			case ListType.Circle:
				return open ? am.bkh(-420751719) : am.bkh(-420752005);
			case ListType.Decimal:
				return open ? am.bkh(-420751627) : am.bkh(-420752005);
			case ListType.LowerRoman:
				return open ? am.bkh(-420751674) : am.bkh(-420752005);
			case ListType.UpperRoman:
				return open ? am.bkh(-420751849) : am.bkh(-420752005);
			case ListType.LowerAlpha:
				return open ? am.bkh(-420751772) : am.bkh(-420752005);
			case ListType.UpperAlpha:
				return open ? am.bkh(-420751772) : am.bkh(-420752005);
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns only whether a marker was found; with trim set, leading whitespace (U+FFFD
		/// included) is removed first, so "  1. x" is accepted.
		/// </summary>
		public static bool GetListSymbol(string text, bool trim)
		{
			ListType marker = ListType.None;
			string symbol = null;
			int leading = (trim ? CountWhiteSpaceAtStart(text) : 0);
			if (leading > 0)
			{
				text = text.Substring(leading);
			}
			return GetListSymbol(text, ref symbol, ref marker);
		}

		public static bool GetListSymbol(string text, ref string symbol, ref ListType marker)
		{
			bool result = false;
			ListType listMarker = ListType.None;
			string listSymbol = GetListSymbol(text, ref listMarker);
			// The marker must be followed by whitespace or end the text, so "1. x" is accepted but
			// "1.5" is not; on rejection, symbol and marker keep their incoming values.
			if (listSymbol != null && listSymbol.Length <= text.Length && (listSymbol.Length == text.Length || char.IsWhiteSpace(text[listSymbol.Length])))
			{
				symbol = listSymbol;
				marker = listMarker;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Tests patterns in a fixed order and returns the first match with marker set; marker is
		/// left untouched whenever null is returned.
		/// </summary>
		public static string GetListSymbol(string text, ref ListType marker)
		{
			if (text == null || text.Length == 0)
			{
				return null;
			}
			// U+2022 (bullet) through U+2026 (ellipsis) count as Disc.
			if (text[0] >= '•' && text[0] <= '…')
			{
				marker = ListType.Disc;
				return new string(text[0], 1);
			}
			// Any character in the Dingbats block is also treated as a Disc marker.
			if (text[0] >= '\u2700' && text[0] <= '\u27BF')
			{
				marker = ListType.Disc;
				return new string(text[0], 1);
			}
			// Roman numerals need more than three characters, and only the first five are
			// examined; the run of i, v and x must be at least two long and end in a dot, so "iii.
			// a" gives "iii." while "i. a" falls through and becomes LowerAlpha "i.".
			if (text.Length > 3)
			{
				int limit = Math.Min(text.Length, 6);
				for (int i = 0; i < limit - 1; i++)
				{
					if (text[i] != 'i' && text[i] != 'v' && text[i] != 'x')
					{
						if (i > 1 && text[i] == '.')
						{
							marker = ListType.LowerRoman;
							return text.Substring(0, i + 1);
						}
						break;
					}
				}
				for (int j = 0; j < limit - 1; j++)
				{
					if (text[j] != 'I' && text[j] != 'V' && text[j] != 'X')
					{
						if (j > 1 && text[j] == '.')
						{
							marker = ListType.UpperRoman;
							return text.Substring(0, j + 1);
						}
						break;
					}
				}
			}
			// A single letter followed by '.' or ')' needs at least three characters in total, and
			// its case picks LowerAlpha or UpperAlpha.
			if (text.Length > 2)
			{
				if (char.IsLetter(text[0]) && char.IsLower(text[0]) && (text[1] == '.' || text[1] == ')'))
				{
					marker = ListType.LowerAlpha;
					return text.Substring(0, 2);
				}
				if (char.IsLetter(text[0]) && char.IsUpper(text[0]) && (text[1] == '.' || text[1] == ')'))
				{
					marker = ListType.UpperAlpha;
					return text.Substring(0, 2);
				}
				if (char.IsNumber(text[0]) && (text[1] == '.' || text[1] == ')'))
				{
					marker = ListType.Decimal;
					return text.Substring(0, 2);
				}
				if (text.Length < 2)
				{
					return null;
				}
				// Two digits followed by '.' or ')' give a three-character Decimal symbol such as
				// "12."; "123." matches no pattern and yields null.
				if (char.IsNumber(text[0]) && char.IsNumber(text[1]) && (text[2] == '.' || text[2] == ')'))
				{
					marker = ListType.Decimal;
					return text.Substring(0, 3);
				}
			}
			return null;
		}

		/// <summary>
		/// Defaults are the font name as family, upright style and weight 400; lookups go through
		/// fontCache, and an empty FindByName result is cached too, so each name is searched only
		/// once.
		/// </summary>
		public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight)
		{
			fontFamily = fontName;
			italic = (oblique = false);
			weight = 400;
			XFont[] fonts = null;
			if (!fontCache.TryGetValue(fontName, out fonts))
			{
				fonts = XFont.FindByName(fontName);
				fontCache[fontName] = fonts;
			}
			// When a font is found, its family, italic flag and weight are used and the name is
			// not parsed.
			if (fonts.Length != 0)
			{
				fontFamily = fonts[0].FamilyName;
				if (fonts[0].Italic)
				{
					italic = true;
				}
				weight = fonts[0].Weight;
			}
			else
			{
				if (fontName == null)
				{
					return;
				}
				// Otherwise the text after the last hyphen, hyphen included, is searched for style
				// words: "Foo-Bar" gives family "Foo" and suffix "-Bar", while a hyphen at index 0
				// keeps the whole name as the family.
				int hyphen = fontName.LastIndexOf('-');
				string suffix = ((hyphen > 0) ? fontName.Substring(hyphen) : string.Empty);
				fontFamily = ((hyphen > 0) ? fontName.Substring(0, hyphen) : fontName);
				if (suffix.Contains(am.bkh(-420751435)))
				{
					italic = true;
				}
				if (suffix.Contains(am.bkh(-420751450)))
				{
					oblique = true;
				}
				if (suffix.Contains(am.bkh(-420751472)))
				{
					weight = 700;
				}
				// The weight checks run in order and the last match wins, so a suffix that passes
				// both the 700 test and the 300 test ends at 300.
				if (suffix.Contains(am.bkh(-420751473)))
				{
					weight = 600;
				}
				if (suffix.Contains(am.bkh(-420751366)))
				{
					weight = 300;
				}
			}
		}

		/// <summary>
		/// Invariant culture keeps '.' as the decimal separator whatever the thread culture, so
		/// 10.5 is written as "10.5".
		/// </summary>
		public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
		{
			sb.Append(am.bkh(-420751370));
			sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(am.bkh(-420751388));
		}

		/// <summary>
		/// The PDF color string is parsed and the color space set to DeviceRGB before String is
		/// read back; unless force is set, output is skipped when the result equals one fixed
		/// string, and spaces between components become commas.
		/// </summary>
		public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force)
		{
			XColor xColor = new XColor();
			xColor.String = pdfColor;
			xColor.ColorSpace = ColorOperatorType.DeviceRGB;
			if (xColor.String != am.bkh(-420751405) || force)
			{
				sb.Append(am.bkh(-420751409));
				sb.Append(xColor.String.Replace(' ', ','));
				sb.Append(am.bkh(-420751555));
			}
		}

		/// <summary>
		/// Italic takes precedence over oblique, and force writes the fallback value only when
		/// neither is set; a separating space follows whenever anything was written.
		/// </summary>
		public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force)
		{
			if (italic)
			{
				sb.Append(am.bkh(-420751573));
			}
			else if (oblique)
			{
				sb.Append(am.bkh(-420751599));
			}
			else if (force)
			{
				sb.Append(am.bkh(-420751492));
			}
			if (italic || oblique || force)
			{
				sb.Append(' ');
			}
		}

		public static void CssMakeFontFamilyStyle(StringBuilder sb, string family)
		{
			if (!string.IsNullOrWhiteSpace(family))
			{
				sb.Append(am.bkh(-420751526));
				sb.Append(CssEscapeString(family));
				sb.Append(am.bkh(-420751538));
			}
		}

		/// <summary>
		/// Quotes, backslash, angle brackets, ampersand and control characters become a CSS hex
		/// escape ended by a space, so a double quote (0x22) becomes a backslash, "22" and a space;
		/// the space keeps a following hex digit from joining the escape.
		/// </summary>
		private static string CssEscapeString(string s)
		{
			StringBuilder r = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				if (c == '"' || c == '\'' || c == '\\' || c == '<' || c == '>' || c == '&' || c < ' ')
					r.Append('\\').Append(((int)c).ToString("x", System.Globalization.CultureInfo.InvariantCulture)).Append(' ');
				else
					r.Append(c);
			}
			return r.ToString();
		}

		/// <summary>
		/// Weight 400 is omitted unless forced, and other weights are written as plain integers
		/// such as 700.
		/// </summary>
		public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force)
		{
			if (weight != 400 || force)
			{
				sb.Append(am.bkh(-420751545));
				sb.Append(weight);
				sb.Append(am.bkh(-420751538));
			}
		}

		/// <summary>
		/// The value written is the enum name in lower case, so Justify writes "justify".
		/// </summary>
		public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force)
		{
			if (align != TextAlign.None && (align != TextAlign.Left || force))
			{
				sb.Append(am.bkh(-420755285));
				sb.Append(align.ToString().ToLower());
				sb.Append(am.bkh(-420751538));
			}
		}

		/// <summary>
		/// The vertical value is pageHeight - rect.Top, measured from the page top (792 - 700 gives
		/// 92), and both values are truncated to int; only rotations of exactly 90, 180 or 270 add
		/// a rotate fragment.
		/// </summary>
		public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation)
		{
			string rotate = string.Empty;
			switch (rotation)
			{
			case 90:
				rotate = am.bkh(-420755298);
				break;
			case 180:
				rotate = am.bkh(-420755206);
				break;
			case 270:
				rotate = am.bkh(-420755226);
				break;
			}
			sb.Append(string.Format(am.bkh(-420755262), (int)rect.Left, (int)(pageHeight - rect.Top), rotate));
		}

		/// <summary>
		/// Uses the same placement and rotation rules as CssMakeTextBoxStyle1, and also writes the
		/// width and height truncated to int.
		/// </summary>
		public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation)
		{
			string rotate = string.Empty;
			switch (rotation)
			{
			case 90:
				rotate = am.bkh(-420755298);
				break;
			case 180:
				rotate = am.bkh(-420755206);
				break;
			case 270:
				rotate = am.bkh(-420755226);
				break;
			}
			sb.Append(string.Format(am.bkh(-420755434), (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, rotate));
		}

		/// <summary>
		/// Children are recursed into before this block is formatted, so descendants are appended
		/// first and the outermost block last; the label lists the ParaID of each child that has a
		/// Para.
		/// </summary>
		public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth)
		{
			List<int> paraIDs = new List<int>();
			if (block.Kids != null)
			{
				foreach (TextBlock kid in block.Kids)
				{
					MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
					if (kid.Para != null)
					{
						paraIDs.Add(kid.Para.ParaID);
					}
				}
			}
			string[] colors = am.bkh(-420755047).Split(',');
			// Colors cycle by depth, so depth 5 with three listed colors uses the third one.
			string color = colors[depth % colors.Length];
			string label = ((block.Para != null) ? am.bkh(-420754956) : (block.IsColumn ? am.bkh(-420754951) : am.bkh(-420755070))) + block.BlockID + am.bkh(-420771717) + string.Join(am.bkh(-420754973), paraIDs) + am.bkh(-420771725);
			string value = string.Format(am.bkh(-420754984), color, label);
			RectV rectV = new RectV(block.Rect.Left, pageHeight - block.Rect.Top, block.Rect.Width, block.Rect.Height);
			// The inflation amount shrinks with depth: with maxDepth 3, depth 0 passes 4 and depth
			// 3 passes 1, so outer boxes get the widest margin.
			rectV.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
			sb.AppendLine(string.Format(am.bkh(-420755114), rectV.X, rectV.Y, rectV.Width, rectV.Height, color, 1, value));
		}

		/// <summary>
		/// True only when the object stored under id is a FormXObject.
		/// </summary>
		public static bool IsFormXObject(Doc doc, int id)
		{
			return doc.ObjectSoup[id] is FormXObject;
		}
	}
}
