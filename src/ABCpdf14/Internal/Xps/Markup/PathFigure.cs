/*
 * Writes one XPS PathFigure element. Its start point and both its closed and filled flags are
 * always written as attributes, then each segment in order as a child element. IsFilled starts
 * true and IsClosed false.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class PathFigure : Element {
		Point ptStartPoint;
		bool mbClosed;
		bool mbFilled = true;
		IEnumerable<Segment> mcolSegments;

		public PathFigure() {
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("PathFigure");
			xmlWriter.WriteAttributeString("StartPoint", StringHelper.MakeString(StartPoint));
			xmlWriter.WriteAttributeString("IsClosed", StringHelper.MakeString(IsClosed));
			xmlWriter.WriteAttributeString("IsFilled", StringHelper.MakeString(IsFilled));

			// Segments has no default, so it must be assigned before Add or this loop throws
			// NullReferenceException.
			foreach(Segment s in Segments) {
				s.Add(resources, xmlWriter);
			}

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);
		}

		public Point StartPoint {
			get { return ptStartPoint; }
			set { ptStartPoint = value; }
		}

		public bool IsClosed {
			get { return mbClosed; }
			set { mbClosed = value; }
		}

		public bool IsFilled {
			get { return mbFilled; }
			set { mbFilled = value; }
		}

		public IEnumerable<Segment> Segments {
			get { return mcolSegments; }
			set { mcolSegments = value; }
		}
	}
}
