namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Unicode code points (runes) and the UTF-16 chars that hold them.
	/// </summary>
	internal static class WRune
	{
		/// <summary>
		/// Whether the code point fits in one UTF-16 char (the basic plane, not a surrogate).
		/// </summary>
		public static bool IsChar(int value)
		{
			return value >= 0 && value <= 0xFFFF && (value < 0xD800 || value > 0xDFFF);
		}

		/// <summary>
		/// The code point as one char, when it fits in one.
		/// </summary>
		public static bool ToChar(int value, out char ch)
		{
			bool ok = IsChar(value);
			ch = ok ? (char)value : '\0';
			return ok;
		}
	}
}
