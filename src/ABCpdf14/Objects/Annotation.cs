using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Objects {
	/// <summary>
	/// An Annotation such as a text note or hyperlink.
	/// </summary>
	[Category("Component")]
	[Description("An Annotation such as a text note or hyperlink.")]
	public partial class Annotation : IndirectObject, IEquatable<Annotation> {
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects){
			// Add AnnotationElement
			mAnnotationElement = new AnnotationElement(this);
		}
		internal Annotation(Doc doc, string type) : base("<< /Type /Annot /Subtype /" + type + " >>") {
			// The document's current page must be a Page object, because the new annotation is
			// registered in the soup and then placed on that page.
			if ((doc.ObjectSoup[doc.Page] as Page) == null){
				throw new Exception("The Doc does not contain a valid page.");
			}
			// The annotation is added to the soup before Page is set, because setting Page stores
			// a RefAtom to it in the page's Annots and in P.
			doc.ObjectSoup.Add(this);
			Page = doc.ObjectSoup[doc.Page] as Page;

			// Add AnnotationElement
			mAnnotationElement = new AnnotationElement(this);
		}
		/// <summary>
		/// Picks the Annotation subclass from the Subtype entry. "Highlight", "StrikeOut",
		/// "Underline" and "Squiggly" all map to TextMarkupAnnotation.
		/// </summary>
		internal static Annotation Create(NIndirectObject inIndirectObject, ObjectSoup objects, bool alwaysCreate){
			Annotation annotation = null;
			string subType = inIndirectObject.GetInfo("Subtype");
			if (subType != null){
				switch (subType) { 
					case "Widget": 
						annotation = new WidgetAnnotation(inIndirectObject, objects);
						break;
					case "PolyLine": 
						annotation = new PolylineAnnotation(inIndirectObject, objects);
						break;
					case "Polygon": 
						annotation = new PolygonAnnotation(inIndirectObject, objects);
						break;
					case "Stamp": 
						annotation = new StampAnnotation(inIndirectObject, objects);
						break;
					case "Line": 
						annotation = new LineAnnotation(inIndirectObject, objects);
						break;
					case "Square": 
						annotation = new SquareAnnotation(inIndirectObject, objects);
						break;
					case "Circle": 
						annotation = new CircleAnnotation(inIndirectObject, objects);
						break;
					case "Screen": 
						annotation = new ScreenAnnotation(inIndirectObject, objects);
						break;
					case "FileAttachment": 
						annotation = new FileAttachmentAnnotation(inIndirectObject, objects);
						break;
					case "Popup": 
						annotation = new PopupAnnotation(inIndirectObject, objects);
						break;
					case "Text": 
						annotation = new TextAnnotation(inIndirectObject, objects);
						break;
					case "Highlight": 
					case "StrikeOut": 
					case "Underline": 
					case "Squiggly": 
						annotation = new TextMarkupAnnotation(inIndirectObject, objects);
						break;
					case "RichMedia":
						annotation = new RichMediaAnnotation(inIndirectObject, objects);
						break;
					case "3D": 
						annotation = new D3DAnnotation(inIndirectObject, objects);
						break;
					case "FreeText": 
						annotation = new FreeTextAnnotation(inIndirectObject, objects);
						break;
					case "Ink": 
						annotation = new InkAnnotation(inIndirectObject, objects);
						break;
					case "Link": 
						annotation = new LinkAnnotation(inIndirectObject, objects);
						break;
				}
			}
			// Save if this annotation has contents
			if (alwaysCreate || !string.IsNullOrEmpty(inIndirectObject.GetInfo("Contents"))){
				// Unknown type, but we'll still create a basic annotation object for it
				if (annotation == null){
					annotation = new Annotation(inIndirectObject, objects);
				}
			}
			return annotation;
		}

		/// <summary>
		/// The Annotation Element object.
		/// </summary>
		public AnnotationElement AnnotationElement {
			get {
				return mAnnotationElement;
			} 
		}

		private AnnotationElement mAnnotationElement;
		private void SetAnnotationElement(AnnotationElement element){
			mAnnotationElement = element;
		}
		
		#region Colors
		/// Sets the color of the annotation background, and any title bar.
		public XColor Color {
			set {
				AnnotationElement.EntryC = value.Components;
			}
		}
		#endregion

		#region Normal Appearance Stream
		/// <summary>
		/// Get and set the Normal Appearance Stream for this Field.
		/// </summary>
		public FormXObject NormalAppearance {
			get {
				return GetAppearance("N", null);
			}
			set {
				SetAppearance("N", null, value);
			}
		}

		/// <summary>
		/// Get the Appearance Stream for this Annotation.
		/// </summary>
		/// <param name="state">The appearance state -- can reference a check box value.</param>
		/// <param name="name">a name within the normal appearance directory -- can reference an item name for a combo box.</param>
		/// <returns>the appearance form XObject object</returns>
		public FormXObject GetAppearance(string state, string name) {
			// A null state has no appearance entry, so null is returned before the AP dictionary
			// is looked up.
			if (state == null) {
				return null;
			}
			Atom normalAppearance = DictAtom.GetItem(Resolve(DictAtom.GetItem(Atom, "AP")), state);
			if (normalAppearance == null) {
				return null;
			}
			// With a name, the state entry is read as a sub-dictionary and the form is looked up
			// by that name inside it.
			if (name != null) {
				normalAppearance = DictAtom.GetItem(Resolve(normalAppearance), name);
			}
			return ResolveObj(normalAppearance) as FormXObject;
		}

		/// <summary>
		/// Get the Appearance Stream for this Annotation.
		/// </summary>
		/// <returns>An array of the FormXObject objects that are the appearances of this annotation.</returns>
		public List<FormXObject> GetAppearances() {
			List<FormXObject> output = new List<FormXObject>();

			DictAtom normalAppearance = Resolve(DictAtom.GetItem(Atom, "AP")) as DictAtom;
			if (normalAppearance != null){
				// An AP entry is either a form or a dictionary of forms keyed by state. Both kinds
				// are collected, one level deep only.
				foreach (var item in normalAppearance){
					FormXObject form = ResolveObj(item.Value) as FormXObject;
					if (form != null){
						output.Add(form);
						continue;
					}

					DictAtom sub = Resolve(item.Value) as DictAtom;
					if (sub != null){
						foreach (var subItem in sub){
							FormXObject subForm = ResolveObj(subItem.Value) as FormXObject;
							if (subForm != null){
								output.Add(subForm);
							}
						}
					}
				}
			}
			return output;
		}

		/// <summary>
		/// Set the Appearance Stream for this annotation. 
		/// </summary>
		/// <param name="state">The appearance state -- can reference a check box value.</param>
		/// <param name="name">A name within the normal appearance directory -- can reference an item name for a combo box.</param>
		/// <param name="form">the Form Xobject to set as the appearance for this Field.  If <code>Null</code>, the appearance will be removed.</param>
		public void SetAppearance(string state, string name, FormXObject form) {
			DictAtom normalAppearance = Resolve(DictAtom.GetItem(Atom, "AP")) as DictAtom;
			// The AP dictionary is created on demand even when form is null, so removing an
			// appearance can leave an empty AP entry.
			if (normalAppearance == null) {
				// Doesn't exist so we need to create it
				normalAppearance = new DictAtom();
				DictAtom.SetItem(Atom, "AP", normalAppearance);
			}

			if (name != null) {
				// The state sub-dictionary is created when missing. An existing direct form under
				// that state is replaced by the new dictionary.
				DictAtom normalAppearanceDictionary = Resolve(DictAtom.GetItem(normalAppearance, state)) as DictAtom;
				if (normalAppearanceDictionary == null) {
					normalAppearanceDictionary = new DictAtom();
					DictAtom.SetItem(normalAppearance, state, normalAppearanceDictionary);
				}
			
				if (form == null) {
					DictAtom.RemoveItem(normalAppearanceDictionary, name);
				} else {
					DictAtom.SetItem(normalAppearanceDictionary, name, new RefAtom(form));
				}
			} else {
				if (form == null) {
					DictAtom.RemoveItem(normalAppearance, state);
				} else {
					DictAtom.SetItem(normalAppearance, state, new RefAtom(form));
				}
			}
		}
		#endregion

		#region Utility functions
		private protected EmbeddedFileStreamElement CreateEmbeddedFile(FileInfo file){
			string fullPath = file.FullName;
			StreamObject stream = new StreamObject(Soup, fullPath);
			// Streams of 64 bytes or fewer are left uncompressed, because Flate would add more
			// than it saves.
			if (stream.Length > 64){ stream.CompressFlate(); }

			EmbeddedFileStreamElement element = new EmbeddedFileStreamElement(stream);
			element.EntryType = "EmbeddedFile";
			element.EntrySubtype = GetMimeType(fullPath);
			element.EntryParams = new EmbeddedFileParameterElement(element, CreationOptions.Default);
			// Size records the original file length, not the compressed stream length. The cast
			// overflows for files over int.MaxValue bytes.
			element.EntryParams.EntrySize = (int)file.Length;
			element.EntryParams.EntryModDate = StringAtom.DateToString(file.LastWriteTimeUtc);
			element.EntryParams.EntryCreationDate = StringAtom.DateToString(file.CreationTimeUtc);
			return element;
		}

		private protected EmbeddedFileStreamElement CreateEmbeddedFile(byte[] bytes, string name, DateTime modDate, DateTime createDate){
			StreamObject stream = new StreamObject(Soup, bytes);
			if (stream.Length > 64){ stream.CompressFlate(); }

			EmbeddedFileStreamElement element = new EmbeddedFileStreamElement(stream);
			element.EntryType = "EmbeddedFile";
			element.EntrySubtype = GetMimeType(name);
			element.EntryParams = new EmbeddedFileParameterElement(element, CreationOptions.Default);
			element.EntryParams.EntrySize = bytes.Length;
			element.EntryParams.EntryModDate = StringAtom.DateToString(modDate);
			element.EntryParams.EntryCreationDate = StringAtom.DateToString(createDate);
			return element;
		}

		private protected static string GetMimeType(string name){
			return GetMimeType(name, name.Length);
		}

		private protected static string GetMimeType(string name, int endIndex){
			// Names shorter than four characters cannot hold a dotted three-letter extension, so
			// they return null. Unknown extensions return null as well.
			if (endIndex < 4) { return null; }
			// Only the four characters that end at endIndex are compared, case-insensitively. For
			// example, "A.PDF" with endIndex 5 compares ".PDF" and gives "application/pdf".
			int startIndex = endIndex - 4;
			if (string.Compare(name, startIndex, ".txt", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
				return "text/plain";
			}
			if (string.Compare(name, startIndex, ".xml", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
				return "text/xml"; 
			}

			if (string.Compare(name, startIndex, ".pdf", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
				return "application/pdf"; 
			}
			if (string.Compare(name, startIndex, ".htm", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
				return "text/html"; 
			}
			if (string.Compare(name, startIndex, ".doc", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
				return "application/msword"; 
			}
			if (string.Compare(name, startIndex, ".xls", 0, 4, StringComparison.OrdinalIgnoreCase) == 0) {
				return "application/vnd.ms-excel"; 
			}

			return null;
		}

		private protected static XRect GetBoundingRect(double[] pts, double inset){
			XRect rect = GetBoundingRect(pts);
			// A negative inset grows the rectangle by inset on every side, which leaves room for a
			// stroke drawn on the edge.
			rect.Inset(-inset, -inset);
			return rect;
		}

		/// <summary>
		/// Even indices are x and odd indices are y. For {10,20, 30,5}: Left 10, Right 30, Bottom
		/// 5, Top 20. Empty input keeps the MaxValue and MinValue seeds, so the rectangle is
		/// inverted.
		/// </summary>
		private protected static XRect GetBoundingRect(double[] pts){
			XRect rect = new XRect();
			rect.Left = double.MaxValue;
			rect.Right = double.MinValue;
			rect.Top = double.MinValue;
			rect.Bottom = double.MaxValue;
			for (int index = 0; index < pts.Length; index++){
				if (index % 2 == 0){ 
					rect.Left = Math.Min(rect.Left, pts[index]); 
					rect.Right = Math.Max(rect.Right, pts[index]); 
				} else {
					rect.Bottom = Math.Min(rect.Bottom, pts[index]); 
					rect.Top = Math.Max(rect.Top, pts[index]); 
				}
			}
			return rect;
		}
		#endregion

		#region Equality
		/// <summary>
		/// Test whether the two Annotations are the same.
		/// </summary>
		/// <param name="other">Annotation to compare.</param>
		/// <returns>true if the two are the same, otherwise false.</returns>
		[Category("Settings")]
		[Description("Test whether the two Annotations are the same.")]
		public bool Equals(Annotation other){
			return base.Equals(other);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The sub-type of Annotation.
		/// </summary> 
		[Category("Settings")]
		[Description("The sub-type of Annotation.")]
		public string SubType {
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
		}

		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The visible text of the annotation.")]
		public string Contents {
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); } 
		}

		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The full name of any form field associated with this annotation.")]
		public string FullName {
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); } 
		}

		///<summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType {
			get {
				FieldType retVal = Field.GetFieldType(mIndirectObject);
				GC.KeepAlive(this);
				return retVal;
			}
		}

		///<summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The value of any form field associated with this annotation.")]
		public string FieldValue {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); 
			}
			set {
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
		/// </summary>
		[Category("Settings")]
		[Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
		public int FieldRotation {
			get {
				return GetInfoInt("Rot");
			}
			set {
				// Negative multiples pass as well, because -90 % 90 is 0.
				if ((value % 90) != 0){
					throw new ArgumentException("The field rotation can only be a multiple of 90.");
				}
				SetInfoInt("Rot", value);
			}
		}

		internal XColor mFieldBackgroundColor;
		/// <summary>
		/// The background color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The background color of the field. ")]
		public XColor FieldBackgroundColor {
			get {
				return GetColor("BG", ref mFieldBackgroundColor, delegate(XColor color){ SetInfo("BG", color == null ? "[]" : color.ToArrayAtom().ToString()); });
			}
			set {
				SetColor("BG", ref mFieldBackgroundColor, value);
			}
		}

		internal XColor mFieldBorderColor;
		/// <summary>
		/// The border color of the field. 
		/// </summary>
		[Category("Settings")]
		[Description("The border color of the field. ")]
		public XColor FieldBorderColor {
			get {
				return GetColor("BC", ref mFieldBorderColor, delegate(XColor color){ SetInfo("BC", color == null ? "[]" : color.ToArrayAtom().ToString()); });
			}
			set {
				SetColor("BC", ref mFieldBorderColor, value);
			}
		}

		private void SetColor(string key, ref XColor color, XColor newColor){
			// A different color object, or null, replaces the cached one. The old one's change
			// handler is cleared so later edits to it no longer write to this annotation.
			if (color != null && !ReferenceEquals(newColor, color)){
				color.SetOnChangeHandler(null, null);
				color = null;
			}
			// Null or a None color space is stored as an empty array, which GetColor reads back as
			// null.
			switch ((newColor == null ? ColorSpaceType.None : newColor.ColorSpace)) {
				case ColorSpaceType.None:
					SetInfo(key, "[]");
					return;

				case ColorSpaceType.Gray:
				case ColorSpaceType.RGB:
				case ColorSpaceType.CMYK:
					SetInfo(key, newColor.ToArrayAtom().ToString());
					return;

				default:
					throw new ArgumentException("Colors can only be stored in a CMYK, Grayscale or RGB colorspace.");
			}
		}

		private XColor GetColor(string key, ref XColor color, XColor.OnChangedHandler handler){
			// The color is parsed once and then cached. The handler writes later edits of the
			// returned XColor back into the entry.
			if (color == null){
				ArrayAtom array = Atom.FromString(GetInfo(key)) as ArrayAtom;
				// A missing or empty array means no color and gives null; nothing is cached, so
				// the entry is parsed again on the next call.
				if (array == null || array.Count <= 0){
					return null;
				} else {
					color = XColor.FromArrayAtom(array);
					if (handler != null) {
						color.SetOnChangeHandler(handler, this);
					}
				}
			}
			return color;
		}
		
		/// <summary>
		/// The border for the annotation in points 
		/// </summary>
		[Category("Settings")]
		[Description("The background color of the field. ")]
		public ArrayAtom Border {
			get {
				return Resolve(DictAtom.GetItem(Atom, "Border")) as ArrayAtom;
			}
			set {
				if (value == null){
					DictAtom.RemoveItem(Atom, "Border");
				} else {
					DictAtom.SetItem(Atom, "Border", value);
				}
			}
		}
		
		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[Category("Settings")]
		[Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions(){
			string o = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0); 
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(o, "\r");
		}

		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Category("Settings")]
		[Description("The Page on which this annotation is located.")]
		public Page Page{
			get {
				if (mObjects == null){ 
					return null;
				} else { 
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
				}
			} 
			set{
				// Nothing happens when the page is unchanged, so assigning the same page never
				// adds a second entry to Annots.
				if (!Equals(value, Page)){
					Page old = Page;
					if (old != null){
						ArrayAtom annots = Resolve(DictAtom.GetItem(old.Atom, "Annots")) as ArrayAtom;
						if (annots != null){
							RefAtom atom = new RefAtom(this);
							// Remove is repeated until it fails so that every reference to this
							// annotation leaves the old page's Annots array, not just the first.
							while (annots.Remove(atom)){}
						}
					}

					// A null page detaches the annotation: it is taken off the old page's Annots
					// and its P entry is dropped.
					if (value == null){
						DictAtom.RemoveItem(Atom, "P");
						return;
					}

					DictAtom.SetItem(Atom, "P", new RefAtom(value));
					Atom valueAtom = DictAtom.GetItem(value.Atom, "Annots");

					ArrayAtom newAnnots = Resolve(valueAtom) as ArrayAtom;
					// An empty Annots array held by reference may be shared with other pages, so a
					// fresh direct array is set instead of adding to it; a non-empty one is reused
					// as is.
					if (newAnnots != null && newAnnots.Count == 0 && valueAtom is RefAtom) {
						newAnnots = null;
					}
					if (newAnnots == null){
						newAnnots = (ArrayAtom)DictAtom.SetItem(value.Atom, "Annots", new ArrayAtom());
					}
					newAnnots.Add(new RefAtom(this));
				}
			}
		}
	
		internal XRect mRect;
		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect {
			get {
				if (mRect == null) { mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null)); }
				// Without a Doc a detached XRect is returned each time, so changes to it are never
				// written back.
				if (Doc == null) { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
				return mRect.UpdateXRectFromDoc();
			}
			set {
				if (value == null) { throw new NullReferenceException(); }
				// Reading Rect first makes sure mRect exists before it is written. With no Doc,
				// nothing is written to the document.
				XRect rect = Rect; 
				mRect.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The default text direction.
		/// </summary>
		[Category("Settings")]
		[Description("The default text direction.")]
		public XTextStyle.DirectionType TextDirection {
			get {
				return (XTextStyle.DirectionType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.TextDirection, 0));
			}
			set {
				mIndirectObject.set_PropInt32(ObjectMethod.TextDirection, 0, (int)value);
				GC.KeepAlive(this);
			}
		}
		#endregion

		#region general
		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance() {
			string output = mIndirectObject.get_PropString(ObjectMethod.UpdateAppearance, 0);
			GC.KeepAlive(this);
			// Any non-empty text that comes back is an error message and is raised as an
			// exception.
			if (!string.IsNullOrEmpty(output)){
				throw PDFException.Create("While updating Appearance Stream: " + output);
			}
		}

		/// <summary>
		/// Stamp this Annotation into the page.
		/// </summary>
		[Category("Settings")]
		[Description("Stamp this Annotation into the page.")]
		public void Stamp() {
			// Stamping draws the annotation into the page content. Detach then takes it off the
			// page before the object is deleted, so no reference to it is left behind.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
			mObjects.Doc.Delete(this.ID);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Prepare document for drawing at the Annotation location.
		/// </summary>
		[Category("Settings")]
		[Description("Prepare document for drawing at the Annotation location.")]
		public bool Focus() {
			// Returns false and leaves the Doc unchanged when there is no Doc or no page;
			// otherwise it selects the page and copies Rect into Doc.Rect.
			if (Doc == null || Page == null){ return false; }
			Doc.Page = Page.ID;
			Doc.Rect.String = Rect.String;
			return true;
		}
		#endregion

		#region Specific members AnnotationFlags
		/// <summary>
		/// AnnotationFlags Enumeration.
		/// </summary>
		[Flags]
		[Category("Settings")]
		[Description("AnnotationFlags Enumeration.")]
		public enum AnnotationFlags{
			Invisible = 1,          
			Hidden = 1 << 1,        
			Print = 1 << 2,         
			NoZoom = 1 << 3,        
			NoRotate = 1 << 4,      
			NoView = 1 << 5,        
			ReadOnly = 1 << 6,      
			Locked = 1 << 7,        
			ToggleNoView = 1 << 8,  
			LockedContents = 1 << 9 
		};

		/// <summary>
		/// The Annotation Flags entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Annotation Flags entry.")]
		public AnnotationFlags Flags{
			get {
				return (AnnotationFlags)GetInfoInt("F");
			}
			set {
				// The flags are written as a plain decimal integer, for example Print | ReadOnly
				// gives "68".
				SetInfo("F", ((int)value).ToString());
			}
		}
		#endregion

		#region Specific members Static Helper Methods

		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
		}
		#endregion
		#region Specific members Dispose of unmanaged resources
		/// <summary>
		/// Dispose of the Annotation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing) {
			// mRect is disposed before base disposal and set to null, so a second Dispose call
			// skips it.
			if (mRect != null) {
				mRect.Dispose();
				mRect = null;
			}
			base.Dispose(disposing);
		}	
		#endregion
	}
}
