// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): the Python error indicator, read through the C API (pythonnet keeps its own
// Exceptions class internal).
using System;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// The Python error state. Needs the GIL.
	/// </summary>
	public static class Exceptions
	{
		/// <summary>Whether a Python error is pending.</summary>
		public static bool ErrorOccurred() { return CApi.PyErr_Occurred() != IntPtr.Zero; }
	}
}
