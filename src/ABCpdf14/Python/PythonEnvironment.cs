using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Where to run a set of python components.
	/// </summary>
	public readonly struct PythonEnvironment : IEquatable<PythonEnvironment>, IComparable<PythonEnvironment>
	{
		#region Properties
		/// <summary>
		/// Python engine properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PythonEngineType mEngine;
		#endregion

		private PythonEnvironment(PythonEngineType engine) { mEngine = engine; }

		/// <summary>
		/// Argument for the current process.
		/// </summary>
		public static PythonEnvironment Current { get { return new PythonEnvironment(PythonEngineType.PythonNet); } }

		/// <summary>
		/// Gets the engine that this environment represents.
		/// </summary>
		public PythonEngineType Engine { get { return this.mEngine; } }

		internal bool EngineIsValid(out System.Exception exc)
		{
			// PythonNet is the only engine accepted. Every public member checks this first.
			if (!(this.Engine == PythonEngineType.PythonNet)) { exc = new System.InvalidOperationException(am.bkh(-420738708)); return false; }
			exc = null;
			return true;
		}

		/// <summary>
		/// Returns the relative path or absolute path, if there is one, to the Python DLL.
		/// </summary>
		public string PythonDLL
		{
			get
			{
				System.Exception exc;
				if (!EngineIsValid(out exc)) throw exc;
				return Runtime.PythonDLL;
			}
		}

		/// <summary>
		/// Gets a value indicating whether Python runtime is set or not.
		/// </summary>
		public bool IsSetUp
		{
			get
			{
				System.Exception exc;
				if (!EngineIsValid(out exc)) throw exc;
				return Runtime.IsSetUp;
			}
		}

		/// <summary>
		/// These internal accessors skip engine validation, so they can be called directly inside
		/// the lock.
		/// </summary>
		internal InitializationState IsInitializedInternal { get { return (InitializationState)Internal.PythonCore.IsInitialized; } }
		internal RuntimeInitializationState RuntimeIsInitializedInternal { get { return (RuntimeInitializationState)Internal.PythonCore.RuntimeIsInitialized; } }
		
		/// <summary>
		/// Whether the Python Engine is initialized.
		/// </summary>
		public InitializationState IsInitialized
		{
			get
			{
				System.Exception exc;
				if (!EngineIsValid(out exc)) throw exc;
				return (InitializationState)Internal.PythonCore.IsInitialized;
			}
		}

		/// <summary>
		/// Whether the Python Runtime has explicitly been initialized.
		/// </summary>
		public RuntimeInitializationState RuntimeIsInitialized
		{
			get
			{
				System.Exception exc;
				if (!EngineIsValid(out exc)) throw exc;
				return (RuntimeInitializationState)Internal.PythonCore.RuntimeIsInitialized;
			}
			set
			{
				System.Exception exc;
				if (!EngineIsValid(out exc)) throw exc;
				Internal.PythonCore.RuntimeIsInitialized = (Internal.PythonCore.RuntimeInitializationState)value;
			}
		}

		/// <summary>
		/// Setup the environment to know where Python is installed.
		/// </summary>
		/// <param name="pythonDLL">
		///   Full pathname to Python DLL.
		/// </param>
		/// <returns>Whether env setup call succeeded.</returns>
		public bool SetUp(string pythonDLL)
		{
			System.Exception exc;
			if (!EngineIsValid(out exc)) throw exc;

			// Returns false when already set up. The check is repeated under the lock, so if two
			// threads race, only one of them calls SetUp.
			if (Runtime.IsSetUp)
				return false;

			if (String.IsNullOrEmpty(pythonDLL))
				throw pythonDLL == null ? new ArgumentNullException(am.bkh(-420738398)) : new ArgumentException(am.bkh(-420738743), am.bkh(-420738382));

			lock (Internal.PythonCore.SyncRoot)
			{
				if (Runtime.IsSetUp)
					return false; 
				Internal.PythonCore.SetUp(pythonDLL);
			}
			return true;
		}

		/// <summary>
		/// Start as Python runtime.
		/// </summary>
		/// <returns>Runtime.</returns>
		public PythonRuntime GetRuntime()
		{
			PythonRuntime runtime;
			System.Exception exc;
			Internal.PythonCore pc;
			if (!EngineIsValid(out exc)) throw exc;

			// Checked before and again inside the lock, so the runtime is created only while the
			// engine is initialized.
			if (IsInitializedInternal != InitializationState.Initialized)
				throw new System.InvalidOperationException(am.bkh(-420738407));

			lock (Internal.PythonCore.SyncRoot)
			{
				if (IsInitializedInternal != InitializationState.Initialized)
					throw new System.InvalidOperationException(am.bkh(-420738407));
				pc = Internal.PythonCore.Get();
				// The runtime holds the GIL, which is acquired while SyncRoot is held.
				runtime = new PythonRuntime(this, Py.GIL(pc));
			}

			return runtime;
		}

		/// <summary>
		/// Get hash code.
		/// </summary>
		/// <returns>Hash.</returns>
		public override int GetHashCode()
		{
			// Hashing, equality and ordering all depend only on Engine.
			return Utilities.CombineHash(11, this.Engine.GetHashCode());
		}

		/// <summary>
		/// Test equality.
		/// </summary>
		/// <param name="obj">Other instance.</param>
		/// <returns>Equals.</returns>
		public override bool Equals([NotNullWhen(true)] object? obj)
		{
			if (obj is PythonEnvironment)
			{
				PythonEnvironment other = (PythonEnvironment)obj;
				return (this.Engine == other.Engine);
			}
			return false;
		}


		/// <summary>
		/// Test equality.
		/// </summary>
		/// <param name="other">Other instance.</param>
		/// <returns>Equals.</returns>
		public bool Equals(PythonEnvironment other)
		{
			return (this.Engine == other.Engine);
		}

		/// <summary>
		/// Test ordering.
		/// </summary>
		/// <param name="other">Other instance.</param>
		/// <returns>Ordered.</returns>
		public int CompareTo(PythonEnvironment other)
		{
			return this.Engine.CompareTo(other.Engine);
		}

		/// <summary>
		/// Test equality.
		/// </summary>
		/// <param name="left">A.</param>
		/// <param name="right">B.</param>
		/// <returns>Equals.</returns>
		public static bool operator ==(PythonEnvironment left, PythonEnvironment right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Test inequality.
		/// </summary>
		/// <param name="left">A.</param>
		/// <param name="right">B.</param>
		/// <returns>Not Equal.</returns>
		public static bool operator !=(PythonEnvironment left, PythonEnvironment right)
		{
			return !left.Equals(right);
		}
	}
}
