using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// This class provides access to PDF array objects.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{DebugValue,nq}")]
	[DebuggerTypeProxy(typeof(ArrayElementDebugView<>))]
	public sealed class ArrayElement<T> : Element, IList<T>, IList, ICollection where T : Element, new()
	{
		/// <summary>
		/// Initialise the class to a blank state.
		/// </summary>
		public ArrayElement() : base()
		{
			// The cache is keyed by atom, so repeated reads of the same array slot return the same
			// wrapper instance rather than a fresh one each time.
			mElements = new Dictionary<Atom, T>();
		}

		/// <summary>
		/// Initialise the class to a blank state.
		/// </summary>
		/// <param name="atom">The atom to initialise from.</param>
		/// <param name="host">The associated indirect object.</param>
		public ArrayElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom is not an array, and the constructor turns that
			// into an exception, so a constructed instance always wraps an ArrayAtom.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.Utility.Asset(Asset.UNEXPECTED_CLASS_TYPE));
			}
		}

		/// <summary>
		/// Initialise the class to a blank state.
		/// </summary>
		/// <param name="obj">The indirect object to initialise from.</param>
		public ArrayElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.Utility.Asset(Asset.UNEXPECTED_CLASS_TYPE));
			}
		}

		/// <summary>
		/// Initialise based on a relation to another atom.
		/// </summary>
		/// <param name="relation">The class to relate this class to.</param>
		/// <param name="options">Directly or indirectly create.</param>
		public ArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect keeps whatever value
			// the base class gave it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Create the underlying array atom.
		/// </summary>
		/// <param name="host">The associated indirect object.</param>
		override protected void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}

		/// <summary>
		/// Assigns the class from an array atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The atoms indirect object.</param>
		/// <returns>True if the class was assigned successfully, otherwise false.</returns>
		override public bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment may succeed on any atom, so the type test makes a non-array atom
			// count as a failure.
			return (base.Assign(atom, host) && Atom is ArrayAtom);
		}

		internal Element.Factory ElementFactory { get; set; }

		/// <summary>
		/// Type of elements.
		/// </summary>
		public Type ElementType
		{
			get { return typeof(T); }
		}

		/// <summary>
		/// Enforce indirect elements.
		/// </summary>
		public bool ElementsIndirect { get; set; }

		/// <summary>
		/// Enforce nullable elements.
		/// </summary>
		public bool Nullable { get; set; }

		internal DictUpdate DictUpdate { get; set; }

		/// <summary>
		/// Debug description.
		/// </summary>
		/// <returns>String.</returns>
		private String DebugValue()
		{
			// abbreviate type name
			string sTypeName = ElementType.ToString();
			// Keeps only the text after the last period, e.g.
			// "WebAlvetor.ABCpdf12.Elements.PageElement" becomes "PageElement"; a name with no
			// period is used whole.
			int iLastPeriod = sTypeName.LastIndexOf('.');
			if (iLastPeriod >= 0) sTypeName = sTypeName.Substring(iLastPeriod + 1);
			// return description
			return "{" + sTypeName + "[" + Count.ToString() + "]}";
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Dictionary<Atom, T> mElements;

		/// <summary>
		/// A null slot yields null and is never cached. A wrapper is built only on a cache miss.
		/// </summary>
		private T GetElement(Atom item, int index)
		{
			if (item == null) return null;
			// get element
			T element;
			element = null;
			// A cached null is read back as a miss, so an atom whose wrapper failed is rebuilt,
			// and may be reported again, on each read.
			mElements.TryGetValue(item, out element);
			if (element != null) return element;
			// otherwise create and return element
			element = Element.FromAtom<T>(ElementFactory, item, Host, index);
			if (element == null)
			{
				if (ValidationContext != null)
				{
					// A slot that resolves to a null atom is not reported when the array allows
					// nulls; any other failed conversion is reported as an incorrect item type at
					// this index.
					if (!(Nullable && Host.Resolve(item) is NullAtom))
					{
						ValidationContext.Start(index);
						ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, item);
					}
				}
			}
			mElements[item] = element;
			// The element is cached before this check, so a later read of the same atom is served
			// from the cache and does not throw again.
			if (element != null && ElementsIndirect && !(item is RefAtom))
			{
				throw new ArgumentException(ElementType.Name + Utility.Asset(Asset.ELEMENTS_S_NOT_INDIRECT), Utility.Asset(Asset.COLLECTION_MUST_CONTAIN_ONLY_INDIRECT_ELEMENTS_IN_ORDER_TO_USE_ATTACHED_INDIRECT_OBJECTS));
			}
			return element;
		}
		/// <summary>
		/// Stores the element's reference when it has one, otherwise its atom, so indirect elements
		/// stay shared rather than copied inline.
		/// </summary>
		private void SetElement(int index, T value)
		{
			if (value == null && !Nullable)
			{
				throw new NullReferenceException();
			}
			var cached = value == null ? (Atom)null : value.RefOrAtom;
			ArrayAtom[index] = cached;
			// Every mutating path commits DictUpdate after changing the atom, so keep that call
			// when adding new mutators.
			DictUpdate = WebAlvetor.ABCpdf12.Elements.DictUpdate.Commit(DictUpdate);
		}
		private int IndexOfDryRun(T value)
		{
			// Lookup is by the same reference-or-atom value that insertion stores, so a match
			// depends on ArrayAtom.IndexOf equality for those atoms.
			var cached = value == null ? (Atom)null : value.RefOrAtom;
			return ArrayAtom.IndexOf(cached);
		}
		/// <summary>
		/// A null value is rejected unless Nullable is set, the same rule SetElement applies.
		/// </summary>
		private void InsertDryRun(int index, T value)
		{
			if (value == null && !Nullable)
			{
				throw new NullReferenceException();
			}
			var cached = value == null ? (Atom)null : value.RefOrAtom;
			ArrayAtom.Insert(index, cached);
			DictUpdate = WebAlvetor.ABCpdf12.Elements.DictUpdate.Commit(DictUpdate);
		}

		private void RemoveAtDryRun(int index)
		{
			ArrayAtom.RemoveAt(index);
			DictUpdate = WebAlvetor.ABCpdf12.Elements.DictUpdate.Commit(DictUpdate);
		}

		private void ClearDryRun()
		{
			ArrayAtom.Clear();
			DictUpdate = WebAlvetor.ABCpdf12.Elements.DictUpdate.Commit(DictUpdate);
		}
		private int CountDryRun()
		{
			// get data
			return ArrayAtom.Count;
		}

		/// <summary>
		/// Get the element at a certain index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The element.</returns>
		public T this[int index]
		{
			get { return GetElement(ArrayAtom[index], index); }
			set { SetElement(index, value); }
		}
		/// <summary>
		/// Return the index of some element.
		/// </summary>
		/// <param name="value">The element.</param>
		/// <returns>The index.</returns>
		public int IndexOf(T value)
		{
			return IndexOfDryRun(value);
		}
		/// <summary>
		/// Insert an element.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The element.</param>
		public void Insert(int index, T value)
		{
			InsertDryRun(index, value);
		}
		/// <summary>
		/// Remove the element at a certain index.
		/// </summary>
		/// <param name="index">The index.</param>
		public void RemoveAt(int index)
		{
			RemoveAtDryRun(index);
		}

		// IList required implementation
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize
		{
			get { return false; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly
		{
			get { return false; }
		}
		object IList.this[int index]
		{
			get { return GetElement(ArrayAtom[index], index); }
			// A value of the wrong type fails the cast with InvalidCastException before anything
			// changes.
			set { SetElement(index, (T)value); }
		}
		int IList.Add(object obj)
		{
			// The count before insertion is the new item's index, e.g. an array of 3 appends at 3
			// and returns 3.
			int count = Count;
			Insert(count, (T)obj);
			return count;
		}
		void IList.Clear()
		{
			ClearDryRun();
		}
		bool IList.Contains(object obj)
		{
			return IndexOfDryRun((T)obj) >= 0;
		}
		int IList.IndexOf(object obj)
		{
			return IndexOfDryRun((T)obj);
		}
		void IList.Insert(int index, object obj)
		{
			InsertDryRun(index, (T)obj);
		}
		void IList.Remove(object obj)
		{
			int index = IndexOfDryRun((T)obj);
			if (index >= 0)
			{
				RemoveAtDryRun(index);
			}
		}
		void IList.RemoveAt(int index)
		{
			RemoveAtDryRun(index);
		}

		/// <summary>
		/// The number of elements in this array.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count
		{
			get { return CountDryRun(); }
		}
		/// <summary>
		/// Whether this array is read-only.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly
		{
			get { return false; }
		}
		/// <summary>
		/// Add an element to the end of the array.
		/// </summary>
		/// <param name="value">The element.</param>
		public void Add(T value)
		{
			Insert(Count, value);
		}
		/// <summary>
		/// Clear this array.
		/// </summary>
		public void Clear()
		{
			ClearDryRun();
		}
		/// <summary>
		/// Check whether an element is contained in this array.
		/// </summary>
		/// <param name="value">The value to check.</param>
		/// <returns>Boolean.</returns>
		public bool Contains(T value)
		{
			return IndexOfDryRun(value) >= 0;
		}
		/// <summary>
		/// Copy this array to another.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index.</param>
		public void CopyTo(T[] array, int index)
		{
			int iCount = CountDryRun();
			for (int i = 0; i < iCount; i++)
			{
				// The destination needs room for Count items starting at index; each item goes
				// through the indexer, so it is wrapped and cached.
				array[index++] = this[i];
			}
		}
		/// <summary>
		/// Remove an element.
		/// </summary>
		/// <param name="value">The element to remove.</param>
		/// <returns>A boolean indicating if successful or not.</returns>
		public bool Remove(T value)
		{
			int index = IndexOfDryRun(value);
			if (index >= 0)
			{
				RemoveAtDryRun(index);
			}
			return index >= 0;
		}

		// ICollection required implementation
		int ICollection.Count
		{
			get { return CountDryRun(); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Object ICollection.SyncRoot
		{
			get { return this; }
		}
		void ICollection.CopyTo(Array array, int index)
		{
			int iCount = CountDryRun();
			for (int i = 0; i < iCount; i++)
			{
				array.SetValue(this[i], index++);
			}
		}
		/// <summary> 
		/// Type-safe enumerator. 
		/// </summary> 
		public IEnumerator<T> GetEnumerator()
		{
			// Count is read once, so removing items during enumeration makes the indexer run past
			// the end.
			var count = CountDryRun();
			for (var i = 0; i < count; i++)
			{
				yield return this[i];
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			var count = CountDryRun();
			for (var i = 0; i < count; i++)
			{
				yield return this[i];
			}
		}
	}

	/// <summary>
	/// This class exposes atomic array elements.
	/// </summary>
	public class AtomicArrayElementDebugView<T>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<T> mCollection;
		/// <summary>
		/// Initialize the debug view.
		/// </summary>
		/// <param name="collection">The collection.</param>
		public AtomicArrayElementDebugView(ICollection<T> collection)
		{
			// The debugger proxy requires a collection and rejects null at once.
			if (collection == null)
			{
				throw new ArgumentNullException(Utility.Asset(Asset.COLLECTION));
			}
			mCollection = collection;
		}
		/// <summary>
		/// The expanded items.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public T[] Items
		{
			get
			{
				// Snapshots the collection into an array so the debugger shows the items flat.
				T[] items = new T[mCollection.Count];
				mCollection.CopyTo(items, 0);
				return items;
			}
		}
	}
}
