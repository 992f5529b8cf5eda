/*
 * Presents the child fields of one form field as a list by reading and writing the array of
 * references stored in that field's dictionary. Each member goes back to the dictionary through
 * Kids, so the stored array is what counts. Two caches sit beside it: mEntries reuses one Field
 * wrapper per object ID, and mNames maps partial names to indexes that are checked on lookup and
 * rebuilt when stale. Mutators test mReadOnly first, Insert creates the array on demand through
 * KidsCreating, and the typed and non-generic IList members all route into the same Insert,
 * RemoveAt, IndexOf and indexer code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A collection of Fields
	/// </summary>
	[Category("Component"), Description("A collection of Fields")]
	public class Fields : IList<Field>, IList
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field mField;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames = new Dictionary<string, int>();

		internal Fields(Field field)
		{
			if (field == null)
			{
				throw new NullReferenceException();
			}

			mField = field;
		}

		/// <summary>
		/// Whether this is the root element of the Fields tree.
		/// </summary>
		[Category("Settings"), Description("Whether this is the root element of the Fields tree.")]
		public bool IsRoot
		{
			get
			{
				// True when the owning field's dictionary has the entry that Kids follows to reach
				// a nested array, instead of keeping the array directly.
				return Atom.GetItem(mField.Atom, am.bkh(-420746284)) != null;
			}
		}

		private ArrayAtom Kids()
		{
			// An ID of 0 means there is no backing object and so no array; Count then reports 0.
			if (mField.ID == 0)
			{
				return null;
			}
			DictAtom dictAtom = (DictAtom)mField.Atom;
			// Two layouts: if the entry under the first key resolves, the array sits inside it
			// under a second key; otherwise it is read from a third key in the field's own
			// dictionary. A missing or non-array value gives null either way.
			Atom atom = mField.Resolve(dictAtom[am.bkh(-420746284)]);
			if (atom != null)
			{
				return mField.Resolve(Atom.GetItem(atom, am.bkh(-420792778))) as ArrayAtom;
			}
			return mField.Resolve(Atom.GetItem(dictAtom, am.bkh(-420772470))) as ArrayAtom;
		}

		private ArrayAtom KidsCreating()
		{
			if (mField.ID == 0)
			{
				return null;
			}
			DictAtom obj = (DictAtom)mField.Atom;
			// Unlike Kids, the layout here is chosen by comparing a name entry with a fixed name,
			// and the nested dictionary is created when that name matches but the dictionary is
			// absent.
			bool flag = Atom.GetName(mField.Resolve(Atom.GetItem(obj, am.bkh(-420760090)))) == am.bkh(-420746106);
			if (flag)
			{
				DictAtom dictAtom = mField.Resolve(Atom.GetItem(obj, am.bkh(-420746284))) as DictAtom;
				if (dictAtom == null)
				{
					dictAtom = new DictAtom();
					obj[am.bkh(-420746284)] = dictAtom;
				}
				obj = dictAtom;
			}
			string key = (flag ? am.bkh(-420792778) : am.bkh(-420772470));
			ArrayAtom arrayAtom = mField.Resolve(Atom.GetItem(obj, key)) as ArrayAtom;
			// A missing array is created empty and stored, so the caller always gets an array it
			// can insert into.
			if (arrayAtom == null)
			{
				arrayAtom = new ArrayAtom();
				obj[key] = arrayAtom;
			}
			return arrayAtom;
		}

		/// <summary>
		/// The number of Fields in the collection.
		/// </summary>
		[Category("Settings"), Description("The number of Fields in the collection.")]
		public int Count
		{
			get
			{
				// Each call re-reads the array, so Count follows edits made directly in the
				// dictionary.
				ArrayAtom arrayAtom = Kids();
				if (arrayAtom == null)
				{
					return 0;
				}
				return arrayAtom.Count;
			}
		}

		internal Field[] Items
		{
			get
			{
				// Snapshot taken by sizing from Count and filling through CopyTo, which reads the
				// array again.
				Field[] array = new Field[Count];
				CopyTo(array, 0);
				return array;
			}
		}

		internal List<string> Names
		{
			get
			{
				List<string> list = new List<string>();
				foreach (Field item in this)
				{
					list.Add(item.PartialName);
				}
				return list;
			}
		}

		/// <summary>
		/// Copies the Fields into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			// There is no room check: a destination shorter than index plus Count makes SetValue
			// throw partway, after earlier slots are filled. A child reference that does not
			// resolve is copied as null.
			ArrayAtom arrayAtom = Kids();
			if (arrayAtom != null)
			{
				int num = arrayAtom.Count;
				for (int i = 0; i < num; i++)
				{
					array.SetValue(Kid(i, arrayAtom), index);
					index++;
				}
			}
		}

		/// <summary>
		/// Gets or sets the Field at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get
			{
				ArrayAtom arrayAtom = Kids();
				if (arrayAtom == null || index < 0 || index >= arrayAtom.Count)
				{
					throw new ArgumentOutOfRangeException(am.bkh(-420833454));
				}
				return Kid(index, arrayAtom);
			}
			set
			{
				if (mReadOnly)
				{
					throw new NotSupportedException();
				}
				ArrayAtom arrayAtom = Kids();
				if (arrayAtom == null || index < 0 || index >= arrayAtom.Count)
				{
					throw new ArgumentOutOfRangeException(am.bkh(-420833463));
				}
				// Replace is remove then insert at the same slot. With three children, setting [2]
				// removes it (Count 2), and Insert at 2 appends, which is allowed because Insert's
				// upper bound is Count inclusive.
				RemoveAt(index);
				Insert(index, value);
			}
		}

		private Field Kid(int index, ArrayAtom kids)
		{
			// Returns null when the entry does not resolve to an object; otherwise it returns the
			// cached wrapper for that ID, creating one with Field.Create on first use.
			IndirectObject indirectObject = mField.ResolveObj(kids[index]);
			if (indirectObject == null)
			{
				return null;
			}
			Field value = null;
			if (mEntries.TryGetValue(indirectObject.ID, out value))
			{
				return value;
			}
			value = Field.Create(indirectObject.ID, mField.Soup);
			mEntries[value.ID] = value;
			return value;
		}

		private Field Kid(string name, ArrayAtom kids)
		{
			int value = -1;
			if (mNames.TryGetValue(name, out value))
			{
				// Fast path: a cached index is trusted only if it is still in range and the field
				// there still has the requested partial name.
				Field field = ((value < Count) ? Kid(value, kids) : null);
				if (field != null && field.PartialName == name)
				{
					return field;
				}
			}
			// On a miss the whole map is rebuilt from the array. With duplicate partial names the
			// later index wins, so children named a at 0 and a at 2 map a to 2.
			mNames.Clear();
			int count = kids.Count;
			for (int i = 0; i < count; i++)
			{
				Field kid = Kid(i, kids);
				if (kid != null)
				{
					mNames[kid.PartialName] = i;
				}
			}
			if (mNames.TryGetValue(name, out value))
			{
				return Kid(value, kids);
			}
			return null;
		}

		/// <summary>
		/// Gets or sets the Field of the specified name.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			get
			{
				if (name == null)
				{
					throw new ArgumentNullException(am.bkh(-420833468));
				}
				ArrayAtom arrayAtom = Kids();
				if (arrayAtom == null)
				{
					// With no child array the name lookup returns null instead of throwing, unlike
					// the integer indexer.
					return null;
				}
				return Kid(name, arrayAtom);
			}
			set
			{
				if (mReadOnly)
				{
					throw new NotSupportedException();
				}
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				// The name is written onto the field and the field is appended; an existing child
				// with the same name stays in place.
				value.PartialName = name;
				Add(value);
			}
		}

		/// <summary>
		/// Add a Field to the end of the list.
		/// </summary>
		[Category("Settings"), Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly)
			{
				throw new NotSupportedException();
			}
			// The returned position is the Count before insertion, which is where the new field
			// lands.
			int count = Count;
			Insert(count, value);
			return count;
		}

		/// <summary>
		/// Removes all Fields.
		/// </summary>
		[Category("Settings"), Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly)
			{
				throw new NotSupportedException();
			}
			ArrayAtom arrayAtom = Kids();
			if (arrayAtom != null)
			{
				// Only the array and the name map are emptied; wrappers cached in mEntries stay.
				arrayAtom.Clear();
			}
			mNames.Clear();
		}

		/// <summary>
		/// Determines whether the list contains a specific Field.
		/// </summary>
		[Category("Settings"), Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific Field.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(am.bkh(-420837197));
			}
			ArrayAtom arrayAtom = Kids();
			if (arrayAtom != null)
			{
				int num = Count;
				for (int i = 0; i < num; i++)
				{
					Field field = Kid(i, arrayAtom);
					// Linear scan using Field.Equals, with each step building or reusing a wrapper
					// through Kid.
					if (field != null && field.Equals(value))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts a Field into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly)
			{
				throw new NotSupportedException();
			}
			if (mField.ID == 0)
			{
				throw new NotSupportedException();
			}
			if (value == null)
			{
				throw new ArgumentNullException(am.bkh(-420837202));
			}
			ArrayAtom arrayAtom = Kids();
			if (arrayAtom == null)
			{
				// Insert is the only caller of KidsCreating, and it reaches it only after the ID 0
				// check, so a backing object exists.
				arrayAtom = KidsCreating();
			}
			// index may equal Count, which appends.
			if (index < 0 || index > arrayAtom.Count)
			{
				throw new ArgumentOutOfRangeException(am.bkh(-420837211));
			}
			Field parent = value.Parent;
			// A field already in a collection cannot be added again: its parent's kids are
			// checked, or, with no parent, the document form's top-level fields. Remove it there
			// first.
			if (((parent != null) ? parent.Kids : mField.Doc.Form.Fields).Contains(value))
			{
				throw new ArgumentException(am.bkh(-420789422));
			}
			arrayAtom.Insert(index, new RefAtom(value));
			// Under a non-root owner the child gets an entry referring back to the owning field;
			// under the root that entry is removed.
			if (!IsRoot)
			{
				Atom.SetItem(value.Atom, am.bkh(-420760770), new RefAtom(mField));
			}
			else
			{
				Atom.RemoveItem(value.Atom, am.bkh(-420760770));
			}
			mEntries[value.ID] = value;
			// The hint is stored without shifting the hints of later children; Kid(string,
			// ArrayAtom) detects stale ones by name and rebuilds.
			mNames[value.PartialName] = index;
		}

		/// <summary>
		/// Removes a Field.
		/// </summary>
		[Category("Settings"), Description("Removes a Field.")]
		public bool Remove(Field value)
		{
			if (mReadOnly)
			{
				throw new NotSupportedException();
			}
			int num = IndexOf(value);
			if (num < 0)
			{
				return false;
			}
			RemoveAt(num);
			return true;
		}

		/// <summary>
		/// Removes a Field at a specified position.
		/// </summary>
		[Category("Settings"), Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly)
			{
				throw new NotSupportedException();
			}
			ArrayAtom arrayAtom = Kids();
			if (arrayAtom == null || index < 0 || index >= arrayAtom.Count)
			{
				throw new ArgumentOutOfRangeException(am.bkh(-420837232));
			}
			Kid(index, arrayAtom);
			arrayAtom.RemoveAt(index);
			// The name map is rebuilt without the removed slot, and later slots shift down: {a:0,
			// b:1, c:2} with RemoveAt(1) becomes {a:0, c:1}.
			Dictionary<string, int> dictionary = new Dictionary<string, int>();
			foreach (KeyValuePair<string, int> mName in mNames)
			{
				if (mName.Value < index)
				{
					dictionary.Add(mName.Key, mName.Value);
				}
				else if (mName.Value > index)
				{
					dictionary.Add(mName.Key, mName.Value - 1);
				}
			}
			mNames = dictionary;
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Field>.IsReadOnly
		{
			get
			{
				// Reported read-only when there is no backing object or mReadOnly is set, the same
				// two conditions that make Insert throw.
				return mField.ID == 0 || mReadOnly;
			}
		}

		void ICollection<Field>.Add(Field value)
		{
			Add(value);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize
		{
			get
			{
				return mField.ID == 0 || mReadOnly;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly
		{
			get
			{
				return mField.ID == 0 || mReadOnly;
			}
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (Field)value;
			}
		}

		int IList.Add(object value)
		{
			return Add((Field)value);
		}

		bool IList.Contains(object value)
		{
			// Objects of another type give false without throwing, but null still reaches IndexOf,
			// which throws ArgumentNullException.
			if (value != null && !(value is Field))
			{
				return false;
			}
			return Contains((Field)value);
		}

		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Field))
			{
				return -1;
			}
			return IndexOf((Field)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (Field)value);
		}

		void IList.Remove(object value)
		{
			// Values of other types are ignored silently, while null reaches IndexOf and throws.
			if (value == null || value is Field)
			{
				Remove((Field)value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int count = Count;
			// Each child is fetched through the int indexer, so each step re-reads the array. It
			// accepts any Array that SetValue can store a Field into.
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
