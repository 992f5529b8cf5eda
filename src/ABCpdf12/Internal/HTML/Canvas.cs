/*
 * Turns a contiguous run of path objects into one HTML canvas element plus a named JavaScript
 * function that draws those paths on it. The constructor scans the run once to get a bounding
 * rectangle and the largest Id. Write registers the function with the exporter's Javascript writer
 * and emits each path's fill and then its stroke; the geometry itself is produced through the
 * proxy factory's HTMLCanvasWriteRegion, which is handed this canvas. Generated script lines share
 * one indent counter, mIndent, so every block start must be paired with a block end.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal.HTML
{
	//=========================================================
	internal sealed class Canvas<ProxyFactoryT, PathT>
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		//-----------------------------------------------------
		public Canvas(IList<PathObject<ProxyFactoryT, PathT>> pathObjects, int startIndex, int count, string svgUrl)
		{
			// Only the slice starting at startIndex with count entries is read, both here and in
			// Write.
			mPathObjects = pathObjects;
			mStartIndex = startIndex;
			mCount = count;
			for (int i = 0; i < mCount; i++)
			{
				PathObject<ProxyFactoryT, PathT> pathObject = mPathObjects[mStartIndex + i];
				// Rects without area are skipped. The first rect with area replaces the default
				// mRect instead of being unioned with it, so the empty starting rect never enters
				// the bounds.
				if (pathObject.Rect.HasArea)
				{
					if (!mRect.HasArea)
						mRect = pathObject.Rect;
					else
						mRect.Union(pathObject.Rect);
				}
				// mMaxId starts at 0 and later becomes the canvas z-index.
				if (pathObject.Id > mMaxId)
					mMaxId = pathObject.Id;
			}
			mSvgUrl = svgUrl;
		}

		//-----------------------------------------------------
		public void Write(HTMLExporter<ProxyFactoryT, PathT> exporter)
		{
			Javascript jsWriter = exporter.JsWriter;
			TextWriter writer;
			XmlWriter outputWriter = exporter.Writer;

			// The same id names the canvas element and is looked up by getElementById in the
			// script, so the two must match.
			string id = "ABCpdf" + exporter.NextUniqueCounter();
			string uniqueFunction = "function" + id;
			jsWriter.AddFunction(uniqueFunction, exporter.PageNumber);
			writer = jsWriter.Writer;
			// The extra level indents the whole function body; it is undone only after both blocks
			// are closed.
			mIndent++;
			WriteBlockStart(writer, "var " + uniqueFunction + " = function ()");
			WriteLine(writer, "var canvas = document.getElementById('" + id + "');");
			WriteBlockStart(writer, "if (canvas.getContext)");
			WriteLine(writer, "var context = canvas.getContext(\"2d\");");
			ProxyFactoryT factory = new ProxyFactoryT();
			// Each path's fill is emitted before its stroke, so strokes are drawn over their own
			// fill.
			for (int i = 0; i < mCount; i++)
			{
				PathObject<ProxyFactoryT, PathT> pathObject = mPathObjects[mStartIndex + i];
				HTMLCanvasWritePath(factory, writer, pathObject);
				HTMLCanvasWriteStroke(factory, writer, pathObject);
			}
			// These calls close the if block first and then the function block.
			WriteBlockEnd(writer);
			WriteBlockEnd(writer);
			WriteLine(writer, string.Empty);
			mIndent--;
			outputWriter.WriteStartElement("canvas");
			outputWriter.WriteAttributeString("id", id);
			// Sizes are clamped to at least 1, so a run with no area still gives a non-empty
			// canvas. The style uses the raw rect size in px, while the width and height
			// attributes set the drawing surface in GoToCSS units. For example, a 72-wide rect
			// gives a style width of 72px and a canvas width of 96.
			double width = Math.Max(1, mRect.Width);
			double height = Math.Max(1, mRect.Height);
			outputWriter.WriteAttributeString("style", string.Format("transform:translate({0}px,{1}px);position:absolute;width:{2}px;height:{3}px;z-index:{4}", UserNumUtils.MakeString(mRect.X), UserNumUtils.MakeString(mRect.Y), UserNumUtils.MakeString(width), UserNumUtils.MakeString(height), UserNumUtils.MakeString(mMaxId)));
			outputWriter.WriteAttributeString("width", UserNumUtils.MakeString(GoToCSS(width)));
			outputWriter.WriteAttributeString("height", UserNumUtils.MakeString(GoToCSS(height)));
			// The space and WriteFullEndElement keep the element from being written as a
			// self-closing tag.
			outputWriter.WriteString(" ");
			outputWriter.WriteFullEndElement();
		}

		//-----------------------------------------------------
		private static double GoToCSS(double value)
		{
			// Scales by 96/72, the ratio of CSS pixels to points per inch; for example, 36 becomes
			// 48.
			return value * 96 / 72;
		}

		//-----------------------------------------------------
		private void HTMLCanvasWritePath(ProxyFactoryT factory, TextWriter writer, PathObject<ProxyFactoryT, PathT> pathObject)
		{
			// Unfilled paths emit nothing for the fill.
			if (!pathObject.Filled)
				return;
			HTMLImage htmlImage;
			if (pathObject.FillPattern != null)
			{
				// The cast goes through object because FillPattern is not statically typed as
				// HTMLImage.
				htmlImage = (HTMLImage)(object)pathObject.FillPattern;
				WriteLine(writer, "// fill pattern");
				// The image element id comes from mSvgUrl with "#colorplane" replaced by
				// "#canvasImage", and its src is set to the pattern file.
				WriteLine(writer, string.Format("var imageBackground = document.getElementById('{0}'); imageBackground.src = '{1}';", mSvgUrl.Replace("#colorplane", "#canvasImage"), htmlImage.File));
				// The patterned fill is drawn only when the generated script finds the image
				// already complete.
				WriteBlockStart(writer, "if (imageBackground.complete)");
				double w = GoToCSS(htmlImage.Width); double h = GoToCSS(htmlImage.Height);
				// Because GoToCSS multiplies by 4/3, any non-zero width or height takes this
				// branch. For example, a Width of 72 gives a w of 96, which is not 72. Only a
				// zero-sized image with all view values zero gets the plain pattern.
				if (w != htmlImage.Width || h != htmlImage.Height || htmlImage.ViewX != 0 || htmlImage.ViewY != 0 || htmlImage.ViewWidth != 0 || htmlImage.ViewHeight != 0)
				{
					string wString = UserNumUtils.MakeString(w);
					string hString = UserNumUtils.MakeString(h);
					WriteLine(writer, "var paternImage;");
					// This maps the loaded image's natural size onto w, or onto the converted
					// Width+ViewWidth when a view width is set. For example, a Width of 72 with a
					// 144-pixel image gives a scale of 96/144.
					WriteLine(writer, string.Format("context.scale({0}/imageBackground.width,", htmlImage.ViewWidth != 0 ? UserNumUtils.MakeString(GoToCSS(htmlImage.Width + htmlImage.ViewWidth)) : wString));
					WriteLine(writer, string.Format("{0}/imageBackground.height);", htmlImage.ViewHeight != 0 ? UserNumUtils.MakeString(GoToCSS(htmlImage.Height + htmlImage.ViewHeight)) : hString));
					// The pattern is created while the context is scaled. The following scale
					// reverses that factor, and the view offset is translated in when any view
					// value is set.
					WriteLine(writer, "paternImage = context.createPattern(imageBackground, 'repeat');");
					if (htmlImage.ViewX != 0 || htmlImage.ViewY != 0 || htmlImage.ViewWidth != 0 || htmlImage.ViewHeight != 0)
						WriteLine(writer, string.Format("context.scale(imageBackground.width/{2}, imageBackground.height/{3}); context.translate({0}, {1});", UserNumUtils.MakeString(GoToCSS(htmlImage.ViewX)), UserNumUtils.MakeString(GoToCSS(htmlImage.ViewY)), wString, hString));
					else
						WriteLine(writer, string.Format("context.scale(imageBackground.width/{0}, imageBackground.height/{1});", wString, hString));
					WriteLine(writer, "context.fillStyle = paternImage;");
				}
				else
				{
					WriteLine(writer, "context.fillStyle = context.createPattern(imageBackground, 'repeat');");
				}
				WriteLine(writer, "context.beginPath();");
				factory.HTMLCanvasWriteRegion(this, writer, pathObject, true, false);
				WriteBlockEnd(writer);
			}
			else
			{
				// The alpha comes from pathObject.Opacity, not from the colour's own channel.
				Argb argb = pathObject.FillColor.Value;
				WriteLine(writer, string.Format("context.fillStyle = \"rgba({0}, {1}, {2}, {3})\";", UserNumUtils.MakeString((int)argb.R), UserNumUtils.MakeString((int)argb.G), UserNumUtils.MakeString((int)argb.B), UserNumUtils.MakeString(pathObject.Opacity)));
				factory.HTMLCanvasWriteRegion(this, writer, pathObject, true, false);
			}
		}

		//-----------------------------------------------------
		private void HTMLCanvasWriteStroke(ProxyFactoryT factory, TextWriter writer, PathObject<ProxyFactoryT, PathT> pathObject)
		{
			if (!pathObject.Stroked)
				return;
			// Width, cap, join and miter limit are set only when StrokeInfo exists. Otherwise the
			// context keeps whatever values an earlier path in the same generated function set.
			StrokeInfo strokeInfo = pathObject.StrokeInfo;
			if (strokeInfo != null)
			{
				WriteLine(writer, string.Format("context.lineWidth = {0};", UserNumUtils.MakeString(GoToCSS(pathObject.LineWidth))));
				WriteLine(writer, string.Format("context.lineCap = \"{0}\";", HTMLCanvasLineCap(pathObject)));
				WriteLine(writer, string.Format("context.lineJoin = \"{0}\";", HTMLCanvasLineJoin(pathObject)));
				// The miter limit also goes through GoToCSS, so 10 becomes about 13.33.
				WriteLine(writer, string.Format("context.miterLimit = {0};", UserNumUtils.MakeString(GoToCSS(strokeInfo.MiterLimit))));
			}
			if (pathObject.StrokePattern != null)
			{
				HTMLImage htmlImage = (HTMLImage)(object)pathObject.StrokePattern;
				WriteLine(writer, "// stroke pattern");
				WriteLine(writer, string.Format("var imageBackground = document.getElementById('{0}'); imageBackground.src = '{1}';", mSvgUrl.Replace("#colorplane", "#canvasImage"), htmlImage.File));
				WriteBlockStart(writer, "if (imageBackground.complete)");
				// Unlike the fill pattern, the stroke pattern is used at the image's natural size
				// with no scaling.
				WriteLine(writer, "context.strokeStyle = context.createPattern(imageBackground, 'repeat');");
				WriteLine(writer, "context.beginPath();");
				factory.HTMLCanvasWriteRegion(this, writer, pathObject, false, true);
				WriteBlockEnd(writer);
			}
			else
			{
				Argb argb = pathObject.StrokeColor.Value;
				WriteLine(writer, string.Format("context.strokeStyle = \"rgba({0}, {1}, {2}, {3})\"", UserNumUtils.MakeString((int)argb.R), UserNumUtils.MakeString((int)argb.G), UserNumUtils.MakeString((int)argb.B), UserNumUtils.MakeString(pathObject.Opacity)));
				factory.HTMLCanvasWriteRegion(this, writer, pathObject, false, true);
			}
		}

		//-----------------------------------------------------
		private static string HTMLCanvasLineCap(PathObject<ProxyFactoryT, PathT> pathObject)
		{
			// Called only when StrokeInfo is non-null. Any unlisted cap falls back to butt.
			switch (pathObject.StrokeInfo.LineCap)
			{
			case PathObject.LineCapType.Butt: return "butt";
			case PathObject.LineCapType.Square: return "square";
			case PathObject.LineCapType.Round: return "round";
			}
			return "butt";
		}

		//-----------------------------------------------------
		private static string HTMLCanvasLineJoin(PathObject<ProxyFactoryT, PathT> pathObject)
		{
			// Any unlisted join falls back to miter.
			switch (pathObject.StrokeInfo.LineJoin)
			{
			case PathObject.LineJoinType.Bevel: return "bevel";
			case PathObject.LineJoinType.Miter: return "miter";
			case PathObject.LineJoinType.Round: return "round";
			}
			return "miter";
		}

		//-----------------------------------------------------
		public void WriteRegion<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT,
			BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT,
			FigureListT, SegmentListT, PointListT>(
			ProxyFactoryT proxyFactory, TextWriter writer, PathObject<ProxyFactoryT, PathT> pathObject, bool fill, bool stroke)
			where FactoryT : IMediaFactory<PathT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT,
			BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT,
			FigureListT, SegmentListT, PointListT>, new()
			where FigureListT : IList<FigureT>
			where SegmentListT : IList<SegmentT>
			where PointListT : IList<PointD>
		{
			// Starts a fresh path, writes every figure with its points shifted into canvas-local
			// space and converted by GoToCSS, then fills (evenodd when pathObject.EvenOdd is set,
			// otherwise the default rule) and/or strokes according to the flags.
			WriteLine(writer, string.Format("context.beginPath();"));
			// The offset is the path rect's origin relative to the canvas bounds. For example, a
			// path X of 110 and an mRect.X of 100 give 10, so a point at x 5 is written as
			// (10+5)*96/72 = 20.
			double xOffset = pathObject.Rect.X - mRect.X;
			double yOffset = pathObject.Rect.Y - mRect.Y;
			FactoryT factory = new FactoryT();
			FigureListT figures = factory.GetFigures(pathObject.Geometry.Geometry);
			foreach (FigureT figure in figures)
			{
				PointD startPoint = factory.GetStartPoint(figure);
				WriteLine(writer, string.Format("context.moveTo({0}, {1});", UserNumUtils.MakeString(GoToCSS(xOffset + startPoint.X)), UserNumUtils.MakeString(GoToCSS(yOffset + startPoint.Y))));
				SegmentListT segments = factory.GetSegments(figures, figure);
				foreach (SegmentT segment in segments)
				{
					LineSegmentT lineSegment;
					// Segment kinds are tested in order: line, bezier, polyline, polybezier. Each
					// match continues to the next segment, and any other kind reaches the throw
					// below.
					if (factory.IsLineSegment(segment, out lineSegment))
					{
						PointD point = factory.GetPoint(lineSegment);
						WriteLine(writer, string.Format("context.lineTo({0}, {1});", UserNumUtils.MakeString(GoToCSS(xOffset + point.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point.Y))));
						continue;
					}
					BezierSegmentT bezierSegment;
					if (factory.IsBezierSegment(segment, out bezierSegment))
					{
						PointD point1 = factory.GetPoint1(bezierSegment);
						PointD point2 = factory.GetPoint2(bezierSegment);
						PointD point3 = factory.GetPoint3(bezierSegment);
						WriteLine(writer, string.Format("context.bezierCurveTo({0}, {1}, {2}, {3}, {4}, {5});",
							UserNumUtils.MakeString(GoToCSS(xOffset + point1.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point1.Y)),
							UserNumUtils.MakeString(GoToCSS(xOffset + point2.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point2.Y)),
							UserNumUtils.MakeString(GoToCSS(xOffset + point3.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point3.Y))
							));
						continue;
					}
					PolyLineSegmentT polyLineSegment;
					if (factory.IsPolyLineSegment(segment, out polyLineSegment))
					{
						PointListT points = factory.GetPoints(segments, polyLineSegment);
						foreach (PointD point in points)
						{
							WriteLine(writer, string.Format("context.lineTo({0}, {1});", UserNumUtils.MakeString(GoToCSS(xOffset + point.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point.Y))));
						}
						continue;
					}
					PolyBezierSegmentT polyBezierSegment;
					if (factory.IsPolyBezierSegment(segment, out polyBezierSegment))
					{
						PointListT points = factory.GetPoints(segments, polyBezierSegment);
						// Points are read in triples: two control points, then the end point. For
						// example, 6 points give two bezierCurveTo calls.
						for (int i=0; i<points.Count; i+=3)
						{
							PointD point1 = points[i];
							PointD point2 = points[i+1];
							PointD point3 = points[i+2];
							WriteLine(writer, string.Format("context.bezierCurveTo({0}, {1}, {2}, {3}, {4}, {5});",
								UserNumUtils.MakeString(GoToCSS(xOffset + point1.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point1.Y)),
								UserNumUtils.MakeString(GoToCSS(xOffset + point2.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point2.Y)),
								UserNumUtils.MakeString(GoToCSS(xOffset + point3.X)), UserNumUtils.MakeString(GoToCSS(yOffset + point3.Y))
								));
						}
						continue;
					}
					throw new System.InvalidOperationException("Cannot export arc segments to canvas.");
				}
				// closePath is written only for closed figures, after all of their segments.
				if (factory.GetIsClosed(figure))
					WriteLine(writer, string.Format("context.closePath();"));
			}
			// fill
			if (fill)
				WriteLine(writer, pathObject.EvenOdd ? "context.fill('evenodd');" : "context.fill();");
			// stroke
			if (stroke)
				WriteLine(writer, "context.stroke();");
		}

		//-----------------------------------------------------
		private void WriteBlockStart(TextWriter writer, string s)
		{
			// The opener is written at the current indent and the level is raised afterwards.
			// WriteBlockEnd lowers the level first, so the closing brace lines up with its opener.
			WriteLine(writer, s + " {");
			mIndent++;
		}

		//-----------------------------------------------------
		private void WriteBlockEnd(TextWriter writer)
		{
			mIndent--;
			WriteLine(writer, "}");
		}

		//-----------------------------------------------------
		private void WriteLine(TextWriter writer, string s)
		{
			Indent(writer);
			writer.WriteLine(s);
		}

		//-----------------------------------------------------
		private void Indent(TextWriter writer)
		{
			// Writes one tab per indent level.
			for (int i=0; i<mIndent; i++)
				writer.Write('\t');
		}

		//-----------------------------------------------------
		private int mIndent = 0;
		private int mStartIndex;
		private int mCount;
		private uint mMaxId;
		private IList<PathObject<ProxyFactoryT, PathT>> mPathObjects;
		private RectD mRect;
		private string mSvgUrl;
	}
}
