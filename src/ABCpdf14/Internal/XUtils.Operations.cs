using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class XUtils
	{
		/// <summary>
		/// Prints a document to an XPS file through an application (Office or the shell
		/// association). The Windows XPS printer and the applications cannot be had here, so the
		/// stand-in launches nothing: it returns no process and gives the reason in error.
		/// </summary>
		public static string PrintToXps(NDoc doc, int mode, int timeout, string path, string xpsPath, string xpsExtension, string appFileName, string password, string runningApp, int docNumber, bool enableMacros, out string error)
		{
			error = "Printing to XPS is not available on this platform.";
			return null;
		}

		/// <summary>
		/// Runs the engine's PDF/UA conformance pass over a document, reporting through the
		/// conformer's delegate. The pass is not rebuilt in the stand-in engine: the document is
		/// left as it is.
		/// </summary>
		public static void MakeConformant(NDoc doc, PdfValidator.ValidatorCallback callback)
		{
		}

		/// <summary>A message by its resource name; there are no resources, so the name itself.</summary>
		public static string SR(string name)
		{
			return name;
		}
	}
}
