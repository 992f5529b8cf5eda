using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class FileUtils
	{
		/// <summary>Opens a file stream, letting other readers share the file.</summary>
		internal static FileStream CreateFileStream(string path, FileMode mode, FileAccess access)
		{
			return new FileStream(path, mode, access, access == FileAccess.Read ? FileShare.Read : FileShare.None);
		}
	}
}
