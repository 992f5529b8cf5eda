using System;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A bookmark or outline item.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("A bookmark or outline item.")]
    public class Bookmark : IndirectObject, IList<Bookmark>, IList, IEquatable<Bookmark>
    {
        /// <summary>
        /// Child cache, loaded lazily by Refresh and then edited in place by Insert, RemoveAt and
        /// adopt_core so it stays matched to the native kids.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Bookmark[] mKids;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Bookmark mParent;

        internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects)
          : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Builds a new, detached bookmark from a fixed object string; insert_core adds it to the
        /// document.
        /// </summary>
        internal static Bookmark Create()
        {
            // The object text is a hidden string that the stand-in engine cannot read (it gives an
            // empty dictionary, which the soup would not take for an outline item), so the object
            // is wrapped as a Bookmark directly and given an empty title; insert_core sets it.
            Bookmark bookmark = new Bookmark(NIndirectObject.NewFromString(am.bkh(-420773296)), null);
            bookmark.Title = "";
            return bookmark;
        }

        /// <summary>
        /// Test whether the two Bookmarks are the same.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two Bookmarks are the same.")]
        public bool Equals(Bookmark other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Whether the bookmark appears open or closed.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether the bookmark appears open or closed.")]
        public virtual bool Open
        {
            get { return XUtils.KeepAlive<bool>(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
            set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// The parent of this bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The parent of this bookmark.")]
        public virtual Bookmark Parent
        {
            get
            {
				// Parent is always read from the native object; mParent is only the cached link
				// set by Refresh.
				if (mObjects != null) return mObjects[XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark;
				else return null;
			}
        }

        /// <summary>
        /// The destination Page associated with this bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The destination Page associated with this bookmark.")]
        public virtual Page Page
        {
            get
            {
				if (mObjects != null) return mObjects[PageID] as Page;
				else return null;
			}
            // Null is stored as page ID 0, and insert_core treats 0 as "no page".
            set { PageID = value == null ? 0 : value.ID; }
        }

        /// <summary>
        /// The destination Page ID associated with this bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The destination Page ID associated with this bookmark.")]
        public virtual Int32 PageID
        {
            get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
            set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// The bookmark title to be displayed on screen.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The bookmark title to be displayed on screen.")]
        public virtual string Title
        {
            get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
            set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Refresh and reload the document bookmarks.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Refresh and reload the document bookmarks.")]
        public virtual void Refresh()
        {
            // Reloads the cached children from the native list of IDs. Any pending local array is
            // discarded.
            String st = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
            GC.KeepAlive(this);
            mKids = MakeArray(Utilities.StringToIntArray(st), mObjects);
            for (Int32 i = 0; i < mKids.Length; ++i)
            {
                Bookmark o = mKids[i];
                if (o != null) o.mParent = this;
            }
        }

        /// <summary>
        /// Adopt a specified bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Adopt a specified bookmark.")]
        public void Adopt(Bookmark value)
        {
            adopt_core(value, false);
        }

        /// <summary>
        /// Moves value to the end of this bookmark's children. When dontThrow is set, every failure
        /// returns silently and nothing is changed.
        /// </summary>
        private void adopt_core(Bookmark value, bool dontThrow)
        {
            if (mKids == null) Refresh();
            // Both bookmarks must belong to the same object soup.
            if (value.mObjects != mObjects) { if (dontThrow) return; else throw PDFException.Create(am.bkh(-420772940)); }
            if (ID == value.ID) return; //for compatibility adopting itself is a nop
            int victimid = value.ID;
            Bookmark curr = this;

            // check that this is not a descendent of the victim
            for (Int32 i = 0; i < 1000; ++i)
            {
                if (curr.ID == victimid) { if (dontThrow) return; else throw PDFException.Create(am.bkh(-420772868)); };
                curr = curr.Parent;
                if (curr == null) break;
            }
            Bookmark[] temp;
            Int32 j;

            // remove from existing parent
            curr = value.Parent;
            // A bookmark with no parent cannot be moved and is rejected.
            if (curr == null) { if (dontThrow) return; else throw PDFException.Create(am.bkh(-420772905)); }
            // IndexOf calls Count, which loads curr.mKids before it is copied below.
            j = curr.IndexOf(value);
            if (j < 0) { if (dontThrow) return; else throw PDFException.Create(am.bkh(-420773073)); }
            // Drops index j from the parent's cache. For 4 kids with j = 1, kids 0, 2 and 3
            // remain.
            temp = new Bookmark[curr.mKids.Length - 1];
            Array.Copy(curr.mKids, 0, temp, 0, j);
            Array.Copy(curr.mKids, j + 1, temp, j, curr.mKids.Length - j - 1);
            curr.mKids = temp;
            // The native object is detached only after the old parent's cache is updated, then
            // attached under this bookmark.
            value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
            GC.KeepAlive(value);

            // add to new parent
            temp = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, temp, 0, mKids.Length);
            temp[mKids.Length] = value;
            mKids = temp;
            mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The number of Bookmarks in the collection.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The number of Bookmarks in the collection.")]
        public Int32 Count
        {
            get
            {
                if (mKids == null) Refresh();
                return mKids.Length;
            }
        }

        internal System.Collections.ObjectModel.ReadOnlyCollection<Bookmark> Items
        {
            // A read-only view over this live list. Later changes show through it, not a snapshot.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<Bookmark>(this); }
        }

        /// <summary>
        /// Copies the Bookmarks into an array.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Copies the Bookmarks into an array.")]
        public void CopyTo(Bookmark[] array, Int32 index)
        {
            if (mKids == null) Refresh();
            Int32 len = Count;
            for (Int32 i = 0; i < len; ++i)
            {
                // No bounds check is done here; the array must have room for Count items from
                // index on.
                array.SetValue(mKids[i], index);
                ++index;
            }
        }

        /// <summary>
        /// Gets or sets the Bookmark at the specified index.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Gets or sets the Bookmark at the specified index.")]
        public Bookmark this[Int32 index]
        {
            get
            {
                if (mKids == null) Refresh();
                // Index must be in the range 0 to Count - 1.
                if ((index < 0) || (index >= mKids.Length)) throw new ArgumentOutOfRangeException(am.bkh(-420789753));
                return mKids[index];
            }
            set
            {
                if (mKids == null) Refresh();
                if ((index < 0) || (index >= mKids.Length)) throw new ArgumentOutOfRangeException(am.bkh(-420789646));
                // The setter inserts at index, then removes the old item that now follows it, so
                // Count stays the same.
                if (mKids[index] != null && mKids[index].Equals(value)) return;
                Insert(index, value);
                RemoveAt(index + 1);
            }
        }

        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Add a Bookmark to the end of the list.")]
        public Int32 Add(Bookmark value)
        {
            if (mKids == null) Refresh();
            Insert(mKids.Length, value);
            // After Insert the new item sits at the last position. For 3 kids, Add returns 3.
            return mKids.Length - 1;
        }

        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Add a Bookmark to the end of the list.")]
        public Int32 Add(string value)
        {
            if (mKids == null) Refresh();
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }

        /// <summary>
        /// Removes all child Bookmarks.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Removes all child Bookmarks.")]
        public void Clear()
        {
            if (mKids == null) Refresh();
            Int32 len = mKids.Length;
            // Always removes index 0, since each removal shifts the rest down.
            for (Int32 i = 0; i < len; ++i) RemoveAt(0);
        }

        /// <summary>
        /// Determines whether the array contains a specific Bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Determines whether the array contains a specific Bookmark.")]
        public bool Contains(Bookmark value)
        {
            return IndexOf(value) >= 0;
        }

        /// <summary>
        /// Determines the index of a specific Bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(Bookmark value)
        {
            if (value != null)
            {
                Int32 len = Count;
                for (Int32 i = 0; i < len; ++i)
                {
                    // Matching is by object identity through Equals, not by title.
                    if (this[i].Equals(value)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Determines the index of a specific Bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(string value)
        {
            if (value != null)
            {
                Int32 len = Count;
                for (Int32 i = 0; i < len; ++i)
                {
                    // Returns the first child whose Title matches exactly; later children with the
                    // same title are never found.
                    if (this[i].Title == value) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts a Bookmark into the list at the specified position.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(Int32 index, Bookmark value)
        {
            if (mKids == null) Refresh();
            // Index may equal Count, which appends at the end.
            if ((index < 0) || (index > mKids.Length)) throw new ArgumentOutOfRangeException(am.bkh(-420789655));

            // ensure that the object exists in this collection with a valid id
            value = (Bookmark)mObjects[mObjects.Add(value)];

            // insert using abcpdf method, because Open may have been set
            mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);

            // update the local bookmarks array
            Bookmark[] temp = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, temp, 0, index);
            temp[index] = value;
            Array.Copy(mKids, index, temp, index + 1, mKids.Length - index);
            mKids = temp;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Inserts a Bookmark into the list at the specified position.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, string value)
        {
            insert_core(index, value);
        }

        private Bookmark insert_core(Int32 index, String title)
        {
            if (mKids == null) Refresh();
            if ((index < 0) || (index > mKids.Length)) throw new ArgumentOutOfRangeException(am.bkh(-420789660));
            Bookmark ret = Create();
            Insert(index, ret);
            // The title and page are set after insertion. A new bookmark points at the document's
            // current page when it has one.
            ret.Title = title;
            if (mObjects != null && mObjects.Doc != null)
            {
                int pid = mObjects.Doc.Page;
                if (pid != 0) ret.PageID = pid;
            }
            return ret;
        }

        /// <summary>
        /// Removes a Bookmark.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Removes a Bookmark.")]
        public bool Remove(Bookmark value)
        {
            int i = IndexOf(value);
            if (i < 0) return false;
            RemoveAt(i);
            return true;
        }

        /// <summary>
        /// Removes a Bookmark at a specified position.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Removes a Bookmark at a specified position.")]
        public void RemoveAt(Int32 index)
        {
            if (mKids == null) Refresh();
            if ((index < 0) || (index >= mKids.Length)) throw new ArgumentOutOfRangeException(am.bkh(-420789677));
            // With no Doc, nothing is deleted and the cache is left unchanged, even though the
            // index was valid.
            if (mObjects != null && mObjects.Doc != null)
            {
                Bookmark victim = this[index];
                if (victim != null) mObjects.Doc.Delete(victim.ID);

                // need to regenerate mKids, because delete doesn't alert it in anyway
                Bookmark[] temp = new Bookmark[mKids.Length - 1];
                Array.Copy(mKids, 0, temp, 0, index);
                Array.Copy(mKids, index + 1, temp, index, mKids.Length - index - 1);
                mKids = temp;
            }
        }

        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Bookmark> GetEnumerator()
        {
            return new BookmarkEnumerator(this);
        }

        #region ICollection<Bookmark> Members
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Boolean ICollection<Bookmark>.IsReadOnly { get { return false; } }
        void ICollection<Bookmark>.Add(Bookmark value) { Add(value); }
        #endregion ICollection<Bookmark> Members

        #region IList Members
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Boolean IList.IsFixedSize { get { return false; } }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Boolean IList.IsReadOnly { get { return false; } }

        object IList.this[Int32 index] { get { return this[index]; } set { this[index] = (Bookmark)value; } }
        Int32 IList.Add(object value) { return Add((Bookmark)value); }
        Boolean IList.Contains(object value) { if (value != null && !(value is Bookmark)) return false; return Contains((Bookmark)value); }
        Int32 IList.IndexOf(object value) { if (value != null && !(value is Bookmark)) return -1; return IndexOf((Bookmark)value); }
        void IList.Insert(Int32 index, object value) { Insert(index, (Bookmark)value); }
        void IList.Remove(object value) { if (value == null || (value is Bookmark)) Remove((Bookmark)value); }
        #endregion IList Members

        #region ICollection Members
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Boolean ICollection.IsSynchronized { get { return false; } }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot { get { return this; } }

        void ICollection.CopyTo(Array array, Int32 index)
        {
            Int32 len = Count;
            for (Int32 i = 0; i < len; ++i)
            {
                array.SetValue(this[i], index);
                ++index;
            }
        }
        #endregion ICollection Members

        #region IEnumerable Members
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion IEnumerable Members

        internal static Bookmark[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
        }
    }
}
