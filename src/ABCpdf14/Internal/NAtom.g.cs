using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal
{
	[StructLayout(LayoutKind.Auto)]
	internal struct NAtomData
	{
		public ByteSpan Data;

		public NAtomData(IntPtr ptr, int len)
		{
			Data = new ByteSpan(ptr, len);
		}

		public byte[] ToBytes()
		{
			return Data.ToBytes();
		}
	}
}
