using System;
using System.Reflection;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A Word document opened by the WordGlue component (a separate assembly found and loaded by
	/// WordGlueUtils) and rendered into a Doc. The component's types are reached by reflection:
	/// its WordGlueDoc class is made from the file path and has a Render(Doc) method. When the
	/// component is not installed, opening throws the "WordGlue not found" error.
	/// </summary>
	internal sealed class WordGlueDoc : IDisposable
	{
		private object mDoc;

		public WordGlueDoc(string path)
		{
			Type type = WordGlueUtils.GetWordGlueType("WordGlueDoc");
			try
			{
				mDoc = Activator.CreateInstance(type, path);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException ?? ex;
			}
		}

		/// <summary>
		/// Adds the document's pages to doc.
		/// </summary>
		public void Render(Doc doc)
		{
			MethodInfo render = mDoc.GetType().GetMethod("Render", new[] { typeof(Doc) });
			if (render == null)
				throw PDFException.Create("Cannot get WordGlue method 'Render'");
			try
			{
				render.Invoke(mDoc, new object[] { doc });
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException ?? ex;
			}
		}

		public void Dispose()
		{
			(mDoc as IDisposable)?.Dispose();
			mDoc = null;
		}
	}
}
