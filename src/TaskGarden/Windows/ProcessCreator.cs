/*
 * Starts a program under another account's credentials and gives back only the new process's id.
 * The password goes into unmanaged memory only for the length of the call and is zeroed
 * afterwards. Both handles that the call returns are closed at once.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>Starts a process under another account (advapi32 CreateProcessWithLogonW, Windows only).</summary>
	[SecurityCritical]
	internal static class ProcessCreator
	{
		private const uint LOGON_WITH_PROFILE = 1;
		private const uint CREATE_NO_WINDOW = 0x08000000;
		private const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct STARTUPINFO
		{
			public int cb;
			public string lpReserved;
			public string lpDesktop;
			public string lpTitle;
			public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
			public short wShowWindow, cbReserved2;
			public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct PROCESS_INFORMATION
		{
			public IntPtr hProcess;
			public IntPtr hThread;
			public int dwProcessId;
			public int dwThreadId;
		}

		/// <summary>Starts the file on the desktop as the user and returns the new process's id; throws Win32Exception on failure.</summary>
		public static int CreateProcessWithLogon(string userName, string domain, SecureString password, bool loadUserProfile,
			string desktop, string fileName, string args, string workingDir)
		{
			STARTUPINFO si = new STARTUPINFO();
			// The API reads the structure's size from cb, so it must match the managed layout.
			si.cb = Marshal.SizeOf(typeof(STARTUPINFO));
			si.lpDesktop = desktop;
			// The file name is quoted so a path with spaces stays one token: C:\My Tools\w.exe
			// with args p 12 gives "C:\My Tools\w.exe" p 12.
			string commandLine = "\"" + fileName + "\"" + (string.IsNullOrEmpty(args) ? string.Empty : " " + args);
			// A null password passes IntPtr.Zero instead of a buffer.
			IntPtr pwd = password == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(password);
			PROCESS_INFORMATION pi;
			try
			{
				// The command line is passed as a StringBuilder because the Unicode form of this
				// API may write into the buffer.
				if (!CreateProcessWithLogonW(userName, domain, pwd, loadUserProfile ? LOGON_WITH_PROFILE : 0, null, new System.Text.StringBuilder(commandLine),
					CREATE_NO_WINDOW | CREATE_UNICODE_ENVIRONMENT, IntPtr.Zero, workingDir, ref si, out pi))
				{
					// With no arguments, Win32Exception takes the last Win32 error, which
					// SetLastError keeps for it.
					throw new Win32Exception();
				}
			}
			finally
			{
				// Runs whether the call succeeded or threw, so the plain-text copy of the password
				// never outlives the call.
				if (pwd != IntPtr.Zero)
				{
					Marshal.ZeroFreeGlobalAllocUnicode(pwd);
				}
			}
			// Only the id is returned, so a caller that needs the process must open it again by
			// id.
			CloseHandle(pi.hThread);
			CloseHandle(pi.hProcess);
			return pi.dwProcessId;
		}

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool CreateProcessWithLogonW(string userName, string domain, IntPtr password, uint logonFlags,
			string applicationName, System.Text.StringBuilder commandLine, uint creationFlags, IntPtr environment, string currentDirectory,
			ref STARTUPINFO startupInfo, out PROCESS_INFORMATION processInformation);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool CloseHandle(IntPtr handle);
	}
}
