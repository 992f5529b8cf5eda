/*
 * Presents a PDF array atom owned by a host IndirectObject as a typed list of T elements. Every
 * list operation, generic or not, goes through the private Xml helpers, which read or change the
 * underlying ArrayAtom. Reads wrap each atom in a T through FromAtom with ElementFactory and keep
 * the wrapper in a per-atom cache. Writes store the element's RefOrAtom and then pass DictUpdate
 * through DictUpdate.Commit.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	[DebuggerTypeProxy(typeof(ArrayElementDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	[Serializable]
	public sealed class ArrayElement<T> : Element, IList<T>, IList where T : Element, new() {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

		//constructor
		public ArrayElement() {
		}
		/// <summary>
		/// Throws when the atom is not an ArrayAtom, because the Assign override below rejects it.
		/// </summary>
		public ArrayElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom, host))
				throw new ArgumentException(ErrorMessage.AtomWrongType);
		}
		public ArrayElement(IndirectObject obj) : this() {
			if(!Assign(obj))
				throw new ArgumentException(ErrorMessage.ObjectRequired);
		}
		/// <summary>
		/// With CreationOptions.Default the Indirect flag is left as it was; the new empty array
		/// shares the host of the relation element.
		/// </summary>
		public ArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			//set creation option
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;

			//alloc dictionary
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host) {

			//create
			Assign(new ArrayAtom(), host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both conditions must hold, so a non-array atom makes the element unusable as a list.
			return (base.Assign(atom, host) && this.Atom is ArrayAtom);
		}
		//general properties
		internal Factory ElementFactory { get; set; } = null;
		public Type ElementType => typeof(T);
		public bool ElementsIndirect { get; set; } = false;
		public bool Nullable { get; set; } = false;
		internal DictUpdate DictUpdate { get; set; } = null;
		/// <summary>
		/// For example, a list of three RectangleElement items shows as "(RectangleElement[3])"
		/// after the namespace part of the type name is cut at the last dot.
		/// </summary>
		private string DebugValue {
			get {
				string sRes = this.ElementType.ToString();
				int iPos = sRes.LastIndexOf('.');
				if(iPos >= 0)
					sRes = sRes.Substring(iPos + 1);
				return "(" + sRes + "[" + Count.ToString() + "])";
			}
		}
		//loading and saving
		private T XmlLoad(Atom atom, int index) {
			// A missing atom gives null and is not cached.
			if(atom == null)
				return null;
			//load cached
			T el = null;
			_cache.TryGetValue(atom, out el);//if atom has gone then el becomes null
			if(el != null)
				return el;
			//load element
			el = (T)FromAtom<T>(ElementFactory, atom, Host, index);
			// Bad items are reported only while Validate has set ValidationContext; when Nullable
			// is set, a null atom, or a reference that resolves to one through Host, is not
			// reported.
			if(el == null && ValidationContext != null) {
				if(!Nullable || !(Host.Resolve(atom) is NullAtom)) {
					ValidationContext.Start(index);
					ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
				}
			}
			_cache[atom] = el;//note that element may be null if wrong type
			// With ElementsIndirect set, an item stored directly instead of by reference is an
			// error; the check comes after the wrapper has been cached.
			if((el != null) && this.ElementsIndirect && !(atom is RefAtom))
				throw new ArgumentException(ElementType.Name + ErrorMessage.IndirectRequired, am.bkh(-420747088));
			return el;
		}
		private T XmlLoad(int index) {
			return this.XmlLoad(this.ArrayAtom[index], index);
		}
		private void XmlSave(int index, T value) {
			// Null is accepted only when Nullable is set, and is then written as a null atom.
			if(value == null && !Nullable)
				throw new NullReferenceException();
			Atom atom = value != null ? value.RefOrAtom : null;
			ArrayAtom[index] = atom;
			DictUpdate = DictUpdate.Commit(this.DictUpdate);
		}
		private int XmlIndexOf(T value) {
			// The search runs on the atom array using the value's RefOrAtom, so a match depends on
			// ArrayAtom.IndexOf rather than on wrapper identity.
			Atom atom = value != null ? value.RefOrAtom : null;
			return ArrayAtom.IndexOf(atom);
		}
		private void XmlInsert(int index, T value) {
			if(value == null && !Nullable)
				throw new NullReferenceException();
			Atom atom = value != null ? value.RefOrAtom : null;
			ArrayAtom.Insert(index, atom);
			DictUpdate = DictUpdate.Commit(this.DictUpdate);
		}
		private void XmlRemoveAt(int index) {
			this.ArrayAtom.RemoveAt(index);
			DictUpdate = DictUpdate.Commit(this.DictUpdate);
		}
		private void XmlClear() {
			this.ArrayAtom.Clear();
			DictUpdate = DictUpdate.Commit(this.DictUpdate);
		}
		private int XmlCount => this.ArrayAtom.Count;
		//IList<> implementation
		public T this[int index] {
			get => XmlLoad(index);
			set => XmlSave(index, value);
		}
		public int IndexOf(T value) => XmlIndexOf(value);
		public void Insert(int index, T value) => XmlInsert(index, value);
		public void RemoveAt(int index) => XmlRemoveAt(index);
		//IList implementation
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize => false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly => false;
		object IList.this[int index] {
			get => XmlLoad(index);
			// A value that is not a T fails the cast with InvalidCastException; null passes and is
			// then handled by XmlSave.
			set => XmlSave(index, (T)value);
		}
		/// <summary>
		/// Returns the index of the appended item: with two items present it inserts at 2 and
		/// returns 2.
		/// </summary>
		int IList.Add(object obj) {
			int iIndex = this.Count;
			this.Insert(iIndex, (T)obj);
			return iIndex;
		}
		void IList.Clear() => XmlClear();
		bool IList.Contains(object obj) => (XmlIndexOf((T)obj) >= 0);
		int IList.IndexOf(object obj) => XmlIndexOf((T)obj);
		void IList.Insert(int index, object obj) => XmlInsert(index, (T)obj);
		/// <summary>
		/// Only the first matching item is removed; no match does nothing.
		/// </summary>
		void IList.Remove(object obj) {
			int iIndex = XmlIndexOf((T)obj);
			if(iIndex >= 0)
				XmlRemoveAt(iIndex);
		}
		void IList.RemoveAt(int index) => XmlRemoveAt(index);
		//ICollection<> implementation
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count => XmlCount;//note implementation as property
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly => false;
		public void Add(T value) => Insert(Count, value);
		public void Clear() => XmlClear();
		public bool Contains(T value) => XmlIndexOf(value) >= 0;
		/// <summary>
		/// Each item is loaded and written from position index onward; the target array must have
		/// room for Count items.
		/// </summary>
		public void CopyTo(T[] array, int index) {
			int iCount = this.XmlCount;
			for(int iLoop = 0; iLoop < iCount; iLoop++)
				array[index++] = XmlLoad(iLoop);
		}
		/// <summary>
		/// Removes only the first match and reports whether one was found.
		/// </summary>
		public bool Remove(T value) {
			int iIndex = XmlIndexOf(value);
			if(iIndex >= 0)
				XmlRemoveAt(iIndex);
			return iIndex >= 0;
		}
		//IEnumerable<> implementation
		public IEnumerator<T> GetEnumerator() {
			{
				// Count is read once, so the loop covers the length at the start of enumeration.
				int iCount = XmlCount;
				for(int iLoop = 0; iLoop < iCount; iLoop++)
					yield return XmlLoad(iLoop);
			}
		}
		//ICollection implementation
		int ICollection.Count => XmlCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized => false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot => this;
		void ICollection.CopyTo(Array array, int index) {
			int iCount = this.XmlCount;
			for(int iLoop = 0; iLoop < iCount; iLoop++)
				array.SetValue(XmlLoad(iLoop), index++);
		}
		//IEnumerable implementation
		IEnumerator IEnumerable.GetEnumerator() {
			{
				int iCount = XmlCount;
				for(int iLoop = 0; iLoop < iCount; iLoop++)
					yield return XmlLoad(iLoop);
			}
		}
	}
}
