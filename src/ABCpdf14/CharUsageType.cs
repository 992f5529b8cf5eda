namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Which characters of a font text may use.
	/// </summary>
	public enum CharUsageType
	{
		/// <summary>The characters the font's encoding covers.</summary>
		Default = 0,
	}
}
