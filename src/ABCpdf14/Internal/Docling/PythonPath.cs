using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// A Python pathlib path, the other form (besides a URL) that an image reference can take.
	/// </summary>
	internal sealed class PythonPath : CachingDependentRef, IRefUnion<BaseUrl, PythonPath>
	{
		public PythonPath(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public PythonPath(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }

		DocumentCache IRefUnion<BaseUrl, PythonPath>.Cache => _cache;
		int IRefUnion<BaseUrl, PythonPath>.TypeNum => 2;
		BaseUrl IRefUnion<BaseUrl, PythonPath>.AsType1 => null;
		PythonPath IRefUnion<BaseUrl, PythonPath>.AsType2 => this;
	}
}
