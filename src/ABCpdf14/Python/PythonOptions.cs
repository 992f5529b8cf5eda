/*
 * Holds the startup settings for the Python engine and uses them to set up and initialize it once
 * per process. Initialize checks or finds the Python DLL, then, under the shared PythonCore lock,
 * sets up the runtime if needed and passes SetNoSiteFlag and SysArgv to engine initialization.
 * FindPython supplies the DLL path when the caller passes none.
 */
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Concurrent;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Storage for python engine startup.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	public sealed class PythonOptions : ICloneable
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public PythonOptions()
		{
		}

		/// <summary>
		/// Create a shallow copy of this storage.
		/// </summary>
		/// <returns>Clone.</returns>
		public PythonOptions Clone()
		{
			// MemberwiseClone copies the SysArgv reference, so the clone and the original share
			// the same sequence object.
			return (PythonOptions)this.MemberwiseClone();
		}

		object ICloneable.Clone()
		{
			return this.MemberwiseClone();
		}

		#region SetNoSiteFlag
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_setNoSiteFlag;

		public bool SetNoSiteFlag
		{
			get { return m_setNoSiteFlag; }
			set { m_setNoSiteFlag = value; }
		}
		#endregion

		#region SysArgv
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEnumerable<string>? m_sysArgv;

		public IEnumerable<string>? SysArgv
		{
			get { return m_sysArgv; }
			set { m_sysArgv = value; }
		}
		#endregion

		/// <summary>
		/// Set up and initialize the Python engine for an environment.
		/// </summary>
		/// <returns>Whether the engine was initialized by this call.</returns>
		public bool Initialize(PythonEnvironment env, string? pythonDLL)
		{
			// An engine that is already initialized returns false before any path checks, and
			// these options are then not applied.
			if (env.IsInitialized == InitializationState.Initialized)
				return false;

			if (pythonDLL != null && !System.IO.File.Exists(pythonDLL))
				throw new FileNotFoundException(am.bkh(-420738320));

			// With no path given, a DLL found under local application data is used; if none
			// exists, the next check throws.
			if (pythonDLL == null)
				pythonDLL = FindPython();

			if (pythonDLL == null)
				throw new FileNotFoundException(am.bkh(-420738348));

			if (!WebAlvetor.PythonNet.Runtime.Runtime.IsSetUp && String.IsNullOrEmpty(pythonDLL))
				throw pythonDLL == null ? new ArgumentNullException(am.bkh(-420738553), am.bkh(-420738446)) : new ArgumentException(am.bkh(-420738505), am.bkh(-420738382));

			lock (Internal.PythonCore.SyncRoot)
			{
				// Rechecked under the lock because another thread may have initialized the engine
				// between the first check and taking the lock.
				if (env.IsInitializedInternal == InitializationState.Initialized)
					return false;

				// Setup runs only if the runtime is not already set up, so a DLL set by an earlier
				// SetUp call takes precedence over pythonDLL.
				if (!WebAlvetor.PythonNet.Runtime.Runtime.IsSetUp)
					Internal.PythonCore.SetUp(pythonDLL);

				Internal.PythonCore.Initialize(this.SetNoSiteFlag, this.SysArgv);
			}
			return true;
		}

		internal static string? FindPython()
		{
			List<string> candidates = new List<string>();

			// Versions are tried in order 14 then 13, each against both candidate templates, so a
			// version 14 match is returned before any version 13 match.
			int[] candidateVersions = new int[2] { 14, 13 };

			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			candidates.Add(Path.Combine(localAppData, am.bkh(-420738483)));
			candidates.Add(Path.Combine(localAppData, am.bkh(-420738169)));

			foreach (int version in candidateVersions)
			{
				foreach (string candidate in candidates)
				{
					string path = candidate.Replace(am.bkh(-420738247), version.ToString());
					if (File.Exists(path))
						return path;
				}
			}

			return null;
		}
	}
}
