/*
 * Resolves types from the loaded WordGlue assembly, and wraps Assembly.LoadFrom so that a failed
 * load yields null.
 */
using System;
using System.IO;
using System.Reflection;

namespace WebAlvetor.ABCpdf14.Internal
{
	public sealed partial class WordGlueUtils
	{
		/// <summary>
		/// Throws PDFException when no assembly loaded or the namespace-prefixed type is missing,
		/// so it never returns null.
		/// </summary>
		static public Type GetWordGlueType(string name)
		{
			WordGlueUtils wordGlue = Instance;
			if (wordGlue.Assembly == null)
				throw PDFException.Create("WordGlue not found");

			Type type;
			if ((type = wordGlue.Assembly.GetType(wordGlue.Namespace + name)) == null)
				throw PDFException.Create(string.Format("Cannot get WordGlue type '{0}'", wordGlue.Namespace + name));

			return type;
		}

		static Assembly LoadAssembly(string path)
		{
			try
			{
				return Assembly.LoadFrom(path);
			}
			catch
			{
			}
			return null;
		}
	}
}
