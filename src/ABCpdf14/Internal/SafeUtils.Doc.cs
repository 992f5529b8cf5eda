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
			Marshal.Copy(source, destination, startIndex, length);
		}
	}
}
