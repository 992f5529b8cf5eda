// Stand-in for the native engine (see README, "Stand-ins"): the outline (bookmark) tree. Items
// are chained through /First, /Last, /Next and /Prev under their /Parent; /Count is the number of
// visible descendants, negative when the item is closed. Items are listed, opened and closed,
// detached, and attached or inserted under a parent; the destination page is read from /Dest
// (or a GoTo action's /D) and set as /Dest [page /XYZ null null null].
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Outline tree operations (managed stand-in).</summary>
	internal static class PdfOutlines
	{
		private static PdfObject Get(PdfObject item, string key)
		{
			return item.Store == null ? null : item.Store.Deref(AtomOps.DictGet(item.Atom, key));
		}

		private static void Link(PdfObject item, string key, PdfObject target)
		{
			if (target == null) AtomOps.DictRemove(item.Atom, key);
			else AtomOps.DictSet(item.Atom, key, AtomOps.NewRef(target.Id, target.Gen));
		}

		/// <summary>The children of an item, first to last (a cycle ends the list).</summary>
		public static List<PdfObject> Kids(PdfObject item)
		{
			List<PdfObject> kids = new List<PdfObject>();
			HashSet<PdfObject> seen = new HashSet<PdfObject>();
			for (PdfObject kid = Get(item, "First"); kid != null && seen.Add(kid); kid = Get(kid, "Next")) kids.Add(kid);
			return kids;
		}

		private static int Count(PdfObject item)
		{
			double d;
			return AtomOps.TryGetNumber(AtomOps.DictGet(item.Atom, "Count"), out d) ? (int)d : 0;
		}

		/// <summary>The number of visible descendants an item adds when open.</summary>
		private static int Visible(PdfObject item)
		{
			int n = 0;
			foreach (PdfObject kid in Kids(item)) n += 1 + (Count(kid) > 0 ? Visible(kid) : 0);
			return n;
		}

		/// <summary>Sets /Count of an item and its ancestors from their children.</summary>
		private static void Recount(PdfObject item)
		{
			HashSet<PdfObject> seen = new HashSet<PdfObject>();
			for (; item != null && seen.Add(item); item = Get(item, "Parent"))
			{
				int visible = Visible(item);
				bool root = AtomOps.IsNull(AtomOps.DictGet(item.Atom, "Parent"));
				if (visible == 0) AtomOps.DictRemove(item.Atom, "Count");
				else AtomOps.DictSet(item.Atom, "Count", AtomOps.NewNumber(root || Count(item) >= 0 ? visible : -visible));
			}
		}

		public static bool IsOpen(PdfObject item) { return Count(item) > 0; }

		public static void SetOpen(PdfObject item, bool open)
		{
			int visible = Visible(item);
			if (visible == 0) return;
			AtomOps.DictSet(item.Atom, "Count", AtomOps.NewNumber(open ? visible : -visible));
			Recount(Get(item, "Parent"));
		}

		/// <summary>Takes an item out of its parent's chain.</summary>
		public static void Detach(PdfObject item)
		{
			PdfObject parent = Get(item, "Parent"), prev = Get(item, "Prev"), next = Get(item, "Next");
			if (prev != null) Link(prev, "Next", next);
			if (next != null) Link(next, "Prev", prev);
			if (parent != null)
			{
				if (Get(parent, "First") == item) Link(parent, "First", next);
				if (Get(parent, "Last") == item) Link(parent, "Last", prev);
			}
			AtomOps.DictRemove(item.Atom, "Parent");
			AtomOps.DictRemove(item.Atom, "Prev");
			AtomOps.DictRemove(item.Atom, "Next");
			if (parent != null) Recount(parent);
		}

		/// <summary>Puts an item under a parent at an index (past the end appends).</summary>
		public static void Insert(PdfObject parent, PdfObject item, int index)
		{
			if (item == null || item == parent) return;
			if (Get(item, "Parent") != null) Detach(item);
			List<PdfObject> kids = Kids(parent);
			index = Math.Max(0, Math.Min(index, kids.Count));
			PdfObject prev = index > 0 ? kids[index - 1] : null;
			PdfObject next = index < kids.Count ? kids[index] : null;
			Link(item, "Parent", parent);
			Link(item, "Prev", prev);
			Link(item, "Next", next);
			if (prev != null) Link(prev, "Next", item); else Link(parent, "First", item);
			if (next != null) Link(next, "Prev", item); else Link(parent, "Last", item);
			Recount(parent);
		}

		/// <summary>The object number of the page an item goes to, or 0.</summary>
		public static int DestinationPage(PdfObject item)
		{
			PdfStore store = item.Store;
			if (store == null) return 0;
			NAtom dest = store.Resolve(AtomOps.DictGet(item.Atom, "Dest"));
			if (AtomOps.IsNull(dest)) dest = store.Resolve(AtomOps.DictGet(store.Resolve(AtomOps.DictGet(item.Atom, "A")), "D"));
			int id;
			return AtomOps.TryGetRef(AtomOps.ArrayGet(dest, 0), out id) ? id : 0;
		}

		public static void SetDestinationPage(PdfObject item, int pageId)
		{
			PdfObject page = item.Store == null ? null : item.Store.Get(pageId);
			if (page == null) { AtomOps.DictRemove(item.Atom, "Dest"); return; }
			AtomOps.DictRemove(item.Atom, "A");
			AtomOps.DictSet(item.Atom, "Dest", AtomOps.Parse("[" + page.Id + " " + page.Gen + " R /XYZ null null null]"));
		}
	}
}
