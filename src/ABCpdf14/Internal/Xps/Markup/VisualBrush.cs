/*
 * Writes an XPS VisualBrush whose fill is another markup element, nested inside a
 * VisualBrush.Visual property element after whatever the Brush base adds. The string constructor
 * parses view box and viewport as "x,y,width,height" through StringHelper.MakeRect.
 */
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class VisualBrush : Brush {
		Element mcVisual;

		public VisualBrush(Element visual, Rect viewBox, Rect viewPort) {
			mcVisual = visual;
			this.ViewBox = viewBox;
			this.ViewPort = viewPort;
		}

		public VisualBrush(Element visual, string viewBox, string viewPort) {
			mcVisual = visual;
			this.ViewBox = StringHelper.MakeRect(viewBox);
			this.ViewPort = StringHelper.MakeRect(viewPort);
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("VisualBrush");
			base.Add(resources, xmlWriter);

			xmlWriter.WriteStartElement("VisualBrush.Visual");
			// Visual must be set; its own Add decides the markup nested here.
			Visual.Add(resources, xmlWriter);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);
		}

		public Element Visual {
			get { return mcVisual; }
		}
	}
}
