using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Shared static helpers. Each area adds its members in its own file.
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// An address as the engine reads it in its string arguments: "0x" and hex digits.
		/// </summary>
		public static string GetAddressString(IntPtr p)
		{
			return "0x" + p.ToInt64().ToString("X", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Read an address written by GetAddressString from part of a string.
		/// </summary>
		public static bool ParseAddress(string s, int start, int length, out IntPtr p)
		{
			p = IntPtr.Zero;
			if (s == null || start < 0 || length <= 0 || start + length > s.Length)
				return false;
			string t = s.Substring(start, length).Trim();
			if (t.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				t = t.Substring(2);
			long v;
			if (!long.TryParse(t, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
				return false;
			p = new IntPtr(v);
			return true;
		}

		/// <summary>
		/// Fold a value into a running hash code and return the new hash.
		/// </summary>
		public static int CombineHash(ref int hash, int value)
		{
			unchecked { hash = hash * 31 + value; }
			return hash;
		}
	}
}
