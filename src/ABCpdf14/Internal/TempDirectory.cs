using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A folder under the system temp folder for the files of one kind of work, removed with
	/// everything in it on Dispose. Lock keeps a file open in it so that other processes see it
	/// is in use. When AllowsDelay is set, a folder that cannot be removed yet (a file still open
	/// in a child process) is left for the finalizer to try again.
	/// </summary>
	internal sealed class TempDirectory : IDisposable
	{
		private readonly string mPath;
		private FileStream mLock;
		private bool mDisposed;

		public bool AllowsDelay;

		/// <summary>
		/// A shared folder of the given name, made when missing.
		/// </summary>
		public TempDirectory(string name) : this(name, false)
		{
		}

		/// <summary>
		/// When unique is set, a new folder of its own (the name followed by a GUID) is made.
		/// </summary>
		public TempDirectory(string name, bool unique)
		{
			string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ABCpdf14");
			mPath = System.IO.Path.Combine(root, unique ? name + "-" + Guid.NewGuid().ToString("N") : name);
			Directory.CreateDirectory(mPath);
		}

		~TempDirectory()
		{
			Delete(false);
		}

		public string Path { get { return mPath; } }

		/// <summary>
		/// Holds a lock file open in the folder until Dispose.
		/// </summary>
		public void Lock()
		{
			if (mLock == null)
				mLock = new FileStream(System.IO.Path.Combine(mPath, ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read, 1, FileOptions.DeleteOnClose);
		}

		public void Dispose()
		{
			Delete(true);
		}

		private void Delete(bool disposing)
		{
			if (mDisposed)
				return;
			if (mLock != null)
			{
				try { mLock.Dispose(); } catch { }
				mLock = null;
			}
			try
			{
				if (Directory.Exists(mPath))
					Directory.Delete(mPath, true);
				mDisposed = true;
			}
			catch (Exception)
			{
				// Left for the finalizer when a delay is allowed; otherwise given up.
				if (!AllowsDelay || !disposing)
					mDisposed = true;
			}
			if (mDisposed)
				GC.SuppressFinalize(this);
		}
	}
}
