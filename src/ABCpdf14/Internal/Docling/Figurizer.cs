using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Handles;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// Sets the bounding box attribute of each Figure structure element to the area its marked
	/// content covers on its page.
	/// </summary>
	internal class Figurizer : ContentStreamScanner
	{
		/// <summary>
		/// The area drawn in each marked content ID of the page scanned.
		/// </summary>
		Dictionary<int, XRect> areas;

		/// <summary>
		/// The IDs of the marked content sequences open, innermost last; -1 where one has none.
		/// </summary>
		List<int> open;

		List<XPoint> path;
		IDictionary<string, Atom> xobjects;

		public Figurizer()
			: base()
		{
			var list = new List<string>();

			list.AddRange(ContentStreamScanner.OperatorCategories.SpecialGraphicsState);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextObjects);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextPositioning);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextShowing);
			list.AddRange(ContentStreamScanner.OperatorCategories.TextState);

			// Marked content, XObjects, and the path operators that build and paint.
			list.AddRange(new[] { "BMC", "BDC", "EMC", "Do", "m", "l", "c", "v", "y", "re", "n", "S", "s", "f", "F", "f*", "B", "B*", "b", "b*" });

			Operators = new HashSet<string>(list);
		}

		public static void AddBBoxes(Doc doc)
		{
			var figurizer = new Figurizer();

			// Each page is scanned once, when a figure first needs it.
			var pages = new Dictionary<int, Dictionary<int, XRect>>();

			foreach (var figure in new Structure(doc).FindElementsByType("Figure"))
			{
				var rect = new XRect();
				var kids = figure.Host.Resolve(Atom.GetItem(figure.Atom, "K"));

				// K holds a kid or an array of them: a marked content ID on the element's page, or
				// a marked content reference that may name a page of its own. Kids that are
				// structure elements have no MCID.
				foreach (var kid in kids is ArrayAtom ? (IEnumerable<Atom>)kids : new[] { kids })
				{
					var mcr = figure.Host.Resolve(kid) is DictAtom ? new MarkedContentReferenceElement(kid, figure.Host) : null;
					var num = figure.Host.Resolve(kid) as NumAtom;
					var mcid = mcr != null ? mcr.EntryMCID : num != null ? num.Num : (int?)null;
					var pg = mcr != null && mcr.EntryPg != null ? mcr.EntryPg : figure.EntryPg;
					var page = pg != null ? pg.Object as Page : null;

					if (mcid == null || page == null)
					{
						continue;
					}

					Dictionary<int, XRect> found;

					if (!pages.TryGetValue(page.ID, out found))
					{
						found = figurizer.Scan(page);
						pages[page.ID] = found;
					}

					XRect area;

					if (found.TryGetValue(mcid.Value, out area))
					{
						rect.Union(area);
					}
				}

				if (rect.HasArea)
				{
					figure.SetBBox(rect);
				}
			}
		}

		Dictionary<int, XRect> Scan(Page page)
		{
			areas = new Dictionary<int, XRect>();
			open = new List<int>();
			path = new List<XPoint>();
			xobjects = page.GetResourceMap(page.ID, "XObject");

			Process(page, ArrayAtom.FromContentLayers(page.GetLayers()));

			return areas;
		}

		public override void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos)
		{
			base.ProcessItem(owner, contents, op, pos);

			var args = OpAtom.GetParameters(contents, pos);

			switch (op)
			{
				case "BMC":
					open.Add(-1);
					break;
				case "BDC":
					var mcid = args.Length > 1 ? owner.Resolve(Atom.GetItem(args[1], "MCID")) as NumAtom : null;
					open.Add(mcid != null ? mcid.Num : -1);
					break;
				case "EMC":
					if (open.Count > 0) open.RemoveAt(open.Count - 1);
					break;
				case "m":
				case "l":
				case "c":
				case "v":
				case "y":
					// The operands are the points of the segment, as x y pairs.
					for (int i = 0; i + 1 < args.Length; i += 2)
					{
						path.Add(new XPoint(Atom.GetDouble(args[i]), Atom.GetDouble(args[i + 1])));
					}
					break;
				case "re":
					if (args.Length == 4)
					{
						path.AddRange(XRect.FromSides(Atom.GetDouble(args[0]), Atom.GetDouble(args[1]), Atom.GetDouble(args[0]) + Atom.GetDouble(args[2]), Atom.GetDouble(args[1]) + Atom.GetDouble(args[3])).GetCorners());
					}
					break;
				case "n":
					path.Clear();
					break;
				case "Do":
					Atom xobject;
					if (args.Length > 0 && xobjects.TryGetValue(Atom.GetName(args[0]), out xobject))
					{
						// An image fills the unit square; a form its bounding box through its matrix
						// (none being the identity).
						var form = owner.ResolveObj(xobject) as FormXObject;
						var corners = (form != null ? form.BBox : XRect.FromSides(0.0, 0.0, 1.0, 1.0)).GetCorners();
						Add(form != null && form.Matrix != null ? form.Matrix.TransformPoints(corners) : corners);
					}
					break;
				case "S":
				case "s":
				case "f":
				case "F":
				case "f*":
				case "B":
				case "B*":
				case "b":
				case "b*":
					Add(path.ToArray());
					path.Clear();
					break;
			}
		}

		public override void ShowText(List<int> codes, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
			// The text's box, one em high or wide, on the page.
			var rc = !vertical
				? XRect.FromSides(0.0, 0.0, advanceTotal, 1.0)
				: XRect.FromSides(0.0, 0.0, 1.0, advanceTotal);

			AddArea(XRect.FromPoints(Text.GetTextRenderingMatrix(State).TransformPoints(rc.GetCorners())));
		}

		/// <summary>
		/// Adds points in user space, mapped to the page by the current transformation matrix.
		/// </summary>
		void Add(XPoint[] points)
		{
			if (points.Length == 0)
			{
				return;
			}

			var ctm = State.Transform;

			AddArea(XRect.FromPoints(new XTransform(ctm.Matrix00, ctm.Matrix01, ctm.Matrix10, ctm.Matrix11, ctm.Matrix20, ctm.Matrix21).TransformPoints(points)));
		}

		/// <summary>
		/// Adds an area on the page to each marked content sequence open.
		/// </summary>
		void AddArea(XRect rect)
		{
			foreach (var mcid in open)
			{
				XRect area;

				if (mcid < 0)
				{
					continue;
				}

				if (areas.TryGetValue(mcid, out area))
				{
					area.Union(rect);
				}
				else
				{
					areas[mcid] = rect.Clone();
				}
			}
		}
	}
}
