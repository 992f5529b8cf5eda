namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A rectangle held by value as position and size.
	/// </summary>
	internal struct RectV
	{
		public double X;
		public double Y;
		public double Width;
		public double Height;

		public RectV(double x, double y, double width, double height)
		{
			X = x; Y = y; Width = width; Height = height;
		}

		/// <summary>
		/// Grow by dx on the left and right and by dy at the bottom and top.
		/// </summary>
		public void Inflate(double dx, double dy)
		{
			X -= dx;
			Y -= dy;
			Width += 2 * dx;
			Height += 2 * dy;
		}
	}
}
