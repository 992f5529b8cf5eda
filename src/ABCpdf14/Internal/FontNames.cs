namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// PDF names the font code uses: a name starting with '_' is a dictionary key (written
	/// without the underscore), the others are name values.
	/// </summary>
	internal static class FontNames
	{
		public const string _Type = "Type";
		public const string _Subtype = "Subtype";
		public const string _DescendantFonts = "DescendantFonts";
		public const string _FontDescriptor = "FontDescriptor";
		public const string _FontFile = "FontFile";
		public const string _FontFile3 = "FontFile3";
		public const string Font = "Font";
		public const string Widths = "Widths";
		public const string Type1 = "Type1";
		public const string MMType1 = "MMType1";
		public const string Type1C = "Type1C";
		public const string CIDFontType0C = "CIDFontType0C";
	}
}
