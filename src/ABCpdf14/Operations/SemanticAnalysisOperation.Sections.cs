using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Operations
{
	internal sealed partial class SemanticAnalysisOperation
	{
		/// <summary>The layout method used in detecting page structure.</summary>
		public AccessibilityOperation.LayoutMethod Layout { get; set; }

		private sealed partial class Helper
		{
			/// <summary>Orders paragraphs by the place of their page in the document, then as they were read.</summary>
			public int Compare(TextParagraph a, TextParagraph b)
			{
				int pa, pb;
				if (!pageMap.TryGetValue(a.PageID, out pa)) pa = int.MaxValue;
				if (!pageMap.TryGetValue(b.PageID, out pb)) pb = int.MaxValue;
				if (pa != pb) return pa.CompareTo(pb);
				return a.ParaID.CompareTo(b.ParaID);
			}
		}

		/// <summary>
		/// A section of the document: a header paragraph (its style and size), the paragraphs of
		/// body text under it (count) and its sub-sections.
		/// </summary>
		private sealed partial class ST
		{
			public static ST Create(string name, double fontSize, ST parent)
			{
				ST st = new ST();
				st.name = name;
				st.fontSize = fontSize;
				st.parent = parent;
				if (parent != null) parent.kids.Add(st);
				return st;
			}

			/// <summary>
			/// Takes the next paragraph and returns the section that is current after it. Text of
			/// a non-body style (css null) belongs to the current section. A paragraph of a body
			/// style starts a section: it closes the current sections whose headers are no larger
			/// or of the same style, and opens under the nearest one left.
			/// </summary>
			public ST process(string css, int index, double size, Dictionary<string, List<ST>> sections)
			{
				if (css == null)
				{
					count++;
					return this;
				}
				ST node = this;
				while (node.parent != null && (node.fontSize <= size || node.name == css)) node = node.parent;
				ST st = Create(css, size, node);
				st.index = index;
				List<ST> list;
				if (!sections.TryGetValue(css, out list)) { list = new List<ST>(); sections[css] = list; }
				list.Add(st);
				return st;
			}

			/// <summary>
			/// Ends the tree: a section with no text and no sub-sections is no header and is
			/// dropped; counts then include the sub-sections.
			/// </summary>
			public void process()
			{
				foreach (ST kid in kids) kid.process();
				kids.RemoveAll(k => k.count == 0 && k.kids.Count == 0);
				foreach (ST kid in kids) count += kid.count;
			}

			/// <summary>Gives each header paragraph its level: one more than its parent's, at most max.</summary>
			public void process(int[] levels, int depth, int max)
			{
				foreach (ST kid in kids)
				{
					if (kid.index >= 0 && kid.index < levels.Length) levels[kid.index] = Math.Min(depth + 1, max);
					kid.process(levels, depth + 1, max);
				}
			}
		}
	}
}
