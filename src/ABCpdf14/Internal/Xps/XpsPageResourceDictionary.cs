using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal.Xps.Markup;

namespace WebAlvetor.ABCpdf14.Internal.Xps
{
	/// <summary>
	/// The keyed resources (brushes, geometries) of a page, written inside the Canvas.Resources of
	/// its root Canvas so that elements below can refer to them by key.
	/// </summary>
	internal sealed class XpsPageResourceDictionary
	{
		private readonly List<Element> mElements = new List<Element>();

		/// <summary>
		/// Adds a resource; its Key must be set, as the markup refers to it by that key.
		/// </summary>
		public void Add(Element element)
		{
			mElements.Add(element);
		}

		/// <summary>
		/// Writes one ResourceDictionary with every resource in the order added (the caller has
		/// opened Canvas.Resources around it).
		/// </summary>
		public void Write(XpsDocumentResources resources, XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("ResourceDictionary");
			foreach (Element element in mElements)
				element.Add(resources, xmlWriter);
			xmlWriter.WriteEndElement();
		}
	}
}
