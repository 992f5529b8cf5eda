using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// A width and height in the Docling document.
	/// </summary>
	internal sealed class Size : CachingDependentRef
	{
		public Size(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public Size(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
