namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// How content is scaled into its area (the values of the SWF machine's stage scale mode, in
	/// the same order).
	/// </summary>
	public enum ContentScaleMode
	{
		/// <summary>The whole content shows, keeping its proportions.</summary>
		ShowAll,
		/// <summary>The area is filled, keeping proportions; content may be cut off.</summary>
		NoBorder,
		/// <summary>Content is stretched to fill the area exactly.</summary>
		ExactFit,
		/// <summary>Content keeps its own size.</summary>
		NoScale,
	}
}
