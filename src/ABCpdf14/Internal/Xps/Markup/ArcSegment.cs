/*
 * Holds one elliptical arc of a path figure and writes it as an XPS ArcSegment element. The
 * element carries the end point, radii, rotation, large-arc flag and sweep direction. Values come
 * from either constructor, and the string form is parsed through StringHelper. Add emits the
 * attributes in a fixed order and then closes the element, so it must be called while the writer
 * is inside the enclosing figure.
 */
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
	internal sealed class ArcSegment : Segment
	{
		public enum ESweepDirection
		{
			Counterclockwise,
			Clockwise
		}

		public ArcSegment(Point p, Point s, double rotAngle, bool isLarge, ESweepDirection sweepDir)
		{
			point = p;
			size = s;
			rotationAngle = rotAngle;
			isLargeArc = isLarge;
			sweepDirection = sweepDir;
		}

		/// <summary>
		/// Both strings go through MakePoint, so the radii are held as a Point with the width in X
		/// and the height in Y.
		/// </summary>
		public ArcSegment(string p, string s, double rotAngle, bool isLarge, ESweepDirection sweepDir)
		{
			point = StringHelper.MakePoint(p);
			size = StringHelper.MakePoint(s);
			rotationAngle = rotAngle;
			isLargeArc = isLarge;
			sweepDirection = sweepDir;
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("ArcSegment");

			// IsStroked comes from Segment and is written only when it is false, so a stroked arc
			// leaves the attribute out.
			if (!IsStroked)
			{
				xmlWriter.WriteAttributeString("IsStroked", StringHelper.MakeString(IsStroked));
			}


			xmlWriter.WriteAttributeString("Point", StringHelper.MakeString(Point));
			xmlWriter.WriteAttributeString("Size", StringHelper.MakeString(Size));
			xmlWriter.WriteAttributeString("RotationAngle", StringHelper.MakeString(RotationAngle));
			xmlWriter.WriteAttributeString("IsLargeArc", StringHelper.MakeString(IsLargeArc));
			// The sweep direction is written as the enum value name, either Counterclockwise or
			// Clockwise.
			xmlWriter.WriteAttributeString("SweepDirection", SweepDirection.ToString());

			xmlWriter.WriteEndElement();

			Element.WriteNewLine(xmlWriter);
		}

		public Point Point
		{
			get
			{
				return point;
			}
		}

		public Point Size
		{
			get
			{
				return size;
			}
		}

		public double RotationAngle
		{
			get
			{
				return rotationAngle;
			}
			set
			{
				rotationAngle = value;
			}
		}

		public bool IsLargeArc
		{
			get
			{
				return isLargeArc;
			}
			set
			{
				isLargeArc = value;
			}
		}

		public ESweepDirection SweepDirection
		{
			get
			{
				return sweepDirection;
			}
			set
			{
				sweepDirection = value;
			}
		}

		Point point;
		Point size;
		double rotationAngle;
		bool isLargeArc;
		ESweepDirection sweepDirection;
	}

}
