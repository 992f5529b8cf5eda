/*
 * Treats a bookmark node as an editable list of its child bookmarks. The children are cached in
 * mKids, which stays null until Refresh loads them from the native Kids ID list. Every list member
 * calls Refresh first when the cache is empty. Insert, RemoveAt and Adopt change the native object
 * and rebuild the cached array, which keeps the two in step. Parent is read from the native
 * object, while mParent is set only by Refresh. BookmarkEnumerator walks the children through the
 * indexer and fails if the count changes during the walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects {

	/// <summary>
	/// A bookmark or outline item.
	/// </summary>
	[Category("Component")]
	[Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IList<Bookmark>, ICollection<Bookmark>, IEnumerable<Bookmark>, IEnumerable, IList, ICollection {

		/// <summary>
		/// Holds the children in display order, or null before the first Refresh. Each change
		/// replaces it with a new array instead of editing it in place.
		/// </summary>
		internal Bookmark[] mKids;
		/// <summary>
		/// Refresh sets this on each child. The public Parent property ignores it and reads the
		/// native object instead.
		/// </summary>
		internal Bookmark mParent;

		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}


		/// <summary>
		/// Builds a fresh bookmark from a fixed string that is not yet in any soup. Ins adds it to
		/// the soup through Insert.
		/// </summary>
		internal static Bookmark Create() { return (Bookmark)FromString(am.bkh(-420773296)); }

		[Category("Settings")]
		[Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open {
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
			set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings")]
		[Description("The parent of this bookmark.")]
		public virtual Bookmark Parent { get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark : null; } }

		[Category("Settings")]
		[Description("The destination Page associated with this bookmark.")]
		public virtual Page Page {
			get { return mObjects != null ? mObjects[PageID] as Page : null; }
			// Assigning null stores page ID 0.
			set { PageID = value != null ? value.ID : 0; }
		}

		[Category("Settings")]
		[Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID {
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
			set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings")]
		[Description("The bookmark title to be displayed on screen.")]
		public virtual string Title {
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
			set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
		}


		[Category("Settings")]
		[Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh() {
			// Kids comes back as a string of object IDs. These are turned into an int array and
			// wrapped through the soup, and any earlier cache is replaced.
			var v = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			mKids = MakeArray(Utilities.StringToIntArray(v), mObjects);
			for (var i = 0; i < mKids.Length; ++i) { if (mKids[i] is Bookmark c) c.mParent = this; }
		}

		[Category("Settings")]
		[Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value) { DoAdopt(value, false); }
		/// <summary>
		/// When isTry is true, each failure returns silently instead of throwing. Adopt always
		/// passes false. The steps run in order: check both nodes share one soup, treat
		/// self-adoption as a no-op, reject cycles, detach value from its old parent, then append
		/// it here.
		/// </summary>
		void DoAdopt(Bookmark value, bool isTry) {
			if (mKids == null) Refresh();
			if (!ReferenceEquals(value.mObjects, mObjects)) {
				if (isTry) return;
				throw PDFException.Create(am.bkh(-420772940));
			}
			if (ID == value.ID) return;
			var id = value.ID;

			//check for loop
			var c = this;
			// Walks up from this node through up to 1000 ancestors. If value is this node or any
			// ancestor, adopting it would create a cycle. For example, adopting your own
			// grandparent is found on the third step.
			for (var j = 0; j < 1000; ++j) {
				if (c.ID == id) {
					if (isTry) return;
					throw PDFException.Create(am.bkh(-420772868));
				}
				c = c.Parent;
				if (c == null) break;
			}


			//do move
			c = value.Parent;
			// A bookmark without a parent, such as the root, cannot be moved.
			if (c == null) {
				if (isTry) return;
				throw PDFException.Create(am.bkh(-420772905));
			}
			// IndexOf goes through Count, which loads c.mKids if it is null, so the copy below can
			// use it.
			var i = c.IndexOf(value);
			if (i < 0) {
				if (isTry) return;
				throw PDFException.Create(am.bkh(-420773073));
			}

			// Drops index i by copying around it. For a length of 4 and i of 1, kid 0 is copied,
			// then kids 2 and 3 move to slots 1 and 2.
			var kids = new Bookmark[c.mKids.Length - 1];
			Array.Copy(c.mKids, 0, kids, 0, i);
			Array.Copy(c.mKids, i + 1, kids, i, c.mKids.Length - i - 1);
			c.mKids = kids;
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);

			kids = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, kids, 0, mKids.Length);
			kids[mKids.Length] = value;
			mKids = kids;
			// The native Attach appends value, which matches adding it as the last cached child.
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("The number of Bookmarks in the collection.")]
		public int Count { get { if (mKids == null) Refresh(); return mKids.Length; } }

		[Category("Settings")]
		[Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index) {
			if (mKids == null) Refresh();
			// The array must have room for Count items starting at index, otherwise SetValue
			// throws.
			var c = Count;
			for (var i = 0; i < c; ++i) {
				array.SetValue(mKids[i], index);
				++index;
			}
		}

		// Gets or sets the item at the specified index.
		[Category("Settings")]
		[Description("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index] {
			get {
				if (mKids == null) Refresh();
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkh(-420740081));
				return mKids[index];
			}
			set {
				if (mKids == null) Refresh();
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkh(-420739974));
				// Inserts the new item at the index, then removes the old one that now follows it,
				// so the list keeps its length.
				if (mKids[index] != null && mKids[index].Equals(value)) return;
				// For index 2, Insert puts value at slot 2 and shifts the old child to 3, which
				// RemoveAt(3) then deletes.
				Insert(index, value);
				RemoveAt(index + 1);
			}
		}

		[Category("Settings")]
		[Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value) {
			if (mKids == null) Refresh();
			// Appends, then returns the new last index. With 3 children, the bookmark is inserted
			// at 3 and 3 is returned.
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		[Category("Settings")]
		[Description("Add a Bookmark to the end of the list.")]
		public int Add(string value) {
			if (mKids == null) Refresh();
			// Creates a new bookmark titled with value through Ins.
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		[Category("Settings")]
		[Description("Removes all child Bookmarks.")]
		public void Clear() {
			if (mKids == null) Refresh();
			var c = mKids.Length;
			// Always removes slot 0, because each removal shifts the rest down. The loop runs the
			// original count times.
			for (var i = 0; i < c; ++i) RemoveAt(0);
		}

		[Category("Settings")]
		[Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value) { return IndexOf(value) >= 0; }

		[Category("Settings")]
		[Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value) {
			if (value != null) {
				var c = Count;
				for (var i = 0; i < c; ++i) {
					// Returns the first child equal to value. A null value gives -1.
					if (this[i].Equals(value)) return i;
				}
			}
			return -1;
		}

		[Category("Settings")]
		[Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(string value) {
			if (value != null) {
				var c = Count;
				for (var i = 0; i < c; ++i) {
					// Matches the first child whose Title is exactly equal to value, using
					// case-sensitive ordinal equality.
					if (this[i].Title == value) return i;
				}
			}
			return -1;
		}

		[Category("Settings")]
		[Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value) {
			if (mKids == null) Refresh();
			// An index equal to Length is allowed and means append.
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(am.bkh(-420739983));
			// mObjects.Add returns the ID under which the soup holds the bookmark. The soup's
			// entry for that ID is what gets linked natively and cached.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
			var kids = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, kids, 0, index);
			kids[index] = value;
			Array.Copy(mKids, index, kids, index + 1, mKids.Length - index);
			mKids = kids;
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value) { Ins(index, value); }

		Bookmark Ins(int index, string value) {
			if (mKids == null) Refresh();
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(am.bkh(-420739988));
			// The new bookmark is inserted before its Title is set, so it already belongs to the
			// soup. Its destination defaults to the document's current page when that page is not
			// 0.
			var b = Create();
			Insert(index, b);
			b.Title = value;
			if (mObjects != null && mObjects.Doc != null) {
				var c = mObjects.Doc.Page;
				if (c != 0) b.PageID = c;
			}
			return b;
		}
		[Category("Settings")]
		[Description("Removes a Bookmark.")]
		public bool Remove(Bookmark value) {
			int i = IndexOf(value);
			// Returns false when value is not a child, and also when value is null.
			if (i < 0) return false;
			RemoveAt(i);
			return true;
		}

		[Category("Settings")]
		[Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index) {
			if (mKids == null) Refresh();
			if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkh(-420740005));
			// Deletes the child object from the document by ID, then drops it from the cache. Both
			// steps happen only when the soup has a Doc.
			if (mObjects != null && mObjects.Doc != null) {
				var v = this[index];
				if (v != null) mObjects.Doc.Delete(v.ID);
				var kids = new Bookmark[mKids.Length - 1];
				Array.Copy(mKids, 0, kids, 0, index);
				Array.Copy(mKids, index + 1, kids, index, mKids.Length - index - 1);
				mKids = kids;
			}
		}

		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Bookmark> GetEnumerator() { return new BookmarkEnumerator(this); }
		bool ICollection<Bookmark>.IsReadOnly { get { return false; } }
		void ICollection<Bookmark>.Add(Bookmark value) { Add(value); }

		bool IList.IsFixedSize { get { return false; } }

		bool IList.IsReadOnly { get { return false; } }

		object IList.this[int index] { get { return this[index]; } set { this[index] = (Bookmark)value; } }

		int IList.Add(object value) { return Add((Bookmark)value); }

		/// <summary>
		/// Non-Bookmark values give false. Null reaches Contains, which returns false.
		/// </summary>
		bool IList.Contains(object value) { if (value != null) { if (!(value is Bookmark)) return false; } return Contains((Bookmark)value); }

		int IList.IndexOf(object value) { if (value != null) { if (!(value is Bookmark)) return -1; } return IndexOf((Bookmark)value); }

		void IList.Insert(int index, object value) { Insert(index, (Bookmark)value); }

		/// <summary>
		/// Values that are not bookmarks are ignored.
		/// </summary>
		void IList.Remove(object value) { if (value == null || value is Bookmark) Remove((Bookmark)value); }


		bool ICollection.IsSynchronized { get { return false; } }

		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(Array array, int index) {
			var c = Count;
			for (var i = 0; i < c; ++i) {
				array.SetValue(this[i], index);
				++index;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }



		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<Bookmark>(inIDs, inObjects); }

	}


	/// <summary>
	/// Takes a snapshot of Count when it is created. MoveNext throws InvalidOperationException if
	/// the count has changed since then.
	/// </summary>
	internal sealed class BookmarkEnumerator : IEnumerator<Bookmark> {
		Bookmark mCollection;
		int mIndex;
		int mCount;
		Bookmark mCurrent;

		public BookmarkEnumerator(Bookmark col) { mCollection = col; mIndex = -1; mCount = mCollection.Count; mCurrent = null; }

		void IDisposable.Dispose() { }

		/// <summary>
		/// mCurrent is null before the first MoveNext, after the end and after Reset, so Current
		/// throws in each of those states.
		/// </summary>
		public Bookmark Current { get { if (mCurrent == null) throw new InvalidOperationException(); return mCurrent; } }

		object IEnumerator.Current { get { return Current; } }

		public bool MoveNext() {
			++mIndex;
			mCurrent = null;
			if (mCount != mCollection.Count) throw new InvalidOperationException();
			if (mIndex < 0 || mIndex >= mCount) return false;
			mCurrent = mCollection[mIndex];
			return true;
		}

		public void Reset() { mIndex = -1; mCurrent = null; }
	}
}
