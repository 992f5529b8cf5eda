using System;
using System.IO;

using WebAlvetor.TaskGarden.Windows;

namespace WebAlvetor.TaskGarden.EnvironmentSpecific
{
	/// <summary>What differs between Windows and the other systems the pool runs on.</summary>
	internal static class EnvironmentInfo
	{
		/// <summary>True on Windows, where the kernel32 and user32 calls are available.</summary>
		public static bool IsWindows
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
		}

		/// <summary>Deletes a file and ignores every failure (file in use, missing, no rights).</summary>
		public static void DeleteFileSilently(string path)
		{
			if (IsWindows)
			{
				FileDeleter.DeleteSilently(path);
				return;
			}
			try
			{
				File.Delete(path);
			}
			catch
			{
			}
		}
	}
}
