using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
	/// <summary>
	/// Helpers for points of paths.
	/// </summary>
	internal static class DrawingUtils
	{
		private static readonly char[] sSeparators = new char[] { ' ', ',', '\t', '\r', '\n' };

		/// <summary>
		/// The points in a list of numbers such as the operands of an SVG path command ("10 20,
		/// 30 40"): one point per pair, a trailing odd number is ignored.
		/// </summary>
		public static PointV[] StringParamToPointVArray(string param)
		{
			string[] parts = (param ?? string.Empty).Split(sSeparators, StringSplitOptions.RemoveEmptyEntries);
			List<PointV> points = new List<PointV>(parts.Length / 2);
			for (int i = 0; i + 1 < parts.Length; i += 2)
			{
				double x, y;
				double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
				double.TryParse(parts[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
				points.Add(new PointV(x, y));
			}
			return points.ToArray();
		}

		/// <summary>Maps the points through a matrix, in place.</summary>
		public static void TransformPoints(MatrixD matrix, PointV[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				double x, y;
				matrix.Transform(points[i].X, points[i].Y, out x, out y);
				points[i].X = x;
				points[i].Y = y;
			}
		}

		/// <summary>The point with both coordinates multiplied by a factor.</summary>
		public static PointV Scale(PointV point, double factor)
		{
			return new PointV(point.X * factor, point.Y * factor);
		}
	}
}
