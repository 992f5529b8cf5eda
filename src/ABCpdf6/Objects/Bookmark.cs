/*
 * Exposes a PDF outline item as a wrapper over its native object and as a mutable IList of its
 * child bookmarks. The children are cached in mKids, which Refresh loads lazily from the native
 * Kids ID list the first time a list member needs them. Each mutator then updates the native
 * object and mKids together, so the cache and the document stay in step. Adopt moves an existing
 * bookmark between parents: it removes the bookmark from the old parent's cache and detaches it
 * natively, then attaches it here. BookmarkEnumerator walks the cache by index and fails if the
 * count changes part way through.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;
using System.Collections;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Bookmark.
	/// </summary>
	[Category("Component")]
	[Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IList
	{
		/// <summary>
		/// Cached children in document order. It is null until Refresh runs, which is why every
		/// list member checks it and refreshes first. Entries may be null when an ID does not
		/// resolve to a Bookmark.
		/// </summary>
		internal Bookmark[] mKids;
		/// <summary>
		/// Refresh sets this on each loaded child; the Parent property reads the native object
		/// instead.
		/// </summary>
		internal Bookmark mParent;

		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Builds a new outline dictionary that is not yet in any object soup; Insert adds it to
		/// the soup before attaching it.
		/// </summary>
		internal static Bookmark Create() {
			return (Bookmark)IndirectObject.FromString("<< /Type /Outlines >>");
		}

		/// <summary>
		/// Gets or sets whether the bookmark appears open or closed.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open
		{
			get
			{
				return XUtils.KeepAlive<bool>(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0));
			}
			set
			{
				mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets the parent of this bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("The parent of this bookmark.")]
		public virtual Bookmark Parent
		{
			get
			{
				// A bookmark with no soup cannot resolve IDs, so it reports no parent.
				if (mObjects == null) {
					return null;
				}
				int id = XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0));
				return mObjects[id] as Bookmark;
			}
		}

		/// <summary>
		/// Gets or sets the Page associated with this bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("The destination Page associated with this bookmark.")]
		public virtual Page Page
		{
			get
			{
				// An ID that does not resolve to a Page yields null through the as cast.
				if (mObjects != null)
					return mObjects[PageID] as Page;
				return null;
			}
			set
			{
				// Clearing the page writes ID 0 to the native object.
				PageID = (value != null) ? value.ID : 0;
			}
		}

		/// <summary>
		/// Gets or sets the destination Page ID associated with this bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID {
			get {
				return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
			}
			set {
				mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the bookmark title to be displayed on screen.
		/// </summary>
		[Category("Settings")]
		[Description("The bookmark title to be displayed on screen.")]
		public virtual string Title {
			get {
				return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0));
			}
			set {
				mIndirectObject.set_PropString(ObjectMethod.Title, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Refresh and reload the document bookmarks.
		/// </summary>
		[Category("Settings")]
		[Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh() {
			// The native Kids property returns the child IDs as a string; StringToIntArray parses
			// it, and each ID is then resolved through the soup.
			string ids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			// Replacing mKids discards the previously cached children wholesale.
			mKids = MakeArray(Utilities.StringToIntArray(ids), mObjects);
			for (int i = 0; i < mKids.Length; i++) {
				Bookmark bookmark = mKids[i];
				if (bookmark != null) {
					bookmark.mParent = this;
				}
			}
		}

		/// <summary>
		/// Adopt a specified bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value) {
			// Makes sure this bookmark's cache exists before it gains a child.
			if (mKids == null) {
				this.Refresh();
			}
			// IDs only have meaning within one soup, so a bookmark from another document cannot be
			// moved here.
			if (value.mObjects != mObjects) {
				throw PDFException.Create("Different documents.");
			}
			// Adopting itself does nothing.
			if (this.ID == value.ID) {
				return;
			}
			int num = value.ID;
			Bookmark bookmark = this;
			// Walks up from this bookmark through native parents, for at most 1000 levels. Meeting
			// value on the way means value is an ancestor of this bookmark, and attaching it would
			// form a cycle. For example, when child C adopts its grandparent G, the walk visits C,
			// then P, then matches G and throws.
			for (int i = 0; i < 1000; i++) {
				if (bookmark.ID == num) {
					throw PDFException.Create("Already in bookmark list.");
				}
				bookmark = bookmark.Parent;
				if (bookmark == null) {
					break;
				}
			}
			// The old parent must list value; otherwise there is no cache entry to remove.
			bookmark = value.Parent;
			if (bookmark == null) {
				throw PDFException.Create("Unable to detach.");
			}
			// IndexOf goes through Count and the indexer, which refresh the old parent's cache if
			// needed.
			int num2 = bookmark.IndexOf(value);
			if (num2 < 0) {
				throw PDFException.Create("Unable to detach.");
			}
			// Copies around position num2. For example, with 4 kids and value at index 1, items 0
			// and 2..3 go into a 3-slot array.
			Bookmark[] array = new Bookmark[bookmark.mKids.Length - 1];
			Array.Copy(bookmark.mKids, 0, array, 0, num2);
			Array.Copy(bookmark.mKids, num2 + 1, array, num2, bookmark.mKids.Length - num2 - 1);
			bookmark.mKids = array;
			// The native detach runs only after the old parent's cache has dropped value.
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);
			// Appends value at the end, which matches the native Attach that follows.
			array = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, array, 0, mKids.Length);
			array[mKids.Length] = value;
			mKids = array;
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the number of Bookmarks in the collection.
		/// </summary>
		[Category("Settings")]
		[Description("The number of Bookmarks in the collection.")]
		public int Count {
			get {
				if (mKids == null) {
					this.Refresh();
				}
				return mKids.Length;
			}
		}
		/// <summary>
		/// Copies the Bookmarks into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index) {
			if (mKids == null) {
				this.Refresh();
			}
			// Count refreshes too. The destination must have room from index onward, because
			// SetValue throws otherwise.
			int count = this.Count;
			for (int i = 0; i < count; i++) {
				array.SetValue(mKids[i], index++);
			}
		}

		/// <summary>
		/// Gets or sets the Bookmark at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index] {
			get {
				if (mKids == null) {
					this.Refresh();
				}
				// The range check comes before access, so callers get ArgumentOutOfRangeException
				// rather than an array index error.
				if (index < 0 || index >= mKids.Length) {
					throw new ArgumentOutOfRangeException("Out of range");
				}
				return this.mKids[index];
			}
			set {
				if (mKids == null) {
					this.Refresh();
				}
				if (index < 0 || index >= mKids.Length) {
					throw new ArgumentOutOfRangeException("Out of range");
				}
				// The setter inserts at the index and then removes the bookmark it displaced.
				if (mKids[index] != null && mKids[index].Equals(value)) return;
				// For example, with kids A,B,C and index 1 set to X, Insert gives A,X,B,C and
				// RemoveAt(2) deletes B, leaving A,X,C.
				this.Insert(index, value);
				this.RemoveAt(index + 1);
			}
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings")]
		[Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value) {
			if (mKids == null) {
				this.Refresh();
			}
			// Inserting at Length appends, so once mKids has grown the new item sits at Length-1.
			this.Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings")]
		[Description("Add a Bookmark to the end of the list.")]
		public int Add(string value) {
			if (mKids == null) {
				this.Refresh();
			}
			// Same append-and-report pattern, but a new titled bookmark is created from the
			// string.
			this.Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		/// <summary>
		/// Removes all child Bookmarks.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all child Bookmarks.")]
		public void Clear() {
			if (mKids == null) {
				this.Refresh();
			}
			// Count is read once. Each RemoveAt(0) shifts the rest down, so each pass removes
			// whichever child is now first.
			int count = this.Count;
			for (int i = 0; i < count; i++) {
				RemoveAt(0);
			}
		}

		/// <summary>
		/// Determines whether the array containd a specific Bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value) {
			return this.IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value) {
			if (value != null) {
				int count = this.Count;
				for (int i = 0; i < count; i++) {
					// A linear scan that compares with Equals; the indexer loads the cache on
					// first use.
					if (this[i].Equals(value)) {
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value) {
			if (mKids == null) {
				this.Refresh();
			}
			if (index < 0 || index > mKids.Length) {
				throw new ArgumentOutOfRangeException("Out of range");
			}
			// Adding to the soup returns the ID the soup holds value under. Reading it back gives
			// the soup's own instance, and that instance is what gets attached and cached.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			// The native insert receives the position as the index argument and the child's ID as
			// the value.
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
			Bookmark[] array = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, array, 0, index);
			array[index] = value;
			Array.Copy(mKids, index, array, index + 1, mKids.Length - index);
			mKids = array;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value) {
			if (mKids == null) {
				this.Refresh();
			}
			if (index < 0 || index > mKids.Length) {
				throw new ArgumentOutOfRangeException("Out of range");
			}
			// The title is written after insertion. The page defaults to the document's current
			// page, and a current page of 0 leaves the page unset.
			Bookmark bookmark = Bookmark.Create();
			Insert(index, bookmark);
			bookmark.Title = value;
			if (mObjects != null && mObjects.Doc != null) {
				int page = mObjects.Doc.Page;
				if (page != 0) {
					bookmark.PageID = page;
				}
			}
		}

		/// <summary>
		/// Removes a Bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("Removes a Bookmark.")]
		public void Remove(Bookmark value) {
			int index = this.IndexOf(value);
			if (index >= 0) {
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes a Bookmark at a specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index) {
			if (mKids == null) {
				this.Refresh();
			}
			if (index < 0 || index >= mKids.Length) {
				throw new ArgumentOutOfRangeException("Out of range");
			}
			if (mObjects != null && mObjects.Doc != null) {
				// The child object is deleted from the document before its cache entry is dropped.
				Bookmark bookmark = this[index];
				if (bookmark != null) {
					mObjects.Doc.Delete(bookmark.ID);
				}
				// The cache shrinks only inside this branch, that is, when a document is present
				// to delete from.
				Bookmark[] array = new Bookmark[mKids.Length - 1];
				Array.Copy(mKids, 0, array, 0, index);
				Array.Copy(mKids, index + 1, array, index, mKids.Length - index - 1);
				mKids = array;
			}
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator() {
			// The enumerator records Count now and fails if it changes during iteration.
			return new BookmarkEnumerator(this);
		}


		#region IList Members

		bool IList.IsFixedSize {
			get {
				return false;
			}
		}

		bool IList.IsReadOnly {
			get {
				return false;
			}
		}

		object IList.this[int index] {
			get {
				return this[index];
			}
			set {
				this[index] = (Bookmark)value;
			}
		}

		int IList.Add(object value) {
			return this.Add((Bookmark)value);
		}

		void IList.Clear() {
			this.Clear();
		}

		bool IList.Contains(object value) {
			// Objects of other types are simply not found, while null passes through to IndexOf,
			// which returns -1 for it.
			if (value != null && !(value is Bookmark)) {
				return false;
			}
			return this.Contains((Bookmark)value);
		}

		int IList.IndexOf(object value) {
			if (value != null && !(value is Bookmark)) {
				return -1;
			}
			return this.IndexOf((Bookmark)value);
		}

		void IList.Insert(int index, object value) {
			this.Insert(index, (Bookmark)value);
		}

		void IList.Remove(object value) {
			// Objects of other types are ignored rather than causing a cast exception.
			if (value == null || value is Bookmark) {
				this.Remove((Bookmark)value);
			}
		}

		void IList.RemoveAt(int index) {
			this.RemoveAt(index);
		}

		#endregion

		#region ICollection Members

		int ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				// The bookmark itself serves as the lock object.
				return this;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				// Goes through the indexer, so the cache is loaded on first use.
				array.SetValue(this[i], index++);
			}
		}

		#endregion


		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}


		#endregion

		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
		}
	}

	/// <summary>
	/// An index-based enumerator over a Bookmark's children, read through the Bookmark's indexer.
	/// </summary>
	internal sealed class BookmarkEnumerator : System.Collections.IEnumerator
	{
		/// <exclude/>
		/// <summary>
		/// The BookmarkEnumerator that enumerates the Bookmark.
		/// </summary>
		public BookmarkEnumerator(Bookmark col) { 
			_col = col;
			_index = -1;
			// The count at creation time; MoveNext compares against it to detect additions or
			// removals.
			_count = _col.Count;
			_current = null;
		}
		object System.Collections.IEnumerator.Current {
			get {
				// There is no current item before the first MoveNext, after Reset, or once the end
				// is passed.
				if (_current == null) {
					throw new InvalidOperationException();
				}
				return _current;
			}
		}
		bool System.Collections.IEnumerator.MoveNext() {
			_index++; 
			_current = null;
			// A changed count means the list was modified, so enumeration stops with
			// InvalidOperationException. A same-size replacement made through the indexer setter
			// keeps the count and goes undetected.
			if (_count != _col.Count) { 
				throw new InvalidOperationException(); 
			}
			if (_index < 0 || _index >= _count) {
				return false;
			} 
			_current = _col[_index]; 
			return true; 
		}
		void System.Collections.IEnumerator.Reset() { 
			_index = -1;
			_current = null;
		} 

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Bookmark _col; 
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _index;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _count;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Bookmark _current; 
	}
}
