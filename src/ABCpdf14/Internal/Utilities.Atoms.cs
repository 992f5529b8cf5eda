using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		private static readonly Dictionary<string, int> sCodes = new Dictionary<string, int>();

		/// <summary>
		/// The operation code for a method name. The same name always gives the same code and
		/// different names give different codes, so the engine can tell the operations apart.
		/// </summary>
		public static int GetCode(string name)
		{
			lock (sCodes) {
				int code;
				if (!sCodes.TryGetValue(name, out code)) {
					code = sCodes.Count + 1;
					sCodes.Add(name, code);
				}
				return code;
			}
		}

		/// <summary>
		/// A date as a PDF date string: D:YYYYMMDDHHmmSS followed by Z for a UTC time or by the
		/// offset from UTC (+HH'mm') for a local time.
		/// </summary>
		public static string FormatPdfDate(DateTime date)
		{
			string s = "D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
			if (date.Kind == DateTimeKind.Utc)
				return s + "Z";
			TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(date);
			if (offset == TimeSpan.Zero)
				return s + "Z";
			string sign = offset < TimeSpan.Zero ? "-" : "+";
			offset = offset.Duration();
			return s + sign + offset.Hours.ToString("00", CultureInfo.InvariantCulture) + "'" + offset.Minutes.ToString("00", CultureInfo.InvariantCulture) + "'";
		}

		/// <summary>
		/// Reads a PDF date string (D:YYYYMMDDHHmmSSOHH'mm', every part after the year optional).
		/// A time with a zone is given as UTC. One without a zone is taken as local time when
		/// allowLocal is set, as UTC otherwise. A string that is no date gives DateTime.MinValue.
		/// </summary>
		public static DateTime ParsePdfDate(string text, bool allowLocal)
		{
			if (text == null)
				return DateTime.MinValue;
			string s = text.Trim();
			if (s.StartsWith("D:", StringComparison.Ordinal))
				s = s.Substring(2);
			int pos = 0;
			int[] parts = { 0, 1, 1, 0, 0, 0 };
			int[] widths = { 4, 2, 2, 2, 2, 2 };
			for (int i = 0; i < parts.Length; i++) {
				if (pos + widths[i] > s.Length || !IsDigits(s, pos, widths[i])) {
					if (i == 0)
						return DateTime.MinValue;
					break;
				}
				parts[i] = int.Parse(s.Substring(pos, widths[i]), CultureInfo.InvariantCulture);
				pos += widths[i];
			}
			DateTime date;
			try {
				date = new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5], DateTimeKind.Unspecified);
			} catch (ArgumentOutOfRangeException) {
				return DateTime.MinValue;
			}
			char zone = pos < s.Length ? s[pos] : '\0';
			if (zone == 'Z')
				return DateTime.SpecifyKind(date, DateTimeKind.Utc);
			if (zone == '+' || zone == '-') {
				int hours = 0, minutes = 0;
				pos++;
				if (pos + 2 <= s.Length && IsDigits(s, pos, 2)) {
					hours = int.Parse(s.Substring(pos, 2), CultureInfo.InvariantCulture);
					pos += 2;
					if (pos < s.Length && s[pos] == '\'') pos++;
					if (pos + 2 <= s.Length && IsDigits(s, pos, 2))
						minutes = int.Parse(s.Substring(pos, 2), CultureInfo.InvariantCulture);
				}
				TimeSpan offset = new TimeSpan(hours, minutes, 0);
				if (zone == '-') offset = offset.Negate();
				return DateTime.SpecifyKind(date - offset, DateTimeKind.Utc);
			}
			return DateTime.SpecifyKind(date, allowLocal ? DateTimeKind.Local : DateTimeKind.Utc);
		}

		private static bool IsDigits(string s, int start, int count)
		{
			for (int i = start; i < start + count; i++) {
				if (s[i] < '0' || s[i] > '9')
					return false;
			}
			return true;
		}
	}
}
