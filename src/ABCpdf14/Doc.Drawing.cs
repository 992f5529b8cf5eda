using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XPoint mPos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColor mColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTextStyle mTextStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mWidth = 1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mFont;

		/// <summary>
		/// The rectangle that drawing and text go into. Changing it moves Pos to its top left.
		/// Initially the US Letter page, 612 by 792 points.
		/// </summary>
		[Category("Settings"), Description("The rectangle that drawing and text go into.")]
		public XRect Rect
		{
			get
			{
				if (mRect == null)
				{
					mRect = XRect.FromSides(0, 0, 612, 792);
					mRect.mOnChange = RectChanged;
				}
				return mRect;
			}
		}

		private void RectChanged()
		{
			Pos.X = Math.Min(mRect.Left, mRect.Right);
			Pos.Y = Math.Max(mRect.Top, mRect.Bottom);
		}

		/// <summary>
		/// Where the next text starts: the top left of its first line. Set to the top left of Rect
		/// when Rect changes, and moved to the end of the text by AddText.
		/// </summary>
		[Category("Settings"), Description("Where the next text starts.")]
		public XPoint Pos
		{
			get
			{
				if (mPos == null)
				{
					XRect rect = Rect;
					mPos = new XPoint(Math.Min(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
				}
				return mPos;
			}
		}

		/// <summary>
		/// The colour of text, lines and fills. Its Alpha makes them transparent.
		/// </summary>
		[Category("Settings"), Description("The color of text, lines and fills.")]
		public XColor Color
		{
			get
			{
				if (mColor == null)
					mColor = new XColor();
				return mColor;
			}
		}

		/// <summary>
		/// The width of lines in points.
		/// </summary>
		[Category("Settings"), Description("The width of lines in points.")]
		public double Width
		{
			get { return mWidth; }
			set { mWidth = value; }
		}

		/// <summary>
		/// The ID of the font text is added in, as returned by AddFont or EmbedFont; zero for
		/// Helvetica, added with the first text.
		/// </summary>
		[Category("Settings"), Description("The ID of the font text is added in.")]
		public int Font
		{
			get { return mFont; }
			set { mFont = value; }
		}

		/// <summary>
		/// The size of text in points.
		/// </summary>
		[Category("Settings"), Description("The size of text in points.")]
		public int FontSize
		{
			get { return (int)Math.Round(TextStyle.Size); }
			set { TextStyle.Size = value; }
		}

		/// <summary>
		/// The style of text: spacing and its position in Rect.
		/// </summary>
		[Category("Settings"), Description("The style of text.")]
		public XTextStyle TextStyle
		{
			get
			{
				if (mTextStyle == null)
					mTextStyle = new XTextStyle();
				return mTextStyle;
			}
		}

		/// <summary>
		/// Add a font: one of the standard 14 PDF fonts (Helvetica, Times-Roman, Courier and their
		/// bold and italic faces, Symbol, ZapfDingbats, or a name standing for one such as Arial),
		/// which is not embedded, or an installed TrueType font by name or file path, which is
		/// embedded. Returns the ID of the font object, or zero when there is no such font.
		/// </summary>
		[Category("Settings"), Description("Add a font.")]
		public int AddFont(string name)
		{
			return AddFont(name, LanguageType.Latin);
		}

		/// <summary>
		/// Add a font for text of a language. See AddFont(string).
		/// </summary>
		[Category("Settings"), Description("Add a font.")]
		public int AddFont(string name, LanguageType language)
		{
			return mDoc.AddFont(name, false);
		}

		/// <summary>
		/// Add an installed TrueType font (by name or file path) and embed it. Returns the ID of
		/// the font object, or zero when there is no such font.
		/// </summary>
		[Category("Settings"), Description("Add a font and embed it.")]
		public int EmbedFont(string name)
		{
			return EmbedFont(name, LanguageType.Latin, false, false);
		}

		/// <summary>
		/// Add an installed TrueType font for text of a language and embed it.
		/// </summary>
		[Category("Settings"), Description("Add a font and embed it.")]
		public int EmbedFont(string name, LanguageType language)
		{
			return EmbedFont(name, language, false, false);
		}

		/// <summary>
		/// Add an installed TrueType font for text of a language and embed it. The engine writes
		/// text horizontally and embeds the whole font, whatever vertical and subset say.
		/// </summary>
		[Category("Settings"), Description("Add a font and embed it.")]
		public int EmbedFont(string name, LanguageType language, bool vertical, bool subset)
		{
			return mDoc.AddFont(name, true);
		}

		/// <summary>
		/// Add text to the current page in the current Font, FontSize, Color and TextStyle. The
		/// text starts at Pos and wraps at spaces to fit Rect; text below Rect is left out. Pos
		/// moves to the end of the text. Returns the ID of the content added, or zero when no
		/// text fits.
		/// </summary>
		[Category("Settings"), Description("Add text to the current page.")]
		public int AddText(string text)
		{
			if (mFont == 0)
				mFont = AddFont("Helvetica");
			string gs;
			string color = ColorOperator(false, out gs);
			return mDoc.AddText(DrawingPage(), mFont, TextStyle.Size, TextStyle.mStyle, Rect.mRect, Pos.mPoint, color, gs, text);
		}

		/// <summary>
		/// Fill Rect with Color.
		/// </summary>
		[Category("Settings"), Description("Fill the rect.")]
		public int FillRect()
		{
			return FillRect(0, 0);
		}

		/// <summary>
		/// Fill Rect with Color, its corners rounded with the radii given.
		/// </summary>
		[Category("Settings"), Description("Fill the rect with rounded corners.")]
		public int FillRect(double radiusX, double radiusY)
		{
			string gs;
			string color = ColorOperator(false, out gs);
			return Draw(gs, color + "\n" + NDoc.RectPath(Rect.mRect, radiusX, radiusY) + " f");
		}

		/// <summary>
		/// Draw the outline of Rect in Color, Width wide.
		/// </summary>
		[Category("Settings"), Description("Frame the rect.")]
		public int FrameRect()
		{
			return FrameRect(0, 0, false);
		}

		/// <summary>
		/// Draw the outline of Rect in Color, Width wide, its corners rounded.
		/// </summary>
		[Category("Settings"), Description("Frame the rect with rounded corners.")]
		public int FrameRect(double radiusX, double radiusY)
		{
			return FrameRect(radiusX, radiusY, false);
		}

		/// <summary>
		/// Draw the outline of Rect in Color, Width wide, its corners rounded; with inset the line
		/// lies wholly inside Rect.
		/// </summary>
		[Category("Settings"), Description("Frame the rect with rounded corners.")]
		public int FrameRect(double radiusX, double radiusY, bool inset)
		{
			NRect rect = Rect.mRect;
			if (inset)
			{
				double d = Width / 2;
				rect = new NRect();
				rect.String = XRect.FromSides(mRect.Left + d, mRect.Bottom + d, mRect.Right - d, mRect.Top - d).String;
			}
			string gs;
			string color = ColorOperator(true, out gs);
			return Draw(gs, LineWidth() + color + "\n" + NDoc.RectPath(rect, radiusX, radiusY) + " S");
		}

		/// <summary>
		/// Draw the oval that fits Rect: filled with Color, or its outline Width wide.
		/// </summary>
		[Category("Settings"), Description("Add an oval.")]
		public int AddOval(bool filled)
		{
			string gs;
			string color = ColorOperator(!filled, out gs);
			return Draw(gs, (filled ? "" : LineWidth()) + color + "\n" + NDoc.OvalPath(Rect.mRect) + (filled ? " f" : " S"));
		}

		/// <summary>
		/// Add an image to the current page, stretched over Rect. Transparent images keep their
		/// transparency when transparent is set. Returns the ID of the image object.
		/// </summary>
		[Category("Settings"), Description("Add an image.")]
		public int AddImageObject(XImage image, bool transparent)
		{
			return AddImageObj(image, transparent, false, false);
		}

		/// <summary>
		/// Add an image to the current page, stretched over Rect; with pixmapOnly the image object
		/// is made but not drawn. noCompress leaves decoded samples uncompressed. Returns the ID
		/// of the image object.
		/// </summary>
		[Category("Settings"), Description("Add an image.")]
		public int AddImageObj(XImage image, bool transparent, bool noCompress, bool pixmapOnly)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			string err;
			int id = mDoc.AddImageObj(image.GetNImage(), transparent, noCompress, pixmapOnly, out err);
			if (err != null)
				throw new ArgumentException(err);
			if (!pixmapOnly)
				mDoc.DrawXObject(DrawingPage(), id, Rect.mRect);
			return id;
		}

		/// <summary>
		/// Draw a page of another document (numbered from one) on the current page, as a form
		/// XObject scaled to fit Rect keeping its proportions. rect, when given and not empty,
		/// is the part of that page to draw. Returns the ID of the form.
		/// </summary>
		[Category("Settings"), Description("Add a page of another document.")]
		public int AddImageDoc(Doc doc, int page, XRect rect)
		{
			if (doc == null)
				throw new ArgumentNullException("doc");
			int pageId = doc.mDoc.GetPageIDByNumber(page);
			if (pageId == 0)
				throw new ArgumentOutOfRangeException("page", "Page number " + page.ToString(CultureInfo.InvariantCulture) + " is out of range.");
			int id = mDoc.AddPageForm(doc.mDoc, pageId, rect != null ? rect.mRect : null);
			mDoc.DrawXObject(DrawingPage(), id, Rect.mRect);
			return id;
		}

		/// <summary>
		/// The page to draw on; a document without pages gets one first.
		/// </summary>
		private int DrawingPage()
		{
			if (mDoc.Page == 0)
				AddPage();
			return mDoc.Page;
		}

		private int Draw(string gs, string ops)
		{
			return mDoc.AddContent(DrawingPage(), (gs != null ? "/" + gs + " gs\n" : "") + ops, null, null, gs);
		}

		private string LineWidth()
		{
			return NDoc.Num(Width) + " w\n";
		}

		/// <summary>
		/// The operator that sets Color, for filling or stroking; gs names the graphics state that
		/// sets its alpha, or is null when Color is opaque.
		/// </summary>
		private string ColorOperator(bool stroke, out string gs)
		{
			XColor color = Color;
			gs = color.Alpha < 255 ? "GS" + color.Alpha.ToString(CultureInfo.InvariantCulture) : null;
			string ops = "";
			foreach (double v in color.Components)
				ops += NDoc.Num(v) + " ";
			return ops + color.GetSetColorOperator(stroke);
		}
	}
}
