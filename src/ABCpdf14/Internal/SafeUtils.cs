using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Safe-critical wrappers of the marshalling and environment calls, so that transparent code
	/// can make them.
	/// </summary>
	internal static partial class SafeUtils
	{
		[SecuritySafeCritical]
		public static GCHandle GCHandle_Alloc(object value, GCHandleType type)
		{
			return GCHandle.Alloc(value, type);
		}

		[SecuritySafeCritical]
		public static IntPtr GCHandle_AddrOfPinnedObject(ref GCHandle handle)
		{
			return handle.AddrOfPinnedObject();
		}

		[SecuritySafeCritical]
		public static void GCHandle_Free(ref GCHandle handle)
		{
			handle.Free();
		}

		[SecuritySafeCritical]
		public static Exception Marshal_GetExceptionForHR(int hr)
		{
			return Marshal.GetExceptionForHR(hr);
		}

		[SecuritySafeCritical]
		public static int Marshal_GetHRForLastWin32Error()
		{
			// Mono does not implement Marshal.GetHRForLastWin32Error: the HRESULT is made from the
			// last Win32 error the same way.
			return HResult.FromWin32(Marshal.GetLastWin32Error());
		}

		[SecuritySafeCritical]
		public static int Marshal_GetLastWin32Error()
		{
			return Marshal.GetLastWin32Error();
		}

		[SecuritySafeCritical]
		public static string GetEnvironmentVariable(string name)
		{
			return Environment.GetEnvironmentVariable(name);
		}
	}
}
