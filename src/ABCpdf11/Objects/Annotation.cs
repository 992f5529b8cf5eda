using System;
using System.Drawing.Imaging;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// An Annotation such as a text note or hyperlink.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("An Annotation such as a text note or hyperlink.")]
    public partial class Annotation : IndirectObject, IEquatable<Annotation>
    {
        /// <summary>
        /// Cached wrapper for the rectangle, created lazily by the Rect getter only when a Doc
        /// exists, and disposed in Dispose.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XRect mRect;
        /// <summary>
        /// Cached colour wrappers, filled lazily by get_FieldColor and dropped by set_FieldColor
        /// when a different colour is assigned.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XColor mFieldBackgroundColor;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XColor mFieldBorderColor;

        /// <summary>
        /// Wraps an existing native object; Create is the factory used to build instances of this
        /// type.
        /// </summary>
        internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects)
          : base(inIndirectObject, objects)
        {
        }

        internal static Annotation Create(NIndirectObject inIndirectObject, ObjectSoup objects)
        {
            return new Annotation(inIndirectObject, objects);
        }

        /// <summary>
        /// Test whether the two Annotations are the same.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two Annotations are the same.")]
        public bool Equals(Annotation other)
        {
            // Equality is decided by IndirectObject, so two Annotation wrappers compare equal when
            // the base class treats them as the same object.
            return base.Equals((IndirectObject)other);
        }

        /// <summary>
        /// The sub-type of Annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The sub-type of Annotation.")]
        public string SubType
        {
            // KeepAlive holds this wrapper alive until the native call returns, so the native
            // object cannot be finalized mid-call.
            get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
        }

        /// <summary>
        /// The visible text of the annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The visible text of the annotation.")]
        public string Contents
        {
            get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); }
        }

        /// <summary>
        /// The full name of any form field associated with this annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The full name of any form field associated with this annotation.")]
        public string FullName
        {
            get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
        }

        /// <summary>
        /// The field type of any form field associated with this annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The field type of any form field associated with this annotation.")]
        public FieldType FieldType
        {
            // GC.KeepAlive after the call keeps the wrapper reachable until Field.GetFieldType has
            // finished with the native object.
            get { FieldType ret = Field.GetFieldType(mIndirectObject); GC.KeepAlive(this); return ret; }
        }

        /// <summary>
        /// The value of any form field associated with this annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The value of any form field associated with this annotation.")]
        public string FieldValue
        {
            get { return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
            // A new value goes straight to the native object; nothing is cached here, so the
            // getter always reads it back fresh.
            set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
        public int FieldRotation
        {
            // Reads and writes use separate key strings, so a change to one key must be matched in
            // the other.
            get {return GetInfoInt(am.bkh(-420773526));}
            set
            {   
                // Only multiples of 90 are accepted; negative multiples such as -90 and zero pass,
                // while 45 throws before anything is written.
                if (value % 90 != 0) throw new ArgumentException(am.bkh(-420773544));
                SetInfoInt(am.bkh(-420773197), value);
            }
        }

        /// <summary>
        /// The background color of the field. 
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The background color of the field. ")]
        public XColor FieldBackgroundColor
        {
            // The handler passed here is attached to the cached colour, so later edits to the
            // returned XColor can be written back to the entry.
            get {return get_FieldColor(am.bkh(-420773216), ref mFieldBackgroundColor, mFieldBackgroundColor_OnChanged);}
            set {set_FieldColor(am.bkh(-420773216), ref mFieldBackgroundColor, value);}
        }

        /// <summary>
        /// The border color of the field. 
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The border color of the field. ")]
        public XColor FieldBorderColor
        {
            get { return get_FieldColor(am.bkh(-420773230), ref mFieldBorderColor, mFieldBorderColor_OnChanged); }
            set { set_FieldColor(am.bkh(-420773230), ref mFieldBorderColor, value); }
        }

        /// <summary>
        /// Writes a colour to the given entry. Null or ColorSpaceType.None writes the fixed value
        /// from this call instead of removing the entry, and any other colour space throws.
        /// </summary>
        private void set_FieldColor(string colorEntry, ref XColor color, XColor newColor)
        {
            // A different colour object, or null, replaces the cached one. Its change handler is
            // cleared first, so edits to the discarded XColor no longer reach this annotation.
            if (color != null && newColor != color)
            {
                color.SetOnChangeHandler(null, null);
                color = null;
            }

            switch (newColor == null ? XColor.ColorSpaceType.None : newColor.ColorSpace)
            {
                case XColor.ColorSpaceType.None:
                    {
                        this.SetInfo(colorEntry, am.bkh(-420773236));
                        return;
                    }


                case XColor.ColorSpaceType.Rgb:
                case XColor.ColorSpaceType.Gray:
                case XColor.ColorSpaceType.Cmyk:
                    {
                        // Rgb, Gray and Cmyk are stored as their array atom text, so the getter
                        // can parse them back with Atom.FromString.
                        this.SetInfo(colorEntry, newColor.ToArrayAtom().ToString());
                        return;
                    }

            }
            throw new ArgumentException(am.bkh(-420773243));
        }

        /// <summary>
        /// Parses the entry only once and then returns the cached XColor. A missing entry, a
        /// non-array value or an empty array gives null, and null is not cached, so the entry is
        /// read again on the next call.
        /// </summary>
        private XColor get_FieldColor(string colorEntry, ref XColor color, XColor.OnChangedHandler handler)
        {
            if (color == null)
            {
                ArrayAtom a = Atom.FromString(GetInfo(colorEntry)) as ArrayAtom; if (a == null || a.Count == 0) return null;
                color = XColor.FromArrayAtom(a);
                if (handler != null) color.SetOnChangeHandler(handler, this);
            }
            return color;
        }

        /// <summary>
        /// The border of the annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The background color of the field. ")]
        public ArrayAtom Border
        {
            // Resolve follows an indirect reference. A value that is not an array reads as null.
            get { return Resolve(Atom.GetItem(this.Atom, am.bkh(-420773168))) as ArrayAtom; }
            set {
                // Assigning null removes the entry entirely rather than storing an empty array.
                if (value == null) Atom.RemoveItem(this.Atom, am.bkh(-420773168));
                else Atom.SetItem(this.Atom, am.bkh(-420773168), value);
            }
        }
        
        /// <summary>
        /// The possible values for any form field associated with this annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The possible values for any form field associated with this annotation.")]
        public string[] GetFieldOptions()
        {
            string val = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
            // The native value holds the options as one escaped string, which is split into an
            // array here.
            return Utilities.UnescapeStringToStringArray(val, am.bkh(-420773171));
        }

        /// <summary>
        /// The Page on which this annotation is located.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The Page on which this annotation is located.")]
        public Page Page
        {
            get
            {
				// The native call returns an object ID that is looked up in the object soup. A
				// result that is not a Page gives null.
				if (mObjects != null) return mObjects[XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
				else return null;
			}
            // Moves the annotation between pages. The old page's annotations array and the new
            // page's array are both updated, so the two stay consistent.
            set
            {
                Page last = this.Page;
                // Reassigning the same page is a no-op, so the annotation is never added to the
                // same array twice.
                if (!Object.Equals(value, last))
                {
                    // remove this annotation's reference to its existing page
                    ArrayAtom annots = last == null ? null : Resolve(Atom.GetItem(last.Atom, am.bkh(-420773179))) as ArrayAtom;
                    if (annots != null)
                    {
                        // Every duplicate reference is removed, not just the first one.
                        RefAtom aRef = new RefAtom(this);
                        while (annots.Remove(aRef)) { };
                    }

                    // replace this annotation's existing page with the new page
                    Atom.SetItem(this.Atom, am.bkh(-420773322), new RefAtom(value));

                    // add a reference to this annotation in the new page
                    if (value != null)
                    {
                        // Creates the page's annotations array if it is missing.
                        annots = Resolve(Atom.GetItem(value.Atom, am.bkh(-420773179))) as ArrayAtom;
                        if (annots == null) annots = (ArrayAtom)Atom.SetItem(value.Atom, am.bkh(-420773179), new ArrayAtom());
                        annots.Add(new RefAtom(this));
                    }
                }
            }
        }

        /// <summary>
        /// The rectangle which defines the position and area of the annotation on the page.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The rectangle which defines the position and area of the annotation on the page.")]
        public XRect Rect
        {
            // With no Doc, a fresh XRect is built from the native string each time, and later
            // edits to it are not written back.
            get
            {
                // One synchronized XRect is cached; with a Doc it is refreshed from the document on
                // each get.
                if (mRect == null) mRect = new XRect(new DocToXRectSynchonizer(this, am.bkh(-420773330), null));
                if (Doc == null) return new XRect(XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
                return mRect.UpdateXRectFromDoc();
            }
            set
            {
                // The getter is called first for its side effect of creating mRect, which the next
                // line relies on.
                if (value == null) throw new NullReferenceException();
                XRect x = this.Rect;
                mRect.UpdateDocFromXRect(value);
            }
        }

        /// <summary>
        /// The default text direction.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The default text direction.")]
        public XTextStyle.DirectionType TextDirection
        {
            get { return (XTextStyle.DirectionType)XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.TextDirection, 0)); }
            set { mIndirectObject.set_PropInt32(ObjectMethod.TextDirection, 0, (int)value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Update the Appearance Stream for this Annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Update the Appearance Stream for this Annotation.")]
        public void UpdateAppearance()
        {
            // The native call returns an error text; empty or null means the update succeeded.
            String err = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);
            GC.KeepAlive(this);
            if (!string.IsNullOrEmpty(err)) throw PDFException.Create(am.bkh(-420773350) + err);
        }

        /// <summary>
        /// Stamp this Annotation into the page.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Stamp this Annotation into the page.")]
        public void Stamp()
        {
            // Order matters: the annotation is stamped into the page, then detached, then deleted.
            // The native object must still exist while it is stamped and detached.
            mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
            mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
            mObjects.Doc.Delete(ID);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Prepare document for drawing at the Annotation location.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Prepare document for drawing at the Annotation location.")]
        public bool Focus()
        {
            // Sets the document's current page and rect to this annotation's. Returns false and
            // changes nothing when there is no Doc or no Page.
            if (Doc == null || Page == null) return false;
            Doc.Page = Page.ID;
            Doc.Rect.String = this.Rect.String;
            return true;
        }

        /// <summary>
        /// The Annotation Flags entry.
        /// </summary>
        [System.Flags]
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("AnnotationFlags Enumeration.")]
        public enum AnnotationFlags
        {
            /// <summary>
            /// If the invisible flag is set, the annotation shall not be displayed or printed if no appearance is available. If the annotation has an appearance stream, the invisible flag can be ignored and the annotation can be displayed or printed.
            /// </summary>
            Invisible = 1,

            /// <summary>
            /// If the hidden flag is set, the annotation shall not be displayed or printed, and it shall not respond to user input. This flag overrides the invisible flag.
            /// </summary>
            Hidden = 2,

            /// <summary>
            /// If set, print the annotation when the page is printed. If clear, never print the annotation, regardless of whether it is displayed on the screen.
            /// </summary>
            Print = 4,

            /// <summary>
            /// If set, do not scale the annotation’s appearance to match the magnification of the page.
            /// </summary>
            NoZoom = 8,

            /// <summary>
            /// If set, do not rotate the annotation’s appearance to match the rotation of the page.
            /// </summary>
            NoRotate = 16,

            /// <summary>
            /// If set, do not display the annotation on the screen or allow it to be printed.
            /// </summary>
            NoView = 32,

            /// <summary>
            /// If set, do not allow the annotation to be deleted or its properties (including position and size) to be modified by the user. However, this flag does not restrict changes to the annotation’s contents, such as the value of a form field.
            /// </summary>
            ReadOnly = 64,

            /// <summary>
            /// If set, do not allow the annotation to be deleted or its properties to be modified by the user.
            /// </summary>
            Locked = 128,

            /// <summary>
            /// If set, invert the interpretation of the NoView flag for annotation selected.
            /// </summary>
            ToggleNoView = 256,

            /// <summary>
            /// If set, do not allow the contents of the annotation to be modified by the user.
            /// </summary>
            LockedContents = 512
        }

        /// <summary>
        /// The Annotation Flags entry.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags
        {
            // Like FieldRotation, reads and writes use separate key strings. The write stores the
            // flag bits as decimal text.
            get { return (AnnotationFlags)GetInfoInt(am.bkh(-420773259)); }
            set { SetInfo(am.bkh(-420773273), ((Int32)value).ToString()); }
        }

        internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
        }

        /// <summary>
        /// Dispose of the Annotation.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Dispose of the Annotation.")]
        protected override void Dispose(bool disposing)
        {
            // The cached rect is disposed before the base disposal, which releases the native
            // object.
            if (mRect != null) { mRect.Dispose(); mRect = null; }
            base.Dispose(disposing);
        }
    }
}
