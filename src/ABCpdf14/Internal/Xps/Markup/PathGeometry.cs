/*
 * Writes an XPS PathGeometry holding the figures passed to the constructor, which cannot be
 * replaced later. FillRule is always written by enum name and starts as EvenOdd, the first member.
 * Transform is written only when set.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class PathGeometry : Element {
		IEnumerable<PathFigure> mcolFigures;
		Matrix mmxTransform;
		EFillRule meFillRule;

		public enum EFillRule {
			EvenOdd,
			NonZero,
		}

		public PathGeometry(IEnumerable<PathFigure> figures) {
			mcolFigures = figures;
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("PathGeometry");
			AddKey(resources, xmlWriter);
			xmlWriter.WriteAttributeString("FillRule", FillRule.ToString());

			if(Transform != null) {
				xmlWriter.WriteAttributeString("Transform", Transform.ToString());
			}

			// Figures must not be null; each figure is written as a child in enumeration order.
			foreach(PathFigure pf in Figures) {
				pf.Add(resources, xmlWriter);
			}

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);
		}

		public IEnumerable<PathFigure> Figures {
			get { return mcolFigures; }
		}

		public Matrix Transform {
			get { return mmxTransform; }
			set { mmxTransform = value; }
		}

		public EFillRule FillRule {
			get { return meFillRule; }
			set { meFillRule = value; }
		}
	}
}
