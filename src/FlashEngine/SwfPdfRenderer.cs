using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Writes what a frame shows into PDF content for one document: the display list is walked
	/// from the lowest depth up, and each shape's paths are mapped by the placements' matrices
	/// and the twips-to-page matrix and written through PdfGraphicsPath: the edges of each fill
	/// style joined into contours and filled, the paths with a line style stroked. Gradient fills are drawn in the colour of their
	/// first stop; bitmap fills, text, morph shapes, colour transforms, alpha and masks are not
	/// drawn.
	/// </summary>
	internal sealed class SwfPdfRenderer {
		private readonly Doc doc;
		private readonly PdfGraphicsCache cache = new PdfGraphicsCache();
		private readonly PdfGraphicsOptions options = new PdfGraphicsOptions(false);
		private readonly StringBuilder content = new StringBuilder();
		private readonly PdfGraphicsPath path;

		public SwfPdfRenderer(Doc doc) {
			this.doc = doc;
			path = new PdfGraphicsPath(cache, options);
		}

		/// <summary>The document the content is for.</summary>
		public Doc Doc {
			get { return doc; }
		}

		/// <summary>The content written since the last Clear.</summary>
		public string Content {
			get { return content.ToString(); }
		}

		public void Clear() {
			content.Length = 0;
			path.Clear();
		}

		private void Number(double v) {
			content.Append(PdfNumber.ToString(v)).Append(' ');
		}

		private void Op(PdfOperator op) {
			content.Append(op.ToString()).Append('\n');
		}

		private void Color(Argb color, PdfOperator op) {
			Number(color.R / 255.0);
			Number(color.G / 255.0);
			Number(color.B / 255.0);
			Op(op);
		}

		public void Save() {
			Op(cache.Op_q);
		}

		public void Restore() {
			Op(cache.Op_Q);
		}

		private void AddRect(RefRectD rect, MatrixD m) {
			path.Clear();
			double x, y;
			m.Transform(rect.X, rect.Y, out x, out y);
			path.Move(x, y);
			m.Transform(rect.X + rect.Width, rect.Y, out x, out y);
			path.AddLine(x, y);
			m.Transform(rect.X + rect.Width, rect.Y + rect.Height, out x, out y);
			path.AddLine(x, y);
			m.Transform(rect.X, rect.Y + rect.Height, out x, out y);
			path.AddLine(x, y);
			path.ClosePath();
			content.Append(path.ContentStream.ToString());
		}

		/// <summary>Fills a rectangle in twips, mapped by m, with a colour.</summary>
		public void FillRect(RefRectD rect, MatrixD m, Argb color) {
			if (rect == null)
				return;
			Color(color, cache.Op_rg);
			AddRect(rect, m);
			Op(cache.Op_f);
		}

		/// <summary>Clips all that follows to a rectangle in twips, mapped by m.</summary>
		public void ClipRect(RefRectD rect, MatrixD m) {
			if (rect == null)
				return;
			AddRect(rect, m);
			Op(cache.Op_W);
			Op(cache.Op_n);
		}

		/// <summary>Draws the entries of a display list, lowest depth first, mapped by m.</summary>
		public void RenderDisplayList(SwfContext context, SwfDisplayList list, MatrixD m) {
			if (list == null)
				return;
			foreach (var entry in list.DisplayTags)
				RenderEntry(context, entry, m);
		}

		private void RenderEntry(SwfContext context, ISwfDisplayTag entry, MatrixD m) {
			var multi = entry as SwfDisplayList.PlaceMultiObjectTag;
			if (multi != null) {
				foreach (var tag in multi.PlaceObjectList)
					RenderEntry(context, tag, m);
				if (multi.TopPlaceObject2 != null)
					RenderEntry(context, multi.TopPlaceObject2, m);
				return;
			}
			var place = entry as SwfPlaceObjectBaseTag;
			if (place != null) {
				// a placement that masks the depths above it is not drawn itself
				var place2 = place as SwfPlaceObject2BaseTag;
				if (place2 != null && place2.ClipDepth != 0)
					return;
				RenderCharacter(context, place.Character, Combine(place.Matrix, m));
				return;
			}
			var displayObject = entry as SwfDisplayList.DisplayObjectTag;
			if (displayObject != null)
				RenderCharacter(context, displayObject, m);
		}

		private static MatrixD Combine(SwfMatrix matrix, MatrixD outer) {
			var result = matrix.ToMatrixD();
			result.PostMultiply(outer, null);
			return result;
		}

		private void RenderCharacter(SwfContext context, SwfDefinitionTag character, MatrixD m) {
			var shape = character as SwfDefineShapeBaseTag;
			if (shape != null) {
				RenderShape(shape, m);
				return;
			}
			var displayObject = character as SwfDisplayList.DisplayObjectTag;
			if (displayObject == null)
				return;
			var obj = displayObject.Object;
			if (obj == null || !obj.Property_Visible)
				return;
			var container = obj as SwfDisplayContainerObject;
			if (container != null)
				RenderDisplayList(context, container.DisplayList, m);
		}

		/// <summary>
		/// Writes a shape: for each fill style, in the order the styles first appear, the edges
		/// that have it on their right (FillStyle1) or, reversed, on their left (FillStyle0) are
		/// joined end to start into contours and filled (even-odd); then each path with a line
		/// style is stroked.
		/// </summary>
		public void RenderShape(SwfDefineShapeBaseTag shape, MatrixD m) {
			if (shape.Paths == null)
				return;
			var fills = new List<SwfFillStyle>();
			foreach (var swfPath in shape.Paths) {
				if (swfPath.Style == null || swfPath.Edges.Count == 0)
					continue;
				if (swfPath.Style.FillStyle0 != null && !fills.Contains(swfPath.Style.FillStyle0))
					fills.Add(swfPath.Style.FillStyle0);
				if (swfPath.Style.FillStyle1 != null && !fills.Contains(swfPath.Style.FillStyle1))
					fills.Add(swfPath.Style.FillStyle1);
			}
			foreach (var fill in fills) {
				Argb fillColor;
				if (!TryGetColor(fill, out fillColor))
					continue;
				var segments = new List<Segment>();
				foreach (var swfPath in shape.Paths) {
					if (swfPath.Style == null || swfPath.Edges.Count == 0)
						continue;
					if (swfPath.Style.FillStyle1 == fill)
						segments.Add(Segment.Forward(swfPath));
					if (swfPath.Style.FillStyle0 == fill)
						segments.Add(Segment.Reversed(swfPath));
				}
				Color(fillColor, cache.Op_rg);
				path.Clear();
				AddContours(segments, m);
				content.Append(path.ContentStream.ToString());
				Op(cache.Op_fAsterisk);
			}
			double lineScale = Math.Sqrt(Math.Abs(m.Matrix00 * m.Matrix11 - m.Matrix01 * m.Matrix10));
			foreach (var swfPath in shape.Paths) {
				if (swfPath.Style == null || swfPath.Edges.Count == 0)
					continue;
				var line = swfPath.Style.LineStyle;
				Argb lineColor;
				if (line != null && line.Width > 0 && TryGetColor(line, out lineColor)) {
					Color(lineColor, cache.Op_RG);
					Number(line.Width * lineScale);
					Op(cache.Op_w);
					path.Clear();
					AddSegment(Segment.Forward(swfPath), m, true);
					content.Append(path.ContentStream.ToString());
					Op(cache.Op_S);
				}
			}
		}

		/// <summary>A run of edges as points: the start, then each edge's end (and control point for a curve).</summary>
		private sealed class Segment {
			public PointI Start;
			public readonly List<PointI> Ends = new List<PointI>();
			public readonly List<PointI?> Controls = new List<PointI?>();

			public PointI End {
				get { return Ends.Count == 0 ? Start : Ends[Ends.Count - 1]; }
			}

			public static Segment Forward(SwfPath swfPath) {
				var segment = new Segment { Start = swfPath.StartPoint };
				foreach (var edge in swfPath.Edges) {
					var curve = edge as SwfPath.Curve;
					segment.Controls.Add(curve == null ? (PointI?)null : curve.ControlPoint);
					segment.Ends.Add(edge.EndPoint);
				}
				return segment;
			}

			public static Segment Reversed(SwfPath swfPath) {
				var forward = Forward(swfPath);
				var segment = new Segment { Start = forward.End };
				for (int i = forward.Ends.Count - 1; i >= 0; i--) {
					segment.Controls.Add(forward.Controls[i]);
					segment.Ends.Add(i == 0 ? forward.Start : forward.Ends[i - 1]);
				}
				return segment;
			}
		}

		/// <summary>Joins the segments end to start into contours and adds them to the path.</summary>
		private void AddContours(List<Segment> segments, MatrixD m) {
			var pending = new List<Segment>(segments);
			while (pending.Count > 0) {
				var segment = pending[0];
				pending.RemoveAt(0);
				var first = segment.Start;
				AddSegment(segment, m, true);
				var end = segment.End;
				while (end != first) {
					int next = pending.FindIndex(s => s.Start == end);
					if (next < 0)
						break;
					segment = pending[next];
					pending.RemoveAt(next);
					AddSegment(segment, m, false);
					end = segment.End;
				}
				path.ClosePath();
			}
		}

		private void AddSegment(Segment segment, MatrixD m, bool move) {
			double x, y;
			if (move) {
				m.Transform(segment.Start.X, segment.Start.Y, out x, out y);
				path.Move(x, y);
			}
			double px = segment.Start.X, py = segment.Start.Y;
			for (int i = 0; i < segment.Ends.Count; i++) {
				double ex = segment.Ends[i].X, ey = segment.Ends[i].Y;
				var control = segment.Controls[i];
				if (control.HasValue) {
					// the quadratic curve as a cubic one: control points 2/3 of the way to the
					// quadratic control point from each end
					double cx = control.Value.X, cy = control.Value.Y;
					double x1, y1, x2, y2;
					m.Transform(px + 2.0 / 3.0 * (cx - px), py + 2.0 / 3.0 * (cy - py), out x1, out y1);
					m.Transform(ex + 2.0 / 3.0 * (cx - ex), ey + 2.0 / 3.0 * (cy - ey), out x2, out y2);
					m.Transform(ex, ey, out x, out y);
					path.AddBezier(x1, y1, x2, y2, x, y);
				}
				else {
					m.Transform(ex, ey, out x, out y);
					path.AddLine(x, y);
				}
				px = ex;
				py = ey;
			}
		}

		private static bool TryGetColor(SwfFillStyle fill, out Argb color) {
			var solid = fill as SwfSolidFillStyle;
			if (solid != null) {
				color = solid.Color;
				return true;
			}
			var gradient = fill as SwfGradientFillStyle;
			if (gradient != null && gradient.Records != null && gradient.Records.Length > 0) {
				color = gradient.Records[0].Color;
				return true;
			}
			color = default(Argb);
			return false;
		}

		private static bool TryGetColor(SwfLineStyle line, out Argb color) {
			var simple = line as SwfSimpleLineStyle;
			if (simple != null) {
				color = simple.Color;
				return true;
			}
			var stroke = line as SwfStrokeStyle;
			if (stroke != null && stroke.FillStyle != null)
				return TryGetColor(stroke.FillStyle, out color);
			color = default(Argb);
			return false;
		}
	}
}
