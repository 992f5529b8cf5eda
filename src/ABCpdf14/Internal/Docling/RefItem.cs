using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// A JSON-pointer reference from one item of the Docling document to another.
	/// </summary>
	internal sealed class RefItem : CachingDependentRef
	{
		public RefItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public RefItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
