/*
 * Writes one GradientStop element with its offset and its colour. The Argb constructor wraps the
 * value as an sRGB Color. Color.Add writes the Color attribute and throws for a profile colour
 * whose profile is not in the resources.
 */
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
	internal sealed class GradientStop : Element
	{
		public GradientStop(Color color, double offset)
		{
			this.color = color;
			this.offset = offset;
		}

		public GradientStop(Argb color, double offset)
		{
			this.color = Color.New(color);
			this.offset = offset;
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("GradientStop");

			xmlWriter.WriteAttributeString("Offset", StringHelper.MakeString(Offset));
			color.Add(resources, xmlWriter);

			xmlWriter.WriteEndElement();

			Element.WriteNewLine(xmlWriter);

		}

		public double Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		public Color TheColor
		{
			get
			{
				return color;
			}
		}

		double offset;
		Color color;
	}

}
