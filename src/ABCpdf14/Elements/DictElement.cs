#region Using directives

using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

#endregion

namespace WebAlvetor.ABCpdf14.Elements{
    /// <summary>
    /// Class representing a PDF dictionary where all Values are of a single type.
    /// This type can still be 'Element' or any of its derivatives.
    /// </summary>
    /// <typeparam name="T">Type of Value. Typically an element type.</typeparam>
    [Serializable, DebuggerTypeProxy(typeof(DictionaryElementDebugView<>)), DebuggerDisplay("{DebugValue,nq}")]
    public sealed class DictElement<T> : Element, IDictionary<String, T>, IDictionary where T : Element, new() {
        #region Public members

        /// <summary>
        /// Constructs a new instance of DictElement.
        /// </summary>
        public DictElement() => AnyEntryOK = true;
        /// <summary>
        /// Constructs a new instance of DictElement.
        /// </summary>
        /// <param name="atom">Atom marking root of element.</param>
        /// <param name="host">Object containing atom.</param>
        public DictElement(Atom atom, IndirectObject host) : this() {
            // Assign succeeds only when the atom is a dictionary, so any other atom type fails
            // here rather than on first access.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256) /* Invalid atom type for Element */);
        }
        /// <summary>
        /// Constructs a new instance of DictElement.
        /// </summary>
        /// <param name="obj">Object containing atom.</param>
        public DictElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436) /* Invalid object type for Element */);
        }
        /// <summary>
        /// Constructs a new instance of DictElement.
        /// </summary>
        /// <param name="relation">Element related to this element.</param>
        /// <param name="options">Creation options.</param>
        public DictElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default leaves Indirect as set by the base class; only the two explicit options
            // override it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // The new dictionary is created in the same host as the related element, so both
            // belong to the same document.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns a specified atom and host object to this element.
        /// </summary>
        /// <param name="atom">Atom marking root of element.</param>
        /// <param name="host">Object containing atom.</param>
        /// <returns>true if successful, otherwise false.</returns>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;

        #endregion

        #region Implementation

        /// <summary>
        /// Passed to FromAtom when an entry is converted to T, so it decides how raw atoms become
        /// typed parts.
        /// </summary>
        internal Factory ElementFactory { get; set; }
        /// <summary>
        /// The type of elements contained in this collection.
        /// </summary>
        public Type ElementType => typeof(T);

        /// <summary>
        /// Specifies if elements must be indirect objects. This is mainly for error checking.
        /// </summary>
        public bool ElementsIndirect { get; set; }

        /// <summary>
        /// Validates this element and its entries.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // If Start declines, the early return still passes through the finally block, so
                // Finish is called and the context cleared either way.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after the base check so that entries which fail to convert while being
                // enumerated below are reported as incorrect item types instead of being silently
                // dropped.
                ValidationContext = validation;
                foreach (KeyValuePair<string, T> kvp in this) {
                    // An entry that could not be converted comes back null and has already been
                    // reported, so it is skipped.
                    if (kvp.Value != null)
                        kvp.Value.Validate(validation);
                }
            } catch (Exception e) {
                // Any exception from an entry is recorded against this dictionary, and validation
                // of the rest of the document can carry on.
                validation.ReportException(this, e);
            } finally {
                // Cleared so that ordinary lookups outside validation do not report into a
                // finished validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Converts a raw atom to T, caching by atom so that repeated lookups of the same entry
        /// return the same instance. The pair Contains and Remove methods rely on that, because
        /// they compare by reference.
        /// </summary>
        T GetElement(Atom atom, string key) {
            if (atom == null)
                return null;
            T val = null;
            // A missing cache entry leaves val null, which falls through to conversion.
            _cache.TryGetValue(atom, out val);
            if (val != null)
                return val;
            val = FromAtom<T>(ElementFactory, atom, Host, key);
            // During validation a failed conversion is reported under its key and not cached, so
            // each later lookup retries and reports again.
            if (val == null && ValidationContext != null) {
                ValidationContext.Start(key);
                ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
                return null;
            }
            // Outside validation the result is cached even when it is null.
            _cache[atom] = val;
            // Only a reference atom satisfies ElementsIndirect; a dictionary or other atom stored
            // inline fails this check.
            if (val != null && ElementsIndirect && !(atom is RefAtom))
                throw new ArgumentException(ElementType.Name + am.bkh(-420743324) /* must be indirect */, nameof(atom));
            return val;
        }

        string GetDebugString() {
            // Keeps only the short type name. For example, "A.B.Page" becomes "Page"; a name with
            // no dot is used as it is.
            string dbg = ElementType.ToString();  int idt = dbg.LastIndexOf('.');  if(idt >= 0)  dbg = dbg.Substring(idt + 1);
            return am.bkh(-420743305) /* Dictionary of [ */ + dbg + am.bkh(-420771717) /* | */ + Count.ToString() + am.bkh(-420743313) /* ] */;
        }

        /// <summary>
        /// Keyed by atom rather than by name, so replacing an entry's atom gives a fresh conversion
        /// while an unchanged atom reuses the cached element.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

        #endregion

        #region IDictionary

        /// <summary>
        /// Gets a collection containing the keys in the dictionary.
        /// </summary>
        public KeyCollection Keys { get { if (_keys == null) _keys = new KeyCollection(this); return _keys; } }
        /// <summary>
        /// Gets a collection containing the values in the dictionary.
        /// </summary>
        public ValueCollection Values { get { if (_values == null) _values = new ValueCollection(this); return _values; } }

        /// <summary>
        /// Determines whether the dictionary contains a specified value.
        /// </summary>
        /// <param name="value">The value to locate in the dictionary.</param>
        /// <returns>true if item is found in the dictionary; otherwise, false.</returns>
        public bool ContainsValue(T value) {
            // Walks every value, converting each entry to T, so this costs time in proportion to
            // Count. The value argument must not be null.
            foreach (T v in Values)
                if (value.Equals(v))
                    return true;
            return false;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] KeyCollection _keys;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] ValueCollection _values;

        /// <summary>
        /// The explicit interface members return the same lazily created collections as the public
        /// properties.
        /// </summary>
        ICollection<String> IDictionary<String, T>.Keys => Keys;
        ICollection<T> IDictionary<String, T>.Values => Values;

        /// <summary>
        /// Gets or sets the value with the specified key.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <returns>Entry value.</returns>
        public T this[string key] { get { T value; if (!TryGetValue(key, out value)) throw new KeyNotFoundException(am.bkh(-420770944)); return value; } set { if (key == null) throw new ArgumentNullException(nameof(key)); DictAtom[key] = value.RefOrAtom; } }
        /// <summary>
        /// Determines if the dictionary contains an entry for the specified key.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <returns>true if the dictionary contains an entry with the specified key; otherwise, false.</returns>
        public bool ContainsKey(String key) { if (key == null) throw new ArgumentNullException(nameof(key)); return DictAtom.Contains(key); }
        /// <summary>
        /// Gets a value from with the specified key.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <param name="value">If successful, the entry value.</param>
        /// <returns>true if there is an entry with the supplied key, otherwise false.</returns>
        public bool TryGetValue(string key, out T value) { value = null; if (key == null) throw new ArgumentNullException(nameof(key)); if (DictAtom.Contains(key)) { value = GetElement(DictAtom[key], key); return true; } return false; }
        /// <summary>
        /// Adds an entry to the dictionary with the specified key and value.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <param name="value">Entry value.</param>
        public void Add(string key, T value) { if (ContainsKey(key)) throw new ArgumentException(am.bkh(-420773876           /* An item with the same key has already been added */), nameof(key)); this[key] = value; }
        /// <summary>
        /// Removes the entry with the specified key from the dictionary.
        /// </summary>
        /// <param name="key">Entry key.</param>
        /// <returns>true if the entry exists and was successfully removed, otherwise false.</returns>
        public bool Remove(string key) { bool ok = ContainsKey(key); if (ok) DictAtom.Remove(key); return ok; }

        /// <summary>
        /// Gets the number of entries in the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Count => DictAtom.Count;

        /// <summary>
        /// Although the pair interface allows changes, the Keys and Values views are read-only.
        /// </summary>
        bool ICollection<KeyValuePair<String, T>>.IsReadOnly => false;
        /// <summary>
        /// Matches only when the stored element is the very same instance; an equal but separate
        /// element does not count.
        /// </summary>
        bool ICollection<KeyValuePair<String, T>>.Contains(KeyValuePair<String, T> item) { T value = null; return TryGetValue(item.Key, out value) && (object)value == (object)item.Value; }
        void ICollection<KeyValuePair<String, T>>.Add(KeyValuePair<String, T> item) => Add(item.Key, item.Value);

        /// <summary>
        /// Removes all entries from the dictionary.
        /// </summary>
        public void Clear() => DictAtom.Clear();
        /// <summary>
        /// The entry is removed only when the key exists and its element is the same instance as
        /// item.Value.
        /// </summary>
        bool ICollection<KeyValuePair<String, T>>.Remove(KeyValuePair<String, T> item) { bool ok = false; T value = null; if (TryGetValue(item.Key, out value)) ok = (object)value == (object)item.Value; if (ok) Remove(item.Key); return ok; }
        /// <summary>
        /// Each value is fetched by key, so entries are converted to T as they are copied. For
        /// example, with index 3, Count 5 and an array length of 7, 3 + 5 = 8 &gt; 7 throws before
        /// anything is written.
        /// </summary>
        void ICollection<KeyValuePair<String, T>>.CopyTo(KeyValuePair<String, T>[] array, int index) { if (array == null) throw new ArgumentNullException(nameof(array)); if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(nameof(index)); if (index + Count > array.Length) throw new ArgumentException(am.bkh(-420771486 /* Array is not large enough to contain dictionary */)); foreach (string k in Keys) array[index++] = new KeyValuePair<string, T>(k, this[k]); }

        /// <summary>
        /// Gets an enumerator for this dictionary.
        /// </summary>
        /// <returns>Enumerator for this dictionary.</returns>
        public Enumerator GetEnumerator() => new Enumerator(OnGetEnumerator());
        /// <summary>
        /// All the non-generic and generic enumerators share one underlying iterator, so they see
        /// the same order of keys.
        /// </summary>
        IEnumerator<KeyValuePair<String, T>> IEnumerable<KeyValuePair<String, T>>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator()          => GetEnumerator();
        IDictionaryEnumerator IDictionary.GetEnumerator()          => GetEnumerator();

        /// <summary>
        /// Enumerator for dictionary elements.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public struct Enumerator : IEnumerator<KeyValuePair<String, T>>, IDictionaryEnumerator {
            /// <summary>
            /// Wraps an iterator; because iterator methods throw NotSupportedException from Reset,
            /// Reset on this enumerator does the same.
            /// </summary>
            internal Enumerator(IEnumerator<KeyValuePair<String, T>> enumerator) { _enumerator = enumerator; }
            /// <summary>
            /// Disposes of this enumerator.
            /// </summary>
            public void Dispose() => _enumerator.Dispose();
            /// <summary>
            /// Gets the current element.
            /// </summary>
            public KeyValuePair<String, T> Current => _enumerator.Current;
            /// <summary>
            /// Moves to the next element.
            /// </summary>
            /// <returns>true if successful, otherwise false.</returns>
            public bool MoveNext() => _enumerator.MoveNext();
            /// <summary>
            /// The non-generic views box each pair as a DictionaryEntry, as IDictionary consumers
            /// expect.
            /// </summary>
            object IEnumerator.Current { get { KeyValuePair<String, T> kvp = _enumerator.Current; return new DictionaryEntry(kvp.Key, kvp.Value); } }
            DictionaryEntry IDictionaryEnumerator.Entry    { get { KeyValuePair<String, T> kvp = _enumerator.Current; return new DictionaryEntry(kvp.Key, kvp.Value); } }
            void IEnumerator.Reset() => _enumerator.Reset();
            object IDictionaryEnumerator.Key => _enumerator.Current.Key;
            object IDictionaryEnumerator.Value => _enumerator.Current.Value;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] IEnumerator<KeyValuePair<String, T>> _enumerator;
        }

        /// <summary>
        /// Collection of keys in a dictionary.
        /// </summary>
        public sealed class KeyCollection : ICollection<string>, ICollection {
            /// <summary>
            /// Constructs a new instance of KeyCollection.
            /// </summary>
            /// <param name="dictionary">Container.</param>
            public KeyCollection(DictElement<T> dictionary) => _dictionary = dictionary;
            /// <summary>
            /// Gets the number of keys in the collection.
            /// </summary>
            public int Count => _dictionary.Count;
            /// <summary>
            /// Keys can only be changed through the dictionary itself; the view rejects Add, Clear
            /// and Remove.
            /// </summary>
            bool ICollection<string>.IsReadOnly => true;
            bool ICollection.IsSynchronized => false;
            /// <summary>
            /// Shares the dictionary's lock object, so locking the view and locking the dictionary
            /// are the same.
            /// </summary>
            object ICollection.SyncRoot => ((ICollection)_dictionary).SyncRoot;
            bool ICollection<string>.Contains(string item) => _dictionary.ContainsKey(item);
            void ICollection<string>.Clear() => throw new NotSupportedException(am.bkh(-420771390 /* This method is not supported */));
            void ICollection<string>.Add(string item) => throw new NotSupportedException(am.bkh(-420771390 /* This method is not supported */));
            bool ICollection<string>.Remove(string item) => throw new NotSupportedException(am.bkh(-420771390 /* This method is not supported */));
            /// <summary>
            /// Copies keys from this dictionary to a specified array.
            /// </summary>
            /// <param name="array">Target array for keys.</param>
            /// <param name="index">Offset in array.</param>
            public void CopyTo(String[] array, int index) { if (array == null) throw new ArgumentNullException(nameof(array)); if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(nameof(index)); if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkh(-420771486     /* Array is not large enough to contain dictionary */)); foreach (string k in this) array[index++] = k; }
            /// <summary>
            /// When the dictionary is empty, nothing is written, even when index equals the array
            /// length.
            /// </summary>
            void ICollection.CopyTo(Array array, int index) { if (array == null) throw new ArgumentNullException(nameof(array)); if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(nameof(index)); if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkh(-420771486 /* Array is not large enough to contain dictionary */)); if (_dictionary.Count <= 0) return; foreach (string k in this) array.SetValue(k, index++); }
            /// <summary>
            /// Gets an enumerator for this dictionary.
            /// </summary>
            /// <returns>Enumerator for this dictionary.</returns>
            public Enumerator GetEnumerator() => new Enumerator(OnGetEnumerator());
            IEnumerator<string> IEnumerable<string>.GetEnumerator() => GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator()          => GetEnumerator();
            /// <summary>
            /// Enumerator for a key collection.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            public struct Enumerator : IEnumerator<string> {
                internal Enumerator(IEnumerator<string> enumerator) { _enumerator = enumerator; }
                /// <summary>
                /// Disposes of this enumerator.
                /// </summary>
                public void Dispose() => _enumerator.Dispose();
                /// <summary>
                /// Gets the current element.
                /// </summary>
                public string Current => _enumerator.Current;
                /// <summary>
                /// Moves to the next element.
                /// </summary>
                /// <returns>true if successful, otherwise false.</returns>
                public bool MoveNext() => _enumerator.MoveNext();
                object IEnumerator.Current => _enumerator.Current;
                void IEnumerator.Reset() => _enumerator.Reset();
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] IEnumerator<string> _enumerator;
            }
            /// <summary>
            /// Reads names straight from the underlying atom, so the keys reflect the current
            /// contents and no entry is converted.
            /// </summary>
            IEnumerator<string> OnGetEnumerator() { foreach (string k in _dictionary.DictAtom.Keys) yield return k; }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] DictElement<T> _dictionary;
        }
        /// <summary>
        /// Collection of values in a dictionary.
        /// </summary>
        public sealed class ValueCollection : ICollection<T>, ICollection {
            /// <summary>
            /// Constructs a new instance of ValueCollection.
            /// </summary>
            /// <param name="dictionary">Container.</param>
            public ValueCollection(DictElement<T> dictionary) => _dictionary = dictionary;
            /// <summary>
            /// Gets the number of values in the collection.
            /// </summary>
            public int Count => _dictionary.Count;
            bool ICollection<T>.IsReadOnly => true;
            bool ICollection.IsSynchronized => false;
            object ICollection.SyncRoot => ((ICollection)_dictionary).SyncRoot;
            /// <summary>
            /// Uses ContainsValue, which compares with Equals rather than by reference.
            /// </summary>
            bool ICollection<T>.Contains(T item) => _dictionary.ContainsValue(item);
            void ICollection<T>.Clear() => throw new NotSupportedException(am.bkh(-420771110 /* This method is not supported */));
            void ICollection<T>.Add(T item) => throw new NotSupportedException(am.bkh(-420771110 /* This method is not supported */));
            bool ICollection<T>.Remove(T item) => throw new NotSupportedException(am.bkh(-420771110 /* This method is not supported */));
            /// <summary>
            /// Copies values from this dictionary to a specified array.
            /// </summary>
            /// <param name="array">Target array for values.</param>
            /// <param name="index">Offset in array.</param>
            public void CopyTo(T[] array, int index) { if (array == null) throw new ArgumentNullException(nameof(array)); if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(nameof(index)); if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkh(-420771486      /* Array is not large enough to contain dictionary */)); if (_dictionary.Count <= 0) return; foreach (T v in this) array[index++] = v; }
            /// <summary>
            /// SetValue throws if the array's element type cannot hold T.
            /// </summary>
            void ICollection.CopyTo(Array array, int index) { if (array == null) throw new ArgumentNullException(nameof(array)); if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(nameof(index)); if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkh(-420771486 /* Array is not large enough to contain dictionary */)); if (_dictionary.Count <= 0) return; foreach (var v in this) array.SetValue(v, index++); }
            /// <summary>
            /// Gets an enumerator for this dictionary.
            /// </summary>
            /// <returns>Enumerator for this dictionary.</returns>
            public Enumerator GetEnumerator() => new Enumerator(OnGetEnumerator());
            IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator()          => GetEnumerator();
            /// <summary>
            /// Enumerator for a value collection.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            public struct Enumerator : IEnumerator<T> {
                internal Enumerator(IEnumerator<T> enumerator) { _enumerator = enumerator; }
                /// <summary>
                /// Disposes of this enumerator.
                /// </summary>
                public void Dispose() => _enumerator.Dispose();
                /// <summary>
                /// Gets the current element.
                /// </summary>
                public T Current => _enumerator.Current;
                /// <summary>
                /// Moves to the next element.
                /// </summary>
                /// <returns>true if successful, otherwise false.</returns>
                public bool MoveNext() => _enumerator.MoveNext();
                object IEnumerator.Current => _enumerator.Current;
                void IEnumerator.Reset() => _enumerator.Reset();
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] IEnumerator<T> _enumerator;
            }
            /// <summary>
            /// Enumerates the atom's pairs directly, converting each value once without a second
            /// lookup by key.
            /// </summary>
            IEnumerator<T> OnGetEnumerator() { foreach (KeyValuePair<string, Atom> kvp in _dictionary.DictAtom) yield return _dictionary.GetElement(kvp.Value, kvp.Key); }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] DictElement<T> _dictionary;
        }

        bool IDictionary.IsFixedSize => false;
        bool IDictionary.IsReadOnly => false;
        ICollection IDictionary.Keys => Keys;
        ICollection IDictionary.Values => Values;
        /// <summary>
        /// A non-string key reads as null rather than throwing, while writing with one throws,
        /// which keeps the read and write sides of the IDictionary contract.
        /// </summary>
        object IDictionary.this[object key] { get { if (key == null) throw new ArgumentNullException(nameof(key)); if (!(key is string)) return null; T value = null; TryGetValue((string)key, out value); return value; } set { if (key == null) throw new ArgumentNullException(nameof(key)); if (!(key is string)) throw new ArgumentException(string.Format(am.bkh(-420773473 /* The key '{0}' is not of type '{1}' and cannot be used in this generic dictionary '{2}'. */), key, typeof(string), typeof(DictElement<T>)), nameof(key)); if (!(value is T)) throw new ArgumentException(string.Format(am.bkh(-420773473 /* The key '{0}' is not of type '{1}' and cannot be used in this generic dictionary '{2}'. */), value, typeof(T), typeof(DictElement<T>)), nameof(value)); this[(string)key] = (T)value; } }
        /// <summary>
        /// A non-string key can never be present, so the answer is false rather than an exception.
        /// </summary>
        bool IDictionary.Contains(object key) { if (key == null) throw new ArgumentNullException(nameof(key)); if (!(key is string)) return false; return ContainsKey((string)key); }
        void IDictionary.Add(object key, object value) { if (key == null) throw new ArgumentNullException(nameof(key)); if (!(key is string)) throw new ArgumentException(string.Format(am.bkh(-420773473 /* The key '{0}' is not of type '{1}' and cannot be used in this generic dictionary '{2}'. */), key, typeof(string), typeof(DictElement<T>)), nameof(key)); if (!(value is T)) throw new ArgumentException(string.Format(am.bkh(-420773473 /* The key '{0}' is not of type '{1}' and cannot be used in this generic dictionary '{2}'. */), value, typeof(T), typeof(DictElement<T>)), nameof(value)); Add((string)key, (T)value); }
        /// <summary>
        /// Removing with a non-string key does nothing.
        /// </summary>
        void IDictionary.Remove(object key) { if (key == null) throw new ArgumentNullException(nameof(key)); if (key is string) Remove((string)key); }

        bool ICollection.IsSynchronized => false;
        /// <summary>
        /// The dictionary itself is the lock object; the key and value views return the same
        /// object.
        /// </summary>
        object ICollection.SyncRoot => this;
        /// <summary>
        /// Each entry is written as a DictionaryEntry, so the target array must be able to hold
        /// that type.
        /// </summary>
        void ICollection.CopyTo(Array array, int index) { if (array == null) throw new ArgumentNullException(nameof(array)); if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(nameof(index)); if (index + Count > array.Length) throw new ArgumentException(am.bkh(-420771486 /* Array is not large enough to contain dictionary */)); foreach (string k in Keys) array.SetValue(new DictionaryEntry(k, this[k]), index++); }

        /// <summary>
        /// Goes through the indexer for each key, so every value is converted and cached as it is
        /// enumerated. A failed conversion outside validation yields a null value, not an
        /// exception.
        /// </summary>
        IEnumerator<KeyValuePair<String, T>> OnGetEnumerator() {
            foreach (string key in Keys)
                yield return new KeyValuePair<String, T>(key, this[key]);
        }
        #endregion
    }
}
