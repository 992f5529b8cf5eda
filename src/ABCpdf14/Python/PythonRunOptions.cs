using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Options for one Exec or Eval call on a PythonScope.
	/// </summary>
	public readonly struct PythonRunOptions
	{
		/// <summary>
		/// The options the core runs the call with; the default runs it with the scope's variables as
		/// both globals and locals.
		/// </summary>
		internal readonly PythonCore.RunOptions V;
	}
}
