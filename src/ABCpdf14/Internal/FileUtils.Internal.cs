using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class FileUtils
	{
		/// <summary>
		/// True when path names an existing file; false for null, a malformed path or a path the
		/// caller may not see, instead of an exception.
		/// </summary>
		public static bool FileExists(string path)
		{
			try
			{
				return !string.IsNullOrEmpty(path) && File.Exists(path);
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
