namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The characters a font added to a document is to cover.
	/// </summary>
	public enum LanguageType
	{
		/// <summary>Latin text in a single-byte encoding.</summary>
		Latin = 0,
		/// <summary>Any Unicode text.</summary>
		Unicode = 1,
		/// <summary>Simplified Chinese text.</summary>
		ChineseS = 2,
		/// <summary>Traditional Chinese text.</summary>
		ChineseT = 3,
		/// <summary>Japanese text.</summary>
		Japanese = 4,
		/// <summary>Korean text.</summary>
		Korean = 5,
	}
}
