using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// An annotation holding the data of a chart found in a picture.
	/// </summary>
	internal class PictureChartData : BaseAnnotation
	{
		public PictureChartData(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public PictureChartData(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
	}
}
