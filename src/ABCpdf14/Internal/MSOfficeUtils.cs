using System;
using System.Collections.Generic;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Finds the installed Office applications. Folders are looked up in the registry ("App
	/// Paths"), which exists only on Windows; elsewhere no application is found. Answers are kept
	/// until ClearOfficeInfo.
	/// </summary>
	internal static class MSOfficeUtils
	{
		private static readonly Dictionary<string, string> sFolders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Forgets the folders found so far.</summary>
		public static void ClearOfficeInfo()
		{
			lock (sFolders) sFolders.Clear();
		}

		/// <summary>The executable file name of an application, or null when it has none.</summary>
		public static string GetAppFileName(MSOfficeAppType app)
		{
			switch (app)
			{
				case MSOfficeAppType.Word: return "WINWORD.EXE";
				case MSOfficeAppType.Excel: return "EXCEL.EXE";
				case MSOfficeAppType.PowerPoint: return "POWERPNT.EXE";
				default: return null;
			}
		}

		/// <summary>
		/// The folder that the registry gives for an executable, or null. On success path is set
		/// to the full path of the executable.
		/// </summary>
		public static string GetAppFolder(string appFile, ref string path)
		{
			if (string.IsNullOrEmpty(appFile)) return null;
			string exe = FindAppPath(appFile);
			if (exe == null || !File.Exists(exe)) return null;
			path = exe;
			return Path.GetDirectoryName(exe);
		}

		/// <summary>
		/// The Office folder that holds an application, or null. On success path is set to the full
		/// path of the executable.
		/// </summary>
		public static string GetMSOfficeFolder(MSOfficeAppType app, ref string path)
		{
			string file = GetAppFileName(app);
			return file == null ? null : GetAppFolder(file, ref path);
		}

		/// <summary>The application that opens a file extension (lower case, without the dot).</summary>
		public static MSOfficeAppType ExtensionToApp(string ext)
		{
			switch (ext)
			{
				case "doc": case "docx": case "docm": case "dot": case "dotx": case "dotm": case "odt":
					return MSOfficeAppType.Word;
				case "xls": case "xlsx": case "xlsm": case "xlsb": case "xlt": case "xltx": case "ods":
					return MSOfficeAppType.Excel;
				case "ppt": case "pptx": case "pptm": case "pps": case "ppsx": case "pot": case "potx": case "odp":
					return MSOfficeAppType.PowerPoint;
				default:
					return MSOfficeAppType.None;
			}
		}

		/// <summary>Whether an application is installed.</summary>
		public static bool MSOfficeInstalled(MSOfficeAppType app)
		{
			string path = null;
			return GetMSOfficeFolder(app, ref path) != null;
		}

		/// <summary>
		/// Whether an installed application can save as PDF or XPS itself (built in from Office 2010
		/// on, which is all the registry lookup finds).
		/// </summary>
		public static bool HasFixedFormatAddIn(MSOfficeAppType app)
		{
			return MSOfficeInstalled(app);
		}

		private static string FindAppPath(string appFile)
		{
			lock (sFolders)
			{
				string found;
				if (sFolders.TryGetValue(appFile, out found)) return found;
				found = null;
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					try
					{
						using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + appFile))
							found = key == null ? null : key.GetValue(null) as string;
					}
					catch (Exception) { found = null; }
				}
				sFolders[appFile] = found;
				return found;
			}
		}
	}
}
