using System;
using System.IO;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects
{
	public partial class Annotation
	{
		/// <summary>
		/// The embedded file stream for a file (the name the media annotations call it by).
		/// </summary>
		private protected EmbeddedFileStreamElement mul(FileInfo file)
		{
			return CreateEmbeddedFile(file);
		}

		/// <summary>
		/// The embedded file stream for data given with its name and dates.
		/// </summary>
		private protected EmbeddedFileStreamElement mul(byte[] bytes, string name, DateTime modDate, DateTime createDate)
		{
			return CreateEmbeddedFile(bytes, name, modDate, createDate);
		}

		/// <summary>
		/// The content type for the name whose extension ends at endIndex, or null.
		/// </summary>
		internal static string mul(string name, int endIndex)
		{
			return GetMimeType(name, endIndex);
		}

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
