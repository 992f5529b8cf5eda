/*
 * Holds a clip path as a path string of M, L, C and Z commands with an optional transform
 * attribute. The path is lazily turned into a System.Drawing GraphicsPath whose y axis is flipped
 * against the page height. ClipState uses the result to build its clip regions.
 */
using System;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf9.Operations
{
	internal sealed class ClipPath
	{
		public PageContents PageContents;
		public int PageID;
		public string PageHeight;

		public string ID;
		public string Path; // actual path
		public string Transform;
		private GraphicsPath _Path;

		public ClipPath()
		{
		}

		/// <summary>
		/// The converted path is cached. If PageHeight is missing or does not parse, null is
		/// returned and the conversion is attempted again on the next access.
		/// </summary>
		public GraphicsPath GraphicsPath
		{
			get
			{
				if (_Path == null)
				{
					double dwDocHeight = 0;
					if (this.PageHeight != null && Utilities.TryParseDouble(this.PageHeight, out dwDocHeight))
						_Path = StringToGraphicsPath(this.Path, true, dwDocHeight, this.Transform);
				}
				return _Path;
			}
		}

		/// <summary>
		/// The parameters of each command letter are the text up to the next letter. Example with
		/// page height 100: "M0 0L10 0L10 10Z" gives lines (0,100)-(10,100) and (10,100)-(10,90),
		/// and the figure is then closed. A null or empty string returns null.
		/// </summary>
		private static GraphicsPath StringToGraphicsPath(string strPath, bool shouldCloseLast,
			double dwPageHeight, string transformAttr)
		{
			GraphicsPath path = null;
			PointD[] pts;
			int idx;
			if (strPath != null && strPath.Length > 0)
			{

				TransformAttribute transform = string.IsNullOrEmpty(transformAttr) ? null : new TransformAttribute(transformAttr);

				// An identity matrix is treated as no transform, which skips the per-point
				// transform.
				MatrixD matrix = transform != null && !transform.Matrix.IsIdentity ? transform.Matrix : null;

				path = new GraphicsPath();
				int start = 0;
				PointD pt = new PointD();
				bool entered = false;

				while ((idx = start < strPath.Length ? strPath.IndexOfAny(new char[] { 'M', 'L', 'C', 'Z' }, start) : -1) >= 0)
				{
					int extraEnd = idx + 1 < strPath.Length ? strPath.IndexOfAny(new char[] { 'M', 'L', 'C', 'Z' }, idx + 1) : -1;
					if (extraEnd < 0) extraEnd = strPath.Length;
					pts = Utilities.StringParamToPointDArray(extraEnd > idx ? strPath.Substring(idx + 1, extraEnd - idx - 1) : string.Empty);
					// Points are transformed before the y flip, so the matrix works in unflipped
					// page coordinates.
					if (pts.Length > 0 && matrix != null)
						Utilities.TransformPoints(matrix, pts);
					switch (strPath[idx])
					{
						case 'M':
							// M starts a new figure only after a segment has been drawn, so
							// consecutive moves just reposition the current point.
							if (entered) path.StartFigure();
							pt = pts[0];
							entered = false;
							break;
						case 'L':
							path.AddLine((float)pt.X, (float)(dwPageHeight - pt.Y),
								(float)pts[0].X, (float)(dwPageHeight - pts[0].Y));
							pt = pts[0];
							entered = true;
							break;
						case 'C':
							path.AddBezier((float)pt.X, (float)(dwPageHeight - pt.Y),
								(float)pts[0].X, (float)(dwPageHeight - pts[0].Y),
								(float)pts[1].X, (float)(dwPageHeight - pts[1].Y),
								(float)pts[2].X, (float)(dwPageHeight - pts[2].Y));
							pt = pts[2];
							entered = true;
							break;
						case 'Z':
							if (entered) path.CloseFigure();
							entered = false;
							break;
					}
					// Parsing resumes at the next command letter, or just past the current one
					// when none follows.
					start = extraEnd > idx ? extraEnd : idx + 1;
				}
				if (shouldCloseLast && entered) path.CloseFigure();
			}
			return path;

		}
	}
}
