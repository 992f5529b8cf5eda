/*
 * Gives KeyValueList two live list views, one over its keys and one over its values, built on a
 * shared abstract base. Every member reads or writes the owner's mKeys, mValues and mCount
 * directly, so a view holds no copy and shows later changes to the owner. Add, Insert, Remove,
 * RemoveAt and Clear through a view work only once NewHiddenDefault is set. The delegate then
 * supplies the other half of each new pair, and removals drop the whole pair from the owner.
 */
namespace WebAlvetor.FlashEngine {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;

	internal sealed partial class KeyValueList< TKey, TValue > {
		private sealed class ValueList : ListBase< TValue >, IListEx< TValue, TKey >, IList< TValue > {
			/// <summary>
			/// Null by default, which makes structural edits throw NotSupportedException; once set,
			/// it is called once per Add or Insert to produce the key paired with the new value.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		   private Func< TKey > mNewHiddenDefault = null;

		   public ValueList(KeyValueList< TKey, TValue > owner) : base(owner) {
			}

			public Func< TKey > NewHiddenDefault {
				get { return this.mNewHiddenDefault; }
				set { this.mNewHiddenDefault = value; }
			}

	      /// <summary>
	      /// The indexer setter does not consult this flag, so replacing a value in place works
	      /// whether or not the view reports read-only.
	      /// </summary>
	      public override bool IsReadOnly {
				get { return this.mNewHiddenDefault == null; }
	      }

			/// <summary>
			/// Checks against mCount rather than the array length, because the backing array keeps
			/// spare slots past the live pairs; a write changes only the value, leaving its key as
			/// it was.
			/// </summary>
			public override TValue this[ int index ] {
				get {
					if (index >= this.owner.mCount) {
						throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
					}
					return this.owner.mValues[index];
				}
				set {
					if (index >= this.owner.mCount) {
						throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
					}
					this.owner.mValues[index] = value;
				}
			}

			public override bool Contains(TValue item) {
				return this.owner.indexOfValue_internal(ref item, 0, this.owner.mCount) >= 0;
	      }

	      /// <summary>
	      /// Linear scan with the owner's ValueComparer: returns the first match, or -1 when
	      /// nothing matches or the owner is empty.
	      /// </summary>
	      public override int IndexOf(TValue item) {
				return this.owner.indexOfValue_internal(ref item, 0, this.owner.mCount);
	      }

	      /// <summary>
	      /// With live items, Array.Copy does the argument checking; with none, nothing is copied,
	      /// so the null and range checks happen here, and index equal to array.Length is accepted.
	      /// </summary>
	      public override void CopyTo(TValue[] array, int index) {
				if (this.owner.mCount > 0) {
					Array.Copy(this.owner.mValues, 0, array, index, this.owner.mCount);
				} else {
					if (array == null) {
						throw new ArgumentNullException(@"array");
					}
					if (index < 0 || index > array.Length) {
						throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
					}
				}
			}

			/// <summary>
			/// Yields the owner's values lazily, reading the owner's mCount afresh on each step.
			/// </summary>
			public override IEnumerator<TValue> GetEnumerator() {
				return this.owner.ValuesEnumerator();
			}

	      /// <summary>
	      /// Example: with the delegate returning a fresh key k, Insert(1, v) puts (k, v) at slot 1
	      /// and shifts later pairs right in both owner arrays.
	      /// </summary>
	      public override void Insert(int index, TValue item) {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				this.owner.Insert(index, this.mNewHiddenDefault(), item);
	      }

	      public override void RemoveAt(int index) {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				this.owner.RemoveAt(index);
	      }

	      public override void Add(TValue item) {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				this.owner.Add(this.mNewHiddenDefault(), item);
	      }

	      public override void Clear() {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				this.owner.Clear();
	      }

	      /// <summary>
	      /// Removes only the first pair whose value matches, key included; returns false and
	      /// changes nothing on a miss.
	      /// </summary>
	      public override bool Remove(TValue item) {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				int index = this.owner.indexOfValue_internal(ref item, 0, this.owner.mCount);
				if (index < 0) {
					return false;
				}
				this.owner.remove_internal(index);
				return true;
			}
		}

		/// <summary>
		/// Holds the owner reference and forwards Count to the owner, so the key and value views
		/// always report the same count.
		/// </summary>
		private abstract class ListBase< TItem > : IList< TItem > {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		   protected KeyValueList< TKey, TValue > owner = null;

	      protected ListBase(KeyValueList< TKey, TValue > owner) {
	         this.owner = owner;
	      }

			public abstract bool IsReadOnly {
				get;
			}

	      public int Count {
	         get { return this.owner.mCount; }
	      }

	      public abstract TItem this[ int index ] {
	         get;
	         set;
	      }

	      public abstract bool Contains(TItem item);

	      public abstract int IndexOf(TItem item);

			public abstract void CopyTo(TItem[] array, int index);

			public abstract IEnumerator<TItem> GetEnumerator();

	      public abstract void Insert(int index, TItem item);

	      public abstract void RemoveAt(int index);

	      public abstract void Add(TItem item);

			public abstract void Clear();

			public abstract bool Remove(TItem item);

			/// <summary>
			/// Non-generic enumeration forwards to the concrete view's typed enumerator.
			/// </summary>
			IEnumerator IEnumerable.GetEnumerator() {
				return this.GetEnumerator();
			}
		}

		private sealed class KeyList : ListBase< TKey >, IListEx< TKey, TValue >, IList< TKey > {
			/// <summary>
			/// Supplies the value paired with each key added through this view; while null,
			/// structural edits throw.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		   private Func< TValue > mNewHiddenDefault = null;

		   public KeyList(KeyValueList< TKey, TValue > owner) : base(owner) {
			}

			public Func< TValue > NewHiddenDefault {
				get { return this.mNewHiddenDefault; }
				set { this.mNewHiddenDefault = value; }
			}

	      public override bool IsReadOnly {
				get { return this.mNewHiddenDefault == null; }
	      }

			/// <summary>
			/// Replaces a key in place without re-sorting the owner, so the owner's binary searches
			/// rely on the caller keeping keys in order.
			/// </summary>
			public override TKey this[int index] {
				get {
					if (index >= this.owner.mCount) {
						throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
					}
					return this.owner.mKeys[index];
				}
				set {
					if (index >= this.owner.mCount) {
						throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
					}
					this.owner.mKeys[index] = value;
				}
	      }

	      public override bool Contains(TKey item) {
				return this.owner.indexOfKey_internal(ref item, 0, this.owner.mCount) >= 0;
	      }

	      public override int IndexOf(TKey item) {
				return this.owner.indexOfKey_internal(ref item, 0, this.owner.mCount);
	      }

	      public override void CopyTo(TKey[] array, int index) {
				if (this.owner.mCount > 0) {
					Array.Copy(this.owner.mKeys, 0, array, index, this.owner.mCount);
				} else {
					if (array == null) {
						throw new ArgumentNullException(@"array");
					}
					if (index < 0 || index > array.Length) {
						throw new ArgumentOutOfRangeException(@"index", index, @"Index is outside the range of collection.");
					}
				}
			}

			public override IEnumerator<TKey> GetEnumerator() {
				return this.owner.KeysEnumerator();
			}

	      /// <summary>
	      /// The delegate runs only after the read-only check; the index is validated by the
	      /// owner's Insert.
	      /// </summary>
	      public override void Insert(int index, TKey item) {
	         if (this.mNewHiddenDefault == null) {
	            throw new NotSupportedException("IList is read-only.");
				}
				this.owner.Insert(index, item, this.mNewHiddenDefault());
	      }

	      public override void RemoveAt(int index) {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				this.owner.RemoveAt(index);
	      }

	      public override void Add(TKey item) {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				this.owner.Add(item, this.mNewHiddenDefault());
			}

	      public override void Clear() {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				this.owner.Clear();
			}

	      /// <summary>
	      /// Matches with the owner's KeyComparer and removes only the first matching pair, value
	      /// included.
	      /// </summary>
	      public override bool Remove(TKey item) {
	         if (this.mNewHiddenDefault == null) {
				throw new NotSupportedException(@"IList is read-only.");
			}
				int index = this.owner.indexOfKey_internal(ref item, 0, this.owner.mCount);
				if (index < 0) {
					return false;
				}
				this.owner.remove_internal(index);
				return true;
			}
		}
	}
}
