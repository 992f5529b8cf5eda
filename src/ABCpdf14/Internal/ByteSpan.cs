using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A run of bytes in native memory: its start and its length.
	/// </summary>
	internal struct ByteSpan
	{
		public IntPtr Ptr;
		public int Length;

		/// <summary>The length (the name the callers use).</summary>
		public int Len { get { return Length; } }

		public ByteSpan(IntPtr ptr, int length)
		{
			Ptr = ptr;
			Length = length;
		}

		/// <summary>
		/// A managed copy of the bytes; empty when there is no memory or no length.
		/// </summary>
		public byte[] ToBytes()
		{
			if (Ptr == IntPtr.Zero || Length <= 0)
				return new byte[0];
			byte[] result = new byte[Length];
			Marshal.Copy(Ptr, result, 0, Length);
			return result;
		}
	}
}
