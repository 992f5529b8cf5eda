/*
 * Declares the Windows structures, flag sets and kernel32 entry points that other parts of the
 * pool and the launcher call through this partial class. The enums give the raw Win32 values
 * names, and the structure matches the native layout field by field. Every import sets
 * SetLastError, so a caller can read the error code of a failed call with
 * Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// The kernel32 calls of the pool and the launcher. Windows only: elsewhere each call throws
	/// DllNotFoundException, and the callers take their other route.
	/// </summary>
	[SecurityCritical]
	internal static partial class SafePInvoke
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct SECURITY_ATTRIBUTES
		{
			/// <summary>
			/// Must hold the structure's size in bytes, as Marshal.SizeOf gives it, before the
			/// structure is passed.
			/// </summary>
			public int Length;
			public IntPtr SecurityDescriptor;
			/// <summary>
			/// A Win32 BOOL, so 1 for true and 0 for false.
			/// </summary>
			public int InheritHandle;
		}

		/// <summary>
		/// The values combine: GenericRead | GenericWrite is 0xC0000000 for a handle that reads and
		/// writes.
		/// </summary>
		[Flags]
		public enum FileAccessT : uint
		{
			GenericRead = 0x80000000,
			GenericWrite = 0x40000000
		}

		[Flags]
		public enum FileShareT : uint
		{
			None = 0,
			Read = 1,
			Write = 2,
			Delete = 4
		}

		public enum CreationDispositionT : uint
		{
			CreateNew = 1,
			CreateAlways = 2,
			OpenExisting = 3,
			OpenAlways = 4,
			TruncateExisting = 5
		}

		[Flags]
		public enum FileAttributesT : uint
		{
			None = 0,
			Normal = 0x80
		}

		/// <summary>
		/// Negative because these are the Win32 codes for the standard handles, not indexes.
		/// </summary>
		public enum StdHandle
		{
			STD_INPUT_HANDLE = -10,
			STD_OUTPUT_HANDLE = -11,
			STD_ERROR_HANDLE = -12
		}

		/// <summary>
		/// The event handle comes back wrapped in a SafeWaitHandle, so it is closed when that
		/// handle is disposed.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeWaitHandle CreateEvent(ref SECURITY_ATTRIBUTES attributes, bool manualReset, bool initialState, string name);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFileHandle CreateFile(string fileName, FileAccessT access, FileShareT share, IntPtr securityAttributes,
			CreationDispositionT creationDisposition, FileAttributesT flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteFile(string fileName);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetStdHandle(StdHandle stdHandle, SafeFileHandle handle);
	}
}
