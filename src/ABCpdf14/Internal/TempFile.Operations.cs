using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class TempFile : IDisposable
	{
		private string mPath;

		/// <summary>An empty file with a new name and the given extension in the temp folder.</summary>
		public TempFile(string extension)
		{
			mPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
			File.Create(mPath).Dispose();
		}

		/// <summary>The path of the file; null once disposed.</summary>
		public string Path { get { return mPath; } }

		/// <summary>Deletes the file.</summary>
		public void Dispose()
		{
			if (mPath != null)
			{
				DeleteFile(mPath);
				mPath = null;
			}
		}
	}
}
