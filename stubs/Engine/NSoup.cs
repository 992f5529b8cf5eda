// Stand-in for the native engine (see README, "Stand-ins"): the handle of a document's object store
// (PdfStore): the objects by number, adding, removing and membership.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The handle of an engine object store (managed stand-in).</summary>
	internal struct NSoup
	{
		internal PdfStore S;

		internal NSoup(PdfStore store)
		{
			S = store;
		}

		public bool IsNull { get { return S == null; } }

		/// <summary>The number of object slots.</summary>
		public int Count { get { return S.Count; } }

		/// <summary>The catalog's object number.</summary>
		public int CatalogID { get { return S.Doc == null ? 0 : S.Doc.Root; } }

		/// <summary>The object with the given number; a null handle when there is none.</summary>
		public NIndirectObject GetObject(int id) { return new NIndirectObject(S.Get(id)); }

		/// <summary>Adds an object that belongs to no store yet.</summary>
		public void Add(NIndirectObject obj)
		{
			if (obj.O.Store != null && obj.O.Store != S) throw new InvalidOperationException("The object already belongs to another document.");
			S.Add(obj.O);
		}

		public void Remove(NIndirectObject obj) { S.Remove(obj.O); }

		/// <summary>Removes the object with the given number.</summary>
		public void Remove(int id) { S.Remove(S.Get(id)); }

		public bool Contains(NIndirectObject obj) { return obj.O != null && obj.O.Store == S && S.Get(obj.O.Id) == obj.O; }
	}
}
