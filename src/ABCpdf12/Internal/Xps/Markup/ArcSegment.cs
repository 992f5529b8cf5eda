/*
 * Holds one elliptical arc step of a path figure and writes it as a single arc element through an
 * XmlWriter, one attribute per property. The end point and size are fixed once the object is
 * built, either from Point values or from strings parsed by StringHelper.MakePoint. The rotation
 * angle, large-arc flag and sweep direction stay settable until Add runs.
 */
using System.Windows;
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal sealed class ArcSegment : Segment
{
	/// <summary>
	/// Written by its enum name through ToString, so these member names are the exact text that
	/// appears in the markup.
	/// </summary>
	public enum ESweepDirection
	{
		Counterclockwise,
		Clockwise
	}

	private Point pointValue;
	/// <summary>
	/// Size is stored as a Point, so it is parsed by MakePoint and formatted by the same MakeString
	/// overload as the end point.
	/// </summary>
	private Point sizeValue;
	private double rotationAngleValue;
	private bool isLargeArcValue;
	private ESweepDirection sweepDirectionValue;

	public ArcSegment(Point point, Point size, double rotationAngle,
					  bool isLargeArc, ESweepDirection sweepDirection)
	{
		pointValue = point;
		sizeValue = size;
		rotationAngleValue = rotationAngle;
		isLargeArcValue = isLargeArc;
		sweepDirectionValue = sweepDirection;
	}

	public ArcSegment(string point, string size, double rotationAngle,
					  bool isLargeArc, ESweepDirection sweepDirection)
	{
		pointValue = StringHelper.MakePoint(point);
		sizeValue = StringHelper.MakePoint(size);
		rotationAngleValue = rotationAngle;
		isLargeArcValue = isLargeArc;
		sweepDirectionValue = sweepDirection;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		xw.WriteStartElement(MarkupStrings.ArcSegment);
		// IsStroked is written only when false; a stroked arc leaves the attribute out entirely.
		if (!IsStroked) xw.WriteAttributeString(MarkupStrings.IsStroked, StringHelper.MakeString(IsStroked));
		xw.WriteAttributeString(MarkupStrings.Point, StringHelper.MakeString(Point));
		xw.WriteAttributeString(MarkupStrings.Size, StringHelper.MakeString(Size));
		xw.WriteAttributeString(MarkupStrings.RotationAngle, StringHelper.MakeString(RotationAngle));
		xw.WriteAttributeString(MarkupStrings.IsLargeArc, StringHelper.MakeString(IsLargeArc));
		xw.WriteAttributeString(MarkupStrings.SweepDirection, SweepDirection.ToString());
		xw.WriteEndElement();
		WriteNewLine(xw);
	}

	public Point Point
	{
		get { return pointValue; }
	}

	public Point Size
	{
		get { return sizeValue; }
	}

	public double RotationAngle
	{
		get { return rotationAngleValue; }
		set { rotationAngleValue = value; }
	}

	public bool IsLargeArc
	{
		get { return isLargeArcValue; }
		set { isLargeArcValue = value; }
	}

	public ESweepDirection SweepDirection
	{
		get { return sweepDirectionValue; }
		set { sweepDirectionValue = value; }
	}
}
}
