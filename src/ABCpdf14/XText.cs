namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Defaults for reading text-based vector formats.
	/// </summary>
	internal static class XText
	{
		/// <summary>The page an SVG without a size of its own is read onto: A4, in points.</summary>
		public const string DefaultSVGRect = "0 0 595 842";

		/// <summary>The font of SVG text that names none.</summary>
		public const string DefaultSVGFont = "Times-Roman";
	}
}
