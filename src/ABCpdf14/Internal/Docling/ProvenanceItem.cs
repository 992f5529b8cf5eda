using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// Where an item came from: its page and bounding box and the span of its text.
	/// </summary>
	internal sealed class ProvenanceItem : CachingDependentRef
	{
		public ProvenanceItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public ProvenanceItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
