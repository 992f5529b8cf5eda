using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// A content item of the Docling document: text, table, picture, form and the like.
	/// </summary>
	internal class DocItem : NodeItem
	{
		public DocItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public DocItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
