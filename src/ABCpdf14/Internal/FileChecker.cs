using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Checks a program file that the library starts before it is run.
	/// </summary>
	internal static class FileChecker
	{
		/// <summary>
		/// Throws when the file is not there, cannot be read or is empty; owner names the component
		/// that needs the file in the message. The lowest version the caller accepts (major,
		/// minor, build, revision) and flags are not checked: no version or signature of the file
		/// is read.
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
