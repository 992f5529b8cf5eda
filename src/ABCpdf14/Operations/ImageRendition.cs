using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// One placing of an image on a page: where its content stream draws it, the matrix that maps
	/// the image's unit square onto the page, and the resolution it is drawn at.
	/// </summary>
	[Category("Settings"), Description("One placing of an image on a page.")]
	public sealed class ImageRendition
	{
		/// <summary>A matrix [a b c d e f] that maps points as PDF matrices do.</summary>
		public sealed class RenditionMatrix
		{
			internal readonly double A, B, C, D, E, F;

			internal RenditionMatrix(double a, double b, double c, double d, double e, double f)
			{
				A = a; B = b; C = c; D = d; E = e; F = f;
			}

			/// <summary>Maps the points, in place.</summary>
			public void TransformPoints(XPoint[] points)
			{
				foreach (XPoint p in points)
				{
					double x = p.X, y = p.Y;
					p.X = A * x + C * y + E;
					p.Y = B * x + D * y + F;
				}
			}
		}

		internal ImageRendition(int pageID, int streamID, int streamOffset, RenditionMatrix matrix, int pixelWidth, int pixelHeight)
		{
			PageID = pageID;
			StreamID = streamID;
			StreamOffset = streamOffset;
			Matrix = matrix;
			// The image's sides on the page, in points, give its resolution at 72 points an inch.
			double w = Math.Sqrt(matrix.A * matrix.A + matrix.B * matrix.B), h = Math.Sqrt(matrix.C * matrix.C + matrix.D * matrix.D);
			DpiX = w > 0 ? pixelWidth * 72.0 / w : 0;
			DpiY = h > 0 ? pixelHeight * 72.0 / h : 0;
		}

		/// <summary>The ID of the page.</summary>
		public int PageID { get; private set; }

		/// <summary>The ID of the content stream that draws the image.</summary>
		public int StreamID { get; private set; }

		/// <summary>The index of the drawing operator in that content stream.</summary>
		public int StreamOffset { get; private set; }

		/// <summary>The matrix that maps the unit square of the image onto the page.</summary>
		public RenditionMatrix Matrix { get; private set; }

		/// <summary>The horizontal resolution of the image as drawn, in dots an inch.</summary>
		public double DpiX { get; private set; }

		/// <summary>The vertical resolution of the image as drawn, in dots an inch.</summary>
		public double DpiY { get; private set; }
	}
}
