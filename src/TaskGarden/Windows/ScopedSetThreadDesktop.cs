/*
 * Meant for a using block. The constructor records the calling thread's desktop and switches the
 * thread to the given one; Dispose switches back.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>Makes a desktop the calling thread's own until disposed, then restores the one before (user32, Windows only).</summary>
	[SecurityCritical]
	internal sealed class ScopedSetThreadDesktop : IDisposable
	{
		/// <summary>
		/// A raw IntPtr, not a safe handle, so nothing closes it; it is only handed back to
		/// SetThreadDesktop.
		/// </summary>
		private readonly IntPtr _previous;
		private bool _disposed;

		public ScopedSetThreadDesktop(SafeWindowDesktopHandle desktop)
		{
			_previous = GetThreadDesktop(GetCurrentThreadId());
			// On failure the constructor throws, so Dispose is never reached and the thread's
			// desktop stays as it was.
			if (!SetThreadDesktop(desktop))
			{
				throw new Win32Exception();
			}
		}

		/// <summary>
		/// SetThreadDesktop applies to the calling thread, so Dispose restores the right thread
		/// only when it runs on the thread that built this object.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}
			_disposed = true;
			// The result is not checked; Dispose does not throw even when the switch back fails.
			SetThreadDesktop(_previous);
		}

		[DllImport("kernel32.dll")]
		private static extern uint GetCurrentThreadId();

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr GetThreadDesktop(uint threadId);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool SetThreadDesktop(SafeWindowDesktopHandle desktop);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool SetThreadDesktop(IntPtr desktop);
	}
}
