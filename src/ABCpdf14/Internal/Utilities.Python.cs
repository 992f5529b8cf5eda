using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The pointer-sized -1 that C API calls return on failure.
		/// </summary>
		public static readonly IntPtr MinusOnePtr = new IntPtr(-1);

		/// <summary>
		/// Combine a hash code with the hash of one more value.
		/// </summary>
		/// <param name="hash">Hash so far.</param>
		/// <param name="value">Hash of the value.</param>
		/// <returns>Combined hash.</returns>
		public static int CombineHash(int hash, int value)
		{
			return unchecked(hash * 31 + value);
		}
	}
}
