using System;

namespace WebAlvetor.ABCpdf14.Objects
{
	public partial class Annotation
	{
		/// <summary>
		/// The rectangle that holds the vertices (x and y pairs), widened by margin on every side.
		/// </summary>
		internal static XRect MaxVertexRect(double[] vertices, double margin)
		{
			double left = double.MaxValue, bottom = double.MaxValue, right = double.MinValue, top = double.MinValue;
			for (int i = 0; i + 1 < vertices.Length; i += 2)
			{
				left = Math.Min(left, vertices[i]);
				right = Math.Max(right, vertices[i]);
				bottom = Math.Min(bottom, vertices[i + 1]);
				top = Math.Max(top, vertices[i + 1]);
			}
			if (left > right)
				return new XRect();
			return XRect.FromSides(left - margin, bottom - margin, right + margin, top + margin);
		}
	}
}
