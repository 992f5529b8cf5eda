/*
 * Wraps an IDictionary so that callers can read it through this view but cannot change it. Every
 * read member forwards to the wrapped dictionary, so changes its owner makes still show through,
 * and Keys and Values hand out the wrapped dictionary's own collections rather than copies. Each
 * mutating member throws the exception built by ReadOnly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A read-only view of a dictionary: it reads through to the dictionary it wraps, and every
	/// change is refused.
	/// </summary>
	internal sealed class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
	{
		private readonly IDictionary<TKey, TValue> mDictionary;

		public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
		{
			// Rejecting null here makes a bad argument fail at construction instead of at the
			// first read.
			if (dictionary == null) throw new ArgumentNullException("dictionary");
			mDictionary = dictionary;
		}

		public TValue this[TKey key]
		{
			get { return mDictionary[key]; }
			// The setter throws even when the key already exists.
			set { throw ReadOnly(); }
		}

		public ICollection<TKey> Keys { get { return mDictionary.Keys; } }
		public ICollection<TValue> Values { get { return mDictionary.Values; } }
		public int Count { get { return mDictionary.Count; } }
		public bool IsReadOnly { get { return true; } }

		public bool ContainsKey(TKey key) { return mDictionary.ContainsKey(key); }
		public bool TryGetValue(TKey key, out TValue value) { return mDictionary.TryGetValue(key, out value); }
		public bool Contains(KeyValuePair<TKey, TValue> item) { return mDictionary.Contains(item); }
		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { mDictionary.CopyTo(array, arrayIndex); }
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return mDictionary.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return mDictionary.GetEnumerator(); }

		public void Add(TKey key, TValue value) { throw ReadOnly(); }
		/// <summary>
		/// Remove throws instead of returning false, even for a missing key.
		/// </summary>
		public bool Remove(TKey key) { throw ReadOnly(); }
		public void Add(KeyValuePair<TKey, TValue> item) { throw ReadOnly(); }
		public bool Remove(KeyValuePair<TKey, TValue> item) { throw ReadOnly(); }
		public void Clear() { throw ReadOnly(); }

		/// <summary>
		/// The exception is returned rather than thrown, so members with a return value can write
		/// throw ReadOnly() and still compile.
		/// </summary>
		private static NotSupportedException ReadOnly()
		{
			return new NotSupportedException("The dictionary is read-only.");
		}
	}
}
