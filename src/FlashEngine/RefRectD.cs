using System;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A rectangle of doubles held by reference, as position and size; used for bounds that grow.
	/// </summary>
	internal sealed class RefRectD
	{
		public double X;
		public double Y;
		public double Width;
		public double Height;

		public RefRectD() { }

		public RefRectD(double x, double y, double width, double height)
		{
			X = x; Y = y; Width = width; Height = height;
		}

		public RefRectD(RectD rect) : this(rect.X, rect.Y, rect.Width, rect.Height) { }

		public RefRectD(RectI rect) : this(rect.X, rect.Y, rect.Width, rect.Height) { }

		public RefRectD(RefRectD rect) : this(rect.X, rect.Y, rect.Width, rect.Height) { }

		/// <summary>
		/// Grow to hold a point.
		/// </summary>
		public void Union(double x, double y)
		{
			Union(x, y, 0, 0);
		}

		/// <summary>
		/// Grow to hold another rectangle.
		/// </summary>
		public void Union(RefRectD rect)
		{
			if (rect != null)
				Union(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Grow to hold a rectangle given as position and size.
		/// </summary>
		public void Union(double x, double y, double width, double height)
		{
			double x0 = Math.Min(X, Math.Min(x, x + width)), y0 = Math.Min(Y, Math.Min(y, y + height));
			double x1 = Math.Max(X + Width, Math.Max(x, x + width)), y1 = Math.Max(Y + Height, Math.Max(y, y + height));
			X = x0; Y = y0; Width = x1 - x0; Height = y1 - y0;
		}

		/// <summary>
		/// The bounds of a line from (x0, y0) to (x1, y1).
		/// </summary>
		public static void GetLineBounds(double x0, double y0, double x1, double y1, out double minX, out double minY, out double maxX, out double maxY)
		{
			minX = Math.Min(x0, x1); maxX = Math.Max(x0, x1);
			minY = Math.Min(y0, y1); maxY = Math.Max(y0, y1);
		}

		/// <summary>
		/// The range along one axis of a cubic Bezier with the given end and control values.
		/// </summary>
		public static void GetBezierBounds(double p0, double p1, double p2, double p3, out double min, out double max)
		{
			min = Math.Min(p0, p3);
			max = Math.Max(p0, p3);
			// Extremes are where the derivative a t^2 + b t + c is zero.
			double a = -p0 + 3 * p1 - 3 * p2 + p3;
			double b = 2 * (p0 - 2 * p1 + p2);
			double c = p1 - p0;
			double[] ts;
			if (Math.Abs(a) < 1e-12)
				ts = Math.Abs(b) < 1e-12 ? new double[0] : new double[] { -c / b };
			else
			{
				double disc = b * b - 4 * a * c;
				if (disc < 0)
					ts = new double[0];
				else
				{
					double sq = Math.Sqrt(disc);
					ts = new double[] { (-b + sq) / (2 * a), (-b - sq) / (2 * a) };
				}
			}
			foreach (double t in ts)
			{
				if (t <= 0 || t >= 1)
					continue;
				double u = 1 - t;
				double v = u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
				min = Math.Min(min, v);
				max = Math.Max(max, v);
			}
		}
	}
}
