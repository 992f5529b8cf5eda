// Stand-in for the library's own JavaScript engine, which is not available here. Scripts are
// run with the Jint interpreter (NuGet package Jint): the script's completion value is returned
// as a string, and the Doc that runs it is visible to the script as "doc" (its .NET members,
// not a viewer's document object). The call-info and value types the library's engine is
// parameterised with are not used, and the engine's options are not read.
using Jint;
using Jint.Native;
using WebAlvetor.ABCpdf14.JavaScript;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Runs JavaScript for a document.
	/// </summary>
	internal static class JSUtils
	{
		/// <summary>
		/// Runs a script and returns its completion value as a string; null when the script
		/// leaves no value. A script error throws a PDFException with the engine's message.
		/// </summary>
		public static string RunJS<TCallInfo, TValue>(NDoc doc, string js, JSOptions options, Doc owner)
		{
			Engine engine = new Engine();
			engine.SetValue("doc", owner);
			JsValue result;
			try {
				result = engine.Evaluate(js);
			}
			catch (JintException e) {
				throw PDFException.Create(e.Message, e);
			}
			return result.IsUndefined() || result.IsNull() ? null : result.ToString();
		}
	}
}
