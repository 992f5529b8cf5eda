/*
 * Represents one connected run of segments starting at StartPoint and writes it as a PathFigure
 * element whose children are the segments' own markup.
 */
using System.Windows;
using System.Xml;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class PathFigure : Element
    {
        public PathFigure()
        {
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xml_writer)
		{
            xml_writer.WriteStartElement("PathFigure");
            xml_writer.WriteAttributeString("StartPoint", StringHelper.MakeString(StartPoint));
            // IsClosed and IsFilled are always written, as lowercase true or false, even at their
            // defaults.
            xml_writer.WriteAttributeString("IsClosed", StringHelper.MakeString(IsClosed));
            xml_writer.WriteAttributeString("IsFilled", StringHelper.MakeString(IsFilled));
            // Segments has no initial value, so it must be assigned before Add or this loop throws
            // NullReferenceException.
            foreach (Segment i in Segments) i.Add(resources, xml_writer);
            xml_writer.WriteEndElement();
            Element.WriteNewLine(xml_writer);
        }

        public Point StartPoint
        {
            get { return start_point_; }
            set { start_point_ = value; }
        }

        public bool IsClosed
        {
            get { return is_closed_; }
            set { is_closed_ = value; }
        }

        public bool IsFilled
        {
            get { return is_filled_; }
            set { is_filled_ = value; }
        }

        public IEnumerable<Segment> Segments
        {
            get { return segments_; }
            set { segments_ = value; }
        }

        Point start_point_;
        bool is_closed_;
        /// <summary>
        /// Figures are filled unless told otherwise, while IsClosed starts false.
        /// </summary>
        bool is_filled_ = true;
        IEnumerable<Segment> segments_;
    }
}
