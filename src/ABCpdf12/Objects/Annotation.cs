using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	using Util = WebAlvetor.ABCpdf14.Internal.Utilities;

	/// <summary>
	/// Represents an Annotation such as a text note or hyperlink.
	/// </summary>
	/// <seealso cref="Doc.Annotate(WebAlvetor.ABCpdf12.Objects.AnnotationType)"/>
    [Category("Component"), Description("An Annotation such as a text note or hyperlink.")]
	public partial class Annotation : IndirectObject, IEquatable<Annotation>
	{
		/// <summary>
		/// AnnotationFlags Enumeration
		/// </summary>
		[Flags]
        [Category("Settings"), Description("AnnotationFlags Enumeration.")]
		public enum AnnotationFlags
		{
			/// <summary>
			/// AnnotationFlags - Invisible
			/// </summary>
			Invisible          = 1,
			/// <summary>
			/// AnnotationFlags -Hidden
			/// </summary>
			Hidden             = 2,
			/// <summary>
			/// AnnotationFlags - Print
			/// </summary>
			Print              = 4,
			/// <summary>
			/// AnnotationFlags - NoZoom
			/// </summary>
			NoZoom             = 8,
			/// <summary>
			/// AnnotationFlags - NoRotate
			/// </summary>
			NoRotate           = 16,
			/// <summary>
			/// AnnotationFlags - NoView
			/// </summary>
			NoView             = 32,
			/// <summary>
			/// AnnotationFlags - ReadOnly
			/// </summary>
			ReadOnly           = 64,
			/// <summary>
			/// AnnotationFlags - Locked
			/// </summary>
			Locked             = 128,
			/// <summary>
			/// AnnotationFlags - ToggleNoView
			/// </summary>
			ToggleNoView       = 256,
			/// <summary>
			/// AnnotationFlags - LockedContents
			/// </summary>
			LockedContents     = 512
		}

		/// <summary>
		/// Internal Constructor
		/// </summary>
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
			AnnotationElement_set(new AnnotationElement(this));
        }

		/// <summary>
		/// Creates a new Annotation of the provided type in the provided Doc/Page. 
		/// </summary>
		/// <param name="doc">The Doc to create the Annotation in.</param>
		/// <param name="type">The type of the new Annotation. </param>
		internal Annotation(Doc doc, string type) : 
			base("<< /Type/Annot/Subtype/" + type + " >>")
		{ 
			// The current page of the Doc must be a Page object. The check runs before the
			// annotation is added to the soup, so a failure leaves no orphan object behind.
			if (!(doc.ObjectSoup[doc.Page] is Page))
			{
				throw new Exception(Globalization.LanguageLayer.Message3388);
			}
			doc.ObjectSoup.Add(this);
			// Setting Page writes P and appends the annotation to that page's Annots, so the
			// object must already be in the soup for the reference to resolve.
			Page = doc.ObjectSoup[doc.Page] as Page;
			AnnotationElement_set(new AnnotationElement(this));
		}

		/// <summary>
		/// Factory method for creating concrete Annotation instances.
		/// </summary>
		internal static Annotation Create(NIndirectObject inIndirectObject, ObjectSoup objects)
		{
			Annotation result = null;
			string subtype = inIndirectObject.GetInfo("Subtype", null);

			// A missing Subtype, or one not listed below, produces a plain Annotation rather than
			// failing. The four text-markup subtypes share one class.
			if (subtype != null)
			{
				switch (subtype)
				{
					case "Widget":
						result = new WidgetAnnotation(inIndirectObject, objects);
						break;
					case "Polyline":
						result = new PolylineAnnotation(inIndirectObject, objects);
						break;
					case "Polygon":
						result = new PolygonAnnotation(inIndirectObject, objects);
						break;
					case "Stamp":
						result = new StampAnnotation(inIndirectObject, objects);
						break;
					case "Line":
						result = new LineAnnotation(inIndirectObject, objects);
						break;
					case "Square":
						result = new SquareAnnotation(inIndirectObject, objects);
						break;
					case "Circle":
						result = new CircleAnnotation(inIndirectObject, objects);
						break;
					case "Screen":
						result = new ScreenAnnotation(inIndirectObject, objects);
						break;
					case "FileAttachment":
						result = new FileAttachmentAnnotation(inIndirectObject, objects);
						break;
					case "Popup":
						result = new PopupAnnotation(inIndirectObject, objects);
						break;
					case "Text":
						result = new TextAnnotation(inIndirectObject, objects);
						break;
					case "Underline":
						result = new TextMarkupAnnotation(inIndirectObject, objects);
						break;
					case "StrikeOut":
						result = new TextMarkupAnnotation(inIndirectObject, objects);
						break;
					case "Highlight":
						result = new TextMarkupAnnotation(inIndirectObject, objects);
						break;
					case "Squiggly":
						result = new TextMarkupAnnotation(inIndirectObject, objects);
						break;
					case "RichMedia":
						result = new RichMediaAnnotation(inIndirectObject, objects);
						break;
					case "3D":
						result = new D3DAnnotation(inIndirectObject, objects);
						break;
					case "FreeText":
						result = new FreeTextAnnotation(inIndirectObject, objects);
						break;
					case "Ink":
						result = new InkAnnotation(inIndirectObject, objects);
						break;
					case "Link":
						result = new LinkAnnotation(inIndirectObject, objects);
						break;
					default:
						result = new Annotation(inIndirectObject, objects);
						break;
				}
			}
			else
			{
				result = new Annotation(inIndirectObject, objects);
			}

			return result;
		}

		/// <summary>
		/// The AnnotationElement for this Annotation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		AnnotationElement mAnnotationElement;
		/// <summary>
		/// The AnnotationElement for this Annotation.
		/// </summary>
		public AnnotationElement AnnotationElement
		{
			get { return mAnnotationElement; }
		}
		/// <summary>
		/// Internal setter
		/// </summary>
		/// <param name="a">The new AnnotationElement.</param>
		void AnnotationElement_set(AnnotationElement a)
		{
			mAnnotationElement = a;
		}
		/// <summary>
		/// Used to access the Color of the Annotation.
		/// </summary>
		public XColor Color
		{
			set { AnnotationElement.EntryC = value.Components; }
		}

		/// <summary>
		/// Used to access the normal representation of this Annotations's 
		/// appearance.
		/// </summary>
		public FormXObject NormalAppearance
		{
			get { return GetAppearance("N", null); }
			set { SetAppearance("N", null, value); }
		}

		/// <summary>
		/// Used to access the representation of this Annotations's 
		/// appearance.
		/// </summary>
		public FormXObject GetAppearance(string state, string name)
		{
			// A null state returns null. A missing AP, state or name also gives null, as does an
			// entry that is not a FormXObject.
			if (state == null) { return null; }

			Atom atom = Atom.GetItem(Resolve(Atom.GetItem(Atom, "AP")), state);
			if (atom == null) { return null; }
			if (name != null)
			{
				atom = Atom.GetItem(Resolve(atom), name);
			}

			return ResolveObj(atom) as FormXObject;
		}

		/// <summary>
		/// Used to set the representation of this Annotations's 
		/// appearance.
		/// </summary>
		public void SetAppearance(string state, string name, FormXObject form)
		{
			// A missing AP dictionary is created on demand, even when form is null and nothing
			// will be stored in it.
			DictAtom ap = Resolve(Atom.GetItem(Atom, "AP")) as DictAtom;
			if (ap == null)
			{
				ap = new DictAtom();
				Atom.SetItem(Atom, "AP", ap);
			}
			// With a name, the state entry is a subdictionary keyed by appearance name. Without a
			// name, the form is stored directly under the state key. Passing a null form removes
			// only the addressed entry.
			if (name != null)
			{
				DictAtom n = Resolve(Atom.GetItem(ap, state)) as DictAtom;
				if (n == null)
				{
					n = new DictAtom();
					Atom.SetItem(ap, state, n);
				}
				if (form == null)
				{
					Atom.RemoveItem(n, name);
					return;
				}
				Atom.SetItem(n, name, new RefAtom(form));
				return;
			}
			if (form == null)
			{
				Atom.RemoveItem(ap, state);
				return;
			}
			Atom.SetItem(ap, state, new RefAtom(form));
		}

        private protected EmbeddedFileStreamElement CreateEmbeddedFileStreamElement(FileInfo fi)
		{
			string path = fi.FullName;
			StreamObject stream = new StreamObject(Soup, path);
			// Streams of 64 bytes or less are left uncompressed. EntrySize still records the
			// original length, not the compressed one.
			if (stream.Length > 64) stream.CompressFlate();
			EmbeddedFileStreamElement efse = new EmbeddedFileStreamElement(stream) { EntryType = "EmbeddedFile", EntrySubtype = PredictSubtype(path) };
			efse.EntryParams = new EmbeddedFileParameterElement(efse, CreationOptions.Default);
			// The size comes from the FileInfo, and the cast to int overflows for files of 2 GB or
			// more.
			efse.EntryParams.EntrySize = (int)fi.Length;
			efse.EntryParams.EntryModDate = StringAtom.DateToString(fi.LastWriteTimeUtc);
			efse.EntryParams.EntryCreationDate = StringAtom.DateToString(fi.CreationTimeUtc); 
			return efse;
		}


        private protected EmbeddedFileStreamElement CreateEmbeddedFileStreamElement(byte[] content, string filename, DateTime modified, DateTime created)
        {
            StreamObject stream = new StreamObject(Soup, content);
            if (stream.Length > 64) stream.CompressFlate();
            EmbeddedFileStreamElement eu = new EmbeddedFileStreamElement(stream) { EntryType = "EmbeddedFile", EntrySubtype = PredictSubtype(filename) };
			eu.EntryParams = new EmbeddedFileParameterElement(eu, CreationOptions.Default);
			eu.EntryParams.EntrySize = content.Length;
			eu.EntryParams.EntryModDate = StringAtom.DateToString(modified);
			eu.EntryParams.EntryCreationDate = StringAtom.DateToString(created); 
			return eu;
        }

		private protected static string PredictSubtype(string filename)
		{
			return PredictSubtype(filename, filename.Length);
		}

		/// <summary>
		/// Only the last four characters are compared, so a five-character extension such as
		/// ".html" never matches; ".htm" is the entry that maps HTML files. Names shorter than four
		/// characters yield null, which leaves Subtype unset.
		/// </summary>
		private protected static string PredictSubtype(string filename, int length)
		{
			if (length < 4) return null;
			int start = length - 4;
			if (String.Compare(filename, start, ".jpg", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "image/jpeg";
			if (String.Compare(filename, start, ".xml", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "application/xml";
			if (String.Compare(filename, start, ".html", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "text/html";
			if (String.Compare(filename, start, ".htm", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "text/html";
			if (String.Compare(filename, start, ".pdf", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "application/pdf";
			if (String.Compare(filename, start, ".zip", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) return "application/zip";
			return null;
		}

		private protected static XRect GetBoundsWithPadding(double[] xys, double padding)
        {
            XRect r = GetBounds(xys);
            // A negative inset grows the rectangle by padding on every side. With padding 2, a
            // rectangle from 10 to 30 becomes one from 8 to 32.
            r.Inset(-padding, -padding);
            return r;
        }

		private protected static XRect GetBounds(double[] xys)
		{
			// The bounds start inverted, with Left at the maximum and Right at the minimum, so the
			// first point sets every edge. An empty array returns this inverted rectangle
			// unchanged.
			XRect r = new XRect
			{
				Left = double.MaxValue,
				Right = double.MinValue,
				Top = double.MinValue,
				Bottom = double.MaxValue
			};
			// Even indices hold x and odd indices hold y. For the values {10,20, 30,5} the result
			// is Left 10, Right 30, Bottom 5 and Top 20. An odd length treats the last value as x.
			for (int x = 0; x < xys.Length; x++)
			{
				if (x % 2 == 0)
				{
					r.Left = Math.Min(r.Left, xys[x]);
					r.Right = Math.Max(r.Right, xys[x]);
				}
				else
				{
					r.Bottom = Math.Min(r.Bottom, xys[x]);
					r.Top = Math.Max(r.Top, xys[x]);
				}
			}
			return r;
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
            // KeepAlive holds this wrapper until the native call returns, so finalization cannot
            // release mIndirectObject while the call is still in use.
            get { try { return mIndirectObject.get_PropString(ObjectMethod.SubType, 0); } finally { GC.KeepAlive(this); } }
		}

		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
        [Category("Settings"), Description("The visible text of the annotation.")]
		public string Contents
		{
            get { try { return mIndirectObject.get_PropString(ObjectMethod.Contents, 0); } finally { GC.KeepAlive(this); } }
		}

		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
        [Category("Settings"), Description("The full name of any form field associated with this annotation.")]
		public string FullName
        {
            get { try { return mIndirectObject.get_PropString(ObjectMethod.FullName, 0); } finally { GC.KeepAlive(this); } }
		}

		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
        [Category("Settings"), Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType
		{
			get { try { return Field.GetFieldType(mIndirectObject); } finally { GC.KeepAlive(this); } }
		}

		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
        [Category("Settings"), Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
            get { try { return mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0); } finally { GC.KeepAlive(this); } }
			set {
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
		/// </summary>
        [Category("Settings"), Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation
		{
			get { return GetInfoInt("MK/R"); }
			set {
				// Only multiples of 90 are accepted, for example -90, 0 or 270; a value such as 45
				// throws. The value is not reduced, so 450 is stored as 450.
				if ((value % 90) != 0) throw new ArgumentException(Globalization.LanguageLayer.Message2688);
				SetInfoInt("MK/R",value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBackgroundColor;
		/// <summary>
		/// The background color of the field. 
		/// </summary>
        [Category("Settings"), Description("The background color of the field. ")]
		public XColor FieldBackgroundColor
		{
			get { return ArrayEntry("MK/BG", ref mFieldBackgroundColor, (sender, args)=>((XColor)sender).Redirect(args,((Annotation)sender).FieldBackgroundColor_Changed)); }
			set { ArrayEntry("MK/BG", ref mFieldBackgroundColor, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mFieldBorderColor;
		/// <summary>
		/// The border color of the field. 
		/// </summary>
        [Category("Settings"), Description("The border color of the field. ")]
		public XColor FieldBorderColor
		{
			get { return ArrayEntry("MK/BC", ref mFieldBorderColor, (sender, args)=>((XColor)sender).Redirect(args,((Annotation)sender).FieldBorderColor_Changed)); }
			set { ArrayEntry("MK/BC", ref mFieldBorderColor, value); }
		}

		private void ArrayEntry(string key, ref XColor colorMember, XColor colorValue)
		{
			// When a different XColor is assigned, the handler on the cached one is detached and
			// the cache is cleared. Edits to the old object then stop writing back, and the next
			// get re-reads the entry.
			if (colorMember != null && !ReferenceEquals(colorValue, colorMember))
			{
				colorMember.SetOnChangeHandler(null, null);
				colorMember = null;
			}

			ColorType t = colorValue != null ? colorValue.ColorSpace : ColorType.None;

			switch (t)
			{
				case ColorType.None:
					// No colour, or a null value, writes the PDF null object rather than removing
					// the key.
					SetInfo(key, "null");
					break;

				case ColorType.Gray:
				case ColorType.RGB:
				case ColorType.CMYK:
					SetInfo(key, colorValue.ToArrayAtom().ToString());
					break;

				// Only Gray, RGB and CMYK can be written as a colour array. Any other colour space
				// throws, and the entry is left unchanged.
				default:
					throw new ArgumentException(Globalization.LanguageLayer.Message2676);
			}
		}

		private XColor ArrayEntry(string key, ref XColor colorMember, XColor.OnChangedHandler ohandler)
		{
			// The colour is parsed once and then cached. A missing or empty array returns null and
			// is re-read on each access, because nothing is cached in that case.
			if (colorMember == null)
			{
				ArrayAtom a = Atom.FromString(GetInfo(key)) as ArrayAtom;

				if (a != null && a.Count > 0)
				{
					colorMember = XColor.FromArrayAtom(a);
					// The handler makes later edits to the returned XColor write back to the same
					// MK entry.
					if (ohandler != null) colorMember.SetOnChangeHandler(ohandler, this);
				}
			}
			return colorMember;
		}

		/// <summary>
		/// The border of the annotation. 
		/// </summary>
        [Category("Settings"), Description("The background color of the field. ")]
		public ArrayAtom Border
		{
			get { return Resolve(Atom.GetItem(Atom, "Border")) as ArrayAtom; }
			set
			{
				if (value == null)
				{
					Atom.RemoveItem(Atom, "Border");
					return;
				}
				Atom.SetItem(Atom, "Border", value);
			}
		}

		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
        [Category("Settings"), Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions()
		{
            // Options arrive as one string joined by "|||" and are split back into an array here.
            try { return Util.UnescapeStringToStringArray(mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0), "|||"); }
            finally { GC.KeepAlive(this); }
		}
        /// <summary>
        /// The Page on which this annotation is located.
        /// </summary>
        [Category("Settings"), Description("The Page on which this annotation is located.")]
        public Page Page
        {
            get 
			{
				return mObjects == null ? null : mObjects[mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)] as Page;
            }
            set
            {
                // Assigning the current page again returns at once, which keeps the page's Annots
                // array from gaining a duplicate reference.
                Page p = Page; if (Equals(value, p)) return;
                ArrayAtom af = p == null ? null : Resolve(Atom.GetItem(p.Atom, "Annots")) as ArrayAtom;
                // Every reference to this annotation is removed, not just the first, so a page
                // whose Annots array lists it more than once is left with none.
                if (af != null) { RefAtom ra = new RefAtom(this); while (af.Remove(ra)) { } }
                // P is written before the new page's Annots is touched. Assigning null clears the
                // old page's list and stores a reference to null, and no page then lists the
                // annotation.
                Atom.SetItem(Atom, "P", new RefAtom(value));
                if (value != null)
                {
                    af = Resolve(Atom.GetItem(value.Atom, "Annots")) as ArrayAtom;
                    // A page with no Annots array gets a new empty one, so the reference added
                    // next always lands in the page's own list.
                    if (af == null) af = Atom.SetItem(value.Atom, "Annots", new ArrayAtom()) as ArrayAtom;
                    af.Add(new RefAtom(this));
                }
            }
        }
        /// <summary>
        /// The rectangle which defines the position and area of the annotation on the page.
        /// </summary>
        [Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
        public XRect Rect
        {
            get
            { 
                if (mRect == null) mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null));
                if (Doc == null)
                {
                    try { return new XRect(mIndirectObject.get_PropString(ObjectMethod.Rect, 0)); } finally { GC.KeepAlive(this); }
                }
                else
                {
                    return mRect.UpdateXRectFromDoc();
                }
            }
            set
            {
                // An explicit null check is needed because UpdateDocFromXRect would otherwise copy
                // from a null rectangle.
                if (value == null) { throw new NullReferenceException(); }
                // Reading Rect creates mRect, so this read has to come before mRect is used.
                // Without a Doc, nothing is written to the document.
                XRect r = Rect;
                mRect.UpdateDocFromXRect(value);
            }
        }
        /// <summary>
		/// The default text direction.
        /// </summary>
        [Category("Settings"), Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection
		{
			get
			{
				try { return (XTextStyle.DirectionType)mIndirectObject.get_PropInt32(ObjectMethod.TextDirection,0); } finally { GC.KeepAlive(this); }
			}
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.TextDirection,0,(int)value);
				GC.KeepAlive(this);
			}
		}

        /// <summary>
        /// Update the Appearance Stream for this Annotation.
        /// </summary>
        [Category("Settings"), Description("Update the Appearance Stream for this Annotation.")]
        public void UpdateAppearance()
        {
            try
            {
                string result = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);
                // A non-empty string returned by the native call is an error message. It is raised
                // as a PDFException, and an empty or null result means success.
                if (!String.IsNullOrEmpty(result)) throw WebAlvetor.ABCpdf14.PDFException.Create(Globalization.LanguageLayer.Message4130 + result);
            }
            finally 
            { 
                GC.KeepAlive(this); 
            }
        }

        /// <summary>
        /// Stamp this Annotation into the page.
        /// </summary>
        [Category("Settings"), Description("Stamp this Annotation into the page.")]
        public void Stamp()
        {
            // The appearance is stamped into the page content first, then the annotation is
            // detached from the page, and only then is the object deleted. After this call the
            // instance refers to a deleted ID and must not be used.
            mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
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
            // Without a Doc or Page this returns false and changes nothing. Otherwise it moves the
            // Doc's current page and rectangle to match this annotation.
            if (Doc == null || Page == null) return false;
            Doc.Page = Page.ID; 
            Doc.Rect.String = Rect.String;
            return true;
        }

		/// <summary>
		/// The Annotation Flags entry.
		/// </summary>
        [Category("Settings"), Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags {
			get { return (AnnotationFlags)GetInfoInt("F"); }
			// The flags are written as a decimal integer. For example, Print | ReadOnly is stored
			// as 68.
			set { SetInfo("F", ((int)value).ToString()); }
		}

		/// <summary>
		/// Internal MakeArray
		/// </summary>
		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Annotation>(inIDs, inObjects);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mRect;

		/// <summary>
		/// Clean up Annotation.
		/// </summary>
		/// <param name="disposing">Whether managed resources are being released.</param>
        [Category("Settings"), Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing)
		{
			// mRect is disposed before the base class so its link back to this object is released
			// first.
			if (mRect != null) 
			{
				mRect.Dispose();
				mRect = null;
			}
			base.Dispose(disposing);
		}
	}
}
