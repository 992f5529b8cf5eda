/*
 * Presents the child fields of one Field as a list, backed by an array stored in that field's
 * dictionary and re-read on every call. Reads resolve each array reference to an indirect object
 * and wrap it through GetField, which caches wrappers by object ID in mEntries so repeated lookups
 * return the same instance. mNames maps partial names to positions only as a hint: name lookups
 * verify it and rebuild it on a miss. Every mutator first checks mReadOnly, which starts true.
 * Insert adds a reference and links or unlinks the child's Parent entry depending on IsRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// A collection of <see cref="Field"/>.
    /// </summary>
    [Category("Component"), Description("A collection of Fields")]
    public class Fields : IList<Field>, IList
    {

        /// <summary>
        /// The field whose children are listed; every array lookup and every new wrapper goes
        /// through its Resolve and Soup, and an ID of 0 means it has no array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Field mField;
        /// <summary>
        /// Starts true, so Add, Insert, Remove, RemoveAt, Clear and both setters throw
        /// NotSupportedException until something clears it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool mReadOnly = true;
        /// <summary>
        /// Keyed by object ID rather than position, so a cached wrapper stays correct after inserts
        /// and removals shift the array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();
        /// <summary>
        /// Positions recorded here can go stale when the array shifts; GetField(string) checks the
        /// field at the recorded position before trusting it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Dictionary<string, int> mNames = new Dictionary<string, int>();

        /// <summary>
        /// A null parent is rejected here, so every other member can dereference mField without
        /// checking.
        /// </summary>
        internal Fields(Field field)
        {
            if (field == null)
            {
                throw new NullReferenceException();
            }
            mField = field;
        }

        /// <summary>
        /// True when the field's dictionary has a Kids entry; Insert uses it to decide whether a
        /// new child gets a Parent link.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IsRoot
        {
            get
            {
                return Atom.GetItem(mField.Atom, "Kids") != null;
            }
        }

        /// <summary>
        /// Looks up the array without creating it and returns null when the field has no object ID
        /// or no array exists. With a Kids entry the array is the xfa:field entry inside the
        /// resolved Kids object; otherwise it is the field's own Fields entry.
        /// </summary>
        private ArrayAtom GetArray()
        {
            if (mField.ID == 0)
            {
                return null;
            }
            DictAtom field = (DictAtom)mField.Atom;
            Atom kidsXfa = mField.Resolve(field["Kids"]);
            if (kidsXfa != null)
            {
                return mField.Resolve(Atom.GetItem(kidsXfa, "xfa:field")) as ArrayAtom;
            }
            return mField.Resolve(Atom.GetItem(field, "Fields")) as ArrayAtom;
        }

        /// <summary>
        /// Unlike GetArray, chooses the location from the Subtype entry rather than from the
        /// presence of Kids. For an XFA subtype it creates an empty Kids dictionary if needed, then
        /// creates the array if absent and stores it in the dictionary, so later GetArray calls
        /// find the same object.
        /// </summary>
        private ArrayAtom GetOrCreateArray()
        {
            if (mField.ID == 0)
            {
                return null;
            }
            DictAtom field = (DictAtom)mField.Atom;

            // xfa stuff
            string key;
            // Example: Subtype /XFA gives the key xfa:field inside Kids; a missing or other
            // subtype gives Fields on the field dictionary itself.
            bool isDyn = Atom.GetName(mField.Resolve(Atom.GetItem(field, "Subtype"))) == "XFA";
            if (isDyn)
            {
                DictAtom newField = mField.Resolve(Atom.GetItem(field, "Kids")) as DictAtom;
                if (newField == null)
                {
                    newField = new DictAtom();
                    field["Kids"] = newField;
                }
                field = newField;
            }
            key = isDyn ? "xfa:field" : "Fields";

            ArrayAtom array = mField.Resolve(Atom.GetItem(field, key)) as ArrayAtom;
            if (array == null)
            {
                array = new ArrayAtom();
                field[key] = array;
            }
            return array;
        }

        /// <summary>
        /// The number of Fields in the collection.
        /// </summary>
        [Category("Settings"), Description("The number of Fields in the collection.")]
        public int Count
        {
            // Re-reads the array on each call and returns 0 when there is no array or no object
            // ID.
            get
            {
                ArrayAtom array = GetArray();
                if (array == null)
                {
                    return 0;
                }
                return array.Count;
            }
        }

        /// <summary>
        /// Takes a snapshot sized by Count and filled by CopyTo. Both call GetArray separately, so
        /// the array must not change in between.
        /// </summary>
        internal Field[] Items
        {
            get
            {
                Field[] field = new Field[Count];
                CopyTo(field, 0);
                return field;
            }
        }

        /// <summary>
        /// Holds one entry per child in enumeration order, and duplicate names are kept.
        /// </summary>
        internal List<string> Names
        {
            get
            {
                List<String> names = new List<string>();
                foreach (Field field in this)
                {
                    names.Add(field.PartialName);
                }
                return names;
            }
        }

        /// <summary>
        /// Copies the Fields into an array.
        /// </summary>
        [Category("Settings"), Description("Copies the Fields into an array.")]
        public void CopyTo(Field[] array, int index)
        {
            // With no array, nothing is written. There is no length check on the target array, so
            // SetValue throws if it is too short, and references that do not resolve are copied as
            // null.
            ArrayAtom atomArray = GetArray();
            if (atomArray == null)
            {
                return;
            }
            int count = atomArray.Count;
            for (int c = 0; c < count; ++c)
            {
                array.SetValue(GetField(c, atomArray), index);
                ++index;
            }
        }
        /// <summary>
        /// Gets or sets the Field at the specified index.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the Field at the specified index.")]
        public Field this[int index]
        {
            // Throws ArgumentOutOfRangeException when there is no array, even for index 0.
            get
            {
                ArrayAtom atomArray = GetArray();
                if (atomArray == null || index < 0 || index >= atomArray.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return GetField(index, atomArray);
            }
            // Replacement is RemoveAt followed by Insert, so if Insert rejects value, for example
            // when it is null, the old child has already been removed.
            set
            {
                if (mReadOnly)
                {
                    throw new System.NotSupportedException();
                }
                ArrayAtom atomArray = GetArray();
                if (atomArray == null || index < 0 || index >= atomArray.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                RemoveAt(index);
                Insert(index, value);
            }
        }
        /// <summary>
        /// Resolves the reference at index to an indirect object and returns null if it does not
        /// resolve. On a cache miss it builds a wrapper with Field.Create from the parent's soup
        /// and stores it under the object ID.
        /// </summary>
        private Field GetField(int index, ArrayAtom atomArray)
        {
            IndirectObject io = mField.ResolveObj(atomArray[index]);
            if (io == null)
            {
                return null;
            }
            Field field = null;
            if (mEntries.TryGetValue(io.ID, out field))
            {
                return field;
            }
            field = Field.Create(io.ID, mField.Soup);
            mEntries[field.ID] = field;
            return field;
        }

        /// <summary>
        /// Tries the mNames hint first and accepts it only if the field at that position still has
        /// the requested partial name. Otherwise it clears the map and rebuilds it from every
        /// child, with later duplicates overwriting earlier ones. Example: children A,B,C with hint
        /// B:1; after Insert(0,X) the hint still says 1, the field there is A, so the map is
        /// rebuilt to X:0,A:1,B:2,C:3 and index 2 is returned.
        /// </summary>
        private Field GetField(string partialName, ArrayAtom array)
        {
            int index = -1;
            if (mNames.TryGetValue(partialName, out index))
            {
                // Comparing against Count guards a hint that points past the current end of the
                // array.
                Field field = index < Count ? GetField(index, array) : null;
                if (field != null && field.PartialName == partialName)
                {
                    return field;
                }
            }
            mNames.Clear();
            int count = array.Count;
            for (int c = 0; c < count; ++c)
            {
                // Each this[c] call re-reads the array through the indexer, so a rebuild costs one
                // GetArray call per child.
                mNames[this[c].PartialName] = c;
            }
            if (mNames.TryGetValue(partialName, out index))
            {
                return GetField(index, array);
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
                // Unlike the integer indexer, a missing array yields null here rather than an
                // exception; only a null name throws.
                if (name == null)
                {
                    throw new ArgumentNullException("name");
                }
                ArrayAtom array = GetArray();
                if (array == null)
                {
                    return null;
                }
                return GetField(name, array);
            }
            set
            {
                // No lookup of an existing child happens here: value is renamed and appended, so a
                // field with the same name may then appear twice.
                if (mReadOnly)
                {
                    throw new System.NotSupportedException();
                }
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                value.PartialName = name;
                this.Add(value);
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
                throw new System.NotSupportedException();
            }
            // Appending is Insert at the current Count, which Insert accepts as an index; the
            // returned value is the new position.
            int index = Count;
            this.Insert(index, value);
            return index;
        }

        /// <summary>
        /// Removes all Fields.
        /// </summary>
        [Category("Settings"), Description("Removes all Fields.")]
        public void Clear()
        {
            if (mReadOnly)
            {
                throw new System.NotSupportedException();
            }
            // Empties the existing array in place rather than removing it. mEntries and the
            // removed children's Parent entries are left as they were.
            ArrayAtom array = GetArray();
            if (array != null)
            {
                array.Clear();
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
            // This is a linear scan comparing with Field.Equals; references that do not resolve
            // are skipped, and null value throws before the array is read.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            ArrayAtom atomArray = GetArray();
            if (atomArray != null)
            {
                int count = Count;
                for (int i = 0; i < count; ++i)
                {
                    Field field = GetField(i, atomArray);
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
            // Checks run in this order: read-only, missing object ID, null value. The array is
            // then created if needed, and index may equal Count to append. Example: with three
            // children, Insert(3, f) appends and Insert(4, f) throws.
            if (mReadOnly)
            {
                throw new System.NotSupportedException();
            }
            if (mField.ID == 0)
            {
                throw new NotSupportedException();
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            ArrayAtom atomArray = GetArray();
            if (atomArray == null)
            {
                atomArray = GetOrCreateArray();
            }
            if (index < 0 || index > atomArray.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            Field parent = value.Parent;
            // The field is looked for in its current parent's Kids, or in the document's top-level
            // form fields when it has no parent; a field already listed there is rejected and must
            // be removed before it can be inserted.
            if ((parent == null ? mField.Doc.Form.Fields : parent.Kids).Contains(value))
            {
                throw new ArgumentException("bad index");
            }
            // insert fields
            atomArray.Insert(index, new RefAtom(value));
            // handle root element
            if (IsRoot)
            {
                Atom.RemoveItem(value.Atom, "Parent");
            }
            else
            {
                Atom.SetItem(value.Atom, "Parent", new RefAtom(mField));
            }
            // Only the inserted name is recorded; hints for children after index are not shifted,
            // and GetField(string) detects and rebuilds them.
            mEntries[value.ID] = value;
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
                throw new System.NotSupportedException();
            }
            int index = IndexOf(value);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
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
                throw new System.NotSupportedException();
            }
            // The field at index is loaded into mEntries before its reference leaves the array.
            // Hints are then shifted: those below index are kept, those above drop by one, and the
            // removed position's entry is dropped. Example: A:0,B:1,C:2 after RemoveAt(1) becomes
            // A:0,C:1.
            ArrayAtom atomArray = GetArray();
            if (atomArray == null || index < 0 || index >= atomArray.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            GetField(index, atomArray);
            atomArray.RemoveAt(index);
            Dictionary<string, int> newDictionary = new Dictionary<string, int>();
            foreach (KeyValuePair<string, int> kv in mNames)
            {
                if (kv.Value < index)
                {
                    newDictionary.Add(kv.Key, kv.Value);
                }
                else if (kv.Value > index)
                {
                    newDictionary.Add(kv.Key, kv.Value - 1);
                }
            }
            mNames = newDictionary;
        }

        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        [Category("Settings"), Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Field> GetEnumerator()
        {
            return new FieldEnumerator(this);
        }

        /// <summary>
        /// Reports read-only when there is no object ID as well as when mReadOnly is set, matching
        /// where Insert throws.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection<Field>.IsReadOnly
        {
            get
            {
                return mField.ID == 0 || mReadOnly;
            }
        }
        void ICollection<Field>.Add(Field value)
        {
            this.Add(value);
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
        /// <summary>
        /// A non-Field value makes the cast throw InvalidCastException before the typed setter
        /// runs.
        /// </summary>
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
            return this.Add((Field)value);
        }
        bool IList.Contains(object value)
        {
            // Non-Field values return false instead of casting, but null still reaches IndexOf and
            // throws ArgumentNullException.
            if (value != null && !(value is Field))
            {
                return false;
            }
            return this.Contains((Field)value);
        }
        int IList.IndexOf(object value)
        {
            if (value != null && !(value is Field))
            {
                return -1;
            }
            return this.IndexOf((Field)value);
        }
        void IList.Insert(int index, object value)
        {
            this.Insert(index, (Field)value);
        }
        void IList.Remove(object value)
        {
            // Non-Field values are ignored without an exception, while null is passed on and
            // throws inside Remove or IndexOf.
            if (value == null || value is Field)
            {
                this.Remove((Field)value);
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
            // Each element goes through the integer indexer, so unlike the typed CopyTo, a
            // reference that does not resolve still comes back as null without stopping the copy.
            int count = Count;
            for (int c = 0; c < count; ++c)
            {
                array.SetValue(this[c], index);
                ++index;
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
