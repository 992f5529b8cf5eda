/*
 * Presents a PDF array atom as a typed .NET list whose items are strings, ints, doubles, nullable
 * doubles or booleans. Reads go through GetItem(Atom), which resolves references through Host and
 * converts the atom to T according to the AtomicTypes flags. Writes go through GetAtom, which
 * builds a fresh atom from the value. Every mutating member (indexer set, SetItem, Insert,
 * RemoveAt, Clear) first changes the underlying ArrayAtom and then replaces DictUpdate with the
 * result of DictUpdate.Commit. The generic and non-generic IList members share these paths,
 * casting object arguments to T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	[DebuggerDisplay("{DebugValue,nq}"), DebuggerTypeProxy(typeof(AtomicArrayElementDebugView<>))]
	[Serializable]
	public sealed class AtomicArrayElement<T> : Element, IList<T>, IList {
		#region ctor
		public AtomicArrayElement() : base() {
			// Only these five types are accepted, and any other T throws at construction. This
			// lets GetItem and GetAtom assume T is one of them.
			if(typeof(T) != typeof(string) &&
			   typeof(T) != typeof(int) &&
			   typeof(T) != typeof(double) &&
			   typeof(T) != typeof(double?) &&
			   typeof(T) != typeof(bool)) {
				throw new InvalidOperationException("AtomicArrayElement<" + typeof(T).ToString() + "> is unimplemented. Try AtomicArrayElement<string> or AtomicArrayElement<double> or AtomicArrayElement<double?> or AtomicArrayElement<int> or AtomicArrayElement<bool>");
			}
			// All four flags are enabled by default. Because Names is tested before Strings, a
			// string written with both flags set becomes a NameAtom, while reads accept either a
			// name or a string atom.
			AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
		}

		public AtomicArrayElement(Atom atom, IndirectObject host)
			: this() {
			// Assign returns false when the atom is not an ArrayAtom, so wrapping any other atom
			// throws here.
			if(!Assign(atom, host)) throw new ArgumentException("AtomicArrayElement cannot be created from atom and host");
		}

		public AtomicArrayElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) throw new ArgumentException("AtomicArrayElement cannot be created from object");
		}

		public AtomicArrayElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// With CreationOptions.Default, Indirect keeps whatever value the base constructor
			// gave it; only Indirect and Direct override it.
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// The new, empty ArrayAtom is created in the relation's host rather than in the
			// relation itself.
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host) {
			Assign(new ArrayAtom(), host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// The wrapped atom must be an ArrayAtom, because every list member reads and writes
			// through ArrayAtom.
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}
		#endregion

		public AtomicTypes AtomicTypes { get; set; }
		
		internal DictUpdate DictUpdate { get; set; }

		#region Private
		string DebugValue {
			get {
				string name = typeof(T).ToString().ToLowerInvariant();
				int lastDot = name.LastIndexOf('.');
				if(lastDot >= 0) name = name.Substring(lastDot + 1);
				return "<" + name + ">[" + Count.ToString() + "]";
			}
		}

		/// <summary>
		/// Tries each conversion that matches T and has its flag enabled, returning on the first
		/// atom type that fits. For example, with T = double?, a NumAtom gives its Real and a
		/// NullAtom gives null. With T = string and a NumAtom, both string checks fail, so
		/// incorrectType ends as "string" and default(T), here null, is returned.
		/// </summary>
		T GetItem(Atom atom) {
			// The atom is passed before it is resolved; the cast yields null when the item is a
			// direct value rather than a reference.
			if(ValidationContext!=null) ValidationContext.Seen(atom as RefAtom);
			atom = Host.Resolve(atom);

			string incorrectType = null;
			if((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string)) {
				NameAtom nameAtom = atom as NameAtom;
				if(nameAtom != null) return (T)(object)nameAtom.Text;
				incorrectType = "name";
			}

			if((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string)) {
				StringAtom stringAtom = atom as StringAtom;
				if(stringAtom != null) return (T)(object)stringAtom.Text;
				incorrectType = "string";
			}

			if((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double)) {
				NumAtom numAtom = atom as NumAtom;
				if(numAtom != null) return (T)(object)numAtom.Real;
				incorrectType = "number";
			}

			if((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?)) {
				NumAtom numAtom = atom as NumAtom;
				if(numAtom != null) return (T)(object)numAtom.Real;
				if(atom is NullAtom) return default(T);
				incorrectType = "number";
			}
			
			if((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int)) {
				NumAtom numAtom = atom as NumAtom;
				if(numAtom != null) return (T)(object)numAtom.Num;
				incorrectType = "number";
			}

			if((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool)) {
				BoolAtom boolAtom = atom as BoolAtom;
				if(boolAtom != null) return (T)(object)boolAtom.Truth;
				incorrectType = "boolean";
			}

			// A type mismatch is reported only while a validation is running; otherwise it
			// silently becomes default(T).
			if(ValidationContext!=null) {
				ValidationContext.ReportIncorrectItemType(incorrectType, atom != null ? atom.GetType().Name : "null", atom);
			}
			return default(T);
		}

		/// <summary>
		/// Reverse of GetItem. It returns null when the flag matching T has been cleared from
		/// AtomicTypes. For example, with T = double?, a null value becomes a NullAtom and 2.5
		/// becomes a NumAtom.
		/// </summary>
		Atom GetAtom(T item) {
			if((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string)) {
				return new NameAtom((string)(object)item);
			}
			if((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string)) {
				return new StringAtom((string)(object)item);
			}
			if((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int)) {
				return new NumAtom((int)(object)item);
			}
			if((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double)) {
				return new NumAtom((double)(object)item);
			}
			if((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?)) {
				double? npv = ((double?)(object)item);
				if(npv != null) {
					return new NumAtom(npv.Value);
				} else {
					return new NullAtom();
				}
			}
			if((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool)) {
				return new BoolAtom((bool)(object)item);
			}
			return null;
		}

		T GetItem(int index) {
			return GetItem(ArrayAtom[index]);
		}

		/// <summary>
		/// Used by the non-generic indexer; it does the same work as the generic indexer setter.
		/// </summary>
		void SetItem(int index, T value) {
			ArrayAtom[index] = GetAtom(value);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}
		#endregion

		#region List Implementation
		public T this[int index] {
			get { return GetItem(ArrayAtom[index]); }
			set {
				ArrayAtom[index] = GetAtom(value);
				DictUpdate = DictUpdate.Commit(DictUpdate);
			}
		}

		/// <summary>
		/// Linear scan that returns the first index whose converted value equals the argument, or
		/// -1 if none does. Items that fail conversion compare as default(T), so searching for 0 or
		/// null can match them.
		/// </summary>
		public int IndexOf(T value) {
			ArrayAtom array = ArrayAtom;
			for(int a = array.Count, i = 0; i < a; i++) {
				Atom atom = Host.Resolve(array[i]);
				T value2 = GetItem(atom);
				if(EqualityComparer<T>.Default.Equals(value, value2)) return i;
			}
			return -1;
		}

		public void Insert(int index, T value) {
			ArrayAtom.Insert(index, GetAtom(value));
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		public void RemoveAt(int index) {
			ArrayAtom.RemoveAt(index);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly { get { return false; } }
		object IList.this[int index] {
			get { return GetItem(index); }
			set { SetItem(index, (T)value); }
		}
		/// <summary>
		/// Appends at the current Count and returns that position, which is the new item's index.
		/// </summary>
		int IList.Add(object obj) { int index = Count; Insert(index, (T)obj); return index; }
		void IList.Clear() { Clear(); }
		/// <summary>
		/// The (T) cast throws for an object of the wrong type, and for null when T is a value
		/// type.
		/// </summary>
		bool IList.Contains(object obj) { return IndexOf((T)obj) >= 0; }
		int IList.IndexOf(object obj) { return IndexOf((T)obj); }
		void IList.Insert(int index, object obj) { Insert(index, (T)obj); }
		void IList.Remove(object obj) {
			int index = IndexOf((T)obj);
			if(index >= 0) RemoveAt(index);
		}
		void IList.RemoveAt(int index) { RemoveAt(index); }
		#endregion

		#region Collection Implementation
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count { get { return ArrayAtom.Count; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly { get { return false; } }
		public void Add(T value) { Insert(Count, value); }
		public void Clear() {
			ArrayAtom.Clear();
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}
		public bool Contains(T value) { return IndexOf(value) >= 0; }
		public void CopyTo(T[] array, int index) {
			// Converts items one by one into the array starting at index; an array that is too
			// short throws partway through.
			for(int i = 0, a = Count; i < a; i++) array[index++] = GetItem(i);
		}
		public bool Remove(T value) {
			int index = IndexOf(value);
			if(index >= 0) RemoveAt(index);
			return index >= 0;
		}
		int ICollection.Count { get { return ArrayAtom.Count; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index) {
			for(int i = 0, a = Count; i < a; i++) array.SetValue(GetItem(i), index++);
		}
		#endregion

		#region Enumeration Implementation
		/// <summary>
		/// Count is read once when enumeration starts, and each item is converted only as the
		/// caller advances.
		/// </summary>
		public IEnumerator<T> GetEnumerator() {
			int count = Count;
			for(int i = 0; i < count; i++) yield return GetItem(i);
		}
		IEnumerator IEnumerable.GetEnumerator() {
			int count = Count;
			for(int i = 0; i < count; i++) yield return (T)GetItem(i);
		}
		#endregion
	}
}
