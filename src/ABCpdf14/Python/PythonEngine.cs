using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// C# wrappers for static PythonEngine APIs.
	/// </summary>
	public struct PythonEngine
	{
		#region Properties
		/// <summary>
		/// Python engine properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PythonEnvironment Environment;
		#endregion

		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="env">Environment.</param>
		public PythonEngine(PythonEnvironment env)
		{
			System.Exception exc;
			// Construction fails for any environment whose engine is not PythonNet.
			if (!env.EngineIsValid(out exc)) throw exc;
			this.Environment = env;
		}


		/// <summary>
		/// Gets Python version string.
		/// </summary>
		public string Version
		{
			get
			{
				// Each property requires the engine to be initialized; otherwise it throws
				// InvalidOperationException.
				if (Environment.IsInitialized != InitializationState.Initialized)
					throw new System.InvalidOperationException(am.bkh(-420738798));
				return WebAlvetor.PythonNet.Runtime.PythonEngine.Version;
			}
		}

		/// <summary>
		/// Gets Python build info string.
		/// </summary>
		public string BuildInfo
		{
			get
			{
				if (Environment.IsInitialized != InitializationState.Initialized)
					throw new System.InvalidOperationException(am.bkh(-420738798));
				return WebAlvetor.PythonNet.Runtime.PythonEngine.BuildInfo;
			}
		}

		/// <summary>
		/// Gets Python platform string.
		/// </summary>
		public string Platform
		{
			get
			{
				if (Environment.IsInitialized != InitializationState.Initialized)
					throw new System.InvalidOperationException(am.bkh(-420738798));
				return WebAlvetor.PythonNet.Runtime.PythonEngine.Platform;
			}
		}

		/// <summary>
		/// Gets Python copyright string.
		/// </summary>
		public string Copyright
		{
			get
			{
				if (Environment.IsInitialized != InitializationState.Initialized)
					throw new System.InvalidOperationException(am.bkh(-420738798));
				return WebAlvetor.PythonNet.Runtime.PythonEngine.Copyright;
			}
		}

		/// <summary>
		/// Gets Python compiler string.
		/// </summary>
		public string Compiler
		{
			get
			{
				if (Environment.IsInitialized != InitializationState.Initialized)
					throw new System.InvalidOperationException(am.bkh(-420738798));
				return WebAlvetor.PythonNet.Runtime.PythonEngine.Compiler;
			}
		}
	}
}
