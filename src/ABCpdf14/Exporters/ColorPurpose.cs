namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// What an exported color is used for.
	/// </summary>
	internal enum ColorPurpose
	{
		/// <summary>Filling.</summary>
		Fill,
		/// <summary>Stroking.</summary>
		Stroke,
	}
}
