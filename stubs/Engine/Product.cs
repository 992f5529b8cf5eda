// Stand-in for the native engine (see README, "Stand-ins"): which build of the engine library
// (32- or 64-bit) the process loads, from the size of a pointer.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The engine library build in use.</summary>
	internal static class Product
	{
		/// <summary>True in a 32-bit process.</summary>
		public static bool Uses32Bit { get { return IntPtr.Size == 4; } }
	}
}
