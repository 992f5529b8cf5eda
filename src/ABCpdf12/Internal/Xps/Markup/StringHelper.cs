/*
 * Converts numbers, points, rectangles and booleans to and from the text forms used in XPS markup,
 * always with invariant culture so no decimal comma appears. It also replaces characters that XML
 * cannot carry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal static class StringHelper
    {
        public static NumberFormatInfo FormatInfo
        {
            get { return NumberFormatInfo.InvariantInfo; }
        }

        public static string MakeString(int value)
        {
            return value.ToString(FormatInfo);
        }

        public static string MakeString(double value)
        {
            // NaN and infinity become 0 so no unparsable token reaches the markup; the format
            // keeps up to eleven decimals and drops trailing zeros, so 2.0 gives "2" and 1.0/3
            // gives "0.33333333333".
            if (double.IsNaN(value) || double.IsInfinity(value)) value = 0;
            return MakeString(value, FormatInfo);
        }

        public static string MakeString(double value, NumberFormatInfo format_info)
        {
            return value.ToString("0.###########", format_info);
        }

        /// <summary>
        /// Rounds by formatting and parsing back, so the result equals what MakeString writes, for
        /// example 0.1234567890123 becomes 0.12345678901.
        /// </summary>
        public static double Round(double value)
		{
            NumberFormatInfo format_info = FormatInfo;
            double.TryParse(MakeString(value, format_info), NumberStyles.Float, format_info, out value);
            return value;
		}

        public static string MakeString(Point point)
        {
            return MakeString(point.X) + "," + MakeString(point.Y);
        }

        /// <summary>
        /// Points are joined by single spaces and the trailing space is trimmed; an empty sequence
        /// gives an empty string.
        /// </summary>
        public static string MakeString(IEnumerable<Point> points)
        {
            string ret = string.Empty;
            foreach (Point i in points) ret += MakeString(i) + " ";
            return ret.Trim();
        }

        /// <summary>
        /// The rectangle form is x,y,width,height, the same order MakeRect reads.
        /// </summary>
        public static string MakeString(Rect input)
        {
            return MakeString(input.TopLeft) + "," + MakeString(input.Width) + "," + MakeString(input.Height);
        }

        public static string MakeString(bool value)
        {
            // Boolean.ToString gives "True" or "False", while XML booleans are lowercase.
            return value.ToString(FormatInfo).ToLowerInvariant();
        }

        public static string MakeString(IEnumerable<int> array)
        {
            string ret = string.Empty;
            foreach (int i in array) ret += MakeString(i) + " ";
            return ret.Trim();
        }

        public static string MakeString(IEnumerable<double> array)
        {
            string ret = string.Empty;
            foreach (double i in array) ret += MakeString(i) + " ";
            return ret.Trim();
        }

        public static Point MakePoint(string input)
        {
            string[] coordinates = input.Split(',');
            if (coordinates.Length != 2) throw new ArgumentException("Point must be 2 elements");
            NumberFormatInfo format_info = FormatInfo;
            return new Point(Convert.ToDouble(coordinates[0], format_info), Convert.ToDouble(coordinates[1], format_info));
        }

        public static List<Point> MakePoints(string input)
        {
            if (input == null || input.Length == 0) throw new ArgumentException("Input points must not be empty");
            List<Point> ret = new List<Point>();
            // Split with no arguments breaks on any whitespace, so two spaces in a row give an
            // empty token and MakePoint then throws ArgumentException.
            string[] coordinates = input.Split();
            foreach (string i in coordinates) ret.Add(MakePoint(i));
            return ret;
        }

        public static Rect MakeRect(string input)
        {
            if (input == null || input.Length == 0) throw new ArgumentException("Input rectangle must not be empty");
            string[] coordinates = input.Split(',');
            if (coordinates.Length != 4) throw new ArgumentException("Input rectangle must not be empty");
            NumberFormatInfo format_info = FormatInfo;
            return new Rect(Convert.ToDouble(coordinates[0], format_info), Convert.ToDouble(coordinates[1], format_info), Convert.ToDouble(coordinates[2], format_info), Convert.ToDouble(coordinates[3], format_info));
        }

        public static string ReplaceInvalidXmlChars(string value)
        {
            char[] result = null;
            int shift = 0;
            int start = 0;
            for (int i = 0; i < value.Length; ++i)
            {
                if (!XmlConvert.IsXmlChar(value[i]))
                {
                    bool surrogate = char.IsSurrogatePair(value, i);
                    if (!surrogate || !XmlConvert.IsXmlSurrogatePair(value[i + 1], value[i]))
                    {
                        if (result == null) result = value.ToCharArray();
                        // shift counts characters removed so far; the run since the last
                        // replacement moves left by shift before the new U+FFFD is written at its
                        // shifted index.
                        if (shift > 0 && (i > start)) Array.Copy(result, start, result, start - shift, i - start);
                        result[i - shift] = '\uFFFD';
                        start = i + 1;
                        if (surrogate) ++shift;
                    }
                    else ++i;
                }
            }
            if (result == null) return value; // unchanged
            // Moves the tail after the last replacement into place, then cuts the length by shift.
            if (shift > 0 && result.Length > start) Array.Copy(result, start, result, start - shift, result.Length - start);
            return new string(result, 0, result.Length - shift);
        }
    }
}
