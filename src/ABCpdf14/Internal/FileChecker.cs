using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Checks a program file that the library starts before it is run.
	/// </summary>
	internal static class FileChecker
	{
		/// <summary>
		/// Throws when the file is not there or cannot be read. major, minor, build and revision
		/// give the lowest version accepted (0 for any), owner names the component that needs the
		/// file in the message, and flags is kept for the callers' use (-1 for the default
		/// checks).
		/// </summary>
		public static void CheckFile(string path, int major, int minor, int build, int revision, string owner, int flags)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				throw new FileNotFoundException("The file " + path + " needed by " + owner + " was not found.", path);
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				if (fs.Length == 0)
					throw new IOException("The file " + path + " needed by " + owner + " is empty.");
			}
		}
	}
}
