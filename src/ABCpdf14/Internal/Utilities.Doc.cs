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
		/// The strings in their first order with repeats left out; null stays null.
		/// </summary>
		public static string[] RemoveDuplicates(string[] items)
		{
			if (items == null)
			{
				return null;
			}
			List<string> result = new List<string>();
			HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
			foreach (string item in items)
			{
				if (seen.Add(item))
				{
					result.Add(item);
				}
			}
			return result.ToArray();
		}
	
		/// <summary>
		/// Read an enum value by name, ignoring case; names in aliases (when given) are tried
		/// first. value is left as it is when the text names no value.
		/// </summary>
		public static bool TryParseEnum<T>(string text, IDictionary<string, T> aliases, ref T value) where T : struct
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			T found;
			if (aliases != null && aliases.TryGetValue(text, out found))
			{
				value = found;
				return true;
			}
			if (Enum.TryParse(text, true, out found) && Enum.IsDefined(typeof(T), found))
			{
				value = found;
				return true;
			}
			return false;
		}
	}
}
