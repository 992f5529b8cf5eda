using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// A page of the Docling document (its size and image).
	/// </summary>
	internal sealed class PageItem : CachingDependentRef
	{
		public PageItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public PageItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
