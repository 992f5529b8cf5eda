/*
 * Uses another element as paint, written as a VisualBrush element holding the base class's part
 * followed by a VisualBrush.Visual child with that element's own markup.
 */
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class VisualBrush : Brush
    {
        public VisualBrush(Element visual, Rect viewbox, Rect viewport)
        {
            visual_ = visual;
            ViewBox = viewbox;
            ViewPort = viewport;
        }

        public VisualBrush(Element visual, string viewbox, string viewport)
        {
            visual_ = visual;
            ViewBox = StringHelper.MakeRect(viewbox);
            // Rectangles are parsed from "x,y,width,height" text; null, empty or anything other
            // than four comma-separated parts throws ArgumentException.
            ViewPort = StringHelper.MakeRect(viewport);
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xml_writer)
        {
            xml_writer.WriteStartElement("VisualBrush");
            base.Add(resources, xml_writer);
            xml_writer.WriteStartElement("VisualBrush.Visual");
            // Visual comes only from the constructor and is not checked, so a null element throws
            // here.
            Visual.Add(resources, xml_writer);
            xml_writer.WriteEndElement();
            xml_writer.WriteEndElement();
            Element.WriteNewLine(xml_writer);
        }

        public Element Visual
        {
            get { return visual_; }
        }

		Element visual_;
    }
}
