namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// The plain forms that typographic quotes, dashes and ligatures are normalized to when text is
	/// extracted; each field is named for what it holds.
	/// </summary>
	internal static class PlainForms
	{
		public const string SingleQuotes = "'";
		public const string DoubleQuotes = "\"";
		public const string Hyphens = "-";
		public const string ff = "ff";
		public const string fi = "fi";
		public const string fl = "fl";
		public const string ffi = "ffi";
		public const string ffl = "ffl";
		public const string st = "st";
	}
}
