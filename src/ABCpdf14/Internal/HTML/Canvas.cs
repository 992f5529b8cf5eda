/*
 * Turns a run of path objects into an HTML canvas element plus a JavaScript drawing function that
 * repaints those paths with the 2D canvas API. The constructor fixes the canvas bounds and
 * stacking order from the paths. Write registers a uniquely named function with the exporter's
 * script writer, emits one fill and one stroke per path, and then writes the canvas element,
 * positioned in points and sized in whole pixels. WriteFill and WriteStroke choose a colour or an
 * image pattern and pass the geometry to the proxy's HTMLCanvasWriteRegion, which can call back
 * into WriteRegion to emit the path commands. The shared mIndent counter drives the tab
 * indentation of every emitted script line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.HTML
{
	/// <summary>
	/// Generated script lines are indented by mIndent, which WriteBlockStart and WriteBlockEnd must
	/// change in matched pairs.
	/// </summary>
	internal sealed class Canvas<ProxyFactoryT, PathT>
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		int mIndent;

		IList<PathObject<ProxyFactoryT, PathT>> mPathObjs;
		int mIndex;
		int mCount;

		RectD mRect;
		uint mCounter;

		string mResourceFolder;

		public Canvas(IList<PathObject<ProxyFactoryT, PathT>> inPathObjs, int inIndex, int inCount, string inResourceFolder)
		{
			// The canvas covers the mCount entries of inPathObjs starting at inIndex, so that
			// window must lie inside the list.
			mPathObjs = inPathObjs;
			mIndex = inIndex;
			mCount = inCount;
			// Builds the union of every path rect that has area, so zero-area paths do not widen
			// the canvas, and keeps the largest path Id for later use as the z-index.
			for (int i = 0; i < mCount; i++)
			{
				PathObject<ProxyFactoryT, PathT> pathObj = mPathObjs[mIndex + i];
				RectD rect = pathObj.Rect;
				if (rect.HasArea)
				{
					// The first rect with area seeds mRect, and later ones are merged in with
					// Union.
					if (!mRect.HasArea)
						mRect = pathObj.Rect;
					else
						mRect.Union(rect);
				}
				if (pathObj.Id > mCounter)
					mCounter = pathObj.Id;
			}
			mResourceFolder = inResourceFolder;
		}

		public void Write(HTMLExporter<ProxyFactoryT, PathT> inExporter, ProxyFactoryT fProxy)
		{
			// Script text goes to the exporter's JavaScript writer and markup to its XmlWriter, so
			// one call to Write produces output in both.
			Javascript jsWriter = inExporter.JsWriter;

			XmlWriter w = inExporter.Writer;

			// The counter makes the element id unique, and the function name is derived from that
			// id so the script and the element stay paired.
			string uniquePrefix = "oCanvas" + inExporter.NextUniqueCounter();
			string canvasId = "aCanvas" + uniquePrefix;

			jsWriter.AddFunction(canvasId, inExporter.PageNumber);
			TextWriter jsW = jsWriter.Writer;

			// Indent the function one level, and open two nested blocks so that paths are only
			// drawn when the canvas element exists and supports getContext.
			mIndent++;
			WriteBlockStart(jsW, "function " + canvasId + "()");
			WriteLine(jsW, "var oCanvas = os(\"" + uniquePrefix + "\");");
			WriteBlockStart(jsW, "if (oCanvas && oCanvas.getContext)");
			WriteLine(jsW, "var canvasContext = oCanvas.getContext(\"2d\");");
			// Each path is filled before it is stroked, and paths are drawn in list order, so
			// later paths paint over earlier ones.
			for (int i = 0; i < mCount; i++)
			{
				PathObject<ProxyFactoryT, PathT> pathObject = mPathObjs[mIndex + i];
				WriteFill(fProxy, jsW, pathObject);
				WriteStroke(fProxy, jsW, pathObject);
			}
			WriteBlockEnd(jsW);
			WriteBlockEnd(jsW);

			WriteLine(jsW, string.Empty);
			mIndent--;

			w.WriteStartElement("canvas");
			w.WriteAttributeString("id", uniquePrefix);
			double roundedWidth = mRect.Width;
			double roundedHeight = mRect.Height;
			// Width and height are converted to whole pixels for the canvas attributes, while
			// roundedWidth and roundedHeight are widened to the matching point size for the CSS
			// box, so the drawing surface and its box keep a 4:3 ratio. For example, a width of
			// 10pt becomes width="14" with a CSS width of 10.5pt.
			double fWidthInPoints = Canvas<ProxyFactoryT, PathT>.RoundToNearestPixel(ref roundedWidth);
			double fHeightInPoints = Canvas<ProxyFactoryT, PathT>.RoundToNearestPixel(ref roundedHeight);
			// The left and top positions come from the union rect in points, and the z-index is
			// the largest path Id found in the constructor.
			w.WriteAttributeString("style", string.Format(CultureInfo.InvariantCulture, "position:absolute; overflow-y: hidden; overflow-x: hidden; left:{0}pt; top:{1}pt; width:{2}pt; height:{3}pt; z-index:{4}; ", UserNumUtils.MakeString(mRect.X), UserNumUtils.MakeString(mRect.Y), UserNumUtils.MakeString(roundedWidth), UserNumUtils.MakeString(roundedHeight), UserNumUtils.MakeString(mCounter)));
			w.WriteAttributeString("width", UserNumUtils.MakeString(fWidthInPoints));
			w.WriteAttributeString("height", UserNumUtils.MakeString(fHeightInPoints));
			w.WriteString(" "); // needed for FF, otherwise an empty image displays
			w.WriteFullEndElement();
		}

		#region support

		static double RoundToHalfPixel(double a)
		{
			// Converts points to CSS pixels at 4/3 pixels per point without rounding. For example,
			// 6 becomes 8 and 10 becomes 13.333.
			return (a * 4) / 3;
		}
		static double RoundToNearestPixel(ref double a)
		{
			// Very small sizes are clamped to 1.5pt, which is 2 pixels.
			if (a <= 1.5)
			{
				a = 1.5;
				return 2;
			}
			// Rounds the pixel size up to a whole number. If rounding changed it, a is rewritten
			// to the point size of that whole pixel count. For example, 10 gives 13.33, which
			// rounds to 14, so a becomes 10.5. A size of 3 gives exactly 4, so a is left
			// unchanged.
			double fHalfPixelResult = (a * 4) / 3;
			double fNearestPixelResult = Math.Ceiling(fHalfPixelResult);
			if (fNearestPixelResult != fHalfPixelResult)
				a = (fNearestPixelResult * 3) / 4;
			return fNearestPixelResult;
		}
		#endregion
		void WriteFill(ProxyFactoryT fProxy, TextWriter inWriter, PathObject<ProxyFactoryT, PathT> inPathObj)
		{
			// Paths that are not filled produce no script at all.
			if (!inPathObj.Filled)
				return;

			HTMLImage htmlImage;
			// A fill pattern is cast to HTMLImage. Its file is loaded from the resource folder,
			// with backslashes doubled so they survive inside the JavaScript string literal.
			if (inPathObj.FillPattern != null)
			{
				htmlImage = (HTMLImage)inPathObj.FillPattern;
				WriteLine(inWriter, "var imgPattern;");
				WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "var image = new Image(); image.src = \"{0}\\\\{1}\";", mResourceFolder.Replace("\\", "\\\\"), htmlImage.File));
				// Everything that depends on the image is emitted inside onload, so the path is
				// only filled once the pattern image has loaded.
				WriteBlockStart(inWriter, "image.onload = function()");
				double fPixelWidth = Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(htmlImage.Width); // ideal dims in pixels
				double fPixelHeight = Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(htmlImage.Height); // ideal dims in pixels
				// The image is redrawn onto a separate canvas when its pixel size differs from its
				// stored size or when any view offset or extent is nonzero. Otherwise the pattern
				// is created directly from the main context.
				if (fPixelWidth != htmlImage.Width || fPixelHeight != htmlImage.Height || htmlImage.ViewX != 0 || htmlImage.ViewY != 0 || htmlImage.ViewWidth != 0 || htmlImage.ViewHeight != 0)
				{
					// The offscreen canvas is sized from the image size plus the view extent,
					// rounded up to whole pixels.
					double dRoundedWidth = htmlImage.Width + htmlImage.ViewWidth;   // need to get intended view size
					double dRoundedHeight = htmlImage.Height + htmlImage.ViewHeight; // need to get intended view size
					WriteLine(inWriter, "var patternCanvas = document.createElement(\"canvas\");");
					WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "patternCanvas.width = {0};", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToNearestPixel(ref dRoundedWidth))));
					WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "patternCanvas.height = {0};", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToNearestPixel(ref dRoundedHeight))));
					WriteLine(inWriter, "imgPattern = patternCanvas.getContext(\"2d\");");

					string strWidth = UserNumUtils.MakeString(fPixelWidth);
					string strHeight = UserNumUtils.MakeString(fPixelHeight);
					// With a view set, the source rectangle starts at the scaled view offset and
					// is copied to the origin at the image's pixel size. Without a view, the whole
					// image is scaled to that size.
					if (htmlImage.ViewX != 0 || htmlImage.ViewY != 0 || htmlImage.ViewWidth != 0 || htmlImage.ViewHeight != 0)
						WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "imgPattern.drawImage(image, {0}, {1}, {2}, {3}, 0, 0, {2}, {3});", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(htmlImage.ViewX)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(htmlImage.ViewY)), strWidth, strHeight));
					else
						WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "imgPattern.drawImage(image, 0, 0, {0}, {1});", strWidth, strHeight));
					// After this, createPattern repeats the offscreen canvas instead of the
					// original image.
					WriteLine(inWriter, "image = patternCanvas;");
				}
				else
					WriteLine(inWriter, "imgPattern = canvasContext;");
				WriteLine(inWriter, "fill = imgPattern.createPattern(image, \"repeat\");");
				fProxy.HTMLCanvasWriteRegion(this, inWriter, inPathObj, true, false);
				WriteBlockEnd(inWriter);
				return;
			}

			Argb fillColor = inPathObj.FillColor.Value;
			// A solid fill uses the fill colour's RGB channels with the path's Opacity as alpha.
			// The same Opacity is also used for strokes.
			WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "fill = \"rgba({0},{1},{2},{3})\";", UserNumUtils.MakeString(fillColor.R), UserNumUtils.MakeString(fillColor.G), UserNumUtils.MakeString(fillColor.B), UserNumUtils.MakeString(inPathObj.Opacity)));
			fProxy.HTMLCanvasWriteRegion(this, inWriter, inPathObj, true, false);
		}
		void WriteStroke(ProxyFactoryT fProxy, TextWriter inWriter, PathObject<ProxyFactoryT, PathT> inPathObj)
		{
			if (!inPathObj.Stroked)
				return;

			// Line width and miter limit are scaled to pixels. Cap and join are mapped to canvas
			// keywords, and the line settings are only written when StrokeInfo is present.
			StrokeInfo strokeInfo = inPathObj.StrokeInfo;
			if (strokeInfo != null)
			{
				WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.lineWidth = {0};", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(inPathObj.LineWidth))));
				WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.lineCap = \"{0}\";", Canvas<ProxyFactoryT, PathT>.GetCanvasLineCap(inPathObj)));
				WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.lineJoin = \"{0}\";", Canvas<ProxyFactoryT, PathT>.GetCanvasLineJoin(inPathObj)));
				WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.miterLimit = {0};", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(strokeInfo.MiterLimit))));
			}

			// A stroke pattern is created from the image on the main context without resizing, and
			// the stroke is deferred to onload in the same way as a pattern fill.
			if (inPathObj.StrokePattern != null)
			{
				HTMLImage htmlImage = (HTMLImage)inPathObj.StrokePattern;
				WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "var image = new Image(); image.src = \"{0}\\\\{1}\";", mResourceFolder.Replace("\\", "\\\\"), htmlImage.File));
				WriteBlockStart(inWriter, "image.onload = function()");
				WriteLine(inWriter, "stroke = canvasContext.createPattern(image, \"repeat\");");
				fProxy.HTMLCanvasWriteRegion(this, inWriter, inPathObj, false, true);
				WriteBlockEnd(inWriter);
				return;
			}

			Argb strokeColor = inPathObj.StrokeColor.Value;
			WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "stroke = \"rgba({0},{1},{2},{3})\";", UserNumUtils.MakeString(strokeColor.R), UserNumUtils.MakeString(strokeColor.G), UserNumUtils.MakeString(strokeColor.B), UserNumUtils.MakeString(inPathObj.Opacity)));
			fProxy.HTMLCanvasWriteRegion(this, inWriter, inPathObj, false, true);
		}
		static string GetCanvasLineCap(PathObject<ProxyFactoryT, PathT> inPathObj)
		{
			// Any cap value other than the three listed ones falls back to "butt".
			switch (inPathObj.StrokeInfo.LineCap)
			{
				case PathObject.LineCapType.Butt: return "butt";
				case PathObject.LineCapType.Square: return "square";
				case PathObject.LineCapType.Round: return "round";
				default: return "butt";
			}
		}
		static string GetCanvasLineJoin(PathObject<ProxyFactoryT, PathT> inPathObj)
		{
			// Any join value other than the three listed ones falls back to "miter".
			switch (inPathObj.StrokeInfo.LineJoin)
			{
				case PathObject.LineJoinType.Bevel: return "bevel";
				case PathObject.LineJoinType.Miter: return "miter";
				case PathObject.LineJoinType.Round: return "round";
				default: return "miter";
			}
		}

		public void WriteRegion<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT,
			ArcSegmentT, FigureListT, SegmentListT, PointListT>
			(ProxyFactoryT fProxy, TextWriter inWriter, PathObject<ProxyFactoryT, PathT> inPathObj, bool fill, bool stroke)
			where FactoryT : IMediaFactory<PathT, FigureT, SegmentT, LineSegmentT,
			PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new()
			where FigureListT : IList<FigureT>
			where SegmentListT : IList<SegmentT>
			where PointListT : IList<PointD>
		{
			// Each region starts a new canvas path so that earlier subpaths are not filled or
			// stroked again.
			WriteLine(inWriter, "canvasContext.beginPath();");

			// Geometry points are offset by the gap between this path's rect and the canvas rect,
			// then scaled to pixels. For example, a path rect X of 110 on a canvas X of 100 with
			// point x 5 gives (10 + 5) × 4/3 = 20.
			double dX = inPathObj.Rect.X - mRect.X;
			double dY = inPathObj.Rect.Y - mRect.Y;

			FactoryT mediaFactory = new FactoryT();
			FigureListT figures = mediaFactory.GetFigures(inPathObj.Geometry.Geometry);
			// Each figure begins with moveTo at its start point, and its segments are then emitted
			// in order.
			foreach (FigureT figure in figures)
			{
				PointD pt = mediaFactory.GetStartPoint(figure);
				WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.moveTo({0}, {1});", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + pt.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + pt.Y))));
				SegmentListT segments = mediaFactory.GetSegments(figures, figure);
				foreach (SegmentT segment in segments)
				{
					LineSegmentT lineSegment;
					if (mediaFactory.IsLineSegment(segment, out lineSegment))
					{
						PointD ptLine = mediaFactory.GetPoint(lineSegment);
						WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.lineTo({0}, {1});", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + ptLine.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + ptLine.Y))));
					}
					else
					{
						BezierSegmentT bezierSegment;
						if (mediaFactory.IsBezierSegment(segment, out bezierSegment))
						{
							PointD pt1 = mediaFactory.GetPoint1(bezierSegment);
							PointD pt2 = mediaFactory.GetPoint2(bezierSegment);
							PointD pt3 = mediaFactory.GetPoint3(bezierSegment);
							WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.bezierCurveTo({0}, {1}, {2}, {3}, {4}, {5});", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + pt1.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + pt1.Y)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + pt2.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + pt2.Y)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + pt3.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + pt3.Y))));
						}
						else
						{
							PolyLineSegmentT polyLineSegment;
							if (mediaFactory.IsPolyLineSegment(segment, out polyLineSegment))
							{
								PointListT polyLinePoints = mediaFactory.GetPoints(segments, polyLineSegment);
								foreach (PointD ptPoly in polyLinePoints)
									WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.lineTo({0}, {1});", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + ptPoly.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + ptPoly.Y))));
							}
							else
							{
								PolyBezierSegmentT polyBezierSegment;
								if (mediaFactory.IsPolyBezierSegment(segment, out polyBezierSegment))
								{
									PointListT polyBezierPoints = mediaFactory.GetPoints(segments, polyBezierSegment);
									// Poly-Bezier points are consumed in groups of three (two
									// control points and an end point), with one bezierCurveTo per
									// group.
									for (int i = 0; i < polyBezierPoints.Count; i += 3)
									{
										PointD ptPoly1 = polyBezierPoints[i];
										PointD ptPoly2 = polyBezierPoints[i + 1];
										PointD ptPoly3 = polyBezierPoints[i + 2];
										WriteLine(inWriter, string.Format(CultureInfo.InvariantCulture, "canvasContext.bezierCurveTo({0}, {1}, {2}, {3}, {4}, {5});", UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + ptPoly1.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + ptPoly1.Y)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + ptPoly2.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + ptPoly2.Y)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dX + ptPoly3.X)), UserNumUtils.MakeString(Canvas<ProxyFactoryT, PathT>.RoundToHalfPixel(dY + ptPoly3.Y))));
									}
								}
								else
									throw new InvalidOperationException("Unexpected segment type");
							}
						}
					}
				}
				// Only figures marked as closed get closePath, so open figures are stroked without
				// a closing edge.
				if (mediaFactory.GetIsClosed(figure))
					WriteLine(inWriter, "canvasContext.closePath();");
			}
			// The fill and stroke flags come from the caller, so one region can be filled, stroked
			// or both. The even-odd rule is applied only when the path requests it.
			if (fill)
				WriteLine(inWriter, inPathObj.EvenOdd ? "canvasContext.fill(\"evenodd\");" : "canvasContext.fill();");
			if (stroke)
				WriteLine(inWriter, "canvasContext.stroke();");
		}

		void WriteBlockStart(TextWriter inWriter, string inLine)
		{
			WriteLine(inWriter, inLine + " {");
			mIndent++;
		}
		void WriteBlockEnd(TextWriter inWriter)
		{
			mIndent--;
			WriteLine(inWriter, "}");
		}
		void WriteLine(TextWriter inWriter, string inLine)
		{
			// Writes one tab per indent level before the line.
			for (int i = 0; i < mIndent; i++)
				inWriter.Write('\t');
			inWriter.WriteLine(inLine);
		}
	}
}
