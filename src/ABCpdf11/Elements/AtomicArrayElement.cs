/*
 * Presents a PDF array atom as a typed list of plain values (string, int, double, nullable double
 * or bool) and converts each item on every read and write. Reads go through AtomicGet, which
 * resolves references through Host and picks an atom kind allowed by both the AtomicTypes flags
 * and T. Writes go through AtomicSet, which builds a new atom of the matching kind. Each member
 * that changes the array then calls DictUpdate.Commit and stores the result. The generic and
 * non-generic list interfaces share the same Insert, RemoveAt, IndexOf and conversion helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	#region AtomicArrayElement
	[System.Diagnostics.DebuggerTypeProxyAttribute(typeof(AtomicArrayElementDebugView<>)), System.Diagnostics.DebuggerDisplay("{DebugValue,nq}"), Serializable]
	public sealed class AtomicArrayElement<T> : Element, IList<T>, System.Collections.IList
	{
		/// <summary>
		/// Any T outside the five listed types is rejected here with InvalidOperationException, so
		/// the conversion helpers never see another type. The default AtomicTypes allows all four
		/// atom kinds.
		/// </summary>
		public AtomicArrayElement()
		{
			if (typeof(T) != typeof(string) && typeof(T) != typeof(int) && typeof(T) != typeof(double) && typeof(T) != typeof(double?) && typeof(T) != typeof(bool))
				throw new InvalidOperationException("AtomicArrayElement does not support type " + typeof(T));
			AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
		}
		public AtomicArrayElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Incorrect atom type");
		}
		public AtomicArrayElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incorrect object dictionary type");
		}
		/// <summary>
		/// Only Indirect and Direct set Indirect explicitly; any other option keeps the inherited
		/// default. Create then places an empty ArrayAtom in the relation's Host.
		/// </summary>
		public AtomicArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}
		/// <summary>
		/// Succeeds only when the base assignment succeeds and the atom is an ArrayAtom; the
		/// constructors above turn a false result into ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}

		public AtomicTypes AtomicTypes { get; set; }

		internal DictUpdate DictUpdate { get; set; }
		/// <summary>
		/// Example: for T = double, the lowercased type name is "system.double", and the text after
		/// the last dot gives "Types=double Count=3" for a three-item array.
		/// </summary>
		string DebugValue
		{
			get
			{
				string type = typeof(T).ToString().ToLowerInvariant();
				int x = type.LastIndexOf('.');
				if (x >= 0) type = type.Substring(x + 1);
				return "Types=" + type + " Count=" + Count + "";
			}
		}
		/// <summary>
		/// The checks run in a fixed order, so for string a name atom is tried before a string
		/// atom. If no allowed kind matches, the last expected kind is reported to
		/// ValidationContext when one is set, and default(T) is returned, for example 0 for int or
		/// null for string.
		/// </summary>
		T AtomicGet(Atom atom)
		{
			// The raw atom is passed as a RefAtom (null when it is not a reference) before Resolve
			// replaces it with the target.
			if (ValidationContext != null) ValidationContext.Seen(atom as RefAtom);
			atom = Host.Resolve(atom);

			string type = null;
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string))
			{
				NameAtom a = atom as NameAtom;
				if (a != null) return (T)(object)a.Text;
				type = "name";
			}
			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string))
			{
				StringAtom a = atom as StringAtom;
				if (a != null) return (T)(object)a.Text;
				type = "string";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double))
			{
				NumAtom a = atom as NumAtom;
				if (a != null) return (T)(object)a.Real;
				type = "number";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
			{
				NumAtom a = atom as NumAtom;
				if (a != null) return (T)(object)a.Real;
				// For double? a PDF null atom reads as null rather than being reported as a wrong
				// type.
				if (atom is NullAtom) return default(T);
				type = "number";
			}
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int))
			{
				NumAtom a = atom as NumAtom;
				if (a != null) return (T)(object)a.Num;
				type = "number";
			}
			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool))
			{
				BoolAtom a = atom as BoolAtom;
				if (a != null) return (T)(object)a.Truth;
				type = "bool";
			}
			// type is still null here when the flags disable every atom kind that could suit T.
			if (ValidationContext != null) ValidationContext.ReportIncorrectItemType(type, atom == null ? "null" : atom.GetType().Name, atom);
			return default(T);
		}
		/// <summary>
		/// When both Names and Strings are set, a string is written as a name atom; clearing Names
		/// makes it a string atom. The method returns null when no enabled flag suits T.
		/// </summary>
		Atom AtomicSet(T value)
		{
			if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string)) return new NameAtom((string)(object)value);
			if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string)) return new StringAtom((string)(object)value);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int)) return new NumAtom((int)(object)value);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double)) return new NumAtom((double)(object)value);
			if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
			{
				double? value2 = (double?)(object)value;
				// A null double? is written as a NullAtom, which AtomicGet reads back as null.
				return value2.HasValue ? new NumAtom(value2.Value) : new NullAtom();
			}
			if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool)) return new BoolAtom((bool)(object)value);
			return null;
		}

		#region Indexers
		public T this[int index]
		{
			get { return AtomicGet(ArrayAtom[index]); }
			set { ArrayAtom[index] = AtomicSet(value); DictUpdate = Elements.DictUpdate.Commit(DictUpdate); }
		}
		/// <summary>
		/// Linear scan that returns the first match or -1. An item of the wrong kind converts to
		/// default(T), so a search for 0, false or null can match it.
		/// </summary>
		public int IndexOf(T value)
		{
			ArrayAtom atom = ArrayAtom;
			for (int n = atom.Count, i = 0; i < n; i++)
			{
				Atom fetch = Host.Resolve(atom[i]);
				T test = AtomicGet(fetch);
				if (EqualityComparer<T>.Default.Equals(value, test)) return i;
			}
			return -1;
		}
		public void Insert(int index, T value)
		{
			ArrayAtom.Insert(index, AtomicSet(value));
			DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
		}
		public void RemoveAt(int index)
		{
			ArrayAtom.RemoveAt(index);
			DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
		}
		#endregion

		#region IList implementation
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool System.Collections.IList.IsFixedSize { get { return false; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool System.Collections.IList.IsReadOnly { get { return false; } }
		object System.Collections.IList.this[int index]
		{
			get { return AtomicGet(ArrayAtom[index]); }
			// A value that is not a T fails the cast before the array is touched.
			set { ArrayAtom[index] = AtomicSet((T)value); DictUpdate = Elements.DictUpdate.Commit(DictUpdate); }
		}
		/// <summary>
		/// Returns the old Count, which is the index where the value now sits.
		/// </summary>
		int System.Collections.IList.Add(object obj)
		{
			int position = Count;
			Insert(position, (T)obj);
			return position;
		}
		void System.Collections.IList.Clear()
		{
			ArrayAtom.Clear();
			DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
		}
		bool System.Collections.IList.Contains(object obj)
		{
			return IndexOf((T)obj) >= 0;
		}
		int System.Collections.IList.IndexOf(object obj)
		{
			return IndexOf((T)obj);
		}
		void System.Collections.IList.Insert(int index, object obj)
		{
			Insert(index, (T)obj);
		}
		void System.Collections.IList.Remove(object obj)
		{
			int index = IndexOf((T)obj);
			if (index >= 0) RemoveAt(index);
		}
		void System.Collections.IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}
		#endregion

		#region ICollection implementation
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Count { get { return ArrayAtom.Count; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public bool IsReadOnly { get { return false; } }
		public void Add(T value)
		{
			Insert(Count, value);
		}
		public void Clear()
		{
			ArrayAtom.Clear();
			DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
		}
		public bool Contains(T value)
		{
			return IndexOf(value) >= 0;
		}
		/// <summary>
		/// Writes Count items starting at index; if the target array is too short, the items before
		/// the overflow have already been written when the exception occurs.
		/// </summary>
		public void CopyTo(T[] array, int index)
		{
			for (int n = ArrayAtom.Count, i = 0; i < n; i++)
				array[index++] = AtomicGet(ArrayAtom[i]);
		}
		public bool Remove(T value)
		{
			int i = IndexOf(value);
			if (i >= 0) RemoveAt(i);
			return i >= 0;
		}
		#endregion

		#region ICollection interface
		int System.Collections.ICollection.Count { get { return ArrayAtom.Count; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool System.Collections.ICollection.IsSynchronized { get { return false; } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		object System.Collections.ICollection.SyncRoot { get { return this; } }
		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			for (int n = ArrayAtom.Count, i = 0; i < n; i++)
				array.SetValue(AtomicGet(ArrayAtom[i]), index++);
		}
		#endregion

		#region IEnumerable interface
		/// <summary>
		/// Count is read once when iteration begins, and each item is converted only when it is
		/// reached.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			for (int n = ArrayAtom.Count, i = 0; i < n; i++)
				yield return AtomicGet(ArrayAtom[i]);
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			for (int n = ArrayAtom.Count, i = 0; i < n; i++)
				yield return AtomicGet(ArrayAtom[i]);
		}
		#endregion
	}
	#endregion
}
