namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>The kinds of text markup annotation. The name is also the annotation subtype.</summary>
	public enum TextMarkupType
	{
		/// <summary>Highlighted text.</summary>
		Highlight,
		/// <summary>Underlined text.</summary>
		Underline,
		/// <summary>Text with a squiggly underline.</summary>
		Squiggly,
		/// <summary>Struck out text.</summary>
		StrikeOut,
	}
}
