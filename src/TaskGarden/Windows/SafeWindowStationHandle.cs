/*
 * Wraps a window station handle so that it is closed with CloseWindowStation when the handle is
 * disposed or finalized.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>A window station handle (user32, Windows only), closed with CloseWindowStation.</summary>
	[SecurityCritical]
	internal sealed class SafeWindowStationHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		/// <summary>
		/// Interop marshalling needs this parameterless constructor to create the handle when a
		/// native call returns this type.
		/// </summary>
		private SafeWindowStationHandle() : base(true) { }

		/// <summary>
		/// With ownsHandle false, ReleaseHandle never runs, so the handle stays open.
		/// </summary>
		internal SafeWindowStationHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
		{
			SetHandle(handle);
		}

		protected override bool ReleaseHandle()
		{
			return CloseWindowStation(handle);
		}

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool CloseWindowStation(IntPtr hWinSta);
	}
}
