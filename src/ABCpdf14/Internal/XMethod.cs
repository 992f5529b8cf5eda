namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Engine methods invoked on a document or a page by InvokeMethod.
	/// </summary>
	internal enum XMethod
	{
		/// <summary>Recolour the content of a page.</summary>
		RecolorPage,
		/// <summary>Turn the text of a page into outlines.</summary>
		VectorizeText,
		/// <summary>Import an XPS document.</summary>
		ImportXps,
	}
}
