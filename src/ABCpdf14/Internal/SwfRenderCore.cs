using System;
using System.Globalization;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Plays a Flash movie for an import operation and writes its frames into a document: the
	/// movie runs in a script machine up to the frame asked for, and the frame's display list is
	/// drawn by a SwfPdfRenderer into a form XObject that is placed on the current page.
	/// </summary>
	internal sealed class SwfRenderCore<TInfo, TOp> where TInfo : IProcessingInfo where TOp : IOperation<TInfo>
	{
		private TOp operation;
		private readonly SwfMovie movie;
		private readonly SwfMachine machine;
		private SwfContext context;
		private SwfSprite root;
		private TInfo info;

		public SwfRenderCore(TOp operation, SwfMovie movie)
		{
			this.operation = operation;
			this.movie = movie;
			this.machine = new SwfMachine();
			this.machine.FrameBounds = new RefRectD(movie.FrameBounds);
			SwfUtils.RequestedFrame = null;
			SwfUtils.RenderedRoot = null;
		}

		/// <summary>The movie played.</summary>
		public SwfMovie Movie
		{
			get { return movie; }
		}

		/// <summary>The machine the movie plays in (its stage settings).</summary>
		public SwfMachine Machine
		{
			get { return machine; }
		}

		/// <summary>The info of the frame being rendered, for the events raised while rendering.</summary>
		public TInfo Info
		{
			get { return info; }
			set { info = value; }
		}

		/// <summary>
		/// The movie's background colour (SetBackgroundColor); without one the operation's default
		/// background colour, and white without that.
		/// </summary>
		public Argb BackgroundColor
		{
			get
			{
				Argb color = movie.BackgroundColor;
				if (color.A != 0)
				{
					return color;
				}
				return operation.DefaultBackgroundColor ?? Argb.FromArgb(255, 255, 255, 255);
			}
		}

		/// <summary>
		/// Plays the movie to a frame (from one), or to the frame a handler asked for with
		/// SwfImportOperation.SetExactFrame; the movie starts on the first call. False, and
		/// nothing played, when the movie has no such frame.
		/// </summary>
		public bool GoToFrame(long frameNumber)
		{
			if (SwfUtils.RequestedFrame.HasValue)
			{
				frameNumber = SwfUtils.RequestedFrame.Value;
				SwfUtils.RequestedFrame = null;
			}
			if (frameNumber < 1 || frameNumber > movie.FrameCount)
			{
				return false;
			}
			if (root == null)
			{
				SwfData.GlobalObject global = new SwfData.GlobalObject(movie);
				context = new SwfContext(global, machine);
				// The Flash variables are there before the first frame's scripts run; they are
				// put on the global object, where every name lookup ends.
				foreach (System.Collections.Generic.KeyValuePair<string, object> pair in machine.FlashVars)
				{
					global.Put(context, pair.Key, ToSwfData(pair.Value));
				}
				root = movie.Start(context);
			}
			root.GoToFrame(context, (int)(frameNumber - 1), true);
			return true;
		}

		/// <summary>
		/// Draws the current frame. The stage (or the operation's content region) is scaled into
		/// rect by the content scale mode and placed by the content alignment, then mapped by
		/// transform; the background region is filled with the background colour and everything
		/// is clipped to the clip region (both in twips). The content goes into stream when one is
		/// given; otherwise into a new form XObject with rect as its BBox, drawn on the target
		/// page (or the current page, a new one when the document has none). Returns the stream or
		/// form XObject.
		/// </summary>
		public IndirectObject Render(SwfPdfRenderer renderer, RefRectD background, RefRectD clip, int targetID, ObjectType objectType, StreamObject stream, IndirectObject target, XRect rect, XTransform transform, SwfImportOptions options, ref SwfPreRenderData preRender)
		{
			Doc doc = renderer.Doc;
			#pragma warning disable 618
			DirectRect area = rect.DirectRect;
			#pragma warning restore 618
			double rx, ry, rw, rh;
			if (!operation.GetRegion(out rx, out ry, out rw, out rh))
			{
				RefRectD stage = machine.StageBounds;
				rx = stage.X;
				ry = stage.Y;
				rw = stage.Width;
				rh = stage.Height;
			}
			SwfData.ScaleMode scaleMode = operation.HasContentScaleMode ? operation.ContentScaleModeValue : machine.ScaleMode;
			SwfData.StageAlign align = operation.HasContentAlign ? operation.ContentAlignValue : machine.StageAlign;
			MatrixD m = StageToArea(rx, ry, rw, rh, area.Left, area.Bottom, area.Width, area.Height, scaleMode, align);
			if (transform != null)
			{
				m.PostMultiply(transform.mTrans, null);
			}

			renderer.Clear();
			renderer.Save();
			renderer.ClipRect(clip, m);
			renderer.FillRect(background, m, BackgroundColor);
			if (root != null)
			{
				renderer.RenderDisplayList(context, root.DisplayList, m);
			}
			renderer.Restore();
			string content = renderer.Content;

			if (stream != null)
			{
				stream.SetText(content);
				return stream;
			}
			string bbox = "[" + Num(area.Left) + " " + Num(area.Bottom) + " " + Num(area.Left + area.Width) + " " + Num(area.Bottom + area.Height) + "]";
			int formID = doc.AddObject("<< /Type /XObject /Subtype /Form /BBox " + bbox + " /Resources << >> >>");
			doc.SetInfo(formID, "Stream", content);
			IndirectObject form = doc.ObjectSoup[formID];

			int page = doc.Page;
			if (target != null && doc.GetInfo(target.ID, "Type") == "Page")
			{
				doc.Page = target.ID;
			}
			else if (doc.Page == 0)
			{
				doc.AddPage();
			}
			// The form is drawn one to one: its own Matrix (set by the caller) places it.
			string docRect = doc.Rect.String;
			try
			{
				doc.Rect.String = Num(area.Left) + " " + Num(area.Bottom) + " " + Num(area.Left + area.Width) + " " + Num(area.Bottom + area.Height);
				SwfUtils.RenderedRoot = doc.AddXObject(form);
			}
			finally
			{
				doc.Rect.String = docRect;
				if (target != null && page != 0)
				{
					doc.Page = page;
				}
			}
			return form;
		}

		/// <summary>
		/// The matrix from a region of the stage (twips, y down) to an area of the page (points,
		/// y up) under a scale mode and an alignment.
		/// </summary>
		internal static MatrixD StageToArea(double rx, double ry, double rw, double rh, double left, double bottom, double width, double height, SwfData.ScaleMode scaleMode, SwfData.StageAlign align)
		{
			double sx, sy;
			if (rw <= 0d || rh <= 0d)
			{
				sx = sy = 1d / 20d;
			}
			else
			{
				sx = width / rw;
				sy = height / rh;
				switch (scaleMode)
				{
				case SwfData.ScaleMode.ShowAll:
					sx = sy = Math.Min(sx, sy);
					break;
				case SwfData.ScaleMode.NoBorder:
					sx = sy = Math.Max(sx, sy);
					break;
				case SwfData.ScaleMode.NoScale:
					sx = sy = 1d / 20d;
					break;
				}
			}
			double extraX = width - rw * sx;
			double extraY = height - rh * sy;
			double offX = extraX / 2d, offY = extraY / 2d;
			switch (align)
			{
			case SwfData.StageAlign.Left:
			case SwfData.StageAlign.TopLeft:
			case SwfData.StageAlign.BottomLeft:
				offX = 0d;
				break;
			case SwfData.StageAlign.Right:
			case SwfData.StageAlign.TopRight:
			case SwfData.StageAlign.BottomRight:
				offX = extraX;
				break;
			}
			switch (align)
			{
			case SwfData.StageAlign.Top:
			case SwfData.StageAlign.TopLeft:
			case SwfData.StageAlign.TopRight:
				offY = 0d;
				break;
			case SwfData.StageAlign.Bottom:
			case SwfData.StageAlign.BottomLeft:
			case SwfData.StageAlign.BottomRight:
				offY = extraY;
				break;
			}
			return new MatrixD(sx, 0d, 0d, -sy, left + offX - rx * sx, bottom + height - offY + ry * sy);
		}

		/// <summary>A Flash variable as a script value: numbers as numbers, null as null, the rest as text.</summary>
		private static SwfData ToSwfData(object value)
		{
			if (value == null)
			{
				return SwfData.Null.Instance;
			}
			if (value is double || value is float || value is int || value is long || value is short || value is byte || value is decimal)
			{
				return new SwfData.Double(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
			return new SwfData.String(Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		private static string Num(double v)
		{
			return v.ToString("0.####", CultureInfo.InvariantCulture);
		}
	}
}
