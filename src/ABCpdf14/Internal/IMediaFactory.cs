using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Reads the figures and segments of a back end geometry (PathT), so that exporters can write
	/// a path out in their own terms. Each Is...Segment test gives the segment as that kind when
	/// it is one.
	/// </summary>
	internal interface IMediaFactory<PathT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT,
		QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>
		where FigureListT : IList<FigureT>
		where SegmentListT : IList<SegmentT>
		where PointListT : IList<PointD>
	{
		FigureListT GetFigures(PathT geometry);
		PointD GetStartPoint(FigureT figure);
		bool GetIsClosed(FigureT figure);
		SegmentListT GetSegments(FigureListT figures, FigureT figure);
		bool IsLineSegment(SegmentT segment, out LineSegmentT line);
		PointD GetPoint(LineSegmentT line);
		bool IsBezierSegment(SegmentT segment, out BezierSegmentT bezier);
		PointD GetPoint1(BezierSegmentT bezier);
		PointD GetPoint2(BezierSegmentT bezier);
		PointD GetPoint3(BezierSegmentT bezier);
		bool IsPolyLineSegment(SegmentT segment, out PolyLineSegmentT polyLine);
		PointListT GetPoints(SegmentListT segments, PolyLineSegmentT polyLine);
		bool IsPolyBezierSegment(SegmentT segment, out PolyBezierSegmentT polyBezier);
		/// <summary>The points of a poly Bézier: control, control, end for each curve.</summary>
		PointListT GetPoints(SegmentListT segments, PolyBezierSegmentT polyBezier);
	}
}
