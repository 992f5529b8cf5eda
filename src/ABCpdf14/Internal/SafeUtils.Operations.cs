/*
 * More SecuritySafeCritical Marshal wrappers: structures to and from unmanaged memory, single-byte
 * reads, double writes, and a read-only stream over a memory block.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class SafeUtils
	{
		[SecuritySafeCritical]
		public static object Marshal_PtrToStructure(IntPtr ptr, Type structureType)
		{
			return Marshal.PtrToStructure(ptr, structureType);
		}

		[SecuritySafeCritical]
		public static void Marshal_StructureToPtr(object structure, IntPtr ptr, bool fDeleteOld)
		{
			Marshal.StructureToPtr(structure, ptr, fDeleteOld);
		}

		[SecuritySafeCritical]
		public static byte Marshal_ReadByte(IntPtr ptr, int ofs)
		{
			return Marshal.ReadByte(ptr, ofs);
		}

		[SecuritySafeCritical]
		public static void Marshal_WriteDouble(IntPtr ptr, int ofs, double val)
		{
			// Marshal has no WriteDouble, so the double's eight bytes are written as its Int64 bit
			// pattern.
			Marshal.WriteInt64(ptr, ofs, BitConverter.DoubleToInt64Bits(val));
		}

		/// <summary>A read-only stream over a block of unmanaged memory.</summary>
		[SecuritySafeCritical]
		public static unsafe System.IO.Stream NewReadPtrStream(IntPtr ptr, int length)
		{
			// Capacity and length both equal length; the stream reads the memory in place, so the
			// memory must stay valid while the stream is read.
			return new System.IO.UnmanagedMemoryStream((byte*)ptr.ToPointer(), length, length, System.IO.FileAccess.Read);
		}
	}
}
