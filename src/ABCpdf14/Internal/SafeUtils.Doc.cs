/*
 * SecuritySafeCritical wrappers over Marshal calls for HRESULT conversion and for copying, reading
 * and writing raw memory at a pointer plus a byte offset. Each wrapper passes its arguments on
 * unchanged, so the caller must supply a valid pointer and offsets inside the block, and
 * exceptions from Marshal reach the caller as they are.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class SafeUtils
	{
		[SecuritySafeCritical]
		public static int Marshal_GetHRForException(Exception e)
		{
			return Marshal.GetHRForException(e);
		}

		[SecuritySafeCritical]
		public static void Marshal_Copy(IntPtr source, byte[] destination, int startIndex, int length)
		{
			// Copies length bytes into destination from startIndex on; for example, startIndex 4
			// with length 8 needs an array of at least 12 bytes.
			Marshal.Copy(source, destination, startIndex, length);
		}
	
		[SecuritySafeCritical]
		public static void Marshal_Copy(byte[] source, int startIndex, IntPtr destination, int length)
		{
			Marshal.Copy(source, startIndex, destination, length);
		}

		[SecuritySafeCritical]
		public static short Marshal_ReadInt16(IntPtr p, int offset)
		{
			return Marshal.ReadInt16(p, offset);
		}

		/// <summary>
		/// The offset defaults to 0, so a read at the pointer itself needs only p.
		/// </summary>
		[SecuritySafeCritical]
		public static int Marshal_ReadInt32(IntPtr p, int offset = 0)
		{
			return Marshal.ReadInt32(p, offset);
		}

		[SecuritySafeCritical]
		public static IntPtr Marshal_ReadIntPtr(IntPtr p, int offset = 0)
		{
			return Marshal.ReadIntPtr(p, offset);
		}

		[SecuritySafeCritical]
		public static void Marshal_WriteIntPtr(IntPtr p, int offset, IntPtr value)
		{
			Marshal.WriteIntPtr(p, offset, value);
		}

		[SecuritySafeCritical]
		public static void Marshal_WriteInt32(IntPtr p, int offset, int value)
		{
			Marshal.WriteInt32(p, offset, value);
		}
	}
}
