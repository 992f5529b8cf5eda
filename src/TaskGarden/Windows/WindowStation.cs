using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>
	/// Creates the launcher's private window station and its desktop (user32, Windows only), so
	/// the processes it launches for other users get a desktop they may use.
	/// </summary>
	[SecurityCritical]
	internal static class WindowStation
	{
		private const uint WINSTA_ALL_ACCESS = 0x37F;
		private const uint GENERIC_ALL = 0x10000000;

		/// <summary>Creates (or opens) the window station; an invalid handle reports failure, with the error in GetLastWin32Error.</summary>
		public static SafeWindowStationHandle CreateWindowStation(string name)
		{
			return CreateWindowStationW(name, 0, WINSTA_ALL_ACCESS, IntPtr.Zero);
		}

		/// <summary>Creates the desktop in the process's current window station.</summary>
		public static SafeWindowDesktopHandle CreateDesktop(string name)
		{
			return CreateDesktopW(name, IntPtr.Zero, IntPtr.Zero, 0, GENERIC_ALL, IntPtr.Zero);
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern SafeWindowStationHandle CreateWindowStationW(string name, uint flags, uint desiredAccess, IntPtr attributes);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern SafeWindowDesktopHandle CreateDesktopW(string name, IntPtr device, IntPtr devMode, uint flags, uint desiredAccess, IntPtr attributes);
	}
}
