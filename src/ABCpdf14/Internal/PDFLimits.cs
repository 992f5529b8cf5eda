using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The precision of coordinates and lengths in PDF content: real numbers are written with
	/// five decimal places, so differences below Epsilon cannot be told apart in a file.
	/// </summary>
	internal static class PDFLimits
	{
		public const double Epsilon = 0.00001;
		/// <summary>
		/// Half of Epsilon: a value below it is written as zero.
		/// </summary>
		public const double HalfEpsilon = Epsilon / 2;

		/// <summary>
		/// True when the value would be written as zero, for example 0.000004 or -0.000004.
		/// </summary>
		public static bool IsZero(double value)
		{
			return Math.Abs(value) < HalfEpsilon;
		}
	}
}
