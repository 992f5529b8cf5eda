using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Lines of text that read as one paragraph: the same page, turn and size of text, each line
	/// just below the one before and overlapping it across. An image or annotation line is a
	/// paragraph of its own, as is each list item. The style of the paragraph is that of its first
	/// line.
	/// </summary>
	[DebuggerDisplay("{Text}")]
	internal sealed class TextParagraph
	{
		public int ParaID;
		public List<TextLine> Lines = new List<TextLine>();
		public TextBlock Block;
		public double LineSpacing;

		public TextParagraph(TextLine line)
		{
			Lines.Add(line);
		}

		private TextLine First { get { return Lines[0]; } }

		public int PageID { get { return First.PageID; } }
		public PixMap PixMap { get { return First.PixMap; } }
		public Annotation Annotation { get { return First.Annotation; } }
		public TagUtils.ListType ListType { get { return First.ListType; } }
		public double FontSize { get { return First.FontSize; } }
		public string FontColor { get { return First.FontColor; } }
		public int FontWeight { get { return First.FontWeight; } }
		public bool FontItalic { get { return First.FontItalic; } }
		public bool FontOblique { get { return First.FontOblique; } }
		public int Rotation { get { return First.Rotation; } }

		/// <summary>The tag given to the paragraph's block, if any (for example for repeated headers).</summary>
		public string CustomTag { get { return Block == null ? null : Block.CustomTag; } }

		/// <summary>The rectangle that bounds every line.</summary>
		public XRect Rect
		{
			get
			{
				XRect r = new XRect(First.Rect);
				foreach (TextLine line in Lines) r.Union(line.Rect);
				return r;
			}
		}

		/// <summary>The text of the lines, one a line.</summary>
		public string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (TextLine line in Lines)
				{
					if (sb.Length > 0) sb.Append('\n');
					sb.Append(line.Text);
				}
				return sb.ToString();
			}
		}

		/// <summary>The number of characters of the lines.</summary>
		public int Characters
		{
			get
			{
				int n = 0;
				foreach (TextLine line in Lines) n += line.Text == null ? 0 : line.Text.Length;
				return n;
			}
		}

		/// <summary>
		/// Takes the line into the paragraph when it continues it: text (no image or annotation) on
		/// the same page and turn, no new list item, a size within tolerance (a fraction) of the
		/// paragraph's, below the last line by no more than one and a half line heights and
		/// overlapping it across. The first line taken sets LineSpacing, the gap between lines.
		/// </summary>
		public bool Adopt(TextLine line, TextLine next, double tolerance)
		{
			TextLine last = Lines[Lines.Count - 1];
			if (line == null || line.PixMap != null || line.Annotation != null || PixMap != null || Annotation != null) return false;
			if (line.PageID != PageID || line.Rotation != Rotation) return false;
			if (line.ListType != TagUtils.ListType.None) return false;
			if (Math.Abs(line.FontSize - FontSize) > tolerance * Math.Max(FontSize, line.FontSize)) return false;
			double height = Math.Max(last.Rect.Height, line.Rect.Height);
			double gap = last.Rect.Bottom - line.Rect.Top;
			if (gap < -height / 2 || gap > height * 1.5) return false;
			double overlap = Math.Min(last.Rect.Right, line.Rect.Right) - Math.Max(last.Rect.Left, line.Rect.Left);
			if (overlap <= 0) return false;
			if (Lines.Count == 1) LineSpacing = Math.Max(0, last.Rect.Bottom - line.Rect.Bottom - line.Rect.Height);
			Lines.Add(line);
			return true;
		}

		/// <summary>The CSS of the paragraph's character style: font family, size, colour, style and weight.</summary>
		public string GetLineCSS()
		{
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(First.FontFamily)) TagUtils.CssMakeFontFamilyStyle(sb, First.FontFamily);
			TagUtils.CssMakeFontSizeStyle(sb, FontSize);
			TagUtils.CssMakeColorStyle(sb, FontColor, false);
			TagUtils.CssMakeFontStyleStyle(sb, FontItalic, FontOblique, false);
			TagUtils.CssMakeFontWeightStyle(sb, FontWeight, false);
			return sb.ToString();
		}

		/// <summary>The CSS of the paragraph's layout: its line height when it has more than one line.</summary>
		public string GetParaCSS()
		{
			if (Lines.Count <= 1 && LineSpacing == 0) return string.Empty;
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "line-height: {0}pt; ", Math.Round(FontSize + LineSpacing, 2));
		}

		/// <summary>
		/// How the lines sit in the paragraph: justified when every line but the last fills it,
		/// else left, right or centred by which edges the lines share; None for one line unless
		/// force is set (then Left).
		/// </summary>
		public TagUtils.TextAlign GetTextAlign(bool force)
		{
			if (Lines.Count < 2) return force ? TagUtils.TextAlign.Left : TagUtils.TextAlign.None;
			XRect r = Rect;
			double lenient = TagUtils.ArbitraryTextAlignmentLeniency;
			bool left = true, right = true, center = true, justify = true;
			for (int i = 0; i < Lines.Count; i++)
			{
				XRect l = Lines[i].Rect;
				bool atLeft = Math.Abs(l.Left - r.Left) <= lenient, atRight = Math.Abs(l.Right - r.Right) <= lenient;
				left &= atLeft;
				right &= atRight;
				center &= Math.Abs((l.Left + l.Right) / 2 - (r.Left + r.Right) / 2) <= lenient;
				if (i < Lines.Count - 1) justify &= atLeft && atRight;
			}
			if (left && right) return TagUtils.TextAlign.Justify;
			if (justify) return TagUtils.TextAlign.Justify;
			if (left) return TagUtils.TextAlign.Left;
			if (right) return TagUtils.TextAlign.Right;
			if (center) return TagUtils.TextAlign.Center;
			return force ? TagUtils.TextAlign.Left : TagUtils.TextAlign.None;
		}
	}
}
