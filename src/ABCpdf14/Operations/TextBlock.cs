using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A node of the layout tree of a page: a leaf holds one paragraph; any other node holds
	/// blocks stacked one way, down the page in a column or across it in a row.
	/// </summary>
	[DebuggerDisplay("{Text}")]
	internal sealed class TextBlock
	{
		public List<TextBlock> Kids = new List<TextBlock>();
		public TextBlock Parent;
		public TextParagraph Para;
		public int BlockID;
		public bool IsColumn;
		public string CustomTag;
		/// <summary>The columns of a table block; null for blocks that are no table.</summary>
		public List<XRectStruct> TableColumns;
		/// <summary>The number of leading kids of a table block that are header rows.</summary>
		public int TableHeaderRows;

		/// <summary>An empty block that groups blocks across (horizontal) or down the page.</summary>
		public TextBlock(bool horizontal)
		{
			IsColumn = !horizontal;
		}

		/// <summary>A block of the given blocks, stacked down the page when column is set.</summary>
		public TextBlock(List<TextBlock> kids, bool column)
		{
			IsColumn = column;
			foreach (TextBlock kid in kids) { kid.Parent = this; Kids.Add(kid); }
		}

		private TextBlock(TextParagraph para)
		{
			Para = para;
			IsColumn = true;
		}

		/// <summary>One leaf block for each of count paragraphs from start.</summary>
		public static List<TextBlock> FromParas(List<TextParagraph> paras, int start, int count)
		{
			List<TextBlock> blocks = new List<TextBlock>(count);
			for (int i = start; i < start + count && i < paras.Count; i++) blocks.Add(new TextBlock(paras[i]));
			return blocks;
		}

		/// <summary>The rectangle that bounds the paragraph or the kids.</summary>
		public XRectStruct Rect
		{
			get
			{
				if (Para != null) return new XRectStruct(Para.Rect);
				XRectStruct r = new XRectStruct();
				bool first = true;
				foreach (TextBlock kid in Kids)
				{
					if (first) { r = kid.Rect; first = false; }
					else r.Union(kid.Rect);
				}
				return r;
			}
		}

		/// <summary>The ID of the page of the block's first paragraph (0 for an empty block).</summary>
		public int PageID
		{
			get
			{
				if (Para != null) return Para.PageID;
				return Kids.Count > 0 ? Kids[0].PageID : 0;
			}
		}

		/// <summary>The list style of the paragraph, or of the first kid.</summary>
		public TagUtils.ListType ListType
		{
			get
			{
				if (Para != null) return Para.ListType;
				return Kids.Count > 0 ? Kids[0].ListType : TagUtils.ListType.None;
			}
		}

		/// <summary>The most tab-separated cells on any line of the block.</summary>
		public int TabCount
		{
			get
			{
				int n = 0;
				if (Para != null) { foreach (TextLine line in Para.Lines) n = Math.Max(n, line.TabCount); }
				foreach (TextBlock kid in Kids) n = Math.Max(n, kid.TabCount);
				return n;
			}
		}

		/// <summary>The mean size of the kids in the direction they are stacked.</summary>
		public double MeanKidSize
		{
			get
			{
				if (Kids.Count == 0) return 0;
				double sum = 0;
				foreach (TextBlock kid in Kids) { XRectStruct r = kid.Rect; sum += IsColumn ? r.Height : r.Width; }
				return sum / Kids.Count;
			}
		}

		/// <summary>The number of levels below the block (0 for a leaf).</summary>
		public int Depth
		{
			get
			{
				int d = 0;
				foreach (TextBlock kid in Kids) d = Math.Max(d, kid.Depth + 1);
				return d;
			}
		}

		/// <summary>The text of the paragraphs, one a line.</summary>
		public string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				GetText(sb);
				return sb.ToString().TrimEnd('\r', '\n');
			}
		}

		/// <summary>Adds the block's text, one paragraph a line.</summary>
		public void GetText(StringBuilder sb)
		{
			if (Para != null) sb.AppendLine(Para.Text);
			foreach (TextBlock kid in Kids) kid.GetText(sb);
		}

		/// <summary>Adds a block as the last kid.</summary>
		public void Adopt(TextBlock block)
		{
			block.Parent = this;
			Kids.Add(block);
		}

		/// <summary>
		/// Adds a block as the last kid when it lines up with the block: on the same page, and
		/// overlapping it by at least half of the narrower of the two across the direction of
		/// stacking (the first kid is always taken). When others is given, the block is refused
		/// if the grown block would cover any other block of others.
		/// </summary>
		public bool Adopt(TextBlock block, List<TextBlock> others)
		{
			if (Kids.Count > 0)
			{
				if (block.PageID != PageID) return false;
				XRectStruct a = Rect, b = block.Rect;
				double overlap = IsColumn ? Math.Min(a.Right, b.Right) - Math.Max(a.Left, b.Left) : Math.Min(a.Top, b.Top) - Math.Max(a.Bottom, b.Bottom);
				double size = IsColumn ? Math.Min(a.Width, b.Width) : Math.Min(a.Height, b.Height);
				if (overlap < size / 2 || overlap <= 0) return false;
				if (others != null)
				{
					XRectStruct grown = a;
					grown.Union(b);
					foreach (TextBlock other in others)
					{
						if (other == block || other.Parent == this || Kids.Contains(other)) continue;
						if (other.PageID == PageID && grown.IntersectsWith(other.Rect)) return false;
					}
				}
			}
			Adopt(block);
			return true;
		}

		/// <summary>The first block of blocks, other than this one and except, that this one overlaps; or null.</summary>
		public TextBlock Intersects(IEnumerable<TextBlock> blocks, TextBlock except)
		{
			XRectStruct r = Rect;
			foreach (TextBlock b in blocks)
			{
				if (b == this || b == except || b.PageID != PageID) continue;
				if (r.IntersectsWith(b.Rect)) return b;
			}
			return null;
		}

		/// <summary>
		/// Puts the kids in reading order, down the tree: a column from the top (or the bottom),
		/// a row from the left (or the right).
		/// </summary>
		public void Sort(bool leftToRight, bool topToBottom)
		{
			foreach (TextBlock kid in Kids) kid.Sort(leftToRight, topToBottom);
			if (IsColumn)
				Kids.Sort((a, b) => topToBottom ? b.Rect.Top.CompareTo(a.Rect.Top) : a.Rect.Top.CompareTo(b.Rect.Top));
			else
				Kids.Sort((a, b) => leftToRight ? a.Rect.Left.CompareTo(b.Rect.Left) : b.Rect.Left.CompareTo(a.Rect.Left));
		}

		/// <summary>Sorts blocks from the top down, and blocks whose tops lie within tolerance from the left.</summary>
		public static void SortTopToBottomLeftToRight(List<TextBlock> blocks, double tolerance)
		{
			blocks.Sort((a, b) =>
			{
				XRectStruct ra = a.Rect, rb = b.Rect;
				if (Math.Abs(ra.Top - rb.Top) > tolerance) return rb.Top.CompareTo(ra.Top);
				return ra.Left.CompareTo(rb.Left);
			});
		}

		/// <summary>Adds the leaf blocks below the block (the block itself when it is a leaf), in order.</summary>
		public void GetLeafNodes(TextBlock parent, List<TextBlock> leaves)
		{
			if (Para != null) { leaves.Add(this); return; }
			foreach (TextBlock kid in Kids) kid.GetLeafNodes(this, leaves);
		}

		/// <summary>Adds the paragraphs below the block in order, and returns the list.</summary>
		public List<TextParagraph> GetTextParagraphs(List<TextParagraph> paragraphs)
		{
			if (Para != null) paragraphs.Add(Para);
			foreach (TextBlock kid in Kids) kid.GetTextParagraphs(paragraphs);
			return paragraphs;
		}

		/// <summary>The first paragraph below the block, or null.</summary>
		public TextParagraph GetTextParagraph()
		{
			if (Para != null) return Para;
			foreach (TextBlock kid in Kids)
			{
				TextParagraph p = kid.GetTextParagraph();
				if (p != null) return p;
			}
			return null;
		}
	}
}
