namespace WebAlvetor.ABCpdf14.Internal.HTML
{
	/// <summary>
	/// An image file written beside an HTML export: its file name in the resource folder, its
	/// size in points and the part of it in view (all zero for the whole image).
	/// </summary>
	internal sealed class HTMLImage
	{
		public string File;
		public double Width;
		public double Height;
		public double ViewX;
		public double ViewY;
		public double ViewWidth;
		public double ViewHeight;
	}
}
