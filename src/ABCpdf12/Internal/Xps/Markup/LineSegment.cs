/*
 * One segment type covering poly-line, cubic Bezier and quadratic Bezier runs, chosen at creation
 * by the factory methods and fixed afterwards. Add opens the element matching that type, writes
 * IsStroked only when it is false, and formats all points into one Points attribute.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal sealed class LineSegment : Segment
{
	public enum ELineType
	{
		Normal,
		Bezier,
		QuadraticBezier
	}

	/// <summary>
	/// Defaults to an empty list, so Points is non-null until a caller assigns a value.
	/// </summary>
	private IEnumerable<Point> pointsValue = new List<Point>();
	private ELineType lineType;

	private LineSegment(ELineType lineType)
	{
		this.lineType = lineType;
	}

	public static LineSegment NewPolyLineSegment()
	{
		return new LineSegment(ELineType.Normal);
	}

	public static LineSegment NewBezierLineSegment()
	{
		return new LineSegment(ELineType.Bezier);
	}

	public static LineSegment NewQuadraticBezierLineSegment()
	{
		return new LineSegment(ELineType.QuadraticBezier);
	}

	public static LineSegment NewPolyLineSegment(IEnumerable<Point> points, bool isStroked)
	{
		// The object initialiser runs after the constructor, setting the points and the inherited
		// IsStroked flag.
		return new LineSegment(ELineType.Normal) { Points = points, IsStroked = isStroked };
	}

	public static LineSegment NewBezierLineSegment(IEnumerable<Point> points, bool isStroked)
	{
		return new LineSegment(ELineType.Bezier) { Points = points, IsStroked = isStroked };
	}

	public static LineSegment NewQuadraticBezierLineSegment(IEnumerable<Point> points, bool isStroked)
	{
		return new LineSegment(ELineType.QuadraticBezier) { Points = points, IsStroked = isStroked };
	}

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		// Each type maps to its own element name. The default branch throws
		// InvalidOperationException for any value outside the three members.
		switch (lineType)
		{
			case ELineType.Normal:
				xw.WriteStartElement(MarkupStrings.PolyLineSegment);
				break;
			case ELineType.Bezier:
				xw.WriteStartElement(MarkupStrings.PolyBezierSegment);
				break;
			case ELineType.QuadraticBezier:
				xw.WriteStartElement(MarkupStrings.PolyQuadraticBezierSegment);
				break;
			default:
				throw new InvalidOperationException(MarkupStrings.InvalidLineType);
		}

		if (!IsStroked) xw.WriteAttributeString(MarkupStrings.IsStroked, StringHelper.MakeString(IsStroked));
		xw.WriteAttributeString(MarkupStrings.Points, StringHelper.MakeString(Points));
		xw.WriteEndElement();
		WriteNewLine(xw);
	}

    public IEnumerable<Point> Points
    {
        get { return pointsValue; }
        // The setter stores the caller's enumerable itself, not a copy.
        set { pointsValue = value; }
    }

	public ELineType LineType
	{
		get { return lineType; }
	}
}
}
