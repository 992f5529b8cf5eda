/*
 * Builds a clip outline from SVG-style path data, lazily and once. The path is built only when
 * both the path text and the SVG-to-PDF transform are present. Points pass through the element's
 * own SVG transform first and then the SVG-to-PDF transform, and are scaled by Scale. ClipState
 * scales the points it tests by the same factor so both use the same units.
 */
namespace WebAlvetor.ABCpdf14.Operations;

using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine;

internal sealed class ClipPath
{
	public PageContents PageContents;
	public int PageID;
	public XTransform SvgToPdfTransform;
	public string ID;
	public string Path;
	public string Transform;
	private GraphicsPath mGraphicsPath;
	public const double Scale = 100d;

	public GraphicsPath GraphicsPath
	{
		get
		{
			// A null result is not cached, so a path missing its transform or text is retried on
			// each access.
			if (this.mGraphicsPath == null && this.SvgToPdfTransform != null)
			{
				this.mGraphicsPath = ClipPath.CreatePath(this.Path, true, this.SvgToPdfTransform, this.Transform);
			}
			return this.mGraphicsPath;
		}
	}

	private static GraphicsPath CreatePath(string svgPath, bool closeClosable, XTransform svgToNative, string svgTransform)
	{
		PointV[] points;
		int index;
		GraphicsPath path = null;
		if (svgPath != null && svgPath.Length > 0)
		{
			bool lastLine;
			int nextIndex;
			PointV last;
			TransformAttribute transform = !string.IsNullOrEmpty(svgTransform) ? new TransformAttribute(svgTransform) : null;
			// An identity matrix is skipped, since applying it would change nothing.
			MatrixD matrix = transform != null && !transform.Matrix.IsIdentity ? transform.Matrix : null;
			path = new GraphicsPath();
			int searchFrom = 0;
			last = default(PointV);
			lastLine = false;
			// Only these four absolute command letters split the string into commands.
			char[] ids = new char[] { 'M', 'L', 'C', 'Z' };
			while (true)
			{
				// searchFrom always moves forward, so the loop ends even when a command has no
				// operands.
				index = searchFrom < svgPath.Length ? svgPath.IndexOfAny(ids, searchFrom) : -1;
				if (index >= 0)
				{
					nextIndex = index + 1 < svgPath.Length ? svgPath.IndexOfAny(ids, index + 1) : -1;
					if (nextIndex < 0)
					{
						nextIndex = svgPath.Length;
					}
					// The operand text lies between this command letter and the next. Example: in
					// "M10 20L30 40", M is at 0 and L at 6, giving "10 20".
					points = DrawingUtils.StringParamToPointVArray(nextIndex > index ? svgPath.Substring(index + 1, nextIndex - index - 1) : string.Empty);
					if (points.Length != 0)
					{
						// The element's own transform is applied before the SVG-to-PDF transform;
						// this order matters.
						if (matrix != null)
						{
							DrawingUtils.TransformPoints(matrix, points);
						}
						if (svgToNative != null)
						{
							DrawingUtils.TransformPoints(svgToNative.mTrans, points);
							// Keeps svgToNative reachable until its matrix has been used.
							GC.KeepAlive(svgToNative);
						}
					}
					switch (svgPath[index])
					{
						case 'M':
							// A move starts a new figure only if segments were drawn since the
							// last move or close.
							if (lastLine)
							{
								path.StartFigure();
							}
							last = points[0];
							lastLine = false;
							break;
						case 'L':
							// The current point is kept unscaled and scaled on each use.
							path.AddLine(DrawingUtils.Scale(last, Scale), DrawingUtils.Scale(points[0], Scale));
							last = points[0];
							lastLine = true;
							break;
						case 'C':
							// C takes two control points and an end point; the end point becomes
							// the current point.
							path.AddBezier(DrawingUtils.Scale(last, Scale), DrawingUtils.Scale(points[0], Scale), DrawingUtils.Scale(points[1], Scale), DrawingUtils.Scale(points[2], Scale));
							last = points[2];
							lastLine = true;
							break;
						case 'Z':
							if (lastLine)
							{
								path.CloseFigure();
							}
							lastLine = false;
							break;
					}
					// Guarantees forward progress even when a command has no operands.
					searchFrom = nextIndex > index ? nextIndex : (index + 1);
					continue;
				}
				break;
			}
			// Closes a trailing open figure.
			if (closeClosable & lastLine)
			{
				path.CloseFigure();
			}
		}
		return path;
	}
}
