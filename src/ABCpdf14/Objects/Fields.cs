using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

using System.ComponentModel;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Snapshot enumerator over a Fields collection. The count is captured at construction, so any
	/// add or remove during enumeration makes the next MoveNext throw.
	/// </summary>
	internal sealed class FieldEnumerator : IEnumerator<Field>
	{
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private Fields mFields;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private int mIndex;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private int mCount;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private Field mCurrent;

	    public FieldEnumerator(Fields col) {
		mFields = col;
		mIndex = -1;
		mCount = mFields.Count;
		mCurrent = null;
	    }

	    void System.IDisposable.Dispose() {
	    }

	    public Field Current {
		get {
		    // Valid only between a successful MoveNext and the end, so Current before the first
		    // MoveNext or after the last one throws.
		    if (mIndex < 0 || mIndex >= mCount) {
			throw new InvalidOperationException();
		    }
		    return mCurrent;
		}
	    }

	    object IEnumerator.Current {
		get {
		    return Current;
		}
	    }

	    public bool MoveNext() {
		mIndex++;
		mCurrent = null;
		// The collection is compared on every step, so a change in its count between steps is
		// caught even if no element has been read.
		if (mCount != mFields.Count) {
		    throw new InvalidOperationException( am.bkh(-420789455));
		}
		if (mIndex < 0 || mIndex >= mCount) {
		    return false;
		}
		mCurrent = mFields[mIndex];
		return true;
	    }

	    public void Reset() {
		mIndex = -1;
		mCurrent = null;
	    }
	}

	/// <summary>Represents a collection of form <see cref='Field'/>s.</summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("7BB1C415-DA15-472B-97B1-696A0EA7334B")]
	[ComDefaultInterface(typeof(WebAlvetor.ABCpdf14.Internal.IFields))]
	[ProgId("ABCpdf14.XFields")]
	[Description("A collection of Fields")]
	[Category("Component")]
	[ComVisible(true)]
	public class Fields : IFields, IList<Field>, IList
	{
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    internal Field mField;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    internal bool mReadOnly;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    internal Dictionary<string, int> mNames = new Dictionary<string, int>();

	    /// <summary>
	    /// A Fields view always wraps a non-null owning field, and every method dereferences
	    /// mField.
	    /// </summary>
	    internal Fields(Field field) {
			if (field == null)
				throw new System.NullReferenceException();
			mField = field;
		}

	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    IComFactory IFields.ComFactory {
		get {
			return ComFactory.Instance;
		}
	    }

	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    IField IFields.this[object key] {
		get {
			// Strings are looked up by name. Any other key is converted to an int index, so a
			// non-numeric key throws from Convert.
			return key is string ? this[(string)key] : this[Convert.ToInt32(key)];
		}
	    }

	    IEnumerator IFields.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>Gets whether this is the root element of the Fields tree.</summary>
		[Description("Whether this is the root element of the Fields tree.")]
		[Category("Settings")]
		public bool IsRoot {
			get {
				return Atom.GetItem(mField.Atom, am.bkh(-420746284))!=null;
			}
		}

	    /// <summary>
	    /// Returns null when the owner has no object ID or no kid array. When the stored array is
	    /// an emptied referenced stub, it is replaced with an inline empty array so later inserts
	    /// do not write into the orphaned object.
	    /// </summary>
	    private ArrayAtom GetKids() {
			if (mField.ID==0)
				return null;

			DictAtom dict = (DictAtom)mField.Atom;
			Atom kids = mField.Resolve(dict[am.bkh(-420746284)]);
			string key = kids!=null ? am.bkh(-420792778) : am.bkh(-420772470);
			Atom dict2 = kids!=null ? kids : dict;
			Atom atom = Atom.GetItem(dict2, key);
			ArrayAtom array = mField.Resolve(atom) as ArrayAtom;
			if (array!=null && array.Count==0 && atom is RefAtom) {
				//	Generate a real empty array if there's a stub ArrayAtom left behind
				//	by a deleted field.
				array = new ArrayAtom();
				Atom.SetItem(dict2, key, array);
			}	
			return array;
		}

	    /// <summary>
	    /// Unlike GetKids, this creates the missing container and array. For a widget the array
	    /// lives in a child dictionary, which is created first if absent.
	    /// </summary>
	    private ArrayAtom CreateKids() {
			if (mField.ID==0)
				return null;
			DictAtom dict = (DictAtom)mField.Atom;
			bool widget = Atom.GetName(mField.Resolve(Atom.GetItem(dict, am.bkh(-420760090))))==am.bkh(-420746106);
			if (widget) {
				DictAtom kids = mField.Resolve(Atom.GetItem(dict, am.bkh(-420746284))) as DictAtom;
				if (kids==null) {
					kids = new DictAtom();
						dict[ am.bkh(-420746284)]=kids;
				}
				dict = kids;
			}

			string key = widget ? am.bkh(-420792778) : am.bkh(-420772470);
			ArrayAtom array = mField.Resolve(Atom.GetItem(dict, key)) as ArrayAtom;
			if (array==null) {
					array = new ArrayAtom();	
						dict[ key ]=array;
			}
			return array;
		}

		/// <summary>Gets the number of Fields in the collection.</summary>
		[Description("The number of Fields in the collection.")]
		[Category("Settings")]
		public int Count {
			get {
				ArrayAtom array = GetKids();
				if (array==null)
					return 0;
				return array.Count;
			}
		}

		internal Field[] Items {
			get {
				// The array length and the copy both call GetKids. A kid array changed between the
				// two calls would mismatch the length.
				Field[] fields = new Field[Count];
				CopyTo(fields, 0);
				return fields;
			}
		}

		internal List<string> Names {
			get {
				List<string> names = new List<string>();
				foreach (Field item in this)
					names.Add(item.PartialName);
				return names;
			}
		}

		/// <summary>Copies the Fields into an array.</summary>
		[Description("Copies the Fields into an array.")]
		[Category("Settings")]
		public void CopyTo(Field[] array, int index) {
			ArrayAtom atms = GetKids();
			if (atms==null)
				return;
			int length = atms.Count;
			for (int i = 0; i<length; i++) {
				// A kid reference that does not resolve is copied as null.
				array.SetValue(GetField(i, atms), index);
				index++;
			}
		}

		/// <summary>Gets or sets the Field at the specified index.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">The absolute value of index is greater than the number of Fields.</exception>
		[Description("Gets or sets the Field at the specified index.")]
		[Category("Settings")]
		public Field this[int index] {
			get {
				ArrayAtom atms = GetKids();
				if (atms==null || index<0 || index>=atms.Count)
					throw new System.ArgumentOutOfRangeException(am.bkh(-420736130));
				return GetField(index, atms);
			}
			set {
				if (mReadOnly)
					throw new NotSupportedException();
				ArrayAtom atms = GetKids();
				if (atms==null || index<0 || index>=atms.Count)
					throw new System.ArgumentOutOfRangeException(am.bkh(-420736139));
				// Setting an index is implemented as remove then insert, so the old field's name
				// entry is dropped and the indices are shifted before the new one is placed. If the
				// insert fails, the old kid is put back.
				Atom oldKid = atms[index];
				RemoveAt(index);
				try {
					Insert(index, value);
				} catch {
					(GetKids() ?? atms).Insert(index, oldKid);
					throw;
				}
			}
		}

	    private Field GetField(int index, ArrayAtom array) {
			// Returns null for an unresolvable reference, and callers must tolerate null entries.
			IndirectObject obj = mField.ResolveObj(array[index]);
			if (obj == null) {
				return null;
			}
			Field field = null;
			if (mEntries.TryGetValue(obj.ID, out field)) {
				return field;
			}
			field = Field.Create(obj.ID, mField.Soup);
			mEntries[field.ID] = field;
			return field;
		}

	    private Field GetField(string name, ArrayAtom array) {
			int index = -1;
			if (mNames.TryGetValue(name, out index)) {
				// The cached index is trusted only if it is still in range and the field there
				// still carries the requested name. Otherwise the whole name cache is rebuilt by a
				// full scan.
				Field cachedField = index<Count ? GetField(index, array) : null;
				if (cachedField!=null && cachedField.PartialName==name)
					return cachedField;
			}
			mNames.Clear();
			int length = array.Count;
			// An entry that resolves to no object is skipped.
			for (int i = 0; i<length; i++) {
				Field kid = GetField(i, array);
				if (kid!=null)
					mNames[ kid.PartialName ]=i;
			}
			if (mNames.TryGetValue(name, out index)) {
				return GetField(index, array);
			}
			return null;
		}

		/// <summary>Gets or sets the Field of the specified name.</summary>
		[Description("Gets or sets the Field of the specified name.")]
		[Category("Settings")]
		public Field this[string name] {
			get {
				if (name == null) {
					throw new ArgumentNullException(am.bkh(-420736160));
				}
				ArrayAtom array = GetKids();
				if (array == null) {
					return null;
				}
				return GetField(name, array);
			}
			set {
				if (mReadOnly)
					throw new NotSupportedException();
				if (value==null)
					throw new System.ArgumentNullException();
				// Renames the supplied field, then appends it. A field already present under this
				// name is not replaced.
				value.PartialName = name;
				Add(value);
			}
		}

		/// <summary>Add a Field to the end of the list.</summary>
		/// <returns>The zero-based index at which the new element has been inserted.</returns>
		[Description("Add a Field to the end of the list.")]
		[Category("Settings")]
		public Int32 Add(Field value) {
			if (mReadOnly)
				throw new NotSupportedException();
			// Appending means inserting at index Count, and that index is returned.
			int index = Count;
			Insert(index, value);
			return index;
		}

		/// <summary>Removes all Fields.</summary>
		[Description("Removes all Fields.")]
		[Category("Settings")]
		public void Clear() {
			if (mReadOnly)
				throw new NotSupportedException();
			ArrayAtom atms = GetKids();
			if (atms!=null)
				atms.Clear();
			// Only the name cache is reset. The mEntries wrappers stay cached by ID.
			mNames.Clear();
		}

		/// <summary>Determines whether the list contains a specific Field.</summary>
		/// <returns>true if the Field is in the list; otherwise, false.</returns>
		[Description("Determines whether the list contains a specific Field.")]
		[Category("Settings")]
		public bool Contains(Field value) {
			return IndexOf(value)>=0;
		}

		/// <summary>Determines the index of a specific Field.</summary>
		/// <returns>The index of value if found; otherwise, -1.</returns>
		[Description("Determines the index of a specific Field.")]
		[Category("Settings")]
		public int IndexOf(Field value) {
			if (value==null)
				throw new ArgumentNullException(am.bkh(-420736161));
			ArrayAtom atms = GetKids();
			if (atms!=null) {
				// Count calls GetKids again rather than using atms.Count. Both read the same kid
				// array.
				int length = Count;
				for (int i = 0; i<length; i++) {
					Field item = GetField(i, atms);
					if (item!=null && item.Equals(value))
						return i;
				}
			}
			return -1;
		}

		/// <summary>Inserts a Field into the list at the specified position.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">The index is greater than the number of Fields.</exception>
		/// <exception cref="System.ArgumentNullException">The value is a null reference.</exception>
		[Description("Inserts a Field into the list at the specified position.")]
		[Category("Settings")]
		public void Insert(int index, Field value) {
			if (mReadOnly)
				throw new NotSupportedException();
			// A field without an object ID cannot own a kid array, so insertion is refused here.
			// The read-only flags report the same condition.
			if (mField.ID == 0) {
				throw new NotSupportedException();
			}
			if (value==null)
				throw new ArgumentNullException(am.bkh(-420736182));
			ArrayAtom atms = GetKids();
			if (atms==null)
				atms = CreateKids();
			if (index<0 || index>atms.Count)
				throw new System.ArgumentOutOfRangeException(am.bkh(-420736191));
			Field parent = value.Parent;
			// A field already present in its current parent's list, or in the form's top-level
			// list when it has no parent, is rejected rather than linked twice.
			if ((parent == null ? mField.Doc.Form.Fields : parent.Kids).Contains(value))
				throw new ArgumentException(am.bkh(-420789422));
			atms.Insert(index, new RefAtom(value));
			// A parent link is written only under a non-root owner. Under the root any existing
			// link is removed, so a moved field never keeps a stale parent.
			if (!IsRoot)
				Atom.SetItem(value.Atom, am.bkh(-420760770), new RefAtom(mField));
			else
				Atom.RemoveItem(value.Atom, am.bkh(-420760770));
			mEntries[value.ID]=value;
			// Only the inserted name is recorded. Cached indices at or after this position are now
			// off by one, and the verification in name lookup absorbs that.
			mNames[value.PartialName]=index;
		}

		/// <summary>Removes a Field.</summary>
		/// <returns>true if the Field was successfully removed; otherwise, false. This method also returns false if Field is not found in the collection.</returns>
		[Description("Removes a Field.")]
		[Category("Settings")]
		public bool Remove(Field value) {
			if (mReadOnly)
				throw new NotSupportedException();
			int index = IndexOf(value);
			if (index<0)
				return false;
			RemoveAt(index);
			return true;
		}

		/// <summary>Removes a Field at a specified position.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">The index is greater than the number of Fields.</exception>
		[Description("Removes a Field at a specified position.")]
		[Category("Settings")]
		public void RemoveAt(int index) {
			if (mReadOnly)
				throw new NotSupportedException();
			ArrayAtom atms = GetKids();
			if (atms==null || index<0 || index>=atms.Count)
				throw new System.ArgumentOutOfRangeException(am.bkh(-420735812));
			// The field is resolved into the wrapper cache before its entry is removed.
			GetField(index, atms);
			atms.RemoveAt(index);
			// The name cache is rebuilt with the removed index dropped and later indices shifted
			// down by one. For example, removing index 2 maps 0→0, 1→1, 3→2 and 4→3.
			Dictionary<string, int> names = new Dictionary<string, int>();
			foreach (KeyValuePair<string, int> pair in mNames)
				if (pair.Value<index)
					names.Add(pair.Key, pair.Value);
				else
				if (pair.Value>index)
					names.Add(pair.Key, pair.Value-1);
			mNames=names;
		}

		/// <summary>Gets an enumerator for the Collection.</summary>
		[Description("Gets an enumerator for the Collection.")]
		[Category("Settings")]
		public IEnumerator<Field> GetEnumerator() {
			return new FieldEnumerator(this);
		}

		#region Explicit ABCpdfCOM
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Field>.IsReadOnly { get { return mField.ID == 0 || mReadOnly; } }

		void ICollection<Field>.Add(Field value) { Add(value); }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize { get { return mField.ID == 0 || mReadOnly; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly { get { return mField.ID == 0 || mReadOnly; } }

		object IList.this[int index] { get { return this[index]; } set { this[index] = (Field)value; } }

		int IList.Add(object value) { return Add((Field)value); }

		bool IList.Contains(object value) {
			// A null is passed through, so the typed method throws ArgumentNullException.
			// Non-Field objects simply report not found.
			return (value == null || value is Field) ? Contains((Field)value) : false;
		}

		int IList.IndexOf(object value) {
			return (value == null || value is Field) ? IndexOf((Field)value) : -1;
		}

		void IList.Insert(int index, object value) { Insert(index, (Field)value); }

		void IList.Remove(object value) { if (value == null || value is Field) Remove((Field)value); }

		#region ICollection Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(System.Array array, int index) {
			int length = Count;
			for (int i = 0; i<length; i++) {
				array.SetValue(this[i], index);
				index++;
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		#endregion
		#endregion
		}
}
