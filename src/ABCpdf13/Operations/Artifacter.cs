/*
 * Marks header and footer text in a page's content as pagination artifacts. Scan takes the header
 * and footer rectangles, and the base scanner walks the page's operators. ShowText counts each
 * text run whose box falls in the footer, in the header, or elsewhere, and ProcessItem resets
 * these counters at each marked-content begin. At the matching end it records a Range when all the
 * text inside lay in one of the two areas. Compact merges touching ranges, Artifact wraps each
 * range in Artifact BDC/EMC, and a changed array replaces the page's content.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {

	/// <summary>
	/// Tags content commands identified as header or footer with
	/// the 'Artifact' markup.
	/// </summary>
	internal class Artifacter : ContentStreamScanner {

		/// <summary>
		/// The base scanner is given only the special-graphics-state and text operator categories,
		/// as one de-duplicated set.
		/// </summary>
		public Artifacter() : base() {

			List<string> ops = new List<string>();
			ops.AddRange(OperatorCategories.SpecialGraphicsState);
			ops.AddRange(OperatorCategories.TextObjects);
			ops.AddRange(OperatorCategories.TextPositioning);
			ops.AddRange(OperatorCategories.TextShowing);
			ops.AddRange(OperatorCategories.TextState);
			base.Operators = new HashSet<string>(ops);
		}

		/// <summary>
		/// A child scanner shares the parent's operator set instance instead of building a new one.
		/// </summary>
		public Artifacter(Artifacter parent) : base(parent) {
			base.Operators = parent.Operators;
		}

		public void Scan(Page page, XRect header, XRect footer) {

			// A rectangle that is null or has no area is ignored, and with neither usable the page
			// is left untouched.
			bool doheader = header != null && header.HasArea;
			bool dofooter = footer != null && footer.HasArea;
			if (!doheader && !dofooter) return;

			ArrayAtom contents = ArrayAtom.FromContentLayers(page.GetLayers());

			this.headerRect = header;
			this.footerRect = footer;
			// These fields are per-scan state, so one instance must not scan two pages at the same
			// time.
			this.ranges = new List<Range>();

			// The ProcessItem and ShowText overrides below fill the ranges list during this pass.
			Process(page, contents);

			int count = contents.Count;
			Artifact(Compact(this.ranges), contents);
			// Each inserted marker adds items, so an unchanged count means no range was found and
			// the page's content is kept as it was.
			if (count != contents.Count) {
				byte[] data = contents.GetData();
				StreamObject so = new StreamObject(page.Soup);
				// The first and last bytes of the array's serialized form are dropped so that only
				// its items are stored. The old Contents entry is then removed and replaced by
				// this single layer.
				so.SetData(data, 1, data.Length - 2);
				Atom.RemoveItem(page.Atom, Keys.Contents);
				page.AddLayer(so);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect headerRect;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect footerRect;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int headerCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int footerCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int otherCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Range> ranges;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int markStart;

		/// <summary>
		/// The positions recorded here are indexes into the content array, so a range runs from the
		/// begin operator to the end operator, inclusive.
		/// </summary>
		public override void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos) {
			base.ProcessItem(owner, contents, op, pos);
			if (op == Ops.BeginMarkedContent) {
				// The counters are reset only at a begin, so text before the first marked sequence
				// adds to that sequence's counts.
				this.headerCount = this.footerCount = this.otherCount = 0;
				this.markStart = pos;
			} else if (op == Ops.EndMarkedContent) {
				// A sequence qualifies only if all its text lies in one area. A mix of header and
				// footer with no other text records nothing.
				if (this.headerCount > 0 && this.footerCount == 0 && this.otherCount == 0) {
					ranges.Add(new Range(this.markStart, pos, Range.AreaType.Header));
				}
				if (this.headerCount == 0 && this.footerCount > 0 && this.otherCount == 0) {
					ranges.Add(new Range(this.markStart, pos, Range.AreaType.Footer));
				}
				// Any text outside both rectangles calls Abort.
				if (this.otherCount > 0) Abort();
			}
		}

		public override void ShowText(List<int> codes, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical) {

			// Builds a box in text space that is one unit high and as wide as the run's total
			// advance, or swapped for vertical text. The text rendering matrix maps its corners,
			// and the box bounding those points is then tested.
			XRect nw = vertical ? XRect.FromSides(0, 0, 1, advanceTotal) : XRect.FromSides(0, 0, advanceTotal, 1);
			XRect tx = XRect.FromPoints(Text.GetTextRenderingMatrix(base.State).TransformPoints(nw.GetCorners()));

			// The footer is tested first, so a box inside both rectangles counts as footer.
			if (this.footerRect != null && this.footerRect.Contains(tx)) { this.footerCount++; return; }
			if (this.headerRect != null && this.headerRect.Contains(tx)) { this.headerCount++; return; }
			this.otherCount++;
		}

		/// <summary>
		/// Two ranges are merged when they share an area and the second starts at the index right
		/// after the first ends. For example, Header 3–10 and Header 11–20 become 3–20, while 3–10
		/// and 12–20 stay apart. Merging sets End on the Range object itself, which is shared with
		/// the input list.
		/// </summary>
		public static List<Range> Compact(List<Range> items) {
			if (items == null) return null;
			List<Range> compacted = new List<Range>();
			foreach (Range item in items) {
				Range last = compacted.Count > 0 ? compacted[compacted.Count - 1] : null;
				if (last != null && item.Area == last.Area && item.Start == last.End + 1) {
					last.End = item.End;
				} else {
					compacted.Add(item);
				}
			}
			return compacted;
		}

		/// <summary>
		/// The list is reversed in place so that later ranges are edited first, which keeps earlier
		/// indexes valid. Within a range, EMC goes after End before BDC goes at Start, because
		/// inserting at Start first would shift End by one.
		/// </summary>
		public static void Artifact(List<Range> items, ArrayAtom contents) {
			if (items == null) return;
			string bmheader = "/Artifact <</Type/Pagination/Subtype/Header>>BDC";
			string bmfooter = "/Artifact <</Type/Pagination/Subtype/Footer>>BDC";
			string em = "EMC";
			items.Reverse();
			foreach (Range item in items) {
				contents.InsertRange(item.End + 1, ArrayAtom.FromContentStream(em));
				string bm = item.Area == Range.AreaType.Header ? bmheader : bmfooter;
				contents.InsertRange(item.Start, ArrayAtom.FromContentStream(bm));
			}
		}


		[DebuggerDisplay(@"\{ {Start} to {End} of {Area} \}")]
		public class Range {

			/// <summary>
			/// Start and End are inclusive item indexes in the content array.
			/// </summary>
			public int Start;
			public int End;
			public AreaType Area;

			public Range(int start, int end, AreaType area) {
				this.Start = start;
				this.End = end;
				this.Area = area;
			}

			public enum AreaType {
				Header,
				Footer
			}
		}
	}

}
