/*
 * Represents an outline item as a mutable list of its child bookmarks, backed by a native object.
 * The children are cached in mKids, which Refresh fills lazily from the native Kids ID string;
 * every list member first calls Refresh if the cache is still null. Insert, RemoveAt and
 * AdoptPossibly change the native object and the cached array together, so the two stay in the
 * same order. BookmarkEnumerator walks the children by index through the indexer and fails if
 * Count changes during the walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{	
    /// <summary>
	/// A bookmark or outline item.
	/// </summary>
	[Category("Component"),Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IList<Bookmark>, IList
	{
		
		/// <summary>
		/// This is null until the first Refresh. After that it holds the cached children in native
		/// order. Entries can be null when an ID does not resolve, which is why Refresh checks each
		/// one.
		/// </summary>
		internal Bookmark[] mKids;
		/// <summary>
		/// Set on each child by its parent's Refresh. The public Parent property does not use this
		/// field; it reads the native Parent ID instead.
		/// </summary>
		internal Bookmark mParent;
		
		internal Bookmark(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		
		internal static Bookmark Create()
		{
			// Creates a detached outline dictionary with an empty title. InsertPossibly inserts it
			// and then sets its title.
			return (Bookmark) FromString(@"<< /Type /Outlines /Title () >>");
		}
		
		[Category("Settings"),Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropBool( Internal.ObjectMethod.Open, 0 )); }
			set { mIndirectObject.set_PropBool( Internal.ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings"),Description("The parent of this bookmark.")]
		public virtual Bookmark Parent {
			// The result comes from the native Parent ID resolved through the soup. It is null if
			// there is no soup or the ID is not a Bookmark.
			get { return ((mObjects == null) ? null : mObjects[Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.Parent, 0 ))] as Bookmark); }
		}
		
		[Category("Settings"),Description("The destination Page associated with this bookmark.")]
		public virtual Page Page {
			get { return ((mObjects == null) ? null : mObjects[PageID] as Page); }
			// Assigning null clears the destination by writing page ID 0.
			set { PageID = ((value == null) ? 0 : value.ID); }
		}

		[Category("Settings"),Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.Page, 0 )); }
			set { mIndirectObject.set_PropInt32( Internal.ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings"),Description("The bookmark title to be displayed on screen.")]
		public virtual string Title {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.Title, 0 )); }
			set { mIndirectObject.set_PropString( Internal.ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings"),Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh()
		{
			string kids = mIndirectObject.get_PropString( Internal.ObjectMethod.Kids, 0); GC.KeepAlive(this);
			// The cache is replaced wholesale. Children's own mKids caches are not refreshed here.
			mKids = MakeArray(Internal.Utilities.StringToIntArray(kids), mObjects);
			for (int i=0; i<mKids.Length; i++) {
				Bookmark bookmark = mKids[i];
				if (bookmark != null) {
					bookmark.mParent = this;
				}
			}
		}
		
		[Category("Settings"),Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value)
		{
			AdoptPossibly(value, false);
		}
		
		private void AdoptPossibly(Bookmark value, bool silent)
		{
			// The cache must exist because the appending code below reads mKids.Length.
			if (mKids == null) Refresh();
            // Soups are compared by reference, so the two bookmarks must share the same ObjectSoup
            // instance. Each failure below throws unless silent is true, in which case it returns
            // quietly.
            if (value.mObjects != mObjects) {
				if (!silent) throw PDFException.Create(@"Cannot adopt Bookmarks from different document.");
				return;
			}
			// Adopting itself is a no-op.
			if (ID == value.ID) return;
            // Check to make sure we are not adopting an ancestor.
			int valueID = value.ID;
            Bookmark bookmark = this;
			// Walks up from this bookmark to check that value is neither this nor one of its
			// ancestors. For example, if value is this bookmark's grandparent, the match comes at
			// i = 2. The 1000-step cap stops a cyclic native parent chain from looping forever.
			for (int i=0; i<1000; i++) {
				if (bookmark.ID == valueID) {
					if (!silent) throw PDFException.Create(@"Bookmark circularity.");
					return;
				}			
				bookmark = bookmark.Parent;
				if (bookmark == null) break;
			}
			// Clip off the old parent.
			bookmark = value.Parent;
			// A bookmark without a parent is the root, so it cannot be moved.
			if (bookmark == null) {
				if (!silent) throw PDFException.Create(@"Cannot adopt root bookmark.");
				return;
			}
			
			// IndexOf goes through Count, which refreshes the old parent's cache if needed, so
			// bookmark.mKids is non-null for the copy below.
			int index = bookmark.IndexOf(value);
			if (index < 0) {
				if (!silent) throw PDFException.Create(@"Parent does not contain bookmark.");
				return;
			}
			// Removes the entry by copying around it. For example, with 4 kids and index 1, kid 0
			// is kept and kids 2 and 3 shift to positions 1 and 2.
			Bookmark[] newKids1 = new Bookmark[bookmark.mKids.Length - 1];
			Array.Copy(bookmark.mKids, 0, newKids1, 0, index);
			Array.Copy(bookmark.mKids, index + 1, newKids1, index, bookmark.mKids.Length - index - 1);
			bookmark.mKids = newKids1;
			// The native link to the old parent is cut before this bookmark attaches value.
			value.mIndirectObject.set_PropInt32( Internal.ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);
			// Add the new value.
			Bookmark[] newKids2 = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, newKids2, 0, mKids.Length);
			newKids2[mKids.Length] = value;
			mKids = newKids2;
			mIndirectObject.set_PropInt32( Internal.ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}
		
		
		// IList implementation
		
		[Category("Settings"),Description("The number of Bookmarks in the collection.")]
		public int Count {
			// Reading Count loads the cache lazily, so Count triggers the first Refresh.
			get { if (mKids == null) Refresh(); return mKids.Length; }
		}

		[Category("Settings"),Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index)
		{
			if (mKids == null) Refresh();
			int n = Count;
			// Array.SetValue throws if array is too short to hold every child starting at index.
			for (int i=0; i<n; i++) { array.SetValue(mKids[i], index); ++index; }
		}

		[Category("Settings"),Description("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index] {
			get { if (mKids == null) Refresh(); if ((index < 0) || (index >= mKids.Length)) throw new ArgumentOutOfRangeException("index"); return mKids[index]; }
			// The setter removes the item at index and inserts the new one in its place, so Count
			// stays the same.
			set { if (mKids == null) Refresh(); if ((index < 0) || (index >= mKids.Length)) throw new ArgumentOutOfRangeException("index"); if ((mKids[index] != null) && mKids[index].Equals(value)) return; RemoveAt(index); Insert(index, value); }
		}

		[Category("Settings"),Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value)
		{
			if (mKids == null) Refresh();
			// Appends at the end and returns the new last index; with 3 existing kids this returns
			// 3.
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		[Category("Settings"),Description("Add a Bookmark to the end of the list.")]
		public int Add(string value)
		{
			if (mKids == null) Refresh();
			// Creates a new bookmark titled value and appends it, returning its index.
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		[Category("Settings"),Description("Removes all child Bookmarks.")]
		public void Clear()
		{
			if (mKids == null) Refresh();
			int n = mKids.Length;
			// n is captured first, and index 0 is removed n times, because each removal shifts the
			// remaining kids down. Each removal also deletes the child from the document.
			for (int i=0; i<n; i++) RemoveAt(0);
		}

		[Category("Settings"),Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value)
		{
			return (IndexOf(value) >= 0);
		}

		[Category("Settings"),Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value)
		{
			if (value != null) {
				int n = Count;
				// This returns the index of the first child whose Equals matches value. A null
				// value gives -1 without loading the cache.
				for (int i=0; i<n; i++) if (this[i].Equals(value)) return i;
			}
			return -1;
		}

		[Category("Settings"),Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(string value)
		{
			if (value != null) {
				int n = Count;
				// This returns the first child whose Title equals value, using an ordinal,
				// case-sensitive string comparison.
				for (int i=0; i<n; i++) if (this[i].Title == value) return i;
			}
			return -1;
		}

		[Category("Settings"),Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value)
		{
			if (mKids == null) Refresh();
			if ((index < 0) || (index > mKids.Length)) throw new ArgumentOutOfRangeException("index");
			// The soup's Add returns an ID, and the wrapper is fetched again by that ID. The cache
			// then holds the soup's object for that ID rather than the caller's reference.
			value = (Bookmark) mObjects[mObjects.Add(value)];
			// The native insert happens before the cache is updated, at the same index. For
			// example, inserting at 1 into [A, B] gives [A, new, B].
			mIndirectObject.set_PropInt32( Internal.ObjectMethod.Insert, index, value.ID);
			Bookmark[] newKids = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, newKids, 0, index);
			newKids[index] = value;
			Array.Copy(mKids, index, newKids, index + 1, mKids.Length - index);
			mKids = newKids;
			GC.KeepAlive(this);
		}
		
		[Category("Settings"),Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value)
		{
			InsertPossibly(index, value);
		}

		private Bookmark InsertPossibly(int index, string value)
		{
			if (mKids == null) Refresh();
			if ((index < 0) || (index > mKids.Length)) throw new ArgumentOutOfRangeException("index");
			// The new bookmark is inserted first and then titled.
			Bookmark bookmark = Create();
			Insert(index, bookmark);
			bookmark.Title = value;
			if ((mObjects != null) && (mObjects.Doc != null)) {
				// The destination defaults to the document's current page, unless that page ID is
				// 0.
				int pageID = mObjects.Doc.Page;
				if (pageID != 0) bookmark.PageID = pageID;
			}
			return bookmark;
		}

		[Category("Settings"),Description("Removes a Bookmark.")]
		public bool Remove(Bookmark value)
		{
			int index = IndexOf(value);
			if (index < 0) return false;
			RemoveAt(index);
			return true;
		}

		[Category("Settings"),Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mKids == null) Refresh();
			if ((index < 0) || (index >= mKids.Length)) throw new ArgumentOutOfRangeException("index");
			// Without a soup and document, nothing is deleted and the cache is left unchanged.
			if ((mObjects != null) && (mObjects.Doc != null)) {
				Bookmark bookmark = this[index];
				if (bookmark != null) {
					// The child is deleted from the whole document, not just unlinked from this
					// list.
					mObjects.Doc.Delete(bookmark.ID);
				}
				Bookmark[] newKids = new Bookmark[mKids.Length - 1];
				Array.Copy(mKids, 0, newKids, 0, index);
				Array.Copy(mKids, index + 1, newKids, index, mKids.Length - index - 1);
				mKids = newKids;
			}
		}

		[Category("Settings"),Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Bookmark> GetEnumerator()
		{
		    return new BookmarkEnumerator(this);
		}
		
		// ICollection<Bookmark> implementation

		bool ICollection<Bookmark>.IsReadOnly {
			get { return false; }
		}

		void ICollection<Bookmark>.Add(Bookmark value) 
		{
			this.Add(value);
		}

		// IList implementation

		bool IList.IsFixedSize {
			get { return false; }
		}

		bool IList.IsReadOnly {
			get { return false; }
		}
		
	 	object IList.this[int index] {
			get { return this[index]; }
			// A value that is not a Bookmark fails the cast with InvalidCastException.
			set { this[index] = (Bookmark) value; }
		}

		int IList.Add(object value)
		{
			return Add((Bookmark) value);
		}

		bool IList.Contains(object value)
		{
			// Non-Bookmark objects are never contained. Null passes through to Contains, which
			// returns false.
			if ((value != null) && !(value is Bookmark)) return false;
			return Contains((Bookmark) value);
		}

		int IList.IndexOf(object value)
		{
			if ((value != null) && !(value is Bookmark)) return -1;
			return IndexOf((Bookmark) value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (Bookmark) value);
		}

		void IList.Remove(object value)
		{
			// Objects that are not Bookmarks are ignored rather than raising an error.
			if ((value == null) || (value is Bookmark)) Remove((Bookmark) value);
		}
		
		// ICollection implementation
		
		bool ICollection.IsSynchronized {
			get { return false; }
		}
		
		object ICollection.SyncRoot {
			get { return this; }
		}
		
		void ICollection.CopyTo(Array array, int index)
		{
			int n = Count;
			for (int i=0; i<n; i++) { array.SetValue(this[i], index); ++index; }
		}

		// IEnumerable implementation
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Bookmark>( inIDs, inObjects );
		}
	}

    // BookmarkEnumerator
    internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>
    {
        private Bookmark col;
        private int ix;
        /// <summary>
        /// Holds Count as it was at construction. MoveNext compares against it to detect changes,
        /// though an equal number of adds and removes goes unnoticed.
        /// </summary>
        int ver;
        private Bookmark cur;

        public BookmarkEnumerator(Bookmark col)
        {
            this.col = col;
            this.ix = -1;
            this.ver = col.Count;
            this.cur = null;
        }

		void IDisposable.Dispose()
		{
		}

        public Bookmark Current
        {
            get
            {
	            // Throws before the first MoveNext, after the end, after Reset, and when the
	            // current child is null.
	            if (cur == null) throw new InvalidOperationException();
                return cur;
            }
        }

		object IEnumerator.Current
		{
			get { return this.Current; }
		}

        public bool MoveNext()
        {
            this.ix++;
			cur = null;
			// The change check runs before the range check, so a changed list throws even at the
			// end. With Count 2, MoveNext returns true for ix 0 and 1 and false at 2.
			if (ver != col.Count) throw new InvalidOperationException();
            if ((this.ix < 0) || (this.ix >= ver)) return false;
			cur = col[ix];
			return true;
        }

        public void Reset()
        {
            this.ix = -1;
			cur = null;
        }
    }
}
