/*
 * Groups path figures into a PathGeometry element with an optional transform and a fill rule; Path
 * uses it for both its Data and Clip children.
 */
using System.Xml;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class PathGeometry : Element
    {
        public PathGeometry(IEnumerable<PathFigure> figures)
        {
            // The sequence is kept as given, not copied, and is enumerated only when Add runs.
            figures_ = figures;
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xml_writer)
        {
            xml_writer.WriteStartElement("PathGeometry");
            AddKey(resources, xml_writer);
            // FillRule is always written; left unset it is EvenOdd, the first enum member.
            xml_writer.WriteAttributeString("FillRule", FillRule.ToString());
            // Matrix.ToString gives the six-number form, for example "1,0,0,1,10,20" for a shift
            // of (10, 20).
            if (Transform != null) xml_writer.WriteAttributeString("Transform", Transform.ToString());
            foreach (PathFigure i in Figures) i.Add(resources, xml_writer);
            xml_writer.WriteEndElement();
            Element.WriteNewLine(xml_writer);
        }

        public IEnumerable<PathFigure> Figures
        {
            get { return figures_; }
        }

        public Matrix Transform
        {
            get { return transform_; }
            set { transform_ = value; }
        }

        public EFillRule FillRule
        {
            get { return fill_rule_; }
            set { fill_rule_ = value; }
        }

        public enum EFillRule
        {
            EvenOdd,
            NonZero
        }

        IEnumerable<PathFigure> figures_;
        Matrix transform_;
        EFillRule fill_rule_;
    }
}
