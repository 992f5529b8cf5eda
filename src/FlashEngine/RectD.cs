using System;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A rectangle of doubles held as position and size.
	/// </summary>
	internal struct RectD
	{
		public double X;
		public double Y;
		public double Width;
		public double Height;

		public RectD(double x, double y, double width, double height)
		{
			X = x; Y = y; Width = width; Height = height;
		}

		/// <summary>
		/// Whether width and height are both non-zero.
		/// </summary>
		public bool HasArea
		{
			get { return Math.Abs(Width) > float.Epsilon && Math.Abs(Height) > float.Epsilon; }
		}

		/// <summary>
		/// This rectangle becomes the smallest that holds both.
		/// </summary>
		public void Union(RectD rect)
		{
			double x0 = Math.Min(X, rect.X), y0 = Math.Min(Y, rect.Y);
			double x1 = Math.Max(X + Width, rect.X + rect.Width), y1 = Math.Max(Y + Height, rect.Y + rect.Height);
			X = x0; Y = y0; Width = x1 - x0; Height = y1 - y0;
		}
	}
}
