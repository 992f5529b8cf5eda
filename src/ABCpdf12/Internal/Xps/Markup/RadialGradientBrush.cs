/*
 * Describes an elliptical gradient and writes it as a RadialGradientBrush element. The
 * constructors copy the stops into the inherited list. Add writes center, origin and both radii as
 * attributes, lets the base class add its part, then nests each stop under a GradientStops
 * property element. Center and origin are fixed at construction while the radii stay settable.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class RadialGradientBrush : GradientBrush
    {
        public RadialGradientBrush(Point center, Point origin, double radius_x, double radius_y, EMappingMode mapping_mode, List<GradientStop> gradient_stops)
        {
            center_ = center;
            origin_ = origin;
            radius_x_ = radius_x;
            radius_y_ = radius_y;
            MappingMode = mapping_mode;
            foreach (GradientStop i in gradient_stops) GradientStops.Add(i);
        }

        /// <summary>
        /// Center and origin are parsed from invariant "x,y" text such as "0.5,0.5"; a wrong comma
        /// count throws ArgumentException.
        /// </summary>
        public RadialGradientBrush(string center, string origin, double radius_x, double radius_y, EMappingMode mapping_mode, List<GradientStop> gradient_stops)
        {
            center_ = StringHelper.MakePoint(center);
            origin_ = StringHelper.MakePoint(origin);
            radius_x_ = radius_x;
            radius_y_ = radius_y;
            MappingMode = mapping_mode;
            foreach (GradientStop i in gradient_stops) GradientStops.Add(i);
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xml_writer)
        {
            xml_writer.WriteStartElement("RadialGradientBrush");
            xml_writer.WriteAttributeString("Center", StringHelper.MakeString(Center));
            xml_writer.WriteAttributeString("GradientOrigin", StringHelper.MakeString(GradientOrigin));
            // Radii pass through MakeString, so NaN or infinity become "0" and values keep at most
            // eleven decimals.
            xml_writer.WriteAttributeString("RadiusX", StringHelper.MakeString(RadiusX));
            xml_writer.WriteAttributeString("RadiusY", StringHelper.MakeString(RadiusY));
            // Called before the GradientStops child opens so that any attributes the base writes
            // still land on this element's start tag.
            base.Add(resources, xml_writer);
            xml_writer.WriteStartElement("RadialGradientBrush.GradientStops");
            foreach (GradientStop i in GradientStops) i.Add(resources, xml_writer);
            xml_writer.WriteEndElement();
            xml_writer.WriteEndElement();
            Element.WriteNewLine(xml_writer);
        }

        public Point Center
        {
            get { return center_; }
        }

        public Point GradientOrigin
        {
            get { return origin_; }
        }

        public double RadiusX
        {
            get { return radius_x_; }
            set { radius_x_ = value; }
        }

        public double RadiusY
        {
            get { return radius_y_; }
            set { radius_y_ = value; }
        }

		Point center_;
		Point origin_;
		double radius_x_;
		double radius_y_;
    }
}
