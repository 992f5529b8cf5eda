/*
 * Models one XPS poly-segment of a path figure: a list of points plus a kind that picks whether
 * Add writes a PolyLineSegment, PolyBezierSegment or PolyQuadraticBezierSegment element. Instances
 * come only from the static factories, since the constructor is private. The overloads that take
 * points also set Points and the inherited IsStroked flag. Add emits one self-closing element
 * whose Points attribute is built by StringHelper, then a newline.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class LineSegment : Segment {
		public enum ELineType {
			Normal,
			Bezier,
			QuadraticBezier,
		}

		/// <summary>
		/// Set once at construction and never changed, since no setter exists.
		/// </summary>
		ELineType meLineType;

		/// <summary>
		/// Starts empty, so a segment from a parameterless factory writes an empty Points attribute
		/// unless Points is assigned first.
		/// </summary>
		IEnumerable<Point> mcolPoints = new List<Point>();

		LineSegment(ELineType inType) {
			this.meLineType = inType;
		}

		public static LineSegment NewPolyLineSegment() {
			return new LineSegment(ELineType.Normal);
		}

		public static LineSegment NewBezierLineSegment() {
			return new LineSegment(ELineType.Bezier);
		}

		public static LineSegment NewQuadraticBezierLineSegment() {
			return new LineSegment(ELineType.QuadraticBezier);
		}


		public static LineSegment NewPolyLineSegment(IEnumerable<Point> inPoints, bool inStroked) {
			return new LineSegment(ELineType.Normal) {
				Points = inPoints,
				IsStroked = inStroked
			};
		}

		public static LineSegment NewBezierLineSegment(IEnumerable<Point> inPoints, bool inStroked) {
			return new LineSegment(ELineType.Bezier) {
				Points = inPoints,
				IsStroked = inStroked
			};
		}

		public static LineSegment NewQuadraticBezierLineSegment(IEnumerable<Point> inPoints, bool inStroked) {
			return new LineSegment(ELineType.QuadraticBezier) {
				Points = inPoints,
				IsStroked = inStroked
			};
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			if(meLineType == ELineType.Normal) {
				xmlWriter.WriteStartElement("PolyLineSegment");
			} else if(LineType == ELineType.Bezier) {
				xmlWriter.WriteStartElement("PolyBezierSegment");
			} else if(LineType == ELineType.QuadraticBezier) {
				xmlWriter.WriteStartElement("PolyQuadraticBezierSegment");
			} else {
				// Reached only for an ELineType value outside the three named members, such as one
				// produced by a cast.
				throw new InvalidOperationException("Unsupported Line Type");
			}

			// IsStroked starts true in Segment, so the attribute is written only when it differs,
			// as "false".
			if(IsStroked == false) {
				xmlWriter.WriteAttributeString("IsStroked", StringHelper.MakeString(IsStroked));
			}

			// Points become space-separated x,y pairs; for example (0,0) and (1.5,2) give "0,0
			// 1.5,2".
			xmlWriter.WriteAttributeString("Points", StringHelper.MakeString(Points));

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);
		}

		public IEnumerable<Point> Points {
			get { return mcolPoints; }
			set { mcolPoints = value; }
		}

		public ELineType LineType {
			get { return meLineType; }
		}

	}
}
