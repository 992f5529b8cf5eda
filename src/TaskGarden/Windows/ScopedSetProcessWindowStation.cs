/*
 * Meant for a using block. The constructor records the current window station and switches to the
 * given one; Dispose switches back.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>Makes a window station the process's own until disposed, then restores the one before (user32, Windows only).</summary>
	[SecurityCritical]
	internal sealed class ScopedSetProcessWindowStation : IDisposable
	{
		/// <summary>
		/// A raw IntPtr, not a safe handle, so nothing closes it; it is only handed back to
		/// SetProcessWindowStation.
		/// </summary>
		private readonly IntPtr _previous;
		private bool _disposed;

		public ScopedSetProcessWindowStation(SafeWindowStationHandle station)
		{
			_previous = GetProcessWindowStation();
			// On failure the constructor throws, so Dispose is never reached and the station is
			// left unchanged.
			if (!SetProcessWindowStation(station))
			{
				throw new Win32Exception();
			}
		}

		public void Dispose()
		{
			// A second Dispose does nothing, so the earlier station is restored only once.
			if (_disposed)
			{
				return;
			}
			_disposed = true;
			// The result is not checked; Dispose does not throw even when the switch back fails.
			SetProcessWindowStation(_previous);
		}

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr GetProcessWindowStation();

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool SetProcessWindowStation(SafeWindowStationHandle station);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool SetProcessWindowStation(IntPtr station);
	}
}
