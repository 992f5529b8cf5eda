using System;
using System.Globalization;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The index of the first place at or after start, within count bytes, where data holds
		/// the chars of text as bytes (one a char); -1 when there is none.
		/// </summary>
		public static int IndexOf(byte[] data, string text, int start, int count)
		{
			if (data == null || string.IsNullOrEmpty(text) || start < 0) return -1;
			int end = Math.Min(data.Length, start + count) - text.Length;
			for (int i = start; i <= end; i++)
			{
				int k = 0;
				while (k < text.Length && data[i + k] == (byte)text[k]) k++;
				if (k == text.Length) return i;
			}
			return -1;
		}

		/// <summary>Reads a number written with a point for decimals; false (and 0) when it is none.</summary>
		public static bool TryParseDouble(string s, out double value)
		{
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>Whether a path ends in one of the extensions (each with its dot), in any case.</summary>
		public static bool HasFileExtension(string path, params string[] extensions)
		{
			if (string.IsNullOrEmpty(path)) return false;
			string ext = Path.GetExtension(path);
			foreach (string e in extensions)
			{
				if (string.Equals(ext, e, StringComparison.OrdinalIgnoreCase)) return true;
			}
			return false;
		}
	}
}
