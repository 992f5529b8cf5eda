/*
 * Presents the kid entries of a field as an IList<Field> and IList, reading and writing an
 * ArrayAtom inside the field's PDF dictionary rather than keeping a list of its own. KidsArray
 * finds that array on each call, and CreateKidsArray makes it the first time Insert needs it.
 * Entries are turned into Field objects by GetField, which caches them by object ID in mEntries so
 * the same entry gives back the same instance. mNames holds partial-name-to-index hints that the
 * name lookup checks against the array and rebuilds when they are stale. Insert and RemoveAt are
 * the only places that change the array, and the index setter and Add are built on top of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using am = WebAlvetor.ABCpdf12.Atoms.AtomKeyCache;

namespace WebAlvetor.ABCpdf12.Objects
{
	#region [public] Fields : IList<Field>, IList
	
	[Category("Component")]
	[Description("A collection of Fields")]
	public class Fields : IList<Field>, IList
	{
		#region [internal] Setup

		/// <summary>
		/// The field whose dictionary holds the kids array; every member reads the array through
		/// it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field mField;
		/// <summary>
		/// When true, each mutating member checks it first and throws NotSupportedException before
		/// touching the array.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly;
		/// <summary>
		/// Field wrappers keyed by indirect object ID. RemoveAt and Clear do not drop these
		/// entries, so an object that is read again gets its cached wrapper back.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();
		/// <summary>
		/// Partial name to array index, treated only as a hint. GetField(string) checks each hit
		/// against the array, and RemoveAt shifts the stored indices.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames = new Dictionary<string, int>();

		internal Fields(Field field)
		{
			// A null owner is rejected here, so later members can dereference mField without
			// checking.
			if (field == null) { throw new NullReferenceException(); }
			mField = field;
		}

		#endregion

		#region [private] context

		/// <summary>
		/// Returns null for a field with ID 0 and when the entry is missing or is not an array. If
		/// the field dictionary has an entry under the key checked first, the array is read from
		/// that object under a second key. Otherwise it is read from the field dictionary under a
		/// third key.
		/// </summary>
		private ArrayAtom KidsArray
		{
			get
			{
				if (mField.ID == 0) { return null; }
				DictAtom fieldDict = (DictAtom)mField.Atom;
				Atom parent = mField.Resolve(fieldDict[am.bkh(-420746284)]);
				if (parent != null) {
					return mField.Resolve(Atom.GetItem(parent, am.bkh(-420792778))) as ArrayAtom;
				} else {
					return mField.Resolve(Atom.GetItem(fieldDict, am.bkh(-420772470))) as ArrayAtom;
				}
			}
		}
		/// <summary>
		/// When the name under the first key matches, the array goes into the dictionary under the
		/// key that KidsArray checks first, which is created, or replaced if it is not a
		/// dictionary. It is stored there under the same key KidsArray reads in that case.
		/// Otherwise the array goes directly on the field dictionary. An existing array is reused.
		/// </summary>
		private ArrayAtom CreateKidsArray()
		{
			if (mField.ID == 0) { return null; }
			DictAtom fieldDict = (DictAtom)mField.Atom;
			bool isAnnot = Atom.GetName(mField.Resolve(Atom.GetItem(fieldDict, am.bkh(-420760090)))) == am.bkh(-420746106);
			if (isAnnot) {
				DictAtom pagedict = mField.Resolve(Atom.GetItem(fieldDict, am.bkh(-420746284))) as DictAtom;
				if (pagedict == null) {
					pagedict = new DictAtom();
					fieldDict[am.bkh(-420746284)] = pagedict;
				}
				fieldDict = pagedict;
			}
			string matchname = isAnnot ? am.bkh(-420792778) : am.bkh(-420772470);
			ArrayAtom parent = mField.Resolve(Atom.GetItem(fieldDict, matchname)) as ArrayAtom;
			if (parent == null) {
				parent = new ArrayAtom();
				fieldDict[matchname] = parent;
			}
			return parent;
		}

		#endregion

		#region [public] Properties

		[Category("Settings")]
		[Description("Whether this is the root element of the Fields tree.")]
		public bool IsRoot
		{
			// Tests only whether the raw entry is present, without resolving it. Insert uses this
			// to decide whether the new child gets a back-reference to this field.
			get { return Atom.GetItem(mField.Atom, am.bkh(-420746284)) != null; }
		}

		[Category("Settings")]
		[Description("The number of Fields in the collection.")]
		public int Count
		{
			get
			{
				ArrayAtom array = KidsArray;
				// A field without an array reports 0, and nothing is created until Insert runs.
				if (array == null) { return 0; }
				return array.Count;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Field>.IsReadOnly
		{
			// A field with ID 0 counts as read-only, which matches Insert throwing for ID 0.
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize
		{
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly
		{
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			get { return this; }
		}

		internal Field[] Items
		{
			get
			{
				// A snapshot sized by Count and filled by CopyTo. Entries that resolve to no
				// object stay null.
				Field[] array = new Field[Count];
				CopyTo(array, 0);
				return array;
			}
		}

		internal List<string> Names
		{
			get
			{
				List<string> names = new List<string>();
				foreach (var field in this) {
					names.Add(field.PartialName);
				}
				return names;
			}
		}

		#endregion

		#region [public] Methods

		[Category("Settings")]
		[Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			ArrayAtom array2 = KidsArray;
			if (array2 == null) { return; }
			for (int i = array2.Count, j = 0; j < i; j++) {
				array.SetValue(GetField(j, array2), index);
				index++;
			}
		}
		/// <summary>
		/// Goes through the int indexer, so KidsArray is read again for each item. Any Array whose
		/// element type can hold a Field is accepted.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			for (int i = Count, j = 0; j < i; j++) {
				array.SetValue(this[j], index);
				index++;
			}
		}

		[Category("Settings")]
		[Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get
			{
				ArrayAtom array = KidsArray;
				if (array == null || index < 0 || index >= array.Count) {
					throw new ArgumentOutOfRangeException(am.bkh(-420778579));
				}
				// An entry that resolves to no object returns null rather than throwing.
				return GetField(index, array);
			}
			set
			{
				if (mReadOnly) { throw new NotSupportedException(); }
				ArrayAtom array = KidsArray;
				if (array == null || index < 0 || index >= array.Count) {
					throw new ArgumentOutOfRangeException(am.bkh(-420778600));
				}
				Atom oldKid = array[index];
				// Replacement is done as a remove followed by an insert at the same index. If
				// Insert throws, for example because value is null or already listed, the old raw
				// atom is put back so the array is as before. mNames stays shifted, which the name
				// lookup repairs.
				RemoveAt(index);
				try {
					Insert(index, value);
				} catch {
					array.Insert(index, oldKid);
					throw;
				}
			}
		}
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Field)value; }
		}
		/// <summary>
		/// Resolves the entry and returns null when it names no object. For example, two entries
		/// that reference object 12 return the same Field, because the first call stores it under
		/// ID 12.
		/// </summary>
		private Field GetField(int index, ArrayAtom array)
		{
			IndirectObject indirectObject = mField.ResolveObj(array[index]);
			if (indirectObject == null) { return null; }
			Field field = null;
			if (mEntries.TryGetValue(indirectObject.ID, out field)) {
				return field;
			}
			field = Field.Create(indirectObject.ID, mField.Soup);
			mEntries[field.ID] = field;
			return field;
		}

		private Field GetField(string name, ArrayAtom array)
		{
			int index = -1;
			if (mNames.TryGetValue(name, out index)) {
				// Count re-reads the array, so a stored index past the current end is treated as a
				// miss.
				Field field = index < Count ? GetField(index, array) : null;
				if (field != null) { 
					if (field.PartialName == name) { return field; }
				}
			}
			// Rebuilds the whole map. A name that appears twice maps to its later index: for
			// "a","b","a", "a" maps to 2.
			mNames.Clear();
			// Rebuild from the kids array; an entry that resolves to no object is skipped.
			for (int i = array.Count, j = 0; j < i; j++) {
				Field kid = GetField(j, array);
				if (kid != null) { mNames[kid.PartialName] = j; }
			}
			if (mNames.TryGetValue(name, out index)) { return GetField(index, array); }
			return null;
		}
		[Category("Settings")]
		[Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			get
			{
				if (name == null) { throw new ArgumentNullException(am.bkh(-420778601)); }
				ArrayAtom array = KidsArray;
				// Unlike the int indexer, a missing array gives null here instead of an exception.
				if (array == null) { return null; }
				return GetField(name, array);
			}
			set
			{
				if (mReadOnly) { throw new NotSupportedException(); }
				if (value == null) { throw new ArgumentNullException(); }
				// Renames value and appends it. An existing field with the same name is not
				// replaced.
				value.PartialName = name;
				Add(value);
			}
		}

		[Category("Settings")]
		[Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly) { throw new NotSupportedException(); }
			// The index is taken before the insert: with 3 kids the new field lands at 3 and 3 is
			// returned.
			int index = Count;
			Insert(index, value);
			return index;
		}
		void ICollection<Field>.Add(Field value)
		{
			Add(value);
		}
		int IList.Add(object value)
		{
			return Add((Field)value);
		}

		[Category("Settings")]
		[Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly) { throw new NotSupportedException(); }
			ArrayAtom array = KidsArray;
			// Only the array and name hints are emptied. mEntries keeps its wrappers.
			if (array != null) { array.Clear(); }
			mNames.Clear();
		}

		[Category("Settings")]
		[Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}
		bool IList.Contains(object value)
		{
			if (value != null && !(value is Field)) { return false; }
			return Contains((Field)value);
		}

		[Category("Settings")]
		[Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			// Because null throws here, Contains(null), Remove(null) and the IList forms given
			// null also throw.
			if (value == null) { throw new ArgumentNullException(am.bkh(-420778622)); }
			ArrayAtom array = KidsArray;
			if (array != null) {
				for (int i = Count, j = 0; j < i; j++) {
					Field metaData = GetField(j, array);
					if (metaData != null) {
						// A linear scan using Field.Equals, skipping entries that resolve to
						// nothing.
						if (metaData.Equals(value)) { return j; }
					}
				}
			}
			return -1;
		}
		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Field)) { return -1; }
			return IndexOf((Field)value);
		}

		[Category("Settings")]
		[Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly) { throw new NotSupportedException(); }
			if (mField.ID == 0) { throw new NotSupportedException(); }
			if (value == null) { throw new ArgumentNullException(am.bkh(-420778503)); }
			ArrayAtom array = KidsArray;
			if (array == null) {
				array = CreateKidsArray();
			}
			// index may equal Count, which appends.
			if (index < 0 || index > array.Count) {
				throw new ArgumentOutOfRangeException(am.bkh(-420778508));
			} 
			Field parent = value.Parent;
			// The duplicate check is made against the list that value currently belongs to: its
			// parent's kids, or the document form's top-level fields when it has no parent. A
			// field must be removed there first.
			Fields fields = parent == null ? mField.Doc.Form.Fields : parent.Kids;
			if (fields.Contains(value)) {
				throw new System.ArgumentException(am.bkh(-420789422));
			}
			array.Insert(index, new RefAtom(value));
			// The child gets a back-reference to this field unless this is the root, where any
			// existing one is removed.
			if (!IsRoot) {
				Atom.SetItem(value.Atom, am.bkh(-420760770), new RefAtom(mField));
			} else {
				Atom.RemoveItem(value.Atom, am.bkh(-420760770));
			}
			mEntries[value.ID] = value;
			// Later names are not shifted here. The check in GetField(string) catches the stale
			// indices.
			mNames[value.PartialName] = index;
		}
		void IList.Insert(int index, object value)
		{
			Insert(index, (Field)value);
		}

		[Category("Settings")]
		[Description("Removes a Field.")]
		public bool Remove(Field value)
		{
			if (mReadOnly) { throw new NotSupportedException(); }
			int index = IndexOf(value);
			// A field that is not found returns false without changing anything.
			if (index < 0) { return false; }
			RemoveAt(index);
			return true;
		}
		void IList.Remove(object value)
		{
			// Values that are not Field objects are ignored silently.
			if (value == null || value is Field) { Remove((Field)value); }
		}

		[Category("Settings")]
		[Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly) { throw new NotSupportedException(); }
			ArrayAtom array = KidsArray;
			if (array == null || index < 0 || index >= array.Count) {
				throw new ArgumentOutOfRangeException(am.bkh(-420778525));
			}
			GetField(index, array);
			array.RemoveAt(index);
			// Drops the name at the removed index and moves higher ones down by one. For example,
			// {a:0,b:1,c:2} with RemoveAt(1) becomes {a:0,c:1}.
			Dictionary<string, int> names = new Dictionary<string, int>();
			foreach (var pair in mNames) {
				if (pair.Value < index) {
					names.Add(pair.Key, pair.Value);
				} else if (pair.Value > index) {
					names.Add(pair.Key, pair.Value - 1);
				}
			}
			mNames = names;
		}

		#endregion

		#region IEnumerable<Field> Members

		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		#endregion

		#region IEnumerable Members

		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}

	#endregion
}
