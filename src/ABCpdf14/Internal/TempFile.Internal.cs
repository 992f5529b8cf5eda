using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class TempFile
	{
		/// <summary>
		/// Deletes a temp file if it is there; a file that cannot be deleted (still open in
		/// another process) is left for a later try, without an error.
		/// </summary>
		public static void DeleteFile(string path)
		{
			if (string.IsNullOrEmpty(path))
				return;
			try
			{
				if (File.Exists(path))
					File.Delete(path);
			}
			catch (IOException)
			{
			}
			catch (System.UnauthorizedAccessException)
			{
			}
		}
	}
}
