using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// One predicted class of a picture with its confidence.
	/// </summary>
	internal sealed class PictureClassificationClass : CachingDependentRef
	{
		public PictureClassificationClass(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public PictureClassificationClass(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
