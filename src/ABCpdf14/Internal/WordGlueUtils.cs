/*
 * Finds and loads a WordGlue assembly once per process so Word files can be rendered into a Doc.
 * The private constructor searches program folders for a versioned file, then loads it. If that
 * fails, it falls back to a second assembly that uses a different namespace prefix. Instance holds
 * the resulting Assembly and Namespace, which the static properties and the type lookup read; both
 * stay null when nothing loads.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	using System;
	using System.IO;
	using System.Threading;
	using System.Reflection;
	
	public sealed partial class WordGlueUtils
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static volatile WordGlueUtils m_InstallCheck;
		
		public readonly Assembly Assembly;
		public readonly string Namespace;

		#region ** construct and get

		private WordGlueUtils()
		{
			Assembly a;
			string path = null;

			// Tries WordGlue9.0.0.dll down to WordGlue0.0.0.dll and stops at the first file that
			// exists. If none exists, path stays null, but the preference path and full-name load
			// are still attempted.
			for (int i = 9; i >= 0; i--)
				if ((path = FindWordGlueAssembly("WordGlue12.0.0.dll".Replace("12.0.0", string.Format("{0}.0.0", i)))) != null)
					break;
			a = LoadWordGlueAssembly(path, Path.GetFileName("WordGlue12.0.0.dll"), "WordGlue12.exe, Version=12.0.0.0, Culture=neutral, PublicKeyToken=4b3dce9576b38bcd");
			if (a != null)
			{
				this.Assembly = a;
				// Prefix that GetWordGlueType prepends to requested type names.
				this.Namespace = "WebAlvetor.ABCpdf12.Internal.";
			}
			else if ((a = LoadWordGlueAssembly(FindWordGlueAssembly("WordGlue7.0.0.0.dll"), Path.GetFileName("WordGlue7.0.0.0.dll"), "WordGlue7.0.0.0.dll")) != null)
			{
				this.Assembly = a;
				this.Namespace = "WebAlvetor.ABCpdf8.Internal.";
			}
		}

		static public bool WordGlueInstalled
		{
			get
			{
				return WordGlueUtils.Instance.Assembly != null;
			}
		}

		static public Version WordGlueVersion
		{
			get
			{
				Assembly assembly = WordGlueUtils.Instance.Assembly;
				return assembly == null ? null : assembly.GetName().Version;
			}
		}
		
		static public bool IsWordGlueExtension(string ext)
		{
			// The comparison is case-sensitive, so ".DOC" returns false.
			return ext == ".doc" || ext == ".docx";
		}

		static public void Read(Doc doc, string path)
		{
			using (var wordGlueDoc = new WordGlueDoc(path))
				wordGlueDoc.Render(doc);
		}

		#endregion ** construct and get

		#region ** helpers

		static WordGlueUtils Instance
		{
			get
			{
				WordGlueUtils o = m_InstallCheck;
				// The second read inside the lock stops two threads from both constructing an
				// instance.
				if (o == null)
				{
					lock (typeof(WordGlueUtils))
					{
						o = m_InstallCheck;
						if (o == null)
						{
							o = new WordGlueUtils();
							// make sure o is not cached before all fields set
							Thread.MemoryBarrier();
							m_InstallCheck = o;
						}
					}
				}
				return o;
			}
		}

		/// <summary>
		/// Returns the first existing full path, or null when the file is in neither location.
		/// </summary>
		internal string FindWordGlueAssembly(string fileName)
		{
			string path;
			// first try program files
			if ((path = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.ProgramFiles)) != null
				&& File.Exists(path = Path.Combine(path, fileName)))
				return path;

			// try program files (x86) on 64-bit machines, 
			// program files on 32-bit machines
			if (IntPtr.Size > 4)
			{
				path = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
				if (string.IsNullOrEmpty(path))
					path = SafeUtils.GetEnvironmentVariable("ProgramFiles(x86)");
			}
			else
				path = SafeUtils.GetEnvironmentVariable("ProgramFiles");
			if (path != null && File.Exists(path = Path.Combine(path, fileName)))
				return path;
			return null;
		}

		/// <summary>
		/// Tries each source in turn and keeps the first assembly that loads, swallowing any load
		/// exceptions along the way.
		/// </summary>
		static Assembly LoadWordGlueAssembly(string path, string fileNameOfPath, string fullName)
		{
			 Assembly result = null;

			 if (result == null)
			 {
				 string s = NSettings.GetPrefString("WordGlue12Path");
				 // The preference path is used only if the file exists and its name matches
				 // fileNameOfPath, ignoring case.
				 if (!string.IsNullOrEmpty(s) && File.Exists(s) && 0 == string.Compare(Path.GetFileName(s), fileNameOfPath, StringComparison.OrdinalIgnoreCase))
					 try
					 {
						 s = XPath.GetFullPath(s);
						 result = Assembly.LoadFrom(s);
					 }
					 catch
					 {
					 }
			 }

			 if (result == null)
				 try
				 {
					 result = Assembly.Load(fullName);
				 }
				 catch
				 {
				 }
			 if (result == null && path != null && File.Exists(path))
				 result = LoadAssembly(path);
			 // Last resort: loads by bare file name, resolved against the current directory.
			 if (result == null && path != null)
				 result = LoadAssembly(Path.GetFileName(path));
			 if (result != null)
			 {
				 Version version = result.GetName().Version;
				 if (version.Major * 1000 + version.Minor * 100 + version.Build * 10 + version.Revision < 2001)
					 result = null;
			 }
			 return result;
		}

		#endregion ** helpers
	}
}
