namespace WebAlvetor.ABCpdf14
{
	/// <summary>Which content items of an imported document are processed.</summary>
	public enum ContentItemType
	{
		/// <summary>As the import module does by default.</summary>
		Default,
		/// <summary>The content only.</summary>
		Content,
		/// <summary>The content with its markup.</summary>
		Markup,
	}
}
