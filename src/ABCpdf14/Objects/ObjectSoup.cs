using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// The collection of IndirectObjects making up a document, indexed by object ID.
	/// </summary>
	[DebuggerDisplay("Count = {Count}")]
	[Category("Component"), Description("The collection of IndirectObjects making up a document, indexed by object ID.")]
	public sealed class ObjectSoup : IEnumerable<IndirectObject>
	{
		//Handles
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NSoup mSoup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc;

		//Init
		internal ObjectSoup(Doc doc, NSoup soup)
		{
			mDoc = doc;
			mSoup = soup;
		}

		/// <summary>
		/// The Doc that owns this ObjectSoup.
		/// </summary>
		[Category("Settings"), Description("The Doc that owns this ObjectSoup.")]
		public Doc Doc { get { return mDoc; } }

		/// <summary>
		/// The number of object slots in the soup. Slot zero is never used, so IDs run from one to
		/// Count - 1.
		/// </summary>
		[Category("Settings"), Description("The number of object slots in the soup.")]
		public int Count { get { return XUtils.KeepAlive(this, mSoup.Count); } }

		/// <summary>
		/// The IndirectObject with the given ID, as the most specific IndirectObject type that fits
		/// it, or null if there is no such object.
		/// </summary>
		[Category("Settings"), Description("The IndirectObject with the given ID.")]
		public IndirectObject this[int id]
		{
			get
			{
				NIndirectObject obj = GetObjectPtr(id);
				if (obj.IsNull)
				{
					return null;
				}
				return IndirectObjectFactory.Create(obj, this);
			}
		}

		/// <summary>
		/// The document catalog.
		/// </summary>
		[Category("Settings"), Description("The document catalog.")]
		public Catalog Catalog { get { return this[XUtils.KeepAlive(this, mSoup.CatalogID)] as Catalog; } }

		/// <summary>
		/// A Converter that resolves references against this soup.
		/// </summary>
		[Category("Settings"), Description("A Converter that resolves references against this soup.")]
		public Converter Convert { get { return new Converter(this); } }

		internal NIndirectObject GetObjectPtr(int id)
		{
			return XUtils.KeepAlive(this, mSoup.GetObject(id));
		}

		/// <summary>
		/// The object with the given ID if it is one of the types given, otherwise null. A null or
		/// empty list of types matches every object.
		/// </summary>
		internal IndirectObject GetObjectOfType(int id, ObjectType[] types)
		{
			NIndirectObject obj = GetObjectPtr(id);
			if (obj.IsNull)
			{
				return null;
			}
			if (types != null && types.Length > 0)
			{
				ObjectType type = obj.TypeEx.Type;
				if (Array.IndexOf(types, type) < 0)
				{
					return null;
				}
			}
			return IndirectObjectFactory.Create(obj, this);
		}

		/// <summary>
		/// As GetObjectOfType, for objects that carry a stream only.
		/// </summary>
		internal StreamObject GetStreamObjectOfType(int id, ObjectType[] types)
		{
			NIndirectObject obj = GetObjectPtr(id);
			if (obj.IsNull || !obj.TypeEx.IsStreamObj)
			{
				return null;
			}
			return GetObjectOfType(id, types) as StreamObject;
		}

		/// <summary>
		/// Add an IndirectObject to the soup. The object takes the next free ID and belongs to
		/// this soup from then on. Returns the new ID.
		/// </summary>
		[Category("Settings"), Description("Add an IndirectObject to the soup.")]
		public int Add(IndirectObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			if (obj.mObjects != null)
			{
				// An object belongs to one soup only.
				if (obj.mObjects != this)
				{
					throw new InvalidOperationException("The object already belongs to another ObjectSoup.");
				}
				return obj.ID;
			}
			mSoup.Add(obj.mIndirectObject);
			obj.mObjects = this;
			GC.KeepAlive(this);
			GC.KeepAlive(obj);
			return obj.ID;
		}

		/// <summary>
		/// Remove an IndirectObject from the soup. Its slot is left empty.
		/// </summary>
		[Category("Settings"), Description("Remove an IndirectObject from the soup.")]
		public void Remove(IndirectObject obj)
		{
			if (obj == null || obj.mObjects != this)
			{
				return;
			}
			mSoup.Remove(obj.mIndirectObject);
			obj.mObjects = null;
			GC.KeepAlive(this);
			GC.KeepAlive(obj);
		}

		/// <summary>
		/// Whether the IndirectObject is held in this soup.
		/// </summary>
		[Category("Settings"), Description("Whether the IndirectObject is held in this soup.")]
		public bool Contains(IndirectObject obj)
		{
			if (obj == null)
			{
				return false;
			}
			bool result = mSoup.Contains(obj.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(obj);
			return result;
		}

		/// <summary>
		/// Follows references until a direct atom is reached. A reference to a missing object
		/// gives null; a direct atom is returned as it is.
		/// </summary>
		[Category("Settings"), Description("Follows references until a direct atom is reached.")]
		public Atom Resolve(Atom atom)
		{
			RefAtom rat = ResolveRef(atom);
			if (rat == null)
			{
				return atom is RefAtom ? null : atom;
			}
			IndirectObject io = this[rat.ID];
			return io == null ? null : io.Atom;
		}

		/// <summary>
		/// Follows references until the last reference in the chain, which is returned. A direct
		/// atom gives null.
		/// </summary>
		[Category("Settings"), Description("Follows references until the last reference in the chain.")]
		public RefAtom ResolveRef(Atom atom)
		{
			RefAtom rat = atom as RefAtom;
			if (rat == null)
			{
				return null;
			}
			// A reference may point at an object whose atom is itself a reference; the chain is
			// followed to its end, and a cycle stops at the last new reference.
			HashSet<int> seen = new HashSet<int>();
			while (seen.Add(rat.ID))
			{
				NIndirectObject obj = GetObjectPtr(rat.ID);
				if (obj.IsNull)
				{
					break;
				}
				RefAtom next = Atom.CreateFromIntPtr(obj.get_Atom()) as RefAtom;
				if (next == null)
				{
					break;
				}
				rat = next;
			}
			return rat;
		}

		/// <summary>
		/// The IndirectObject a reference points to, or null for a direct atom or a missing
		/// object.
		/// </summary>
		[Category("Settings"), Description("The IndirectObject a reference points to.")]
		public IndirectObject ResolveObject(Atom atom)
		{
			RefAtom rat = ResolveRef(atom);
			return rat == null ? null : this[rat.ID];
		}

		/// <summary>
		/// Enumerates the objects of the soup by ID. Empty slots give null.
		/// </summary>
		public IEnumerator<IndirectObject> GetEnumerator()
		{
			return new IndirectObjectEnumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
