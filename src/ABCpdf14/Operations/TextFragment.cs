using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A run of characters drawn by one text operator: the whole of its text or part of it.
	/// Positions come from the operator's text rendering matrix (Trm), which maps text space, in
	/// units of one em of the font size, to page space, and from the widths of its characters in
	/// thousandths of an em.
	/// </summary>
	[DebuggerDisplay("Text = {Text}")]
	[Category("Settings"), Description("A run of characters drawn by one text operator.")]
	public sealed class TextFragment
	{
		/// <summary>
		/// How a fragment joins the one before it in extracted text.
		/// </summary>
		public enum JoinType
		{
			/// <summary>Directly, with nothing between.</summary>
			None,
			/// <summary>With a space: the gap is wider than the word affinity.</summary>
			Space,
			/// <summary>With the tab char: the gap is wider than the tab affinity.</summary>
			Tab,
			/// <summary>On a new line.</summary>
			LineEnd,
		}

		/// <summary>
		/// The four corners of a fragment in page space: top start, top end, bottom end, bottom
		/// start, where top is the ascent and bottom the descent of the font.
		/// </summary>
		public sealed class TextQuad
		{
			internal TextQuad(XPoint[] points)
			{
				Points = points;
			}

			/// <summary>The corners.</summary>
			public XPoint[] Points { get; private set; }
		}

		/// <summary>The char put for a tab join when no other is given.</summary>
		internal const char DefaultJoinChar = ' ';

		/// <summary>An allowance added to distances measured along a line, in points.</summary>
		internal const double DiagonalTolerance = 0.5;

		/// <summary>The top and bottom of a line of text, in ems from the baseline.</summary>
		private const double Ascent = 0.75, Descent = -0.25;

		/// <summary>The width taken for each char when the operator has no widths, in ems.</summary>
		private const double DefaultCharWidth = 0.5;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DrawTextOperator mOperator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int mStart;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int mLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] mTrm;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TextQuad mQuad;

		/// <summary>An empty fragment, used as a search key by StartPos.</summary>
		internal TextFragment()
		{
		}

		/// <summary>All the text of an operator.</summary>
		internal TextFragment(DrawTextOperator dto)
			: this(dto, 0, dto.RawText == null ? 0 : dto.RawText.Length)
		{
		}

		/// <summary>Part of the text of an operator.</summary>
		internal TextFragment(DrawTextOperator dto, int start, int length)
		{
			mOperator = dto;
			mStart = start;
			mLength = length;
		}

		/// <summary>
		/// Part of the operator of another fragment; start counts from the start of the operator's
		/// text. StartPos moves on by as many chars as the new start lies past the other's.
		/// </summary>
		internal TextFragment(TextFragment fragment, int start, int length)
			: this(fragment.mOperator, start, length)
		{
			StartPos = fragment.StartPos + (start - fragment.mStart);
		}

		/// <summary>The position of the fragment in the extracted text.</summary>
		[Category("Settings"), Description("The position of the fragment in the extracted text.")]
		public int StartPos { get; set; }

		/// <summary>The text of the fragment.</summary>
		[Category("Settings"), Description("The text of the fragment.")]
		public string Text
		{
			get { return mOperator == null || mOperator.RawText == null ? string.Empty : mOperator.RawText.Substring(mStart, mLength); }
		}

		/// <summary>The text of the fragment as drawn, before any substitution.</summary>
		internal string RawText { get { return Text; } }

		internal DrawTextOperator DrawTextOperator { get { return mOperator; } }

		/// <summary>Where the fragment starts in the text of its operator.</summary>
		internal int DrawTextStartPos { get { return mStart; } }

		/// <summary>The number of chars of the fragment.</summary>
		internal int DrawTextLength { get { return mLength; } }

		/// <summary>The ID of the page the text is on.</summary>
		[Category("Settings"), Description("The ID of the page.")]
		public int PageID { get { return mOperator == null ? 0 : mOperator.PageID; } }

		/// <summary>The ID of the content stream that draws the text.</summary>
		[Category("Settings"), Description("The ID of the content stream.")]
		public int StreamID { get { return mOperator == null ? 0 : DrawTextOperator.GetInt(mOperator.StreamID); } }

		/// <summary>The offset of the text operator in its content stream.</summary>
		[Category("Settings"), Description("The offset of the operator in the content stream.")]
		public int StreamOffset { get { return mOperator == null ? 0 : DrawTextOperator.GetInt(mOperator.StreamOffset); } }

		internal int TextSpanIndex { get { return mOperator == null ? 0 : mOperator.TextSpanIndex; } }

		/// <summary>The font: the object whose ID comes first in the operator's font entry.</summary>
		internal FontObject Font
		{
			get
			{
				if (mOperator == null || mOperator.Tf == null || mOperator.PageContents == null || mOperator.PageContents.Doc == null) return null;
				string[] parts = mOperator.Tf.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				int id = parts.Length > 0 ? DrawTextOperator.GetInt(parts[0]) : 0;
				return id > 0 ? mOperator.PageContents.Doc.ObjectSoup[id] as FontObject : null;
			}
		}

		/// <summary>The size of the text on the page: the length of one em upwards.</summary>
		[Category("Settings"), Description("The size of the text on the page.")]
		public double FontSize
		{
			get
			{
				double[] m = Trm;
				return Math.Sqrt(m[2] * m[2] + m[3] * m[3]);
			}
		}

		/// <summary>The fill color of the text; black when the operator gives none.</summary>
		[Category("Settings"), Description("The fill color of the text.")]
		public XColor FontColor
		{
			get
			{
				XColor color = new XColor();
				if (mOperator != null && !string.IsNullOrEmpty(mOperator.fill))
				{
					try { color.String = mOperator.fill; }
					catch (ArgumentException) { }
				}
				return color;
			}
		}

		/// <summary>The angle of the baseline in degrees, anticlockwise.</summary>
		[Category("Settings"), Description("The angle of the baseline in degrees.")]
		public int Rotation
		{
			get
			{
				double[] m = Trm;
				return (int)Math.Round(Math.Atan2(m[1], m[0]) * 180 / Math.PI);
			}
		}

		/// <summary>The corners of the fragment on the page.</summary>
		[Category("Settings"), Description("The corners of the fragment on the page.")]
		public TextQuad Quad
		{
			get
			{
				if (mQuad == null)
				{
					double x0, x1;
					GetExtent(out x0, out x1);
					mQuad = new TextQuad(new XPoint[] {
						ToPage(x0, Ascent), ToPage(x1, Ascent), ToPage(x1, Descent), ToPage(x0, Descent) });
				}
				return mQuad;
			}
		}

		/// <summary>The rectangle that bounds the fragment on the page.</summary>
		[Category("Settings"), Description("The rectangle that bounds the fragment.")]
		public XRect Rect
		{
			get { return XRect.FromPoints(Quad.Points); }
		}

		/// <summary>
		/// One point for each char: halfway across it and 0.3 em above the baseline.
		/// </summary>
		internal XPoint[] GetCharacterCenterPoints()
		{
			XPoint[] points = new XPoint[mLength];
			for (int i = 0; i < mLength; i++)
			{
				double x0, x1;
				GetCharExtent(i, out x0, out x1);
				points[i] = ToPage(x0 + (x1 - x0) * 0.5, 0.3);
			}
			return points;
		}

		/// <summary>
		/// Four points for each char, the corners of an area about its center: from min1 to max1
		/// of the way across the char and from min0 to max0 em above the baseline.
		/// </summary>
		internal XPoint[] GetCharacterCenterAreas(double min1, double max1, double min0, double max0)
		{
			XPoint[] points = new XPoint[mLength * 4];
			for (int i = 0; i < mLength; i++)
			{
				double x0, x1;
				GetCharExtent(i, out x0, out x1);
				double w = x1 - x0;
				points[i * 4] = ToPage(x0 + w * min1, min0);
				points[i * 4 + 1] = ToPage(x0 + w * max1, min0);
				points[i * 4 + 2] = ToPage(x0 + w * max1, max0);
				points[i * 4 + 3] = ToPage(x0 + w * min1, max0);
			}
			return points;
		}

		/// <summary>Whether a point on the page lies inside the clip in force when the text was drawn.</summary>
		internal bool IsInsideClipRegion(XPoint point)
		{
			ClipState clip = mOperator == null ? null : mOperator.ClipState;
			return clip == null || clip.IsVisible(new PointV(point.X, point.Y));
		}

		/// <summary>The text put between two fragments for a join.</summary>
		internal static string GetJoinString(JoinType join, char tabChar)
		{
			switch (join)
			{
				case JoinType.Space: return " ";
				case JoinType.Tab: return tabChar.ToString();
				case JoinType.LineEnd: return "\r\n";
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Where one quad lies from another: 0 when on the same line, -1 when a comes first (above,
		/// or for vertical lines to the right), 1 when it comes after. Two quads are on the same
		/// line when their middles lie closer together, across the line, than lineAffinity times
		/// half the taller of them.
		/// </summary>
		internal static int GetPurePosition(TextQuad a, TextQuad b, double lineAffinity, bool verticalLines)
		{
			double aMid, bMid, aSize, bSize;
			if (verticalLines)
			{
				aMid = (a.Points[0].X + a.Points[2].X) / 2; bMid = (b.Points[0].X + b.Points[2].X) / 2;
				aSize = Math.Abs(a.Points[0].X - a.Points[2].X); bSize = Math.Abs(b.Points[0].X - b.Points[2].X);
			}
			else
			{
				aMid = (a.Points[0].Y + a.Points[2].Y) / 2; bMid = (b.Points[0].Y + b.Points[2].Y) / 2;
				aSize = Math.Abs(a.Points[0].Y - a.Points[2].Y); bSize = Math.Abs(b.Points[0].Y - b.Points[2].Y);
			}
			if (Math.Abs(aMid - bMid) < lineAffinity * Math.Max(aSize, bSize) / 2) return 0;
			return aMid > bMid ? -1 : 1;
		}

		/// <summary>
		/// How a fragment joins the fragments before it on its line (newest first). The newest is
		/// tried first; when that says the line ends, the one before it (for example the normal
		/// text before a superscript) is tried. With no fragment before it, it joins with nothing.
		/// </summary>
		internal static JoinType GetJoin(CircularList<TextFragment> previous, TextFragment fragment, double wordAffinity, double tabAffinity, char tabChar, bool inverted)
		{
			if (previous.Count == 0) return JoinType.None;
			JoinType join = GetJoin(previous[0], fragment, wordAffinity, tabAffinity, tabChar, inverted);
			if (join == JoinType.LineEnd && previous.Count > 1)
			{
				JoinType older = GetJoin(previous[1], fragment, wordAffinity, tabAffinity, tabChar, inverted);
				if (older != JoinType.LineEnd) join = older;
			}
			return join;
		}

		/// <summary>
		/// How a fragment joins the one before it. The gap between them is measured along the
		/// earlier fragment's baseline in ems: a fragment on another line, or one that starts more
		/// than tabAffinity back, starts a new line; a gap wider than tabAffinity is a tab, one
		/// wider than wordAffinity a space, and anything narrower joins directly. No space is added
		/// where either side already has white space. Inverted text runs the other way.
		/// </summary>
		internal static JoinType GetJoin(TextFragment previous, TextFragment fragment, double wordAffinity, double tabAffinity, char tabChar, bool inverted)
		{
			if (GetPurePosition(previous.Quad, fragment.Quad, 1.0, inverted && previous.IsVertical) != 0) return JoinType.LineEnd;
			double px0, px1, fx0, fx1;
			previous.GetExtent(out px0, out px1);
			fragment.GetExtent(out fx0, out fx1);
			// The start and end of the later fragment in the earlier one's text space.
			double start = previous.FromPage(fragment.ToPage(fx0, 0)), end = previous.FromPage(fragment.ToPage(fx1, 0));
			double gap = inverted ? px0 - Math.Max(start, end) : Math.Min(start, end) - px1;
			if (gap < -tabAffinity) return JoinType.LineEnd;
			if (gap > tabAffinity) return JoinType.Tab;
			if (gap > wordAffinity)
			{
				string p = previous.Text, t = fragment.Text;
				if ((p.Length > 0 && char.IsWhiteSpace(p[p.Length - 1])) || (t.Length > 0 && char.IsWhiteSpace(t[0]))) return JoinType.None;
				return JoinType.Space;
			}
			return JoinType.None;
		}

		/// <summary>Whether the baseline runs up or down the page rather than across it.</summary>
		private bool IsVertical
		{
			get { int r = Math.Abs(Rotation) % 180; return r > 45 && r < 135; }
		}

		/// <summary>The text rendering matrix; the identity when the operator gives none.</summary>
		private double[] Trm
		{
			get
			{
				if (mTrm == null)
				{
					double[] m = new double[] { 1, 0, 0, 1, 0, 0 };
					if (mOperator != null && mOperator.Trm != null)
					{
						string[] parts = mOperator.Trm.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						if (parts.Length == 6)
						{
							for (int i = 0; i < 6; i++)
								double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out m[i]);
						}
					}
					mTrm = m;
				}
				return mTrm;
			}
		}

		private XPoint ToPage(double x, double y)
		{
			double[] m = Trm;
			return new XPoint(m[0] * x + m[2] * y + m[4], m[1] * x + m[3] * y + m[5]);
		}

		/// <summary>The distance of a page point along the baseline, in ems from the text origin.</summary>
		private double FromPage(XPoint p)
		{
			double[] m = Trm;
			double det = m[0] * m[3] - m[1] * m[2];
			if (det == 0) return 0;
			double dx = p.X - m[4], dy = p.Y - m[5];
			return (m[3] * dx - m[2] * dy) / det;
		}

		/// <summary>The start and end of the fragment along the baseline, in ems.</summary>
		private void GetExtent(out double x0, out double x1)
		{
			x0 = Advance(0, mStart);
			x1 = x0 + Advance(mStart, mLength);
		}

		/// <summary>The start and end of one char of the fragment along the baseline, in ems.</summary>
		private void GetCharExtent(int index, out double x0, out double x1)
		{
			x0 = Advance(0, mStart + index);
			x1 = x0 + Advance(mStart + index, 1);
		}

		private double Advance(int start, int length)
		{
			if (mOperator == null || length <= 0) return 0;
			if (mOperator.GetTextWidths().Length == 0) return length * DefaultCharWidth;
			return mOperator.GetTextWidth(start, length) / 1000.0;
		}
	}
}
