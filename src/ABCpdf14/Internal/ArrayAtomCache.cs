using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The managed side of a list view over a native array: the array, and the wrappers made so far
	/// for its items, by index. A cached wrapper is only returned while it still holds the native
	/// item at its index, so changes made to the array through other wrappers are seen.
	/// </summary>
	internal sealed class ArrayAtomCache<AtomT, ArrayAtomT>
		where AtomT : class, INPtrCapsule<NAtom>
		where ArrayAtomT : class, INPtrCapsule<NAtom>
	{
		private readonly ArrayAtomT mArr;
		private readonly List<AtomT> mCache = new List<AtomT>();

		public ArrayAtomCache(ArrayAtomT arr)
		{
			mArr = arr;
		}

		/// <summary>The array atom.</summary>
		public ArrayAtomT Arr { get { return mArr; } }

		/// <summary>The wrappers by index; may be shorter than the array, and holds null where none was made.</summary>
		public List<AtomT> Cache { get { return mCache; } }

		/// <summary>The number of items in the native array.</summary>
		public int Count { get { return mArr.NPtr.PropInt32(AtomMethod.ArrayCount); } }

		/// <summary>Whether the array holds a content stream.</summary>
		public bool IsContentStream { get { return mArr.NPtr.PropInt32(AtomMethod.IsContentStream) != 0; } }

		/// <summary>The cached wrapper of the item at the index, or null; mem is the native item.</summary>
		public AtomT GetItem(int index, out NAtom mem)
		{
			mem = mArr.NPtr.PropAtom(AtomMethod.Item, index);
			if (index < mCache.Count) {
				AtomT cached = mCache[index];
				if (cached != null && NAtom.NativeSame(cached.NPtr, mem))
					return cached;
			}
			return null;
		}

		public void CacheItem(int index, AtomT item)
		{
			while (mCache.Count <= index)
				mCache.Add(null);
			mCache[index] = item;
		}

		/// <summary>Stores the native item at the index; Item1 is the wrapper that now holds it, if any.</summary>
		public void SetItem(int index, WTuple<AtomT, NAtom> nat)
		{
			mArr.NPtr.PropAtom(AtomMethod.Item, index, nat.Item2);
			if (nat.Item1 != null)
				CacheItem(index, nat.Item1);
			else if (index < mCache.Count)
				mCache[index] = null;
		}

		public void Insert(int index, WTuple<AtomT, NAtom> nat)
		{
			mArr.NPtr.PropAtom(AtomMethod.Insert, index, nat.Item2);
			if (index <= mCache.Count)
				mCache.Insert(index, nat.Item1);
		}

		public void Add(WTuple<AtomT, NAtom> nat)
		{
			int index = Count;
			mArr.NPtr.PropAtom(AtomMethod.Append, index, nat.Item2);
			if (nat.Item1 != null)
				CacheItem(index, nat.Item1);
		}

		/// <summary>Removes the item at the index; gives the failure rather than throwing it.</summary>
		public Exception RemoveAt(int index)
		{
			try {
				mArr.NPtr.PropInt32(AtomMethod.RemoveRange, index, 1);
			} catch (Exception ex) {
				return ex;
			}
			if (index < mCache.Count)
				mCache.RemoveAt(index);
			return null;
		}

		public void RemoveRange(int index, int count)
		{
			mArr.NPtr.PropInt32(AtomMethod.RemoveRange, index, count);
			if (index < mCache.Count)
				mCache.RemoveRange(index, Math.Min(count, mCache.Count - index));
		}

		public void Clear()
		{
			mArr.NPtr.PropInt32(AtomMethod.ArrayClear);
			mCache.Clear();
		}

		/// <summary>Makes room in the cache for count items to be inserted natively at the index.</summary>
		public void InsertNullIntoCache(int index, int count)
		{
			if (index <= mCache.Count)
				mCache.InsertRange(index, new AtomT[count]);
		}

		/// <summary>Puts the items in the cache at the index; gives their number.</summary>
		public int InsertRangeIntoCache(int index, IEnumerable<AtomT> collection)
		{
			var items = new List<AtomT>(collection);
			if (items.Count == 0)
				return 0;
			while (mCache.Count < index)
				mCache.Add(null);
			mCache.InsertRange(index, items);
			return items.Count;
		}

		/// <summary>The native array holds the count already; wrappers past it are dropped.</summary>
		public void SetCount(int count)
		{
			int native = Count;
			if (mCache.Count > native)
				mCache.RemoveRange(native, mCache.Count - native);
		}

		public int IndexOf(AtomT item, int index, int count)
		{
			NAtom arr = mArr.NPtr;
			for (int i = index; i < index + count; i++) {
				if (Matches(item, arr.PropAtom(AtomMethod.Item, i)))
					return i;
			}
			return -1;
		}

		public int LastIndexOf(AtomT item, int index, int count)
		{
			NAtom arr = mArr.NPtr;
			for (int i = index; i > index - count; i--) {
				if (Matches(item, arr.PropAtom(AtomMethod.Item, i)))
					return i;
			}
			return -1;
		}

		public int FindIndexByRef(int index, int count, AtomT item)
		{
			if (item == null)
				return -1;
			NAtom arr = mArr.NPtr;
			for (int i = index; i < index + count; i++) {
				if (NAtom.NativeSame(item.NPtr, arr.PropAtom(AtomMethod.Item, i)))
					return i;
			}
			return -1;
		}

		public int FindLastIndexByRef(int index, int count, AtomT item)
		{
			if (item == null)
				return -1;
			NAtom arr = mArr.NPtr;
			for (int i = index; i > index - count; i--) {
				if (NAtom.NativeSame(item.NPtr, arr.PropAtom(AtomMethod.Item, i)))
					return i;
			}
			return -1;
		}

		private static bool Matches(AtomT item, NAtom native)
		{
			if (item == null)
				return native.Type == AtomType.Null;
			return NAtom.ValueEquals(item.NPtr, native);
		}
	}
}
