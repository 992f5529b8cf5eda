using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// A node of the Docling document tree (the base of groups and document items).
	/// </summary>
	internal class NodeItem : CachingDependentRef
	{
		public NodeItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public NodeItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
