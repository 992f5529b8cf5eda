/*
 * Marks the text objects of a page that lie entirely in a header or footer rectangle as artifacts,
 * by wrapping them in marked-content operators. ProcessItem resets tallies at each BT. ShowText
 * classifies each text run by where its box lands, and ProcessItem records a BT–ET index span at
 * the matching ET. Any text object with a run outside both regions calls Abort. Once Process
 * finishes, Compact merges adjacent spans and Artifact inserts the marking operators. Scan then
 * rewrites the page's content only if something was inserted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Handles;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// Marks text blocks lying in header or footer regions as artifacts.
	/// </summary>
	internal class Artifacter : ContentStreamScanner
	{
		/// <summary>
		/// Regions passed to Scan; ShowText tests each run's box against them, checking the footer
		/// first.
		/// </summary>
		XRect header;
		XRect footer;

		/// <summary>
		/// Tallies for the current text object, reset at BT and judged at ET.
		/// </summary>
		int headerCount;
		int footerCount;
		int otherCount;

		/// <summary>
		/// Content-array spans from BT to ET of text objects lying wholly in one region, in the
		/// order found.
		/// </summary>
		List<Range> ranges;
		int textStart;

		public Artifacter()
			: base()
		{
			// Limits the scanner to the operators needed to track text placement: special graphics
			// state plus the text object, positioning, showing and state categories.
			var list = new List<string>();

			list.AddRange(ContentStreamScanner.OperatorCategories.SpecialGraphicsState);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextObjects);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextPositioning);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextShowing);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextState);

			Operators = new HashSet<string>(list);
		}

		/// <summary>
		/// Shares the parent's operator set instead of building a new one.
		/// </summary>
		public Artifacter(Artifacter parent)
			: base(parent)
		{
			Operators = parent.Operators;
		}

		public void Scan(Page page, XRect header, XRect footer)
		{
			// A null or zero-area region is ignored; with neither usable the page is left
			// untouched.
			var isHeader = header != null && header.HasArea;
			var isFooter = footer != null && footer.HasArea;

			if (!isHeader && !isFooter)
			{
				return;
			}

			var contents = ArrayAtom.FromContentLayers(page.GetLayers());

			this.header = header;
			this.footer = footer;

			ranges = new List<Range>();

			Process(page, contents);

			var count = contents.Count;

			Artifact(Compact(ranges), contents);

			// Insertions only add items, so a changed count means at least one block was marked;
			// the edited array then becomes one new stream that replaces the page's Contents.
			if (count != contents.Count)
			{
				var data = contents.GetData();

				var outer = new StreamObject(page.Soup);

				// Skips the first and last byte of the serialized array, its enclosing delimiters,
				// so only the operators are stored.
				outer.SetData(data, 1, data.Length - 2);

				Atom.RemoveItem(page.Atom, "Contents");

				page.AddLayer(outer);
			}
		}

		public override void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos)
		{
			base.ProcessItem(owner, contents, op, pos);

			if (op == "BT")
			{
				headerCount = footerCount = otherCount = 0;
				textStart = pos;
			}
			else if (op == "ET")
			{
				// A block is recorded only when all its runs fell in one region. A block with no
				// runs, or one split between header and footer with none elsewhere, stays
				// unmarked.
				if (headerCount > 0 && footerCount == 0 && otherCount == 0) ranges.Add(new Range(textStart, pos, Range.AreaType.Header));
				if (headerCount == 0 && footerCount > 0 && otherCount == 0) ranges.Add(new Range(textStart, pos, Range.AreaType.Footer));
				if (otherCount > 0) Abort();
			}
		}

		public override void ShowText(List<int> codes, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
			// The run's box in text space is its total advance long and one unit tall, or the
			// reverse for vertical text. Its corners are mapped by the text rendering matrix and
			// bounded to give a page-space rectangle.
			var rc = !vertical
				? XRect.FromSides(0.0, 0.0, advanceTotal, 1.0)
				: XRect.FromSides(0.0, 0.0, 1.0, advanceTotal);

			var pt = XRect.FromPoints(Text.GetTextRenderingMatrix(State).TransformPoints(rc.GetCorners()));

			// A run whose box lies in both regions counts as footer.
			if (footer != null && footer.Contains(pt))
			{
				footerCount++;
			}
			else if (header != null && header.Contains(pt))
			{
				headerCount++;
			}
			else
			{
				otherCount++;
			}
		}

		/// <summary>
		/// Merges ranges of one area where the next starts one index after the previous ends; e.g.
		/// Header 3–10 and Header 11–20 become Header 3–20. The earlier Range is extended in place,
		/// so the input's objects change too.
		/// </summary>
		public static List<Range> Compact(List<Range> items)
		{
			if (items == null)
			{
				return null;
			}

			var compact = new List<Range>();

			foreach (var item in items)
			{
				var last = compact.Count > 0 ? compact[compact.Count - 1] : null;

				if (last != null && item.Area == last.Area && item.Start == last.End + 1)
				{
					last.End = item.End;
				}
				else
				{
					compact.Add(item);
				}
			}

			return compact;
		}

		public static void Artifact(List<Range> items, ArrayAtom contents)
		{
			if (items == null)
			{
				return;
			}

			const string BMC = "/Artifact BMC\n/Artifact<</Type /Pagination >>BDC\n";
			const string BMC2 = "/Artifact BMC\n/Artifact<</Type /Layout >>BDC";
			const string EMC = "EMC\nEMC\n";

			// Working from the last range back keeps earlier indices valid; the reversal also
			// reorders the caller's list. In each range the closing EMC goes after End before the
			// opening pair goes in at Start, so Start still points at BT.
			items.Reverse();

			foreach (var item in items)
			{
				contents.InsertRange(item.End + 1, ArrayAtom.FromContentStream(EMC));

				// Header blocks get the Pagination artifact type and footer blocks the Layout
				// type; each opens two nested marked-content sections, closed by the two EMC.
				var bmc = item.Area == Range.AreaType.Header ? BMC : BMC2;

				contents.InsertRange(item.Start, ArrayAtom.FromContentStream(bmc));
			}
		}

		[DebuggerDisplay("\\{ {Start} to {End} of {Area} \\}")]
		public class Range
		{
			/// <summary>
			/// Start is the content-array index of BT and End that of the matching ET.
			/// </summary>
			public int Start;
			public int End;

			public Range(int start, int end, AreaType area)
			{
				Start = start;
				End = end;
				Area = area;
			}

			public AreaType Area;
			public enum AreaType
			{
				Header,
				Footer
			}
		}
	}
}
