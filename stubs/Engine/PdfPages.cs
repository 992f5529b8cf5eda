// Stand-in for the native engine (see README, "Stand-ins"): the page tree. Lists the pages in
// order (walking /Kids depth first, skipping cycles), reads inherited page attributes through
// /Parent, and inserts and removes pages, keeping /Count up to date along the parent chain.
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Page tree operations (managed stand-in).</summary>
	internal static class PdfPages
	{
		/// <summary>An attribute of a page or page tree node, looked up through /Parent.</summary>
		public static NAtom Inherited(PdfObject obj, string key)
		{
			PdfStore store = obj.Store;
			HashSet<PdfObject> seen = new HashSet<PdfObject>();
			while (obj != null && seen.Add(obj))
			{
				NAtom value = AtomOps.DictGet(obj.Atom, key);
				if (!AtomOps.IsNull(value)) return store == null ? value : store.Resolve(value);
				if (store == null) break;
				obj = store.Deref(AtomOps.DictGet(obj.Atom, "Parent"));
			}
			return default(NAtom);
		}

		/// <summary>
		/// A page box as left, bottom, right, top: MediaBox inherited through the page tree,
		/// CropBox defaulting to MediaBox, and TrimBox, BleedBox and ArtBox defaulting to CropBox.
		/// Null when there is none.
		/// </summary>
		public static double[] Box(PdfObject page, string name)
		{
			NAtom box = name == "MediaBox" || name == "CropBox" ? Inherited(page, name) : AtomOps.DictGet(page.Atom, name);
			if (page.Store != null) box = page.Store.Resolve(box);
			if (AtomOps.ArrayCount(box) != 4)
			{
				if (name == "MediaBox") return null;
				return Box(page, name == "CropBox" ? "MediaBox" : "CropBox");
			}
			double[] v = new double[4];
			for (int i = 0; i < 4; i++)
			{
				NAtom item = AtomOps.ArrayGet(box, i);
				if (page.Store != null) item = page.Store.Resolve(item);
				if (!AtomOps.TryGetNumber(item, out v[i])) return null;
			}
			return new[] { Math.Min(v[0], v[2]), Math.Min(v[1], v[3]), Math.Max(v[0], v[2]), Math.Max(v[1], v[3]) };
		}

		/// <summary>The pages of the tree under root, in order.</summary>
		public static List<PdfObject> List(PdfStore store, int root)
		{
			List<PdfObject> pages = new List<PdfObject>();
			Walk(store, store.Get(root), pages, new HashSet<PdfObject>());
			return pages;
		}

		private static void Walk(PdfStore store, PdfObject node, List<PdfObject> pages, HashSet<PdfObject> seen)
		{
			if (node == null || !seen.Add(node)) return;
			string type;
			AtomOps.TryGetName(AtomOps.DictGet(node.Atom, "Type"), out type);
			NAtom kids = store.Resolve(AtomOps.DictGet(node.Atom, "Kids"));
			if (type == "Page" || (type != "Pages" && AtomOps.IsNull(kids)))
			{
				pages.Add(node);
				return;
			}
			int n = AtomOps.ArrayCount(kids);
			for (int i = 0; i < n; i++) Walk(store, store.Deref(AtomOps.ArrayGet(kids, i)), pages, seen);
		}

		/// <summary>Inserts a page after another page (or first in the root when after is null).</summary>
		public static void Insert(PdfStore store, int root, PdfObject page, PdfObject after)
		{
			PdfObject parent = after == null ? null : store.Deref(AtomOps.DictGet(after.Atom, "Parent"));
			if (parent == null) parent = store.Get(root);
			NAtom kids = store.Resolve(AtomOps.DictGet(parent.Atom, "Kids"));
			if (!AtomOps.IsArray(kids))
			{
				kids = AtomOps.NewArray();
				AtomOps.DictSet(parent.Atom, "Kids", kids);
			}
			int index = AtomOps.ArrayCount(kids);
			if (after != null)
			{
				for (int i = 0; i < AtomOps.ArrayCount(kids); i++)
				{
					int id;
					if (AtomOps.TryGetRef(AtomOps.ArrayGet(kids, i), out id) && id == after.Id) { index = i + 1; break; }
				}
			}
			else index = 0;
			AtomOps.ArrayInsert(kids, index, AtomOps.NewRef(page.Id, page.Gen));
			AtomOps.DictSet(page.Atom, "Parent", AtomOps.NewRef(parent.Id, parent.Gen));
			AddCount(store, parent, 1);
		}

		/// <summary>Takes a page out of its parent's /Kids.</summary>
		public static void Remove(PdfStore store, PdfObject page)
		{
			PdfObject parent = store.Deref(AtomOps.DictGet(page.Atom, "Parent"));
			if (parent == null) return;
			NAtom kids = store.Resolve(AtomOps.DictGet(parent.Atom, "Kids"));
			for (int i = AtomOps.ArrayCount(kids) - 1; i >= 0; i--)
			{
				int id;
				if (AtomOps.TryGetRef(AtomOps.ArrayGet(kids, i), out id) && id == page.Id)
				{
					AtomOps.ArrayRemoveAt(kids, i);
					AddCount(store, parent, -1);
				}
			}
		}

		private static void AddCount(PdfStore store, PdfObject node, int delta)
		{
			HashSet<PdfObject> seen = new HashSet<PdfObject>();
			while (node != null && seen.Add(node))
			{
				double count;
				if (!AtomOps.TryGetNumber(store.Resolve(AtomOps.DictGet(node.Atom, "Count")), out count)) count = 0;
				AtomOps.DictSet(node.Atom, "Count", AtomOps.NewNumber((int)count + delta));
				node = store.Deref(AtomOps.DictGet(node.Atom, "Parent"));
			}
		}
	}
}
