using System.IO;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Paths of files the library reads.
	/// </summary>
	internal static class XPath
	{
		/// <summary>
		/// The absolute form of a path.
		/// </summary>
		public static string GetFullPath(string path)
		{
			return Path.GetFullPath(path);
		}

		/// <summary>
		/// Make sure a file can be read before it is handed to the engine: the path becomes
		/// absolute, and a file that does not exist throws.
		/// </summary>
		public static void DemandRead(ref string path)
		{
			path = Path.GetFullPath(path);
			if (!File.Exists(path))
				throw new FileNotFoundException("File not found.", path);
		}
	}
}
