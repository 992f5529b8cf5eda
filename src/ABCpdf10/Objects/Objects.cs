using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	///  An Annotation such as a text note or hyperlink.
	/// </summary>
	[Category("Component"), Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject, IEquatable<Annotation>
	{
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		[Category("Settings"), Description("AnnotationFlags Enumeration.")]
		[Flags]
		public enum AnnotationFlags
		{
			/// <summary>
			/// If set, don't display the annotation if it does not belong to one of the standard annotation types and no annotation handler is available.
			/// </summary>
			Invisible = 1,
			/// <summary>
			/// If set, don't display the annotation or print it or allow it to interact with the user, regardless of its annotation type or whether an annotation handler is available.
			/// </summary>
			Hidden = 2,
			/// <summary>
			/// If set, print the annotation when the page is printed.
			/// </summary>
			Print = 4,
			/// <summary>
			/// If set, do not scale the annotation's appearance to match the magnification of the page.
			/// </summary>
			NoZoom = 8,
			/// <summary>
			/// If set, do not rotate the annotation's appearance to match the rotation of the page.
			/// </summary>
			NoRotate = 16,
			/// <summary>
			/// If set, do not display the annotation on the screen or allow it to interact with the user.
			/// </summary>
			NoView = 32,
			/// <summary>
			/// If set, do not allow the annotation to interact with the user.
			/// </summary>
			ReadOnly = 64,
			/// <summary>
			/// If set, do not allow the annotation to be deleted or its properties (including position and size) to be modified by the user.
			/// </summary>
			Locked = 128,
			/// <summary>
			/// If set, invert the interpretation of the NoView flag for certain events.
			/// </summary>
			ToggleNoView = 256,
			/// <summary>
			/// If set, do not allow modification of the content of markup annotations.
			/// </summary>
			LockedContents = 512
		}
		/// <summary>
		/// Test whether the two Annotations are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Annotations are the same.")]
		public bool Equals(Annotation other)
		{
			return base.Equals(other);
		}
		/// <summary>
		/// The sub-type of Annotation.
		/// </summary>
		[Category("Settings"), Description("The sub-type of Annotation.")]
		public string SubType
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
		}
		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[Category("Settings"), Description("The visible text of the annotation.")]
		public string Contents
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); }
		}
		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The full name of any form field associated with this annotation.")]
		public string FullName
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
		}
		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType
		{
			get
			{
				FieldType lRet = Objects.Field.GetFieldType(mIndirectObject);
				// Keeps this wrapper alive until the native call has returned, so its finalizer
				// cannot release the native object in the middle of the call.
				GC.KeepAlive(this);
				return lRet;
			}
		}
		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
			set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
		/// </summary>
		[Category("Settings"), Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation
		{
			get { return GetInfoInt(am.bkh(-420773526)); }
			set
			{
				// Only multiples of 90 are accepted; negative multiples such as -90 pass the
				// check, because the remainder is then zero.
				if (value % 90 != 0) { throw new ArgumentException(am.bkh(-420773544)); }
				SetInfoInt(am.bkh(-420773197), value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBackgroundColor = null;
		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings"), Description("The background color of the field. ")]
		public XColor FieldBackgroundColor
		{
			get
			{
				// The delegate writes the colour back under the same key it was read from, so
				// changing the returned XColor updates the annotation.
				return FieldColor(am.bkh(-420773216), ref mFieldBackgroundColor, delegate(XColor x) { SetInfo(am.bkh(-420773216), x.ToArrayAtom().ToString()); });
			}
			set
			{
				FieldColorSet(am.bkh(-420773216), ref mFieldBackgroundColor, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBorderColor = null;
		/// <summary>
		/// The border color of the field. 
		/// </summary>
		[Category("Settings"), Description("The border color of the field. ")]
		public XColor FieldBorderColor
		{
			get
			{
				return FieldColor(am.bkh(-420773230), ref mFieldBorderColor, delegate(XColor x) { SetInfo(am.bkh(-420773230), x.ToArrayAtom().ToString()); });
			}
			set
			{
				FieldColorSet(am.bkh(-420773230), ref mFieldBorderColor, value);
			}
		}
		private void FieldColorSet(string key, ref XColor now, XColor colr)
		{
			// A different colour object replaces the cached one, so the old cache stops forwarding
			// its changes to this annotation before the new value is stored. A null colour also
			// detaches and clears the cached one.
			if (now != null && colr != now)
			{
				now.SetOnChangeHandler(null, null); now = null;
			}
			// A null colour is treated as colour space None, which writes the cleared value
			// instead of dereferencing null. Only RGB, CMYK and Gray can be stored as an array;
			// any other space falls through to the exception.
			switch (colr == null ? ColorSpaceType.None : colr.ColorSpace)
			{
				case ColorSpaceType.None: { SetInfo(key, am.bkh(-420773236)); return; }
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.DeviceCMYK:
				case ColorSpaceType.DeviceGray: { SetInfo(key, colr.ToArrayAtom().ToString()); return; }
			}
			throw new ArgumentException(am.bkh(-420773243));
		}
		/// <summary>
		/// Parses the stored array once and caches it in the field passed by reference. The change
		/// handler writes later edits of the returned colour back under the same key. An empty or
		/// unparsable entry gives null and leaves the cache empty, so the next call parses again.
		/// </summary>
		private XColor FieldColor(string key, ref XColor now, XColor.OnChangedHandler func)
		{
			if (now == null)
			{
				ArrayAtom lC = Atom.FromString(GetInfo(key)) as ArrayAtom;
				if (lC == null || lC.Count <= 0) { return null; }
				now = XColor.FromArrayAtom(lC);
				if (func != null) { now.SetOnChangeHandler(func, this); }
			}
			return now;
		}
		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings"), Description("The background color of the field. ")]
		public ArrayAtom Border
		{
			get { return Resolve(Atom.GetItem(Atom, am.bkh(-420773168))) as ArrayAtom; }
			set
			{
				if (value == null) { Atom.RemoveItem(Atom, am.bkh(-420773168)); return; }
				Atom.SetItem(Atom, am.bkh(-420773168), value);
			}
		}
		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions()
		{
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(value, am.bkh(-420773171));
		}
		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Category("Settings"), Description("The Page on which this annotation is located.")]
		public Page Page
		{
			get { return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page; }
			set
			{
				// Moving to another page first removes every reference to this annotation from the
				// old page's list, so no duplicate or stale entry survives. The new page's list is
				// created if it is absent, then this annotation is appended to it.
				Page lT = Page;
				// Assigning the page the annotation is already on does nothing, so no duplicate
				// entry is appended.
				if (!Object.Equals(value, lT))
				{
					ArrayAtom lA = lT == null ? null : Resolve(Atom.GetItem(lT.Atom, am.bkh(-420773179))) as ArrayAtom;
					// Remove is looped because the old list may hold more than one reference to
					// this annotation.
					if (lA != null) { RefAtom lV = new RefAtom(this); while (lA.Remove(lV)) { } }
					Atom.SetItem(Atom, am.bkh(-420773322), new RefAtom(value));
					if (value != null)
					{
						lA = Resolve(Atom.GetItem(value.Atom, am.bkh(-420773179))) as ArrayAtom;
						if (lA == null) { lA = (ArrayAtom)Atom.SetItem(value.Atom, am.bkh(-420773179), new ArrayAtom()); }
						lA.Add(new RefAtom(this));
					}
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mRect = null;
		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			get
			{
				// The XRect is created once and reused so that edits made to the returned object
				// flow back to the document through the synchronizer; later reads refresh it from
				// the document rather than building a new one.
				if (mRect == null) { mRect = new XRect(new DocToXRectSynchonizer(this, am.bkh(-420773330), null)); }
				// With no document there is nothing to keep in sync, so a fresh detached XRect is
				// built from the current string each time and edits to it are not written back.
				if (Doc == null) { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
				return mRect.UpdateXRectFromDoc();
			}
			set
			{
				if (value == null) { throw new NullReferenceException(); }
				// Reading Rect first creates mRect and refreshes it from the document, so the next
				// line has a synchronizer to write through; removing this read would leave mRect
				// null on the first set.
				XRect lRect = Rect;
				mRect.UpdateDocFromXRect(value);
			}
		}
		/// <summary>
		/// The default text direction.
		/// </summary>
		[Category("Settings"), Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection
		{
			get { return (XTextStyle.DirectionType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.TextDirection, 0)); }
			set { mIndirectObject.set_PropInt32(ObjectMethod.TextDirection, 0, (int)value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		[Category("Settings"), Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance()
		{
			string lErr = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);
			GC.KeepAlive(this);
			// A non-empty string returned by the native call is an error message and is raised as
			// an exception.
			if (!string.IsNullOrEmpty(lErr)) { throw PDFException.Create(am.bkh(-420773350) + lErr); }
		}
		/// <summary>
		/// Stamp this Annotation into the page.
		/// </summary>
		[Category("Settings"), Description("Stamp this Annotation into the page.")]
		public void Stamp()
		{
			// The annotation is detached and then deleted after stamping, so this object must not
			// be used once Stamp returns.
			int lStampID = mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Prepare document for drawing at the Annotation location.
		/// </summary>
		[Category("Settings"), Description("Prepare document for drawing at the Annotation location.")]
		public bool Focus()
		{
			// Returns false and leaves the document untouched when the annotation is detached or
			// has no page. Otherwise it moves the document's current page and rectangle onto the
			// annotation.
			if (Doc == null || Page == null) { return false; }
			Doc.Page = Page.ID;
			Doc.Rect.String = Rect.String;
			return true;
		}
		/// <summary>
		/// The Annotation Flags entry.
		/// </summary>
		[Category("Settings"), Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags
		{
			get { return (AnnotationFlags)GetInfoInt(am.bkh(-420773259)); }
			set { SetInfo(am.bkh(-420773273), ((int)value).ToString()); }
		}
		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<Annotation>(inIDs, inObjects); }
		/// <summary>
		/// Dispose of the Annotation.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing)
		{
			// The cached rectangle holds a synchronizer that refers back to this annotation, so it
			// is disposed before the base releases the native object.
			if (mRect != null)
			{
				mRect.Dispose(); mRect = null;
			}
			base.Dispose(disposing);
		}
	}
	/// <summary>
	///  A bookmark or outline item.
	/// </summary>
	[Category("Component"), Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IList<Bookmark>, IList, IEquatable<Bookmark>
	{
		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Bookmark[] mKids = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Bookmark mParent = null;
		internal static Bookmark Create()
		{
			// Builds a new, unattached bookmark object; it joins the document only when it is
			// inserted.
			return (Bookmark)IndirectObject.FromString(am.bkh(-420773296));
		}
		/// <summary>
		/// Test whether the two Bookmarks are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Bookmarks are the same.")]
		public bool Equals(Bookmark other)
		{
			return base.Equals(other);
		}
		/// <summary>
		/// Whether the bookmark appears open or closed.
		/// </summary>
		[Category("Settings"), Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
			set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// The parent of this bookmark.
		/// </summary>
		[Category("Settings"), Description("The parent of this bookmark.")]
		public virtual Bookmark Parent
		{
			get { return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark; }
		}
		/// <summary>
		/// The destination Page associated with this bookmark.
		/// </summary>
		[Category("Settings"), Description("The destination Page associated with this bookmark.")]
		public virtual Page Page
		{
			get { return mObjects == null ? null : mObjects[PageID] as Page; }
			// A null page is stored as ID 0.
			set { PageID = value == null ? 0 : value.ID; }
		}
		/// <summary>
		/// The destination Page ID associated with this bookmark.
		/// </summary>
		[Category("Settings"), Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
			set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// The bookmark title to be displayed on screen.
		/// </summary>
		[Category("Settings"), Description("The bookmark title to be displayed on screen.")]
		public virtual string Title
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
			set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// Refresh and reload the document bookmarks.
		/// </summary>
		[Category("Settings"), Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh()
		{
			// Rebuilds the child cache from the document and points each child's cached parent at
			// this bookmark. Null entries are skipped.
			string kids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			mKids = MakeArray(Utilities.StringToIntArray(kids), mObjects);
			for (int i = 0; i < mKids.Length; i++) { Bookmark child = mKids[i]; if (child != null) { child.mParent = this; } }
		}
		/// <summary>
		/// Adopt a specified bookmark.
		/// </summary>
		[Category("Settings"), Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value)
		{
			this.AddOrAdopt(value, false);
		}
		/// <summary>
		/// When silent is true, a refused move simply returns instead of throwing. Adopt always
		/// passes false.
		/// </summary>
		private void AddOrAdopt(Bookmark value, bool silent)
		{
			if (mKids == null) { Refresh(); }
			if (value.mObjects != mObjects)
			{
				if (silent) { return; }
				throw PDFException.Create(am.bkh(-420772940));
			}
			// Adopting itself is ignored rather than treated as a loop.
			if (ID == value.ID) { return; }
			// check that we aren't adding a loop
			int val = value.ID;
			Bookmark par = this;
			// Walks up from this bookmark to the root; finding the incoming bookmark on that path
			// would make it its own ancestor. The walk stops after 1000 levels, so deeper trees
			// are not fully checked.
			for (int i = 0; i < 1000; i++)
			{
				if (par.ID == val)
				{
					if (silent) { return; }
					throw PDFException.Create(am.bkh(-420772868));
				}
				par = par.Parent;
				if (par == null) { break; }
			}
			// Only a bookmark that already has a parent can be moved; it is removed from that
			// parent's cached list before being detached in the document.
			par = value.Parent;
			if (par == null)
			{
				if (silent) { return; }
				throw PDFException.Create(am.bkh(-420772905));
			}
			int pos = par.IndexOf(value);
			if (pos < 0)
			{
				if (silent) { return; }
				throw PDFException.Create(am.bkh(-420773073));
			}
			// Rebuilds the old parent's cache without the moved item. For example, 4 kids with pos
			// 1 keep items 0, 2 and 3.
			Bookmark[] lBmk = new Bookmark[par.mKids.Length - 1];
			Array.Copy(par.mKids, 0, lBmk, 0, pos); Array.Copy(par.mKids, pos + 1, lBmk, pos, par.mKids.Length - pos - 1);
			par.mKids = lBmk;
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0); GC.KeepAlive(value);
			// The bookmark is appended at the end of this bookmark's children, both in the cache
			// and, through Attach, in the document.
			lBmk = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, lBmk, 0, mKids.Length); lBmk[mKids.Length] = value;
			mKids = lBmk;
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The number of Bookmarks in the collection.
		/// </summary>
		[Category("Settings"), Description("The number of Bookmarks in the collection.")]
		public int Count
		{
			get
			{
				if (mKids == null) { Refresh(); }
				return mKids.Length;
			}
		}
		internal ReadOnlyCollection<Bookmark> Items { get { return new ReadOnlyCollection<Bookmark>(this); } }
		/// <summary>
		/// Copies the Bookmarks into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index)
		{
			if (mKids == null) { Refresh(); }
			int c = Count; for (int i = 0; i < c; i++) { array.SetValue(mKids[i], index); ++index; }
		}
		/// <summary>
		/// Gets or sets the Bookmark at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index]
		{
			get
			{
				if (mKids == null) { Refresh(); }
				if (index < 0 || index >= mKids.Length) { throw new ArgumentOutOfRangeException(am.bkh(-420772994)); }
				return mKids[index];
			}
			set
			{
				if (mKids == null) { Refresh(); }
				if (index < 0 || index >= mKids.Length) { throw new ArgumentOutOfRangeException(am.bkh(-420773003)); }
				// Setting an index inserts before the existing item rather than replacing it, so
				// Count grows by one.
				Insert(index, value);
			}
		}
		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value)
		{
			if (mKids == null) { Refresh(); }
			Insert(mKids.Length, value);
			// Insert at the end places the new item last, so its index is the new length minus
			// one.
			return mKids.Length - 1;
		}
		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(string value)
		{
			if (mKids == null) { Refresh(); }
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}
		/// <summary>
		/// Removes all child Bookmarks.
		/// </summary>
		[Category("Settings"), Description("Removes all child Bookmarks.")]
		public void Clear()
		{
			if (mKids == null) { Refresh(); }
			// Always removes index 0, because each removal shifts the remaining children down.
			int c = mKids.Length; for (int i = 0; i < c; i++) { RemoveAt(0); }
		}
		/// <summary>
		/// Determines whether the array contains a specific Bookmark.
		/// </summary>
		[Category("Settings"), Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value)
		{
			return IndexOf(value) >= 0;
		}
		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value)
		{
			if (value != null)
			{
				// Items match by object identity through Equals, not by title.
				int c = Count; for (int i = 0; i < c; i++) { if (this[i].Equals(value)) { return i; } }
			}
			return -1;
		}
		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(string value)
		{
			if (value != null)
			{
				// Returns the first child whose title matches exactly, using ordinal
				// case-sensitive comparison.
				int c = Count; for (int i = 0; i < c; i++) { if (this[i].Title == value) { return i; } }
			}
			return -1;
		}
		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value)
		{
			if (mKids == null) { Refresh(); }
			if (index < 0 || index > mKids.Length) { throw new ArgumentOutOfRangeException(am.bkh(-420773024)); }
			// Adding through the object collection returns the instance the document holds, which
			// may differ from the one passed in. That instance's ID is what gets inserted.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
			// Shifts the cache to match the document insert. For example, 3 kids inserted at index
			// 1 give old item 0, the new item, then old items 1 and 2.
			Bookmark[] lBmk = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, lBmk, 0, index); lBmk[index] = value;
			Array.Copy(mKids, index, lBmk, index + 1, mKids.Length - index);
			mKids = lBmk;
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value)
		{
			this.AddOrInsert(index, value);
		}
		private Bookmark AddOrInsert(int index, string value)
		{
			if (mKids == null) { Refresh(); }
			if (index < 0 || index > mKids.Length) { throw new ArgumentOutOfRangeException(am.bkh(-420773025)); }
			Bookmark item = Create();
			Insert(index, item);
			// The title is set after Insert so it is written to the instance the document holds. A
			// new bookmark points at the document's current page when there is one; page 0 leaves
			// it without a destination.
			item.Title = value;
			if (mObjects != null && mObjects.Doc != null)
			{
				int page = mObjects.Doc.Page;
				if (page != 0) { item.PageID = page; }
			}
			return item;
		}
		/// <summary>
		/// Removes a Bookmark.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark.")]
		public bool Remove(Bookmark value)
		{
			int index = IndexOf(value);
			if (index < 0) { return false; }
			RemoveAt(index);
			return true;
		}
		/// <summary>
		/// Removes a Bookmark at a specified position.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mKids == null) { Refresh(); }
			if (index < 0 || index >= mKids.Length) { throw new ArgumentOutOfRangeException(am.bkh(-420773046)); }
			if (mObjects != null && mObjects.Doc != null)
			{
				Bookmark lChild = this[index];
				if (lChild != null) { mObjects.Doc.Delete(lChild.ID); }
				Bookmark[] lBmk = new Bookmark[mKids.Length - 1];
				Array.Copy(mKids, 0, lBmk, 0, index); Array.Copy(mKids, index + 1, lBmk, index, mKids.Length - index - 1);
				mKids = lBmk;
			}
		}
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Bookmark> GetEnumerator()
		{
			return new BookmarkEnumerator(this);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool ICollection<Bookmark>.IsReadOnly { get { return false; } }
		void ICollection<Bookmark>.Add(Bookmark value) { Add(value); }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool IList.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool IList.IsReadOnly { get { return false; } }

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Bookmark)value; }
		}

		int IList.Add(object value) { return Add((Bookmark)value); }
		bool IList.Contains(object value) { return (value is Bookmark) ? Contains((Bookmark)value) : false; }
		int IList.IndexOf(object value) { return (value is Bookmark) ? IndexOf((Bookmark)value) : -1; }
		void IList.Insert(int index, object value) { Insert(index, (Bookmark)value); }
		/// <summary>
		/// Null is passed on to Remove, which finds no match and does nothing. Objects of any other
		/// type are ignored.
		/// </summary>
		void IList.Remove(object value) { if ((value == null) || (value is Bookmark)) { Remove((Bookmark)value); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index)
		{
			int c = Count; for (int i = 0; i < c; i++) { array.SetValue(this[i], index); ++index; }
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects); }
	}
	internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bookmark mCol;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mPos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bookmark mCurr;

		public BookmarkEnumerator(Bookmark col)
		{
			mCol = col;
			mPos = -1;
			// The count is captured up front, and MoveNext throws if the collection has since
			// grown or shrunk. A change that keeps the same count is not detected.
			mCount = mCol.Count;
			mCurr = null;
		}
		void IDisposable.Dispose() { }
		public Bookmark Current
		{
			// Current throws both before the first MoveNext and after enumeration has ended,
			// because mCurr is null in both states.
			get { if (mCurr == null) { throw new InvalidOperationException(); } return mCurr; }
		}
		object IEnumerator.Current { get { return Current; } }
		public bool MoveNext()
		{
			++mPos;
			mCurr = null;
			if (mCount != mCol.Count) { throw new InvalidOperationException(); }
			if (mPos < 0 || mPos >= mCount) { return false; }
			mCurr = mCol[mPos];
			return true;
		}
		public void Reset()
		{
			mPos = -1;
			mCurr = null;
		}
	}
}
