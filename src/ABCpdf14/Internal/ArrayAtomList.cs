/*
 * Presents a native array atom as an IList<Atom> of managed wrappers. The backing ArrayAtomCache
 * holds the native array, its item count and a list of wrappers already created for it. Reads
 * create a wrapper on first access and cache it. Writes go through AtomToNAtom, which either hands
 * over the given wrapper's native atom or makes a native copy that is deleted once the cache has
 * stored it. Arguments are range-checked here before the cache is called, and InsertRange rolls
 * back the cache and the native array when a native write fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class ArrayAtomList : IList<Atom>, IArrayAtomList<Atom, ArrayAtom> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayAtomCache<Atom, ArrayAtom> mListCache;

		public ArrayAtomList(ArrayAtom arr) {
			mListCache = new ArrayAtomCache<Atom, ArrayAtom>(arr);
		}

		ArrayAtom IArrayAtomList<Atom, ArrayAtom>.ArrayAtomForRead => mListCache.Arr;

		/// <summary>
		/// Returns (wrapper to keep, native atom to store). A null Item1 means Item2 is a temporary
		/// that the caller owns and must Delete after storing. For null input a fresh native null
		/// atom is made, so null is stored as a null atom and not as a missing item.
		/// </summary>
		private WTuple<Atom,NAtom> AtomToNAtom(Atom a) {
			if (a==null) {
				Atom x = null;
				NAtom y = NAtom.NewFromType(AtomType.Null);
				return new WTuple<Atom,NAtom>(x,y);
			} else if (a.mAtom.PropInt32(AtomMethod.Detached)!=0
					&& !(mListCache.IsContentStream ? a is NullAtom && a.mAtom.Type == AtomType.Op : a is OpAtom)) {
				// A detached, non-op atom is adopted: its wrapper and native object become part of
				// this array, so the caller must not delete it.
				return new WTuple<Atom,NAtom>(a,a.mAtom);
			} else {
				// An attached atom belongs to another container, and a detached op atom is not
				// adopted either, so only a copy of its native data is stored. KeepAlive stops the
				// wrapper from being finalized, which would free its native object while the copy
				// is still being made.
				NAtom n = a.mAtom.PropAtom(AtomMethod.Copy,0);
				GC.KeepAlive(a);
				Atom x = null;
				return new WTuple<Atom,NAtom>(x,n);
			}
		}
		
		public int Count => mListCache.Count;
		bool ICollection<Atom>.IsReadOnly => false;

		public Atom this[int index] {
			get {
				// The uint cast folds the negative case into one compare: -1 becomes 4294967295,
				// which is always at least Count.
				if ((uint)index >= (uint)mListCache.Count) {
					throw new ArgumentOutOfRangeException(s.à(214181663),index,s.à(214186043));
				}
				NAtom mem;
				// Gives back the cached wrapper, or null together with the native item when no
				// wrapper exists yet.
				var ret = mListCache.GetItem(index,out mem);
				if (ret==null) {
					// An index inside Count for which the native array yields no atom is also
					// reported as out of range.
					if (mem.IsNull) {
						throw new ArgumentOutOfRangeException(s.à(214122149),index,s.à(214186043));
					}
					// The new wrapper is cached so later reads of this index can return the same
					// object.
					ret = Atom.CreateFromIntPtr(mem,mListCache.IsContentStream,mListCache.IsContentStream);
					mListCache.CacheItem(index,ret);
				}
				return ret;
			}
			set {
				if ((uint)index >= (uint)mListCache.Count) {
					throw new ArgumentOutOfRangeException(s.à(214181663),index,s.à(214186043));
				}
				// Assigning the wrapper already cached at this index, or null over a NullAtom in a
				// content stream, changes nothing. The cache can be shorter than Count, hence the
				// bound check before reading it.
				if (index<mListCache.Cache.Count && ((value!=null && mListCache.Cache[index]==value) || (value==null && mListCache.IsContentStream && mListCache.Cache[index] is NullAtom))) {
					return;
				}
				var nat = AtomToNAtom(value);
				// Adopted atoms are not deleted. A copy or a fresh null atom is deleted in the
				// finally even when SetItem throws.
				if (nat.Item1!=null) {
					mListCache.SetItem(index,nat);
				} else {
					try {
						mListCache.SetItem(index,nat);
					} finally {
						nat.Item2.Delete();
					}
				}
			}
		}

		public bool Contains(Atom item) {
			return IndexOf(item)>=0;
		}

		public int IndexOf(Atom item) {
			return mListCache.IndexOf(item,0,mListCache.Count);
		}
		
		public int IndexOf(Atom item, int index) {
			// index may equal Count, which searches an empty range and returns -1.
			if ((uint)index > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214191016),index,s.à(214186043));
			}
			return mListCache.IndexOf(item,index,mListCache.Count);
		}
		
		public int IndexOf(Atom item, int index, int count) {
			if ((uint)index > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214190303),index,s.à(214186043));
			}
			if ((uint)count > (uint)(mListCache.Count-index)) {
				throw new ArgumentOutOfRangeException(s.à(214136198),count,s.à(214190753));
			}
			return mListCache.IndexOf(item,index,count);
		}
		
		public int LastIndexOf(Atom item) {
			// On an empty list this passes index -1 and count 0, which gives -1.
			return mListCache.LastIndexOf(item,mListCache.Count-1,mListCache.Count);
		}
	
		public int LastIndexOf(Atom item, int index) {
			// An empty list accepts only -1. Otherwise index must lie in 0..Count-1.
			if (mListCache.Count > 0 ? (uint)index >= (uint)mListCache.Count : index != -1) {
				throw new ArgumentOutOfRangeException(s.à(214190790),index,s.à(214186043));
			}
			// Searches from index back to the start: index 3 covers items 3, 2, 1, 0.
			return mListCache.LastIndexOf(item,index,index+1);
		}
		
		public int LastIndexOf(Atom item, int index, int count) {
			if (mListCache.Count > 0 ? (uint)index >= (uint)mListCache.Count : index != -1) {
				throw new ArgumentOutOfRangeException(s.à(214192294),index,s.à(214186043));
			}
			// The search cannot run past the front: index 2 with count 4 throws.
			if ((uint)count > (uint)(index+1)) {
				throw new ArgumentOutOfRangeException(s.à(214135706),count,s.à(214190753));
			}
			return mListCache.LastIndexOf(item,index,count);
		}

		public void CopyTo(Atom[] array, int arrayIndex) {
			if (array == null) {
				throw new ArgumentNullException(s.à(214193028));
			}
			// With Length 5, arrayIndex 3 and Count 3 only 2 slots remain, so this throws before
			// anything is written.
			if (arrayIndex<0 || array.Length-arrayIndex < mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214131103),arrayIndex,s.à(214186043));
			}
			for (int i=0; i<mListCache.Count; i++) {
				// Goes through the indexer, so every element ends up with a cached wrapper.
				array[arrayIndex+i] = this[i];
			}
		}

		public IEnumerator<Atom> GetEnumerator() {
			// Count is read again on each step, and there is no check for changes made during
			// enumeration.
			for (int i=0; i<mListCache.Count; i++) {
				yield return this[i];
			}
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
		
		public void Insert(int index, Atom item) {
			// index equal to Count appends.
			if ((uint)index > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214193037),index,s.à(214186043));
			}
			var nat = AtomToNAtom(item);
			if (nat.Item1!=null) {
				mListCache.Insert(index,nat);
			} else {
				try {
					mListCache.Insert(index,nat);
				} finally {
					nat.Item2.Delete();
				}
			}
		}
		
		public void RemoveAt(int index) {
			if ((uint)index >= (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214135713),index,s.à(214186043));
			}
			// The cache returns its failure as an exception object instead of throwing, and it is
			// thrown here.
			var ex = mListCache.RemoveAt(index);
			if (ex!=null) {
				throw ex;
			}
		}

		public void Add(Atom item) {
			// Same ownership rule as the indexer setter: only a temporary native atom is deleted.
			var nat = AtomToNAtom(item);
			if (nat.Item1!=null) {
				mListCache.Add(nat);
			} else {
				try {
					mListCache.Add(nat);
				} finally {
					nat.Item2.Delete();
				}
			}
		}

		public void Clear() {
			mListCache.Clear();
		}

		public bool Remove(Atom item) {
			// Only the first match is removed.
			var i = IndexOf(item);
			if (i>=0) {
				RemoveAt(i);
			}
			return i>=0;
		}

		
		
		public int FindIndex(Predicate<Atom> match) {
			return FindIndex(0,mListCache.Count,match);
		}
		
		public int FindIndex(int startIndex, Predicate<Atom> match) {
			return FindIndex(startIndex,mListCache.Count-startIndex,match);
		}
		
		public int FindIndex(int startIndex, int count, Predicate<Atom> match) {
			if (match == null) {
				throw new ArgumentNullException(s.à(214135722));
			}
			if ((uint)startIndex > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214135743),startIndex,s.à(214186043));
			}
			if ((uint)count > (uint)(mListCache.Count-startIndex)) {
				throw new ArgumentOutOfRangeException(s.à(214194272),count,s.à(214190753));
			}
			int end = startIndex + count;
			for (int i=startIndex; i<end; i++) {
				// The predicate gets wrappers from the indexer, so each visited item is created
				// and cached.
				if (match(this[i])) {
					return i;
				}
			}
			return -1;
		}
		
		public int FindIndexByRef(Atom item) {
			return mListCache.FindIndexByRef(0,mListCache.Count,item);
		}
		
		public int FindIndexByRef(int startIndex, Atom item) {
			if ((uint)startIndex > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214135694),startIndex,s.à(214186043));
			}
			return mListCache.FindIndexByRef(startIndex,mListCache.Count-startIndex,item);
		}
		
		public int FindIndexByRef(int startIndex, int count, Atom item) {
			if ((uint)startIndex > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214194285),startIndex,s.à(214186043));
			}
			if ((uint)count > (uint)(mListCache.Count-startIndex)) {
				throw new ArgumentOutOfRangeException(s.à(214194290),count,s.à(214190753));
			}
			return mListCache.FindIndexByRef(startIndex,count,item);
		}
		
		public int FindLastIndex(Predicate<Atom> match) {
			return FindLastIndex(mListCache.Count-1,mListCache.Count,match);
		}
		
		public int FindLastIndex(int startIndex, Predicate<Atom> match) {
			// count startIndex+1 searches from startIndex back to index 0.
			return FindLastIndex(startIndex,startIndex+1,match);
		}
		
		public int FindLastIndex(int startIndex, int count, Predicate<Atom> match) {
			if (match == null) {
				throw new ArgumentNullException(s.à(214194307));
			}
			if (mListCache.Count > 0 ? (uint)startIndex >= (uint)mListCache.Count : startIndex !=-1) {
				throw new ArgumentOutOfRangeException(s.à(214194312),startIndex,s.à(214186043));
			}
			if ((uint)count > (uint)(startIndex+1)) {
				throw new ArgumentOutOfRangeException(s.à(214136656),count,s.à(214190753));
			}
			// startIndex 5 with count 3 gives end 2, so items 5, 4 and 3 are visited.
			int end = startIndex - count;
			for (int i=startIndex; i>end; i--) {
				if (match(this[i])) {
					return i;
				}
			}
			return -1;
		}
		
		public int FindLastIndexByRef(Atom item) {
			return mListCache.FindLastIndexByRef(mListCache.Count-1,mListCache.Count,item);
		}
		
		public int FindLastIndexByRef(int startIndex, Atom item) {
			if (mListCache.Count > 0 ? (uint)startIndex >= (uint)mListCache.Count : startIndex !=-1) {
				throw new ArgumentOutOfRangeException(s.à(214194221),startIndex,s.à(214186043));
			}
			return mListCache.FindLastIndexByRef(startIndex,startIndex+1,item);
		}
		
		public int FindLastIndexByRef(int startIndex, int count, Atom item) {
			if (mListCache.Count > 0 ? (uint)startIndex >= (uint)mListCache.Count : startIndex !=-1) {
				throw new ArgumentOutOfRangeException(s.à(214194186),startIndex,s.à(214186043));
			}
			if ((uint)count > (uint)(startIndex+1)) {
				throw new ArgumentOutOfRangeException(s.à(214196243),count,s.à(214190753));
			}
			return mListCache.FindLastIndexByRef(startIndex,count,item);
		}

		public void InsertRange(int index, IEnumerable<Atom> collection) {
			if (collection == null) {
				throw new ArgumentNullException(s.à(214196220));
			}
			if ((uint)index > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214196229),index,s.à(214186043));
			}
			// Common case: InsertRange from another ArrayAtom
			
			int count,j;
			var errDone = 0;
			// Fast path: the native items are copied straight from the source array, and no
			// wrappers are built for them.
			if (collection is ArrayAtomList || collection is ArrayAtom) {
				var src = collection is ArrayAtomList sourceList ? sourceList.mListCache.Arr : (ArrayAtom)collection;
				count = collection is ArrayAtomList countedList ? countedList.Count : src.Count;
				if (count<=0) {
					return;
				}
				// Null cache slots are reserved first so the new items get wrappers lazily. If the
				// native call throws, errDone stays 0 and the finally removes those slots again.
				mListCache.InsertNullIntoCache(index,count);
				try {
					mListCache.Arr.mAtom.InsertRange(index,src.mAtom,0,count);
					// Keeps both wrappers reachable until the native call has returned, so neither
					// native array is freed by finalization during it.
					GC.KeepAlive(mListCache.Arr);
					GC.KeepAlive(src);
					errDone=1;
				} finally {
					if (errDone<1) {
						if (index<mListCache.Cache.Count) {
							mListCache.Cache.RemoveRange(index,count);
						}
					}
				}
			} else {
				// General path: InsertRangeIntoCache puts the collection's wrappers into the cache
				// and returns how many it added. Each one is then converted and written natively.
				var cache = mListCache.Cache;
				count = mListCache.InsertRangeIntoCache(index,collection);
				if (count<=0) {
					return;
				}
				var nat = default(WTuple<Atom,NAtom>);
				try {
					// A single item uses the native Insert call. Several items first reserve
					// native slots with AllocateRange, which must report index+count, and then
					// fill each slot.
					if (count==1) {
						var a = cache[index]; // already pre-constructed in cache
						nat = AtomToNAtom(a);
						// When a copy was stored, the caller's wrapper does not own it, so the
						// slot is set to null and a wrapper for the copy is created on a later
						// read.
						if (nat.Item1!=a) {
							cache[index] = nat.Item1;
						}
						mListCache.Arr.mAtom.PropAtom(AtomMethod.Insert,index,nat.Item2);
						GC.KeepAlive(nat.Item1);
						if (nat.Item1==null) {
							nat.Item2.Delete();
							// Item2 is cleared after deletion so the finally block does not delete
							// it a second time.
							nat.Item2 = default(NAtom);
						}
						errDone = 2;
					} else if (mListCache.Arr.mAtom.AllocateRange(index,count) == index+count) {
						errDone=1;
						for (j=0; j<count; j++) {
							var a = cache[index+j]; // already pre-constructed in cache
							nat = AtomToNAtom(a);
							if (nat.Item1!=a) {
								cache[index+j] = nat.Item1;
							}
							mListCache.Arr.mAtom.PropAtom(AtomMethod.Item,index+j,nat.Item2);
							GC.KeepAlive(nat.Item1);
							if (nat.Item1==null) {
								nat.Item2.Delete();
								nat.Item2 = default(NAtom);
							}
						}
						errDone=2;
					}
				} finally {
					// Deletes a temporary copy that was left behind when a native call threw
					// mid-way.
					if (!nat.Item2.IsNull && nat.Item1==null) {
						nat.Item2.Delete();
					}
					// errDone 0 means nothing native was done, so only cache slots are dropped. 1
					// means native slots were allocated and must be removed too. 2 means success.
					if (errDone < 2) {
						if (errDone>=1) {
							mListCache.Arr.mAtom.PropInt32(AtomMethod.RemoveRange,index,count);
						}
						cache.RemoveRange(index,count);
					}
				}
				GC.KeepAlive(mListCache.Arr);
				if (errDone < 2) {
					// Reached only when AllocateRange did not return index+count, since thrown
					// exceptions have already propagated.
					throw new OutOfMemoryException();
				}
			}
			// The count is raised only after a successful insert on either path.
			mListCache.SetCount(mListCache.Count+count);
		}

		public void RemoveRange(int index, int count) {
			if ((uint)index > (uint)mListCache.Count) {
				throw new ArgumentOutOfRangeException(s.à(214196238),index,s.à(214186043));
			}
			if ((uint)count > (uint)(mListCache.Count-index)) {
				throw new ArgumentOutOfRangeException(s.à(214129282),count,s.à(214190753));
			}
			// Range checks match List<T>.RemoveRange: index may equal Count only when count is 0.
			mListCache.RemoveRange(index,count);
		}
	}
	
	/// <summary>
	/// Integer selectors that Utilities.GetCode computes once at type initialization. They are
	/// passed to NAtom's PropInt32 and PropAtom to choose the native operation, as with Detached,
	/// Copy, Insert, Item and RemoveRange above.
	/// </summary>
	internal static class AtomMethod {
		public static readonly int Type = Utilities.GetCode(s.à(214121717));
		public static readonly int Hash = Utilities.GetCode(s.à(214195632));
		public static readonly int ValueHash = Utilities.GetCode(s.à(214128343));
		public static readonly int Detached = Utilities.GetCode(s.à(214195304));
		public static readonly int _ToString = Utilities.GetCode(s.à(214132672));
		public static readonly int Copy = Utilities.GetCode(s.à(214136135));
		public static readonly int Dict = Utilities.GetCode(s.à(214195228));
		public static readonly int PdfData = Utilities.GetCode(s.à(214121542));
		public static readonly int BoolValue = Utilities.GetCode(s.à(214135161));
		public static readonly int IntValue = Utilities.GetCode(s.à(214131632));
		public static readonly int DblValue = Utilities.GetCode(s.à(214118191));
		public static readonly int IsInt = Utilities.GetCode(s.à(214130368));
		public static readonly int IsInt32 = Utilities.GetCode(s.à(214119791));
		public static readonly int IsInt64 = Utilities.GetCode(s.à(214118577));
		public static readonly int Text = Utilities.GetCode(s.à(214195221));
		public static readonly int Name = Utilities.GetCode(s.à(214187528));
		public static readonly int Item = Utilities.GetCode(s.à(214122721));
		public static readonly int Integers = Utilities.GetCode(s.à(214188493));
		public static readonly int Doubles = Utilities.GetCode(s.à(214187058));
		public static readonly int Strings = Utilities.GetCode(s.à(214186265));
		public static readonly int Names = Utilities.GetCode(s.à(214132850));
		public static readonly int ArrayCount = Utilities.GetCode(s.à(214130081));
		public static readonly int ArrayClear = Utilities.GetCode(s.à(214190388));
		public static readonly int Append = Utilities.GetCode(s.à(214119835));
		public static readonly int Insert = Utilities.GetCode(s.à(214120690));
		public static readonly int RemoveAt = Utilities.GetCode(s.à(214131557));
		public static readonly int OpAtoms = Utilities.GetCode(s.à(214131422));
		public static readonly int RemoveRange = Utilities.GetCode(s.à(214129514));
		public static readonly int ItemsPerLine = Utilities.GetCode(s.à(214189096));
		public static readonly int IsContentStream = Utilities.GetCode(s.à(214189045));
		public static readonly int DictCount = Utilities.GetCode(s.à(214188728));
		public static readonly int DictClear = Utilities.GetCode(s.à(214186793));
		public static readonly int Delete = Utilities.GetCode(s.à(214186824));
		public static readonly int Value = Utilities.GetCode(s.à(214196996));
		public static readonly int Key = Utilities.GetCode(s.à(214196973));
		public static readonly int RefID = Utilities.GetCode(s.à(214196954));
		public static readonly int RefGen = Utilities.GetCode(s.à(214196855));
	}
}
