using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.HTML;

namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// The state of one HTML export that its parts write into: the page markup, the script, the
	/// page in hand, the fonts embedded so far and a counter for unique names.
	/// </summary>
	internal sealed class HTMLExporter<ProxyFactoryT, PathT>
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		private uint mCounter;

		public HTMLExporter(XmlWriter writer, Javascript jsWriter)
		{
			Writer = writer;
			JsWriter = jsWriter;
			EmbeddedFonts = new Dictionary<string, string>();
		}

		public XmlWriter Writer { get; private set; }
		public Javascript JsWriter { get; private set; }
		public int PageNumber;
		/// <summary>Font full names to the names their embedded copies are declared under.</summary>
		public Dictionary<string, string> EmbeddedFonts { get; private set; }

		/// <summary>1, 2, 3 and so on, for names that must be unique in the export.</summary>
		public uint NextUniqueCounter()
		{
			return ++mCounter;
		}
	}
}
