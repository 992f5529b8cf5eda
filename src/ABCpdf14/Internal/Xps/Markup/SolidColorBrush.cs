/*
 * Writes a single-colour XPS brush either as a full element through Add or as a compact attribute
 * value through AddAsAttribute.
 */
using System.Windows.Media;
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class SolidColorBrush : Brush {
		Color mColor;

		public SolidColorBrush(Argb color) {
			this.mColor = Color.New(color);
		}

		public SolidColorBrush(Color color) {
			this.mColor = color;
		}


		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("SolidColorBrush");
			AddKey(resources, xmlWriter);

			if(Opacity != 1) {
				xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
			}
			color.Add(resources, xmlWriter);

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);
		}

		/// <summary>
		/// Returns true once it has written an attribute. If the brush has a key, that is a
		/// StaticResource reference; otherwise it is the colour's own attribute text. A false
		/// result tells the caller to fall back to the element form, as Path does.
		/// </summary>
		public override bool AddAsAttribute(string attributeName, XpsDocumentResources resources, XmlWriter xmlWriter) {
			if(Key != null) {
				xmlWriter.WriteAttributeString(attributeName, "{StaticResource " + Key + "}");
				return true;
			} else if(color != null) {
				xmlWriter.WriteAttributeString(attributeName, color.GetAttribute(resources));
				return true;
			}
			return false;
		}

		public Color color {
			get { return mColor; }
		}
	}
}
