using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// Fold a value into a hash code and return the new hash.
		/// </summary>
		public static int CombineHash(int hash, int value)
		{
			return CombineHash(ref hash, value);
		}

		/// <summary>
		/// Parse an integer in invariant culture; false (and zero) for null or malformed text.
		/// </summary>
		public static bool TryParseInt32(string s, out int value)
		{
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// Parse a long integer in invariant culture; false (and zero) for null or malformed text.
		/// </summary>
		public static bool TryParseInt64(string s, out long value)
		{
			return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// The integers in a list separated by commas, spaces or other non-digit characters.
		/// </summary>
		public static int[] StringToIntArray(string s)
		{
			List<int> result = new List<int>();
			if (s != null)
			{
				foreach (string part in s.Split(new[] { ',', ' ', ';', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int value;
					if (TryParseInt32(part, out value))
					{
						result.Add(value);
					}
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// A PDF date string, "D:YYYYMMDDHHmmSS" followed by the offset from UTC ("Z" for UTC).
		/// </summary>
		public static string FormatPdfDate(DateTime date)
		{
			StringBuilder sb = new StringBuilder("D:");
			sb.Append(date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
			if (date.Kind == DateTimeKind.Utc)
			{
				sb.Append('Z');
			}
			else
			{
				TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(date);
				sb.Append(offset < TimeSpan.Zero ? '-' : '+');
				offset = offset.Duration();
				sb.Append(offset.Hours.ToString("00", CultureInfo.InvariantCulture)).Append('\'');
				sb.Append(offset.Minutes.ToString("00", CultureInfo.InvariantCulture)).Append('\'');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Read a PDF date string. Missing parts take their lowest value. With an offset the
		/// result is UTC, or local time when allowLocal is set; DateTime.MinValue when the text is
		/// not a date.
		/// </summary>
		public static DateTime ParsePdfDate(string s, bool allowLocal)
		{
			if (string.IsNullOrEmpty(s))
			{
				return DateTime.MinValue;
			}
			s = s.Trim();
			if (s.StartsWith("D:", StringComparison.Ordinal))
			{
				s = s.Substring(2);
			}
			int p = 0;
			int[] parts = new int[6];
			int[] widths = { 4, 2, 2, 2, 2, 2 };
			int[] defaults = { 0, 1, 1, 0, 0, 0 };
			for (int i = 0; i < 6; i++)
			{
				parts[i] = defaults[i];
				if (p + widths[i] <= s.Length && IsDigits(s, p, widths[i]))
				{
					parts[i] = int.Parse(s.Substring(p, widths[i]), CultureInfo.InvariantCulture);
					p += widths[i];
				}
				else if (i == 0)
				{
					return DateTime.MinValue;
				}
				else
				{
					break;
				}
			}
			DateTime date;
			try
			{
				date = new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5], DateTimeKind.Unspecified);
			}
			catch (ArgumentOutOfRangeException)
			{
				return DateTime.MinValue;
			}
			if (p < s.Length && (s[p] == '+' || s[p] == '-' || s[p] == 'Z'))
			{
				TimeSpan offset = TimeSpan.Zero;
				if (s[p] != 'Z')
				{
					int sign = s[p] == '-' ? -1 : 1;
					string rest = s.Substring(p + 1).Replace("'", string.Empty);
					int hh = rest.Length >= 2 && IsDigits(rest, 0, 2) ? int.Parse(rest.Substring(0, 2), CultureInfo.InvariantCulture) : 0;
					int mm = rest.Length >= 4 && IsDigits(rest, 2, 2) ? int.Parse(rest.Substring(2, 2), CultureInfo.InvariantCulture) : 0;
					offset = new TimeSpan(sign * hh, sign * mm, 0);
				}
				DateTime utc = DateTime.SpecifyKind(date - offset, DateTimeKind.Utc);
				return allowLocal ? utc.ToLocalTime() : utc;
			}
			return date;
		}

		private static bool IsDigits(string s, int start, int count)
		{
			for (int i = start; i < start + count; i++)
			{
				if (s[i] < '0' || s[i] > '9')
				{
					return false;
				}
			}
			return true;
		}
	}
}
