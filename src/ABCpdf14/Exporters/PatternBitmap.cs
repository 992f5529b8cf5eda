namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// The bitmap tile that a pattern brush paints with.
	/// </summary>
	internal sealed class PatternBitmap : Bitmap
	{
		internal PatternBitmap()
		{
		}
	}
}
