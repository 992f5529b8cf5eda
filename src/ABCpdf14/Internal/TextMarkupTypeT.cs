namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The text markup kinds as the quad-point code takes them (same values as Objects.TextMarkupType).</summary>
	internal enum TextMarkupTypeT
	{
		Highlight,
		Underline,
		Squiggly,
		StrikeOut,
	}
}
