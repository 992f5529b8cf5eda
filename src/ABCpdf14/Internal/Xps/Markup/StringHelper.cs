/*
 * Converts between XPS markup text and numbers, points, rectangles and booleans, always through
 * the invariant culture so the output never depends on the machine's locale. Numbers are written
 * with at most five decimal places, and lists join their items with single spaces.
 * ReplaceInvalidXmlChars swaps out characters XML cannot hold for a replacement character.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal static class StringHelper {
		public static NumberFormatInfo FormatInfo {
			get { return NumberFormatInfo.InvariantInfo; }
		}

		public static string MakeString(int i) {
			return i.ToString(FormatInfo);
		}

		/// <summary>
		/// NaN and infinities become 0, so the markup always holds a finite number.
		/// </summary>
		public static string MakeString(double d) {
			if(double.IsNaN(d) || double.IsInfinity(d)) {
				d = 0;
			}
			return MakeString(d, FormatInfo);
		}

		public static string MakeString(double d, NumberFormatInfo formatInfo) {
			// The custom format rounds to five decimals and drops trailing zeros: 1.234567 gives
			// "1.23457", and 2.0 gives "2".
			return d.ToString("0.#####", formatInfo);
		}

		/// <summary>
		/// Rounds by formatting and parsing back, so the result equals what MakeString would write;
		/// 0.1234567 returns 0.12346.
		/// </summary>
		public static double Round(double d) {
			NumberFormatInfo nfi = StringHelper.FormatInfo;
			double.TryParse(StringHelper.MakeString(d, nfi), NumberStyles.Float, nfi, out d);
			return d;
		}

		public static string MakeString(Point p) {
			return MakeString(p.X) + "," + MakeString(p.Y);
		}

		/// <summary>
		/// Empty input gives an empty string; Trim removes the single trailing space.
		/// </summary>
		public static string MakeString(IEnumerable<Point> points) {
			string result = string.Empty;
			foreach(Point p in points) {
				result += MakeString(p) + " ";
			}
			return result.Trim();
		}

		public static string MakeString(Rect rect) {
			// Gives "x,y,width,height", the same layout MakeRect reads back.
			return MakeString(rect.TopLeft) + "," + MakeString(rect.Width) + "," + MakeString(rect.Height);
		}

		public static string MakeString(bool b) {
			// bool.ToString gives "True" or "False", lowered here to "true" or "false".
			return b.ToString(FormatInfo).ToLowerInvariant();
		}

		public static string MakeString(IEnumerable<int> inList) {
			string result = string.Empty;
			foreach(int i in inList) {
				result += MakeString(i) + " ";
			}
			return result.Trim();
		}

		public static string MakeString(IEnumerable<double> inList) {
			string result = string.Empty;
			foreach(double d in inList) {
				result += MakeString(d) + " ";
			}
			return result.Trim();
		}


		public static Point MakePoint(string s) {
			string[] split = s.Split(',');
			if(split.Length != 2) {
				throw new ArgumentException("Point is using the wrong format");
			}
			NumberFormatInfo nfi = FormatInfo;
			return new Point(Convert.ToDouble(split[0], nfi), Convert.ToDouble(split[1], nfi));
		}

		public static List<Point> MakePoints(string s) {
			if(s == null || s.Length == 0) {
				throw new ArgumentException("The string is not a points string");
			}

			List<Point> result = new List<Point>();

			// Split with no arguments breaks on any whitespace character, so points must be
			// separated by single whitespace characters. An empty entry from doubled or trailing
			// spaces fails MakePoint's two-part check.
			string[] points = s.Split();
			foreach(string pointString in points) {
				result.Add(MakePoint(pointString));
			}
			return result;
		}

		public static Rect MakeRect(string s) {
			if(s == null || s.Length == 0) {
				throw new ArgumentException("The string is not a Rect string");
			}

			string[] split = s.Split(',');
			if(split.Length != 4) {
				throw new ArgumentException("The string is not a Rect string");
			}

			NumberFormatInfo nfi = FormatInfo;
			return new Rect(Convert.ToDouble(split[0], nfi), Convert.ToDouble(split[1], nfi), Convert.ToDouble(split[2], nfi), Convert.ToDouble(split[3], nfi));
		}

		/// <summary>
		/// Returns the same instance when every character is valid, and copies to an array only at
		/// the first bad one. A valid surrogate pair is skipped as a unit; any other invalid
		/// character becomes the replacement character. When a pair is rejected, iCharsToRemove
		/// counts one dropped character and later runs shift left by that count. For a, high, low,
		/// b: the first step writes at slot 1, the low surrogate overwrites slot 1, and "b" moves
		/// to slot 2, leaving three characters.
		/// </summary>
		public static string ReplaceInvalidXmlChars(string text) {
			char[] chars = null;
			int iCharsToRemove = 0;
			int iCopyPosition = 0;

			for(int index = 0; index < text.Length; index++) {
				if(!XmlConvert.IsXmlChar(text[index])) {
					bool bSurrogate = char.IsSurrogatePair(text, index);
					// IsSurrogatePair returning true guarantees that index + 1 exists, so the
					// second check cannot read past the end.
					if(!bSurrogate || !XmlConvert.IsXmlSurrogatePair(text[index + 1], text[index])) {
						if(chars == null) {
							chars = text.ToCharArray();
						}

						// Moves the valid run since the last replacement left by the removals
						// counted so far, before the new replacement is written.
						if(iCharsToRemove > 0 && index > iCopyPosition) {
							Array.Copy(chars, iCopyPosition, chars, iCopyPosition - iCharsToRemove, index - iCopyPosition);
						}

						chars[index - iCharsToRemove] = '�';
						iCopyPosition = index + 1;

						if(bSurrogate) {
							++iCharsToRemove;
						}
					} else {
						++index;
					}
				}
			}

			if(chars == null) {
				return text;
			}

			// Moves the tail after the last replacement into place before the length is cut by the
			// removal count.
			if(iCharsToRemove > 0 && chars.Length > iCopyPosition) {
				Array.Copy(chars, iCopyPosition, chars, iCopyPosition - iCharsToRemove, chars.Length - iCopyPosition);
			}

			return new string(chars, 0, chars.Length - iCharsToRemove);
		}

	}
}
