namespace WebAlvetor.ABCpdf14
{
	/// <summary>How bookmarks of an imported document are created.</summary>
	public enum BookmarkType
	{
		/// <summary>As the import module does by default.</summary>
		Default,
		/// <summary>No bookmarks.</summary>
		None,
		/// <summary>Bookmarks from the headings of the source.</summary>
		Headings,
	}
}
