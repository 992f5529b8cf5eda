// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): the GIL and new scopes, handed on to the pythonnet package's Python.Runtime.Py.
// Its GILState also keeps the library's PythonCore counted while the lock is held.
using System;
using WebAlvetor.ABCpdf14.Internal;
using Pn = Python.Runtime;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// Entry points for code that runs Python.
	/// </summary>
	public static class Py
	{
		/// <summary>
		/// Acquires the GIL for this thread; disposing the result releases it on the same thread.
		/// </summary>
		/// <param name="core">The core the lock is held for.</param>
		internal static GILState GIL(PythonCore core)
		{
			return new GILState(core, Pn.Py.GIL());
		}

		/// <summary>A new, empty module to run code in. Needs the GIL.</summary>
		public static PyModule CreateScope()
		{
			return new PyModule(Pn.Py.CreateScope());
		}

		/// <summary>A new, empty module of the given name to run code in. Needs the GIL.</summary>
		public static PyModule CreateScope(string name)
		{
			return new PyModule(Pn.Py.CreateScope(name));
		}

		/// <summary>
		/// One hold of the GIL.
		/// </summary>
		public sealed class GILState : IDisposable
		{
			private Pn.Py.GILState state;

			internal GILState(PythonCore core, Pn.Py.GILState state)
			{
				Core = core;
				this.state = state;
				core.IncRef();
			}

			/// <summary>The core the lock is held for.</summary>
			internal PythonCore Core { get; }

			/// <summary>Whether the lock has been released.</summary>
			public bool IsDisposed { get { return state == null; } }

			/// <summary>Releases the lock; later calls do nothing.</summary>
			public void Dispose()
			{
				if (state == null)
					return;
				state.Dispose();
				state = null;
				Core.DecRef();
			}
		}
	}
}
