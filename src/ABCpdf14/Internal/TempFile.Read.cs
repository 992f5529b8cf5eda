using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class TempFile
	{
		/// <summary>
		/// A temp file holding data; its extension is that of nameOrExtension (an extension, or a
		/// file name ending in one).
		/// </summary>
		public static TempFile FromData(string nameOrExtension, byte[] data)
		{
			TempFile file = new TempFile(ExtensionOf(nameOrExtension));
			File.WriteAllBytes(file.Path, data);
			return file;
		}

		/// <summary>A temp file holding the rest of a stream.</summary>
		public static TempFile FromStream(string nameOrExtension, Stream stream)
		{
			TempFile file = new TempFile(ExtensionOf(nameOrExtension));
			using (FileStream fs = new FileStream(file.Path, FileMode.Create, FileAccess.Write))
				stream.CopyTo(fs);
			return file;
		}

		/// <summary>
		/// Hands the file over to the caller, who deletes it: disposing no longer does. Returns
		/// its path.
		/// </summary>
		public string Detach()
		{
			string path = mPath;
			mPath = null;
			return path;
		}

		private static string ExtensionOf(string nameOrExtension)
		{
			if (string.IsNullOrEmpty(nameOrExtension))
				return "";
			return nameOrExtension[0] == '.' ? nameOrExtension : System.IO.Path.GetExtension(nameOrExtension);
		}
	}
}
