/*
 * Writes an XPS LinearGradientBrush: its start and end points as attributes, then whatever the
 * GradientBrush base adds, then the stops inside a property child element. The two constructors
 * differ only in taking the points as Point values or as "x,y" strings parsed by
 * StringHelper.MakePoint.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class LinearGradientBrush : GradientBrush {
		Point mptStartPoint;
		Point mptEndPoint;

		public LinearGradientBrush(Point startPoint, Point endPoint, EMappingMode mappingMode, List<GradientStop> gradientStops) {
			mptStartPoint = startPoint;
			mptEndPoint = endPoint;
			this.MappingMode = mappingMode;
			foreach(GradientStop gs in gradientStops) {
				GradientStops.Add(gs);
			}
		}

		/// <summary>
		/// Throws ArgumentException unless each string splits on commas into exactly two parts, as
		/// in "0,0.5".
		/// </summary>
		public LinearGradientBrush(string startPoint, string endPoint, EMappingMode mappingMode, List<GradientStop> gradientStops) {
			mptStartPoint = StringHelper.MakePoint(startPoint);
			mptEndPoint = StringHelper.MakePoint(endPoint);
			this.MappingMode = mappingMode;

			foreach(GradientStop gs in gradientStops) {
				GradientStops.Add(gs);
			}
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("LinearGradientBrush");
			xmlWriter.WriteAttributeString("StartPoint", StringHelper.MakeString(StartPoint));
			xmlWriter.WriteAttributeString("EndPoint", StringHelper.MakeString(EndPoint));
			// Called after this brush's own attributes and before the stops element opens, so
			// anything the base writes lands between them.
			base.Add(resources, xmlWriter);

			xmlWriter.WriteStartElement("LinearGradientBrush.GradientStops");
			foreach(GradientStop gs in GradientStops) {
				gs.Add(resources, xmlWriter);
			}

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);

		}

		public Point StartPoint {
			get { return mptStartPoint; }
		}
		public Point EndPoint {
			get { return mptEndPoint; }
		}
	}
}
