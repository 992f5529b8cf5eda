// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): the older name of Python.NET's variable scope (PyModule since pythonnet 3). The
// code names it in the messages of disposed scopes; PyModule derives from it.
namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// A Python variable scope.
	/// </summary>
	public abstract class PyScope
	{
	}
}
