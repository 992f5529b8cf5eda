/*
 * Presents a dictionary keyed by RuneT as a read-only dictionary keyed by char, exposing only the
 * entries whose rune converts to a single char. Lookups reject surrogate chars first, convert the
 * char with IRuneConvert.ToRune, then query the wrapped map. Enumeration, copying and the key
 * collection walk the wrapped map and keep only the keys for which RuneToChar succeeds. Count
 * subtracts the number of non-char keys, which is counted once and cached. Every mutating member
 * throws NotSupportedException, and the wrapped map is held by reference rather than copied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using static System.Diagnostics.Debug;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// MapT must be both a generic and a non-generic dictionary, because the non-generic members
    /// cast _map to IDictionary and ICollection to reach its Values and SyncRoot.
    /// </summary>
    internal sealed class MapFromCharRune<MapT, RuneT, ValueT> : IDictionary<char, ValueT>, IDictionary
        where MapT : class, IDictionary<RuneT, ValueT>, IDictionary
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IDictionary<RuneT, ValueT> _map;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IRuneConvert<RuneT> _runeConvert;

        /// <summary>
        /// Holds the number of wrapped keys that are not single chars, with -1 meaning not yet
        /// counted. It is filled on the first Count read and never recomputed, so it reflects the
        /// wrapped map as it was at that moment.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _cachedCount;
        /// <summary>
        /// Created on first request and shared by both the generic and the non-generic Keys
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private KeyCollection? _keys;

        public MapFromCharRune(MapT map, IRuneConvert<RuneT> runeConvert)
        {
            _map = map;
            _cachedCount = -1;
            _runeConvert = runeConvert;
        }

        #region IDictionary<char,ValueT>
        public bool IsReadOnly => true;

        public int Count
        {
            get
            {
                // Worked example: if the wrapped map holds 5 runes and 2 of them fail RuneIsChar,
                // the cache stores 2 and Count returns 5 - 2 = 3.
                if (_cachedCount < 0)
                {
                    int surrogateCount = 0;
                    foreach (KeyValuePair<RuneT, ValueT> item in _map)
                    {
                        if (!_runeConvert.RuneIsChar(item.Key)) { surrogateCount++; }
                    }
                    _cachedCount = surrogateCount;
                }
                return _map.Count - _cachedCount;
            }
        }

        public ValueT this[char key]
        {
            get
            {
                // A lone surrogate can never map to a whole rune, so it is rejected before
                // conversion. Every lookup path in this class performs this check, which means
                // ToRune only ever receives non-surrogate chars.
                if (char.IsSurrogate(key)) { throw new KeyNotFoundException("'\\u" + key.ToString() + "'"); }
                return _map[_runeConvert.ToRune(key)];
            }
            set { throw new NotSupportedException(Res.ReadOnlyEnforced); }
        }

        public ICollection<char> Keys => _keys ??= new KeyCollection(this);

        /// <summary>
        /// Returned unfiltered from the wrapped map, so it can include values stored under non-char
        /// keys and may hold more items than Count.
        /// </summary>
        public ICollection<ValueT> Values => _map.Values;

        public void Clear() => throw new NotSupportedException(Res.ReadOnlyEnforced);

        public bool Contains(KeyValuePair<char, ValueT> item)
        {
            if (char.IsSurrogate(item.Key)) { return false; }
            // Converts the key and then delegates the pair test to the wrapped map, so value
            // equality follows that map's own rules.
            return _map.Contains(new KeyValuePair<RuneT, ValueT>(_runeConvert.ToRune(item.Key), item.Value));
        }

        public bool ContainsKey(char key) => !char.IsSurrogate(key) && _map.ContainsKey(_runeConvert.ToRune(key));

        public bool ContainsValue(ValueT value)
        {
#pragma warning disable S3358 // Ternary operators should not be nested
            // Scans every wrapped entry, including those whose keys are not single chars. A value
            // stored only under such a key is therefore still reported as present. A null argument
            // is matched by a plain null test.
            return value == null ? _map.Any(c => c.Value == null) :
                typeof(ValueT).IsValueType ? _map.Any(c => EqualityComparer<ValueT>.Default.Equals(c.Value, value)) :
                _map.Any(c => EqualityComparer<ValueT>.Default.Equals(c.Value, value));
#pragma warning restore S3358 // Ternary operators should not be nested
        }

        public bool TryGetValue(char key, out ValueT value)
        {
            // An out parameter must be assigned before returning, so the default value is supplied
            // on the surrogate path.
            if (char.IsSurrogate(key)) { value = default!; return false; }
            return _map.TryGetValue(_runeConvert.ToRune(key), out value);
        }

        public void Add(char key, ValueT value) => throw new NotSupportedException(Res.ReadOnlyEnforced);
        public void Add(KeyValuePair<char, ValueT> item) => throw new NotSupportedException(Res.ReadOnlyEnforced);
        public bool Remove(char key) => throw new NotSupportedException(Res.ReadOnlyEnforced);
        public bool Remove(KeyValuePair<char, ValueT> item) => throw new NotSupportedException(Res.ReadOnlyEnforced);

        public void CopyTo(KeyValuePair<char, ValueT>[] array, int index)
        {
            if (array == null) { throw new ArgumentNullException(nameof(array)); }
            // The space check uses the filtered Count. For example, with an array of length 10 and
            // index 7, a Count of 3 passes but a Count of 4 throws.
            if (index < 0 || array.Length - index < Count) { throw new ArgumentOutOfRangeException(nameof(index), index, Res.CopyToNotEnoughSpace); }
            int arrayPosition = index;
            foreach (KeyValuePair<RuneT, ValueT> item in _map)
            {
                // Entries whose rune is not a single char are skipped without advancing
                // arrayPosition, so the copied pairs stay contiguous.
                if (_runeConvert.RuneToChar(item.Key, out char c))
                {
                    array[arrayPosition++] = new KeyValuePair<char, ValueT>(c, item.Value);
                }
            }
        }

        public IEnumerator<KeyValuePair<char, ValueT>> GetEnumerator()
        {
            // Iterates lazily: nothing runs until MoveNext is called, and each enumeration walks
            // the whole wrapped map again.
            foreach (KeyValuePair<RuneT, ValueT> item in _map)
            {
                if (_runeConvert.RuneToChar(item.Key, out char c))
                {
                    yield return new KeyValuePair<char, ValueT>(c, item.Value);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion
        #region IDictionary
        bool IDictionary.IsFixedSize => true;
        ICollection IDictionary.Keys => _keys ??= new KeyCollection(this);
        ICollection IDictionary.Values => ((IDictionary)_map).Values;

        bool ICollection.IsSynchronized => false;
        /// <summary>
        /// Borrowed from the wrapped map, so locking on it contends with any code that locks the
        /// wrapped map itself.
        /// </summary>
        object ICollection.SyncRoot => ((ICollection)_map).SyncRoot;

        object IDictionary.this[object key]
        {
            get
            {
                // Follows the non-generic dictionary convention: a key that is missing, a
                // surrogate, or not a char yields null. Only a null key throws, and that test
                // comes after the pattern match, which a null key never satisfies.
                if (key is char key2 && !char.IsSurrogate(key2) && _map.TryGetValue(_runeConvert.ToRune(key2), out ValueT value))
                {
                    return value;
                }
                else if (key == null) { throw new ArgumentNullException(nameof(key)); }
                else { return null!; }
            }
            set => throw new NotSupportedException(Res.ReadOnlyEnforced);
        }

        bool IDictionary.Contains(object key)
        {
            // Keys of any type other than char are reported as absent rather than rejected.
            if (key is char key2) { return ContainsKey(key2); }
            if (key == null) { throw new ArgumentNullException(nameof(key)); }
            return false;
        }

        void IDictionary.Add(object key, object value) => throw new NotSupportedException(Res.ReadOnlyEnforced);
        void IDictionary.Remove(object key) => throw new NotSupportedException(Res.ReadOnlyEnforced);

        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null) { throw new ArgumentNullException(nameof(array)); }
            if (array.Rank != 1) { throw new ArgumentException(Res.RankMultiDimNotSupported); }
            if (array.GetLowerBound(0) != 0) { throw new ArgumentException(Res.NonZeroLowerBound); }
            if (index < 0 || array.Length - index < Count) { throw new ArgumentOutOfRangeException(nameof(index), index, Res.CopyToNotEnoughSpace); }
            int arrayPosition = index;
            // A DictionaryEntry[] is written directly. Any other array receives boxed
            // KeyValuePair<char, ValueT> values through SetValue, and an
            // ArrayTypeMismatchException from that path is rethrown as ArgumentException.
            if (array is DictionaryEntry[] dictEntryArray)
            {
                // 经过优化的 DictionaryEntry[] 版本
                foreach (KeyValuePair<RuneT, ValueT> item in _map)
                {
                    if (_runeConvert.RuneToChar(item.Key, out char c))
                    {
                        dictEntryArray[arrayPosition++] = new DictionaryEntry(c, item.Value);
                    }
                }
            }
            else
            {
                try
                {
                    foreach (KeyValuePair<RuneT, ValueT> item in _map)
                    {
                        if (_runeConvert.RuneToChar(item.Key, out char c))
                        {
                            array.SetValue(new KeyValuePair<char, ValueT>(c, item.Value), arrayPosition++);
                        }
                    }
                }
                catch (ArrayTypeMismatchException) { throw new ArgumentException(Res.InvalidArrayType); }
            }
        }

        /// <summary>
        /// Adapts the generic iterator to the non-generic protocol; MoveNext and Reset are
        /// forwarded to it unchanged.
        /// </summary>
        IDictionaryEnumerator IDictionary.GetEnumerator() => new DictionaryEnumerator(GetEnumerator());

        private sealed class DictionaryEnumerator : IDictionaryEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IEnumerator<KeyValuePair<char, ValueT>> _enumerator;

            public DictionaryEnumerator(IEnumerator<KeyValuePair<char, ValueT>> enumerator) => _enumerator = enumerator;

            /// <summary>
            /// The non-generic Current is the boxed DictionaryEntry built by Entry.
            /// </summary>
            object IEnumerator.Current => ((IDictionaryEnumerator)this).Entry;
            object IDictionaryEnumerator.Key => _enumerator.Current.Key;
            object? IDictionaryEnumerator.Value => _enumerator.Current.Value;
            /// <summary>
            /// Builds the entry from the current pair, boxing the char key. The null-forgiving
            /// operator only silences the nullability warning on the value.
            /// </summary>
            DictionaryEntry IDictionaryEnumerator.Entry { get { var current = _enumerator.Current; return new DictionaryEntry(current.Key, current.Value!); } }

            bool IEnumerator.MoveNext() => _enumerator.MoveNext();
            void IEnumerator.Reset() => _enumerator.Reset();
        }
        #endregion
        #region KeyCollection
        /// <summary>
        /// A live view over its owning map rather than a snapshot. Count is taken from the owner's
        /// cached count, and enumeration reads the owner's private _map and _runeConvert directly,
        /// applying the same RuneToChar filter.
        /// </summary>
        public sealed class KeyCollection : ICollection<char>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private MapFromCharRune<MapT, RuneT, ValueT> _map;

            public KeyCollection(MapFromCharRune<MapT, RuneT, ValueT> map) => _map = map;

            public bool IsReadOnly => true;
            public int Count => _map.Count;

            public void Clear() => throw new NotSupportedException(Res.ReadOnlyEnforced);

            public bool Contains(char item) => _map.ContainsKey(item);

            public void Add(char item) => throw new NotSupportedException(Res.ReadOnlyEnforced);
            public bool Remove(char item) => throw new NotSupportedException(Res.ReadOnlyEnforced);

            public void CopyTo(char[] array, int index)
            {
                if (array == null) { throw new ArgumentNullException(nameof(array)); }
                // Uses the same filtered-count space check as the owner's CopyTo.
                if (index < 0 || array.Length - index < Count) { throw new ArgumentOutOfRangeException(nameof(index), index, Res.CopyToNotEnoughSpace); }
                int arrayPosition = index;
                foreach (KeyValuePair<RuneT, ValueT> item in _map._map)
                {
                    if (_map._runeConvert.RuneToChar(item.Key, out char c))
                    {
                        array[arrayPosition++] = c;
                    }
                }
            }

            public IEnumerator<char> GetEnumerator()
            {
                foreach (KeyValuePair<RuneT, ValueT> item in _map._map)
                {
                    // Only keys that convert to a single char are yielded, so the sequence matches
                    // the keys seen through the owner's enumerator.
                    if (_map._runeConvert.RuneToChar(item.Key, out char c))
                    {
                        yield return c;
                    }
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            bool ICollection.IsSynchronized => false;
            /// <summary>
            /// Shares the wrapped map's SyncRoot, the same object that the owner returns.
            /// </summary>
            object ICollection.SyncRoot => ((ICollection)_map._map).SyncRoot;

            void ICollection.CopyTo(Array array, int index)
            {
                if (array is char[] chars) { CopyTo(chars, index); }
                if (array == null) { throw new ArgumentNullException(nameof(array)); }
                if (array.Rank != 1) { throw new ArgumentException(Res.RankMultiDimNotSupported); }
                if (array.GetLowerBound(0) != 0) { throw new ArgumentException(Res.NonZeroLowerBound); }
                if (index < 0 || array.Length - index < Count) { throw new ArgumentOutOfRangeException(nameof(index), index, Res.CopyToNotEnoughSpace); }
                // Arrays of another element type, such as object[], receive boxed chars through
                // SetValue. A type mismatch is rethrown as ArgumentException.
                int arrayPosition = index;
                try
                {
                    foreach (KeyValuePair<RuneT, ValueT> item in _map._map)
                    {
                        if (_map._runeConvert.RuneToChar(item.Key, out char c))
                        {
                            array.SetValue(c, arrayPosition++);
                        }
                    }
                }
                catch (ArrayTypeMismatchException) { throw new ArgumentException(Res.InvalidArrayType); }
            }
        }
        #endregion
    }
}
