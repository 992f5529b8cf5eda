// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): the start symbols of the CPython grammar that PyRun_String takes.
namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// How Runtime.PyRun_String reads its code.
	/// </summary>
	public enum RunFlagType : int
	{
		/// <summary>Py_single_input: one interactive statement.</summary>
		Single = 256,
		/// <summary>Py_file_input: a sequence of statements; the result is None.</summary>
		File = 257,
		/// <summary>Py_eval_input: one expression; the result is its value.</summary>
		Eval = 258
	}
}
