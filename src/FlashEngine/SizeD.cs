namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A width and height.
	/// </summary>
	internal struct SizeD
	{
		public double Width;
		public double Height;

		public SizeD(double width, double height)
		{
			Width = width; Height = height;
		}
	}
}
