/*
 * Writes an XPS RadialGradientBrush: center, gradient origin and both radii as attributes, then
 * whatever the GradientBrush base adds, then the stops inside a RadialGradientBrush.GradientStops
 * property element. Center and origin are fixed at construction, while RadiusX and RadiusY can
 * still change until Add runs. The string constructor parses both points with
 * StringHelper.MakePoint, so each must be a single "x,y" pair.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class RadialGradientBrush : GradientBrush {
		Point mptCenter;
		Point mptGradientOrigin;
		double mRadiusX;
		double mRadiusY;

		public RadialGradientBrush(Point center, Point gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode, List<GradientStop> gradientStops) {
			mptCenter = center;
			mptGradientOrigin = gradientOrigin;
			mRadiusX = radiusX;
			mRadiusY = radiusY;
			this.MappingMode = mappingMode;

			// Stops are added to the inherited collection in list order, which is the order Add
			// later writes them.
			foreach(GradientStop gs in gradientStops) {
				GradientStops.Add(gs);
			}
		}

		public RadialGradientBrush(string center, string gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode, List<GradientStop> gradientStops) {
			mptCenter = StringHelper.MakePoint(center);
			mptGradientOrigin = StringHelper.MakePoint(gradientOrigin);
			mRadiusX = radiusX;
			mRadiusY = radiusY;
			this.MappingMode = mappingMode;

			foreach(GradientStop gs in gradientStops) {
				GradientStops.Add(gs);
			}
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("RadialGradientBrush");
			xmlWriter.WriteAttributeString("Center", StringHelper.MakeString(Center));
			xmlWriter.WriteAttributeString("GradientOrigin", StringHelper.MakeString(GradientOrigin));
			// Radii are written with at most five decimals, and NaN or infinity becomes 0;
			// 12.3456789 gives "12.34568".
			xmlWriter.WriteAttributeString("RadiusX", StringHelper.MakeString(RadiusX));
			xmlWriter.WriteAttributeString("RadiusY", StringHelper.MakeString(RadiusY));
			// Called after this brush's own attributes and before the stops element opens, so
			// anything the base writes falls between them.
			base.Add(resources, xmlWriter);

			xmlWriter.WriteStartElement("RadialGradientBrush.GradientStops");
			foreach(GradientStop gs in GradientStops) {
				gs.Add(resources, xmlWriter);
			}

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);

		}

		public Point Center {
			get { return mptCenter; }
		}

		public Point GradientOrigin {
			get { return mptGradientOrigin; }
		}

		public double RadiusX {
			get { return mRadiusX; }
			set { mRadiusX = value; }
		}
		public double RadiusY {
			get { return mRadiusY; }
			set { mRadiusY = value; }
		}
	}
}
