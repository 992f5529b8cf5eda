namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>The kinds of resource in a resource dictionary; each name is the dictionary key.</summary>
	public enum ResourceType
	{
		/// <summary>Graphics state parameter dictionaries.</summary>
		ExtGState,
		/// <summary>Color spaces.</summary>
		ColorSpace,
		/// <summary>Patterns.</summary>
		Pattern,
		/// <summary>Shadings.</summary>
		Shading,
		/// <summary>External objects (images and forms).</summary>
		XObject,
		/// <summary>Fonts.</summary>
		Font,
		/// <summary>Property lists (marked content).</summary>
		Properties,
	}
}
