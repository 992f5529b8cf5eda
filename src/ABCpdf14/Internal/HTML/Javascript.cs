using System.Collections.Generic;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.HTML
{
	/// <summary>
	/// The script of an HTML export: the function bodies written to Writer, and for each page the
	/// functions to call when the page is shown.
	/// </summary>
	internal sealed class Javascript
	{
		private readonly TextWriter mWriter;
		private readonly List<KeyValuePair<int, string>> mFunctions = new List<KeyValuePair<int, string>>();

		public Javascript(TextWriter writer)
		{
			mWriter = writer;
		}

		public TextWriter Writer { get { return mWriter; } }

		/// <summary>
		/// The functions added for a page, in the order added.
		/// </summary>
		public List<string> GetFunctions(int pageNumber)
		{
			List<string> names = new List<string>();
			foreach (KeyValuePair<int, string> f in mFunctions)
				if (f.Key == pageNumber)
					names.Add(f.Value);
			return names;
		}

		/// <summary>
		/// Calls the function (written separately to Writer) when the page is shown.
		/// </summary>
		public void AddFunction(string name, int pageNumber)
		{
			mFunctions.Add(new KeyValuePair<int, string>(pageNumber, name));
		}
	}
}
