// Stand-in for the native engine (see README, "Stand-ins"): the object store of a document.
// Objects are held in a list indexed by object number; slot zero is never used. Removing an object
// empties its slot; numbers are not reused.
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The engine's object store.</summary>
	internal sealed class PdfStore
	{
		private readonly List<PdfObject> mObjects = new List<PdfObject>();

		public PdfStore(NDoc doc)
		{
			Doc = doc;
			mObjects.Add(null);
		}

		/// <summary>The document owning the store.</summary>
		public NDoc Doc { get; private set; }

		/// <summary>The number of slots (highest object number + 1).</summary>
		public int Count { get { return mObjects.Count; } }

		/// <summary>The object with the given number, or null.</summary>
		public PdfObject Get(int id)
		{
			return id > 0 && id < mObjects.Count ? mObjects[id] : null;
		}

		/// <summary>Adds an object under the next free number and returns the number.</summary>
		public int Add(PdfObject obj)
		{
			if (obj.Store == this) return obj.Id;
			obj.Id = mObjects.Count;
			obj.Store = this;
			mObjects.Add(obj);
			return obj.Id;
		}

		/// <summary>Places an object under a given number (used when reading a file).</summary>
		public void Put(int id, PdfObject obj)
		{
			while (mObjects.Count <= id) mObjects.Add(null);
			obj.Id = id;
			obj.Store = this;
			mObjects[id] = obj;
		}

		/// <summary>Removes an object; its slot stays empty.</summary>
		public void Remove(PdfObject obj)
		{
			if (obj == null || obj.Store != this) return;
			if (obj.Id > 0 && obj.Id < mObjects.Count && mObjects[obj.Id] == obj) mObjects[obj.Id] = null;
			obj.Store = null;
		}

		/// <summary>Empties the store.</summary>
		public void Clear()
		{
			foreach (PdfObject obj in mObjects) if (obj != null) obj.Store = null;
			mObjects.Clear();
			mObjects.Add(null);
		}

		/// <summary>The object a reference atom points to, or null.</summary>
		public PdfObject Deref(NAtom atom)
		{
			int id;
			return AtomOps.TryGetRef(atom, out id) ? Get(id) : null;
		}

		/// <summary>Follows references to a direct atom; a broken reference gives null.</summary>
		public NAtom Resolve(NAtom atom)
		{
			for (int i = 0; i < 100; i++)
			{
				int id;
				if (!AtomOps.TryGetRef(atom, out id)) return atom;
				PdfObject obj = Get(id);
				if (obj == null) return default(NAtom);
				atom = obj.Atom;
			}
			return default(NAtom);
		}
	}
}
