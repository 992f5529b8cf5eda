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
	}
}
