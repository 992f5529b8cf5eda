/*
 * Wraps a desktop handle so that it is closed with CloseDesktop when the handle is disposed or
 * finalized.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>A desktop handle (user32, Windows only), closed with CloseDesktop.</summary>
	[SecurityCritical]
	internal sealed class SafeWindowDesktopHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		/// <summary>
		/// Interop marshalling needs this parameterless constructor to create the handle when a
		/// native call returns this type.
		/// </summary>
		private SafeWindowDesktopHandle() : base(true) { }

		/// <summary>
		/// With ownsHandle false, ReleaseHandle never runs, so the handle stays open.
		/// </summary>
		internal SafeWindowDesktopHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
		{
			SetHandle(handle);
		}

		protected override bool ReleaseHandle()
		{
			return CloseDesktop(handle);
		}

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool CloseDesktop(IntPtr hDesktop);
	}
}
