using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Xps
{
	/// <summary>
	/// The parts of an XPS package that page markup refers to (fonts, images, colour profiles),
	/// by the name the markup elements were given for them. The indexer gives the part URI to
	/// write into the markup, or null when no part of that name was added.
	/// </summary>
	internal sealed class XpsDocumentResources
	{
		private readonly Dictionary<string, string> mUris = new Dictionary<string, string>();

		public string this[string name]
		{
			get
			{
				string uri;
				if (name == null || !mUris.TryGetValue(name, out uri))
					return null;
				return uri;
			}
			set
			{
				mUris[name] = value;
			}
		}
	}
}
