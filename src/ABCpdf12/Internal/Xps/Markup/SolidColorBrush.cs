/*
 * Fills with a single color, written either as a full SolidColorBrush element or, through
 * AddAsAttribute, as a one-value attribute on the owning element.
 */
using System.Xml;

using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Argb argb)
        {
            this.color_ = Color.New(argb);
        }

        public SolidColorBrush(Color color)
        {
			this.color_ = color;
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xml_writer)
        {
            xml_writer.WriteStartElement("SolidColorBrush");
            AddKey(resources, xml_writer);
            if (Opacity != 1.0) xml_writer.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
			color.Add(resources, xml_writer);
            xml_writer.WriteEndElement();
            Element.WriteNewLine(xml_writer);
        }

		/// <summary>
		/// Tries a static resource reference when the brush has a key, then the color's own
		/// attribute text; returning false tells the caller, as Path does, to write the brush as a
		/// child element instead.
		/// </summary>
		public override bool AddAsAttribute(string attribute, XpsDocumentResources resources, XmlWriter xml_writer)
		{
			if (Key != null)
			{
				xml_writer.WriteAttributeString(attribute, "{StaticResource " + Key + "}");
				return true;
			}

			if (color != null)
			{
				xml_writer.WriteAttributeString(attribute, color.GetAttribute(resources));
				return true;
			}

			return false;
		}

		public Color color
		{
			get { return this.color_; }
		}

		Color color_;
    }
}
