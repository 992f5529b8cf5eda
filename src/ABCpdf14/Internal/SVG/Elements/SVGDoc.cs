using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// The document an SVG element belongs to.
	/// </summary>
	internal sealed class SVGDoc
	{
		private readonly Dictionary<string, SVGElement> mReferencedObjects = new Dictionary<string, SVGElement>();

		/// <summary>
		/// Elements by their id, as a url(#id) reference names them.
		/// </summary>
		public Dictionary<string, SVGElement> ReferencedObjects { get { return mReferencedObjects; } }
	}
}
