/*
 * Keeps an ordered list of key/value pairs in two parallel arrays, where slot i of mKeys and
 * mValues forms one pair and only the first mCount slots are live. The arrays are allocated with
 * four slots on the first add or insert and double when full; removals shift the tail left and
 * reset vacated slots to default. Lookups by key, value or pair are linear scans using the
 * settable equality comparers. The BinarySearch methods instead expect the searched range to be
 * sorted first, for example with the matching SortBy method.
 */
namespace WebAlvetor.FlashEngine {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

	internal sealed partial class KeyValueList< TKey, TValue > : IList<KeyValuePair<TKey, TValue>> {
		/// <summary>
		/// mKeys and mValues are always assigned together with the same length, so both are null or
		/// both allocated; when they are null, mCount is zero.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TKey[] mKeys = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TValue[] mValues = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount = 0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEqualityComparer<TKey>   mKeyComparer   = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEqualityComparer<TValue> mValueComparer = null;

		public KeyValueList() {
			this.mKeyComparer   = EqualityComparer<TKey>.Default;
			this.mValueComparer = EqualityComparer<TValue>.Default;
		}

		/// <summary>
		/// A capacity of zero leaves both arrays null, as the parameterless constructor does.
		/// </summary>
		public KeyValueList(int capacity) {
			if (capacity < 0) {
				throw new ArgumentOutOfRangeException(@"capacity", capacity, @"Non-negative number expected.");
			}
			if (capacity > 0) {
				this.mKeys = new TKey[capacity];
				this.mValues = new TValue[capacity];
			}
			this.mKeyComparer = EqualityComparer<TKey>.Default;
			this.mValueComparer = EqualityComparer<TValue>.Default;
		}

		public int Capacity {
			get {
				return this.mValues != null ? this.mValues.Length : 0;
			}
			// Example: with 3 live pairs, setting 2 throws and setting 10 copies the 3 pairs into
			// new arrays of length 10. With no live pairs, 0 sets both arrays to null and a
			// positive value allocates empty ones. A negative value fails the mCount comparison,
			// since mCount is never negative.
			set {
				if (this.mValues != null && this.mValues.Length == value) {
					return;
				}
				if (value < this.mCount) {
					throw new ArgumentOutOfRangeException(@"value", value, @"Non-negative number expected.");
				}
				if (this.mCount > 0) {
					var keys = new TKey[value];
					Array.Copy(this.mKeys, keys, this.mCount);
					var values = new TValue[value];
					Array.Copy(this.mValues, values, this.mCount);
					this.mKeys = keys;
					this.mValues = values;
				} else {
					if (value > 0) {
						this.mKeys = new TKey[value];
						this.mValues = new TValue[value];
					} else {
						this.mKeys = null;
						this.mValues = null;
					}
				}
			}
		}

		public int Count {
			get { return this.mCount; }
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// A new comparer affects later lookups and sorts but leaves existing entries where they
		/// are. When it also implements IComparer, the sort and binary search methods use it for
		/// ordering.
		/// </summary>
		public IEqualityComparer<TKey> KeyComparer {
			get { return this.mKeyComparer; }
			set {
				if (value == null) {
					throw new ArgumentNullException(@"value");
				}
				this.mKeyComparer = value;
			}
		}

		public IEqualityComparer<TValue> ValueComparer {
			get { return this.mValueComparer; }
			set {
				if (value == null) {
					throw new ArgumentNullException(@"value");
				}
				this.mValueComparer = value;
			}
		}

		public KeyValuePair<TKey, TValue> this[int index] {
			get {
				if (index >= this.mCount) {
					throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
				}
				return new KeyValuePair<TKey, TValue>(this.mKeys[index], this.mValues[index]);
			}
			set {
				if (index >= this.mCount) {
					throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
				}
				this.mKeys[index] = value.Key;
				this.mValues[index] = value.Value;
			}
		}

	      /// <summary>
	      /// Each access builds a new view whose NewHiddenDefault is unset, so it rejects Add,
	      /// Insert, Remove, RemoveAt and Clear.
	      /// </summary>
	      public IList<TKey> Keys {
	         get {
				return new KeyList(this);
		   }
	      }

		public IList<TValue> Values {
			get {
				return new ValueList(this);
			}
		}

		/// <summary>
		/// Each call builds a new view, so a NewHiddenDefault set on one returned view does not
		/// carry over to views from later calls.
		/// </summary>
		public IListEx<TKey, TValue> KeysEx {
			get {
				return new KeyList(this);
			}
		}

		public IListEx<TValue, TKey> ValuesEx {
			get {
				return new ValueList(this);
			}
		}

		/// <summary>
		/// Returns a reference into the current backing array for in-place edits. After growth or a
		/// Capacity change, the pairs live in new arrays, and writes through an older reference no
		/// longer reach the list.
		/// </summary>
		public ref TKey GetKey(int index) {
			if (index >= this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			return ref this.mKeys[index];
		}

		public ref TValue GetValue(int index) {
			if (index >= this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			return ref this.mValues[index];
		}

		/// <summary>
		/// Resets only the live slots and keeps the arrays, so Capacity is unchanged after
		/// clearing.
		/// </summary>
		public void Clear() {
			if (this.mCount > 0) {
				Array.Clear(this.mKeys, 0, this.mCount);
				Array.Clear(this.mValues, 0, this.mCount);
				this.mCount = 0;
			}
		}

		/// <summary>
		/// Requires room for every pair from index onward; for example, 5 pairs need array.Length -
		/// index of at least 5.
		/// </summary>
		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index) {
			if (array == null) {
				throw new ArgumentNullException(@"array");
			}
			if (index < 0 || array.Length - index < this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			for (int i = 0; i < this.mCount; ++i) {
				array[index + i] = new KeyValuePair<TKey, TValue>(this.mKeys[i], this.mValues[i]);
			}
		}

		public void Add(KeyValuePair<TKey, TValue> item) {
			this.Add(item.Key, item.Value);
		}

		/// <summary>
		/// The first add allocates four slots per array; later adds go through add_internal, which
		/// needs the arrays to exist.
		/// </summary>
		public void Add(TKey key, TValue value) {
			if (this.mKeys != null) {
				add_internal(ref key, ref value);
			} else {
				this.mKeys = new TKey[4];
				this.mKeys[0] = key;
				this.mValues = new TValue[4];
				this.mValues[0] = value;
				++this.mCount;
			}
		}

		private void add_internal(TKey key, TValue value) {
			add_internal(ref key, ref value);
		}

		/// <summary>
		/// When full, both arrays double: 4 pairs grow to 8 on the fifth add, then to 16 on the
		/// ninth. Allocated arrays always have positive length, so mCount is positive here and so
		/// is the doubled size.
		/// </summary>
		private void add_internal(ref TKey key, ref TValue value) {
			if (this.mCount < this.mKeys.Length) {
				this.mKeys[this.mCount] = key;
				this.mValues[this.mCount] = value;
			} else {
				var keys = new TKey[2 * this.mCount];
				Array.Copy(this.mKeys, keys, this.mCount);
				keys[this.mCount] = key;
				var values = new TValue[2 * this.mCount];
				Array.Copy(this.mValues, values, this.mCount);
				values[this.mCount] = value;
				this.mKeys = keys;
				this.mValues = values;
			}
			++this.mCount;
		}

		/// <summary>
		/// The first pair goes through Add so the arrays get allocated; each later pair uses
		/// add_internal, which relies on that. An empty sequence leaves the list unchanged.
		/// </summary>
		public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> collection) {
			if (collection == null) {
				throw new ArgumentNullException(@"collection");
			}
			IEnumerator<KeyValuePair<TKey, TValue>> e = collection.GetEnumerator();
			if (!e.MoveNext()) {
				return;
			}
			this.Add(e.Current);
			while (e.MoveNext()) {
				KeyValuePair<TKey, TValue> pair = e.Current;
				this.add_internal(pair.Key, pair.Value);
			}
		}

		public void Insert(int index, KeyValuePair<TKey, TValue> item) {
			this.Insert(index, item.Key, item.Value);
		}

		/// <summary>
		/// index may equal mCount, which appends. When the arrays are null, mCount is zero, so
		/// index can only be 0 and the pair lands in slot 0.
		/// </summary>
		public void Insert(int index, TKey key, TValue value) {
			if (index < 0 || index > this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (this.mKeys == null) {
				this.mKeys = new TKey[4];
				this.mKeys[0] = key;
				this.mValues = new TValue[4];
				this.mValues[0] = value;
			} else if (this.mCount < this.mKeys.Length) {
				// An insert at mCount needs no shift; otherwise the tail from index moves right by
				// one in each array before the pair is written.
				if (index >= this.mCount) {
					this.mKeys[index] = key;
					this.mValues[index] = value;
				} else {
					Array.Copy(this.mKeys, index, this.mKeys, index + 1, this.mCount - index);
					this.mKeys[index] = key;
					Array.Copy(this.mValues, index, this.mValues, index + 1, this.mCount - index);
					this.mValues[index] = value;
				}
			} else {
				// Example: 4 pairs full, insert at 1: the new length is 8, slot 0 is copied, the
				// pair goes to slot 1, and old slots 1 to 3 land in 2 to 4.
				var keys = new TKey[2 * this.mCount];
				if (index > 0) {
					Array.Copy(this.mKeys, keys, index);
				}
				keys[index] = key;
				if (index < this.mCount) {
					Array.Copy(this.mKeys, index, keys, index + 1, this.mCount - index);
				}
				var values = new TValue[2 * this.mCount];
				if (index > 0) {
					Array.Copy(this.mValues, values, index);
				}
				values[index] = value;
				if (index < this.mCount) {
					Array.Copy(this.mValues, index, values, index + 1, this.mCount - index);
				}
				this.mKeys = keys;
				this.mValues = values;
			}
			++this.mCount;
		}

		public bool Remove(KeyValuePair<TKey, TValue> item) {
			return this.Remove(item.Key, item.Value);
		}

		/// <summary>
		/// Removes only the first slot where both key and value match under their comparers.
		/// </summary>
		public bool Remove(TKey key, TValue value) {
			int index = indexOf_internal(ref key, ref value, 0, this.mCount);
			if (index < 0) {
				return false;
			}
			remove_internal(index);
			return true;
		}

		public void RemoveAt(int index) {
			if (index < 0 || index >= this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			remove_internal(index);
		}

		/// <summary>
		/// mCount is decremented before the test, which therefore asks whether a live pair follows
		/// index. Example: 5 pairs, remove at 1: mCount becomes 4, slots 2 to 4 move to 1 to 3, and
		/// slot 4 is reset to default.
		/// </summary>
		private void remove_internal(int index) {
			if (index < --this.mCount) {
				Array.Copy(this.mKeys, index + 1, this.mKeys, index, this.mCount - index);
				this.mKeys[this.mCount] = default(TKey);
				Array.Copy(this.mValues, index + 1, this.mValues, index, this.mCount - index);
				this.mValues[this.mCount] = default(TValue);
			} else {
				this.mKeys[index] = default(TKey);
				this.mValues[index] = default(TValue);
			}
		}

		/// <summary>
		/// A zero count returns before the range check, so any non-negative index is accepted then.
		/// Example: 6 pairs, index 1, count 2: total is 3, slots 3 to 5 move to 1 to 3, slots 4 and
		/// 5 are reset, and mCount ends at 4.
		/// </summary>
		public void RemoveRange(int index, int count) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (count == 0) {
				return;
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException(@"count", count, @"Non-negative number expected.");
			}
			int total = index + count;
			if (total > this.mCount) {
				throw new ArgumentException(@"Argument index/count outside specified range.", @"count");
			}
			if (total < this.mCount) {
				Array.Copy(this.mKeys, total, this.mKeys, index, this.mCount - total);
				Array.Clear(this.mKeys, this.mCount - count, count);
				Array.Copy(this.mValues, total, this.mValues, index, this.mCount - total);
				Array.Clear(this.mValues, this.mCount - count, count);
			} else {
				Array.Clear(this.mKeys, index, count);
				Array.Clear(this.mValues, index, count);
			}
			this.mCount -= count;
		}

		public bool Contains(KeyValuePair<TKey, TValue> item) {
			return this.IndexOf(item.Key, item.Value) >= 0;
		}

		public bool Contains(TKey key, TValue value) {
			return indexOf_internal(ref key, ref value, 0, this.mCount) >= 0;
		}

		public int IndexOf(KeyValuePair<TKey, TValue> item) {
			return this.IndexOf(item.Key, item.Value);
		}

		public int IndexOf(TKey key, TValue value) {
			return indexOf_internal(ref key, ref value, 0, this.mCount);
		}

		/// <summary>
		/// index may equal mCount, giving an empty range and -1; the four-argument overload checks
		/// the range again.
		/// </summary>
		public int IndexOf(KeyValuePair<TKey, TValue> item, int index) {
			if (index < 0 || index > this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			return this.IndexOf(item.Key, item.Value, index, this.mCount - index);
		}

		public int IndexOf(TKey key, TValue value, int index) {
			if (index < 0 || index > this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			return indexOf_internal(ref key, ref value, index, this.mCount - index);
		}

		public int IndexOf(KeyValuePair<TKey, TValue> item, int index, int count) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException(@"count", count, @"Non-negative number expected.");
			}
			if (index + count > this.mCount) {
				throw new ArgumentException(@"Argument index/count outside specified range.", @"count");
			}
			return this.IndexOf(item.Key, item.Value, index, count);
		}

		public int IndexOf(TKey key, TValue value, int index, int count) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException(@"count", count, @"Non-negative number expected.");
			}
			if (index + count > this.mCount) {
				throw new ArgumentException(@"Argument index/count outside specified range.", @"count");
			}
			return indexOf_internal(ref key, ref value, index, count);
		}

		/// <summary>
		/// Needs both comparers to agree on a slot; callers have already validated the range, and
		/// an empty range returns -1.
		/// </summary>
		private int indexOf_internal(ref TKey key, ref TValue value, int index, int count) {
			if (count > 0) {
				for (int i = index, j = index + count; i < j; ++i) {
					if (this.mKeyComparer.Equals(key, this.mKeys[i]) && this.mValueComparer.Equals(value, this.mValues[i])) {
						return i;
					}
				}
			}
			return -1;
		}

		public bool ContainsKey(TKey key) {
			return indexOfKey_internal(ref key, 0, this.mCount) >= 0;
		}

	      public bool ContainsValue(TValue value) {
			return indexOfValue_internal(ref value, 0, this.mCount) >= 0;
		}

		public int IndexOfKey(TKey key) {
			return indexOfKey_internal(ref key, 0, this.mCount);
		}

		public int IndexOfValue(TValue value) {
			return indexOfValue_internal(ref value, 0, this.mCount);
		}

		public int IndexOfKey(TKey key, int index) {
			if (index < 0 || index > this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			return indexOfKey_internal(ref key, index, this.mCount - index);
		}

		public int IndexOfValue(TValue value, int index) {
			if (index < 0 || index > this.mCount) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			return indexOfValue_internal(ref value, index, this.mCount - index);
		}

		public int IndexOfKey(TKey key, int index, int count) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException(@"count", count, @"Non-negative number expected.");
			}
			if (index + count > this.mCount) {
				throw new ArgumentException(@"Argument index/count outside specified range.", @"count");
			}
			return indexOfKey_internal(ref key, index, count);
		}

		public int IndexOfValue(TValue value, int index, int count) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException(@"count", count, @"Non-negative number expected.");
			}
			if (index + count > this.mCount) {
				throw new ArgumentException(@"Argument index/count outside specified range.", @"count");
			}
			return indexOfValue_internal(ref value, index, count);
		}

		/// <summary>
		/// Returns the first key0 index at once. Failing that, returns the complement of the first
		/// key1 index, which is negative, or Int32.MinValue when neither key is present. Example:
		/// keys [a, b, c] with key0 x and key1 b gives ~1, which is -2.
		/// </summary>
		public int IndexOfKeyPrioritized(TKey key0, TKey key1) {
			int key1Match = Int32.MinValue;
			for (int i = 0; i < this.mCount; ++i) {
				if (this.mKeyComparer.Equals(key0, this.mKeys[i])) {
					return i;
				}
				// Only the first key1 match is kept: once set, key1Match is no longer MinValue.
				if (key1Match == Int32.MinValue && this.mKeyComparer.Equals(key1, this.mKeys[i])) {
					key1Match = ~i;
				}
			}
			return key1Match;
		}

		private int indexOfKey_internal(ref TKey key, int index, int count) {
			if (count > 0) {
				for (int i = index, j = index + count; i < j; ++i) {
					if (this.mKeyComparer.Equals(key, this.mKeys[i])) {
						return i;
					}
				}
			}
			return -1;
		}

		private int indexOfValue_internal(ref TValue value, int index, int count) {
			if (count > 0) {
				for (int i = index, j = index + count; i < j; ++i) {
					if (this.mValueComparer.Equals(value, this.mValues[i])) {
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Each step reads mCount and the arrays afresh, so changes made during enumeration show up
		/// in the remaining items instead of raising an error.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
			for (int i = 0; i < this.mCount; ++i) {
				yield return new KeyValuePair<TKey, TValue>(this.mKeys[i], this.mValues[i]);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		private IEnumerator<TKey> KeysEnumerator() {
			for (int i = 0; i < this.mCount; ++i) {
				yield return this.mKeys[i];
			}
		}

		private IEnumerator<TValue> ValuesEnumerator() {
			for (int i = 0; i < this.mCount; ++i) {
				yield return this.mValues[i];
			}
		}

		public int BinarySearch(KeyValuePair<TKey, TValue> item) {
			return this.BinarySearch(item.Key, item.Value);
		}

		/// <summary>
		/// Expects pairs ordered by key, then by value among equal keys. Example: keys [1, 3, 5],
		/// key 4: i=1 moves lo to 2, and i=2 moves hi to 1, so the result is ~2, which is -3. An
		/// empty list returns -1, which is ~0.
		/// </summary>
		public int BinarySearch(TKey key, TValue value) {
			if (this.mCount <= 0) {
				return -1;
			}
			IComparer<TKey> k = this.mKeyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
			IComparer<TValue> v = this.mValueComparer as IComparer<TValue> ?? Comparer<TValue>.Default;
			int lo = 0;
			int hi = this.mCount - 1;
			int i, r;
			do {
				i = (lo + hi) / 2;
				r = k.Compare(key, this.mKeys[i]);
				if (r > 0) {
					lo = i + 1;
					continue;
				}
				if (r < 0) {
					hi = i - 1;
					continue;
				}
				r = v.Compare(value, this.mValues[i]);
				if (r > 0) {
					lo = i + 1;
					continue;
				}
				if (r < 0) {
					hi = i - 1;
					continue;
				}
				return i;
			} while (lo <= hi);
			return ~lo;
		}

		public int BinarySearchForKey(TKey key) {
			return this.BinarySearchForKey(0, this.mCount, ref key);
		}

		public int BinarySearchForKey(int index, int count, TKey key) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException(@"count", count, @"Non-negative number expected.");
			}
			if (index + count > this.mCount) {
				throw new ArgumentException(@"Argument index/count outside specified range.", @"count");
			}
			return this.BinarySearchForKey(index, count, ref key);
		}

		/// <summary>
		/// Does no validation, so callers pass a range within mCount. An empty range returns
		/// ~index, the insertion point at its start.
		/// </summary>
		public int BinarySearchForKey(int index, int count, ref TKey key) {
			if (count <= 0) {
				return ~index;
			}
			IComparer<TKey> k = this.mKeyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
			int lo = index;
			int hi = index + count - 1;
			int i, r;
			do {
				i = (lo + hi) / 2;
				r = k.Compare(key, this.mKeys[i]);
				if (r > 0) {
					lo = i + 1;
					continue;
				}
				if (r < 0) {
					hi = i - 1;
					continue;
				}
				return i;
			} while (lo <= hi);
			return ~lo;
		}

		/// <summary>
		/// Expects the range ordered by value, for example after SortByValue over the same range.
		/// </summary>
		public int BinarySearchForValue(int index, int count, TValue value) {
			if (index < 0) {
				throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
			}
			if (count < 0) {
				throw new ArgumentOutOfRangeException(@"count", count, @"Non-negative number expected.");
			}
			if (index + count > this.mCount) {
				throw new ArgumentException(@"Argument index/count outside specified range.", @"count");
			}
			if (count == 0) {
				return ~index;
			}
			IComparer<TValue> v = this.mValueComparer as IComparer<TValue> ?? Comparer<TValue>.Default;
			int lo = index;
			int hi = index + count - 1;
			int i, r;
			do {
				i = (lo + hi) / 2;
				r = v.Compare(value, this.mValues[i]);
				if (r > 0) {
					lo = i + 1;
					continue;
				}
				if (r < 0) {
					hi = i - 1;
					continue;
				}
				return i;
			} while (lo <= hi);
			return ~lo;
		}

		/// <summary>
		/// Returns the start of the run of equal keys with its length in outCount; on a miss,
		/// returns the complement of the insertion point with outCount 0.
		/// </summary>
		public int BinarySearchForKeyRange(TKey key, out int outCount) {
			return BinarySearchForKeyRange(key, out outCount, 0);
		}

		/// <summary>
		/// Modifier 2 skips refining the run's upper end; only the start is needed.
		/// </summary>
		public int BinarySearchForKeyRangeStart(TKey key) {
			int _;
			return BinarySearchForKeyRange(key, out _, 2);
		}

		/// <summary>
		/// Modifier 1 leaves lo unrefined, but lo plus outCount still equals the last match plus
		/// one, so the result is one past the run either way.
		/// </summary>
		public int BinarySearchForKeyRangeEnd(TKey key) {
			int i, count;
			i = BinarySearchForKeyRange(key, out count, 1);
			return i < 0 ? i : i + count;
		}

		/// <summary>
		/// Bit 1 of modifiers skips the leftward search and bit 2 the rightward one. Example: keys
		/// [1, 2, 2, 2, 5], key 2: i is 2, the left search moves lo to 1, the right moves hi to 3,
		/// giving start 1 and count 3.
		/// </summary>
		private int BinarySearchForKeyRange(TKey key, out int outCount, int modifiers) {
			if (this.mCount <= 0) {
				outCount = 0;
				return -1;
			}
			IComparer<TKey> k = this.mKeyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
			int lo = 0;
			int hi = this.mCount - 1;
			do {
				int i = (lo + hi) / 2;
				int r = k.Compare(key, this.mKeys[i]);
				if (r > 0) {
					lo = i + 1;
					continue;
				}
				if (r < 0) {
					hi = i - 1;
					continue;
				}
				// When i equals lo, every earlier key already compared smaller, so i starts the
				// run; otherwise the loop narrows lo to the first equal key at or before i - 1.
				if ((modifiers & 1) == 0 && i > lo) {
					if (k.Compare(key, this.mKeys[i - 1]) != 0) {
						lo = i;
					} else {
						int j = i - 2;
						while (lo <= j) {
							int l = (lo + j) / 2;
							if (k.Compare(key, this.mKeys[l]) == 0) {
								j = l - 1;
							} else {
								lo = l + 1;
							}
						}
					}
				}
				// Same as the left side, mirrored: hi ends on the last key equal to key, since
				// every key past the original hi compared greater.
				if ((modifiers & 2) == 0 && i < hi) {
					if (k.Compare(key, this.mKeys[i + 1]) != 0) {
						hi = i;
					} else {
						int j = i + 2;
						while (j <= hi) {
							int l = (j + hi) / 2;
							if (k.Compare(key, this.mKeys[l]) == 0) {
								j = l + 1;
							} else {
								hi = l - 1;
							}
						}
					}
				}
				outCount = 1 + hi - lo;
				return lo;
			} while (lo <= hi);
			outCount = 0;
			return ~lo;
		}

		public void SortByKey() {
			this.SortByKey(0, this.mCount);
		}

      /// <summary>
      /// Passing both arrays to Array.Sort moves each value with its key. Ranges under two pairs
      /// are skipped, which also keeps null arrays away from Array.Sort while the list is
      /// unallocated.
      /// </summary>
      public void SortByKey(int index, int count) {
         if (count > 1) {
            Array.Sort(this.mKeys, this.mValues, index, count, this.mKeyComparer as IComparer<TKey> ?? Comparer<TKey>.Default);
         }
      }

      public void SortByKey(int index, int count, IComparer<TKey> comparer) {
         if (count > 1) {
            Array.Sort(this.mKeys, this.mValues, index, count, comparer);
         }
      }

      public void SortByValue() {
         this.SortByValue(0, this.mCount);
      }

      /// <summary>
      /// Orders by value, carrying keys along; key-based binary searches then need a SortByKey
      /// first.
      /// </summary>
      public void SortByValue(int index, int count) {
         if (count > 1) {
            Array.Sort(this.mValues, this.mKeys, index, count, this.mValueComparer as IComparer<TValue> ?? Comparer<TValue>.Default);
         }
      }

      public void SortByValue(int index, int count, IComparer<TValue> comparer) {
         if (count > 1) {
            Array.Sort(this.mValues, this.mKeys, index, count, comparer);
         }
      }
   }
}
