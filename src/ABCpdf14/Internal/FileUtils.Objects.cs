using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class FileUtils
	{
		/// <summary>
		/// The whole content of a file; a file that cannot be read ends in the code's own
		/// exception.
		/// </summary>
		public static byte[] ReadDataFromFile(string path)
		{
			try
			{
				return File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e, true);
			}
		}
	}
}
