/*
 * Describes a linear gradient between two points and writes it as a LinearGradientBrush XPS
 * element. Either constructor copies the given stops into the inherited GradientStops list. Add
 * then writes the point attributes, lets the base class write its part, and nests each stop inside
 * a GradientStops property element.
 */
using System.Collections.Generic;

using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class LinearGradientBrush : GradientBrush
    {
        public LinearGradientBrush(Point start, Point end, EMappingMode mapping_mode, List<GradientStop> gradient_stops)
        {
            start_point_ = start;
            end_point_ = end;
            MappingMode = mapping_mode;
            foreach (GradientStop i in gradient_stops) GradientStops.Add(i);
        }

        /// <summary>
        /// Points arrive as invariant "x,y" text, for example "0,0.5"; text without exactly one
        /// comma makes MakePoint throw ArgumentException.
        /// </summary>
        public LinearGradientBrush(string start, string end, EMappingMode mapping_mode, List<GradientStop> gradient_stops)
        {
            start_point_ = StringHelper.MakePoint(start);
            end_point_ = StringHelper.MakePoint(end);
            MappingMode = mapping_mode;
            foreach (GradientStop i in gradient_stops) GradientStops.Add(i);
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xml_writer)
        {
            xml_writer.WriteStartElement("LinearGradientBrush");
            xml_writer.WriteAttributeString("StartPoint", StringHelper.MakeString(StartPoint));
            xml_writer.WriteAttributeString("EndPoint", StringHelper.MakeString(EndPoint));
            // The base call comes before the first child element opens, so any attributes it
            // writes are still accepted by the XmlWriter.
            base.Add(resources, xml_writer);
            xml_writer.WriteStartElement("LinearGradientBrush.GradientStops");
            foreach (GradientStop i in GradientStops) i.Add(resources, xml_writer);
            xml_writer.WriteEndElement();
            xml_writer.WriteEndElement();
            Element.WriteNewLine(xml_writer);
        }

        public Point StartPoint
        {
            get { return start_point_; }
        }

        public Point EndPoint
        {
            get { return end_point_; }
        }

		Point start_point_;
		Point end_point_;
    }
}
