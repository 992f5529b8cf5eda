// Stand-in for the native engine (see README, "Stand-ins"): a color conversion pipe.
// ICC color management is not rebuilt: a pipe is the null pipe, which converts nothing, so
// callers take their own fallback conversions.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>A color conversion pipe (managed stand-in; always the null pipe).</summary>
	internal struct NColorPipe
	{
		private readonly object mPipe;

		public bool IsNull { get { return mPipe == null; } }

		public IntPtr RawPtr { get { return IntPtr.Zero; } }

		/// <summary>Converts a color; returns the number of output components written (none).</summary>
		public int ConvertColor(double[] input, double[] output) { return 0; }
	}
}
