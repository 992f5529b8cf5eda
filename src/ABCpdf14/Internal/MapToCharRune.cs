/*
 * Presents a read-only char-valued dictionary on top of a map whose values are runes, hiding each
 * entry whose rune the supplied IRuneConvert cannot turn into one char. Nothing is copied:
 * lookups, enumeration, CopyTo and the values collection walk the wrapped map on demand and filter
 * through RuneToChar. Count instead subtracts a one-time tally of entries rejected by RuneIsChar.
 * Keys, ContainsKey and the non-generic Contains are not filtered and report every stored key. All
 * mutating members throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
    // Implements IDictionary<KeyT, char> as a read-only view over an IDictionary<KeyT, RuneT>.
    internal sealed class MapToCharRune<MapT, KeyT, RuneT> :
        IDictionary<KeyT, char>, IDictionary
        where MapT : class, IDictionary<KeyT, RuneT>, IDictionary
    {
        /// <summary>
        /// The wrapped map; no member of this class writes to it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IDictionary<KeyT, RuneT> dictionary;

        /// <summary>
        /// Decides which runes have a single-char form and converts in both directions; every
        /// filter in this class goes through it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IRuneConvert<RuneT> runeConvert;

        // Lazily-initialized cache
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int count = -1;

        /// <summary>
        /// Created on the first read of either Values property and then handed out again, so the
        /// generic and non-generic Values return the same ValueCollection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueCollection values;
        
        /// <summary>
        /// Takes MapT rather than the generic interface so the constraint guarantees the map also
        /// implements non-generic IDictionary, which the Keys and SyncRoot members cast to.
        /// </summary>
        public MapToCharRune(MapT map, IRuneConvert<RuneT> runeConvert)
        {
            this.dictionary = map;
            // -1 marks the excluded-entry tally as not yet computed.
            this.count = -1;
            this.runeConvert = runeConvert;
        }

        // IDictionary<KeyT, char> members

        public bool IsReadOnly => true;

        /// <summary>
        /// The cached field holds the number of excluded entries, not the visible count; it is
        /// tallied by a full scan on the first read and reused afterwards. For example, a map of 5
        /// entries where RuneIsChar rejects 2 stores 2 and returns 5 - 2 = 3.
        /// </summary>
        public int Count
        {
            get
            {
                if (count < 0)
                {
                    int surrogates = 0;
                    foreach (KeyValuePair<KeyT, RuneT> pair in dictionary)
                    {
                        if (!runeConvert.RuneIsChar(pair.Value))
                        {
                            ++surrogates;
                        }
                    }

                    count = surrogates;
                }

                return dictionary.Count - count;
            }
        }

        /// <summary>
        /// A missing key fails in the wrapped map's own lookup; a present key whose rune has no
        /// single-char form raises KeyNotFoundException here, so ContainsKey can be true while this
        /// indexer throws.
        /// </summary>
        public char this[KeyT key]
        {
            get
            {
                RuneT rune = dictionary[key];
                if (!runeConvert.RuneToChar(rune, out char value))
                {
                    throw new KeyNotFoundException($"The given key '{key}' yields a code point that is not representable as a single 'char' value.");
                }

                return value;
            }

            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Unfiltered: it includes keys whose values are hidden, so Keys.Count can exceed Count.
        /// </summary>
        public ICollection<KeyT> Keys => dictionary.Keys;

        public ICollection<char> Values => values ?? (values = new ValueCollection(this));

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Matches only when the key and the converted value are stored together; the surrogate
        /// test runs first, and the &amp;&amp; short-circuit means ToRune is never asked to convert
        /// a lone surrogate.
        /// </summary>
        public bool Contains(KeyValuePair<KeyT, char> item)
        {
            // The conversion is unambiguous if surrogates return false.

            return !char.IsSurrogate(item.Value) &&
                dictionary.Contains(new KeyValuePair<KeyT, RuneT>(
                    item.Key,
                    runeConvert.ToRune(item.Value)));
        }

        /// <summary>
        /// A lookup in the underlying map, using that map's own key comparer. It returns true for
        /// any stored key, even when the value has no single-char form.
        /// </summary>
        public bool ContainsKey(KeyT key)
        {
            return dictionary.ContainsKey(key);
        }

        /// <summary>
        /// A linear scan over every entry with the default RuneT comparer, because the wrapped map
        /// is indexed by key only.
        /// </summary>
        public bool ContainsValue(char value)
        {
            // The conversion is unambiguous if surrogates return false.

            if (char.IsSurrogate(value))
            {
                return false;
            }

            RuneT rune = runeConvert.ToRune(value);

            foreach (var pair in dictionary)
            {
                if (EqualityComparer<RuneT>.Default.Equals(pair.Value, rune))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false both for a missing key and for a value with no single-char form; for a
        /// missing key, value is '\0'.
        /// </summary>
        public bool TryGetValue(KeyT key, out char value)
        {
            if (!dictionary.TryGetValue(key, out RuneT rune))
            {
                value = default;
                return false;
            }

            return runeConvert.RuneToChar(rune, out value);
        }

        public void Add(KeyT key, char value)
        {
            throw new NotSupportedException();
        }

        public void Add(KeyValuePair<KeyT, char> item)
        {
            throw new NotSupportedException();
        }

        public bool Remove(KeyT key)
        {
            throw new NotSupportedException();
        }

        public bool Remove(KeyValuePair<KeyT, char> item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The space check uses Count, which may trigger the first full scan. The loop then writes
        /// only entries RuneToChar accepts, in the wrapped map's enumeration order, so the check
        /// relies on RuneIsChar and RuneToChar agreeing.
        /// </summary>
        public void CopyTo(KeyValuePair<KeyT, char>[] array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            if (index < 0 || array.Length - index < Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "The input array's space is too small.");
            }

            foreach (var pair in dictionary)
            {
                if (runeConvert.RuneToChar(pair.Value, out char value))
                {
                    array[index++] = new KeyValuePair<KeyT, char>(pair.Key, value);
                }
            }
        }

        /// <summary>
        /// A lazy iterator: nothing runs until the first MoveNext, and each step pulls entries from
        /// the wrapped map until one converts.
        /// </summary>
        public IEnumerator<KeyValuePair<KeyT, char>> GetEnumerator()
        {
            foreach (KeyValuePair<KeyT, RuneT> pair in dictionary)
            {
                if (runeConvert.RuneToChar(pair.Value, out char value))
                {
                    yield return new KeyValuePair<KeyT, char>(pair.Key, value);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // IDictionary members

        bool IDictionary.IsFixedSize => true;

        /// <summary>
        /// Like the generic Keys, this passes the wrapped map's key collection through without
        /// filtering.
        /// </summary>
        ICollection IDictionary.Keys => ((IDictionary)dictionary).Keys;

        ICollection IDictionary.Values => values ?? (values = new ValueCollection(this));

        bool ICollection.IsSynchronized => false;

        /// <summary>
        /// Delegates to the wrapped map, so locking on this object and on the map's SyncRoot locks
        /// the same object.
        /// </summary>
        object ICollection.SyncRoot => ((IDictionary)dictionary).SyncRoot;

        /// <summary>
        /// Follows the non-generic IDictionary convention: a key of another type, a missing key or
        /// an unconvertible value gives null instead of throwing. Only a null key throws. A found
        /// char is returned boxed.
        /// </summary>
        object IDictionary.this[object key]
        {
            get
            {
                if (key is KeyT k &&
                    dictionary.TryGetValue(k, out RuneT rune) &&
                    runeConvert.RuneToChar(rune, out char value))
                {
                    return value;
                }
                else if (key == null)
                {
                    throw new ArgumentNullException(nameof(key));
                }

                return null;
            }

            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Key-only like ContainsKey, so it is true even when the stored value is hidden from
        /// enumeration.
        /// </summary>
        bool IDictionary.Contains(object key)
        {
            if (key is KeyT k)
            {
                return ContainsKey(k);
            }
            else if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            return false;
        }

        void IDictionary.Add(object key, object value) => throw new NotSupportedException();

        void IDictionary.Remove(object key) => throw new NotSupportedException();

        /// <summary>
        /// Requires a zero-based, single-dimension target with room for Count items, and checks
        /// this before writing anything.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            if (array.Rank != 1)
            {
                throw new ArgumentException("Multi-dimensional arrays are not supported.");
            }

            if (array.GetLowerBound(0) != 0)
            {
                throw new ArgumentException("Arrays with nonzero lower bounds are not supported.");
            }

            if (index < 0 || array.Length - index < Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "The input array's space is too small.");
            }

            // A DictionaryEntry[] target gets entries with a boxed char value. Any other array
            // receives KeyValuePair<KeyT, char> through SetValue, which suits object[] or arrays
            // of that pair type.
            if (array is DictionaryEntry[] dictEntryArray)
            {
                foreach (KeyValuePair<KeyT, RuneT> pair in dictionary)
                {
                    if (runeConvert.RuneToChar(pair.Value, out char value))
                    {
                        dictEntryArray[index++] = new DictionaryEntry(pair.Key, value);
                    }
                }
            }
            else
            {
                try
                {
                    foreach (KeyValuePair<KeyT, RuneT> pair in dictionary)
                    {
                        if (runeConvert.RuneToChar(pair.Value, out char value))
                        {
                            array.SetValue(new KeyValuePair<KeyT, char>(pair.Key, value), index++);
                        }
                    }
                }
                catch (ArrayTypeMismatchException)
                {
                    // Entries written before the mismatch stay in the array.
                    throw new ArgumentException("The input array is of the wrong type.");
                }
            }
        }

        /// <summary>
        /// Wraps the generic iterator so non-generic callers see each pair as a DictionaryEntry.
        /// </summary>
        IDictionaryEnumerator IDictionary.GetEnumerator() => new DictionaryEnumerator(GetEnumerator());

        // Enumerator

        private sealed class DictionaryEnumerator : IDictionaryEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IEnumerator<KeyValuePair<KeyT, char>> enumerator;

            public DictionaryEnumerator(IEnumerator<KeyValuePair<KeyT, char>> enumerator)
            {
                this.enumerator = enumerator;
            }

            public object Current => Entry;

            /// <summary>
            /// Key, Value and Entry all read the wrapped enumerator's Current, so they follow its
            /// position after each MoveNext.
            /// </summary>
            public object Key => enumerator.Current.Key;

            public object Value => enumerator.Current.Value;

            public DictionaryEntry Entry
            {
                get
                {
                    KeyValuePair<KeyT, char> pair = enumerator.Current;
                    return new DictionaryEntry(pair.Key, pair.Value);
                }
            }

            public bool MoveNext() => enumerator.MoveNext();

            public void Reset() => enumerator.Reset();
        }

        // Values collection

        public sealed class ValueCollection : ICollection<char>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private MapToCharRune<MapT, KeyT, RuneT> map;

            /// <summary>
            /// A live view: it keeps only the owning map and reads the wrapped dictionary through
            /// it on each call.
            /// </summary>
            public ValueCollection(MapToCharRune<MapT, KeyT, RuneT> map)
            {
                this.map = map;
            }

            public bool IsReadOnly => true;

            public int Count => map.Count;

            public void Clear() => throw new NotSupportedException();

            /// <summary>
            /// Delegates to ContainsValue, so it is a linear scan and is false for any surrogate
            /// char.
            /// </summary>
            public bool Contains(char item) => map.ContainsValue(item);

            public void Add(char item) => throw new NotSupportedException();

            public bool Remove(char item) => throw new NotSupportedException();

            /// <summary>
            /// Same check-then-filter pattern as the owning map's CopyTo, but writes only the char
            /// values.
            /// </summary>
            public void CopyTo(char[] array, int index)
            {
                if (array == null)
                {
                    throw new ArgumentNullException(nameof(array));
                }

                if (index < 0 || array.Length - index < Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), index, "The input array's space is too small.");
                }

                foreach (KeyValuePair<KeyT, RuneT> pair in map.dictionary)
                {
                    if (map.runeConvert.RuneToChar(pair.Value, out char value))
                    {
                        array[index++] = value;
                    }
                }
            }

            public IEnumerator<char> GetEnumerator()
            {
                foreach (KeyValuePair<KeyT, RuneT> pair in map.dictionary)
                {
                    if (map.runeConvert.RuneToChar(pair.Value, out char value))
                    {
                        yield return value;
                    }
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            bool ICollection.IsSynchronized => false;

            object ICollection.SyncRoot => ((IDictionary)map.dictionary).SyncRoot;

            void ICollection.CopyTo(Array array, int index)
            {
                // The char[] case is tested before the null check; a null array is not char[], so
                // it still reaches the ArgumentNullException below.
                if (array is char[] charArray)
                {
                    CopyTo(charArray, index);
                    return;
                }

                if (array == null)
                {
                    throw new ArgumentNullException(nameof(array));
                }

                if (array.Rank != 1)
                {
                    throw new ArgumentException("Multi-dimensional arrays are not supported.");
                }

                if (array.GetLowerBound(0) != 0)
                {
                    throw new ArgumentException("Arrays with nonzero lower bounds are not supported.");
                }

                if (index < 0 || array.Length - index < Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), index, "The input array's space is too small.");
                }

                try
                {
                    foreach (KeyValuePair<KeyT, RuneT> pair in map.dictionary)
                    {
                        if (map.runeConvert.RuneToChar(pair.Value, out char value))
                        {
                            // Boxes each char, so object[] targets work as well as char[].
                            array.SetValue(value, index++);
                        }
                    }
                }
                catch (ArrayTypeMismatchException)
                {
                    throw new ArgumentException("The input array is of the wrong type.");
                }
            }
        }
    }
}
