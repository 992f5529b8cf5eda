using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The pointer-sized -1 that C API calls return on failure.
		/// </summary>
		public static readonly IntPtr MinusOnePtr = new IntPtr(-1);
	}
}
