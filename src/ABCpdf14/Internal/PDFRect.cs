using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A rectangle read from its string form "left bottom right top".
	/// </summary>
	internal struct PDFRect
	{
		private readonly double mLeft, mBottom, mRight, mTop;

		public PDFRect(string rect)
		{
			double[] v = NRect.Parse(rect);
			if (v == null)
				throw new FormatException("Unable to read rect string '" + rect + "'.");
			mLeft = v[0];
			mBottom = v[1];
			mRight = v[2];
			mTop = v[3];
		}

		public double Width { get { return Math.Abs(mRight - mLeft); } }

		public double Height { get { return Math.Abs(mTop - mBottom); } }
	}
}
