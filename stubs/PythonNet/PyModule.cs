// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): a Python module used as a variable scope, handed on to the pythonnet package's
// Python.Runtime.PyModule, with its object and its variable dictionary as raw references.
using System;
using Pn = Python.Runtime;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// A Python module. Needs the GIL.
	/// </summary>
	public sealed partial class PyModule : PyScope, IDisposable
	{
		private Pn.PyModule module;

		internal PyModule(Pn.PyModule module) { this.module = module; }

		/// <summary>The module object; null once disposed.</summary>
		public BorrowedReference Reference
		{
			get { return module == null ? default(BorrowedReference) : new BorrowedReference(module.Handle); }
		}

		/// <summary>The module's variables (its __dict__); null once disposed.</summary>
		public BorrowedReference VarsRef
		{
			get { return module == null ? default(BorrowedReference) : new BorrowedReference(CApi.PyModule_GetDict(module.Handle)); }
		}

		/// <summary>Deletes a variable, if it is there.</summary>
		public void Remove(string name) { module.Remove(name); }

		/// <summary>Runs statements with the module's variables as globals.</summary>
		/// <param name="code">Python statements.</param>
		/// <param name="locals">Local variables; null for the module's own.</param>
		public void Exec(string code, Pn.PyDict locals) { module.Exec(code, locals); }

		/// <summary>Releases the module.</summary>
		public void Dispose()
		{
			if (module == null)
				return;
			module.Dispose();
			module = null;
		}
	}
}
