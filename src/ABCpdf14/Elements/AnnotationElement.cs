using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if WPF
using System.Windows;
using System.Windows.Media;
#elif GDIPLUS
using System.Drawing;
#endif
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents an abstract PDF annotation.
	/// </summary>
	/// <remarks>
	/// <para>
	/// PDF annotation element, representing a PDF annotations. This could
	/// be a note, a highlight, a widget or many other types of annotations. This
	/// is an abstract class and you will never manually create an annotation.
	/// </para>
	/// <para>
	/// When loading an existing PDF document with the <see cref="WebAlvetor.ABCpdf14.Doc.Read"/> and others, ABCpdf will recognize the type of the annotation loaded
	/// and wrap the annotation into <b>XXXAnnotationElement</b> which would let you easily
	/// to work with various aspect of the annotation.
	/// </para>
	/// <para>
	/// See <see cref="WebAlvetor.ABCpdf14.Objects.XRef.Annotations"/> for a list of matching XXXAnnotationElement.
	/// </para>
	/// </remarks>
	public class AnnotationElement : ABCpdf14.Elements.Element
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public AnnotationElement() { Indirect = true; }

		/// <summary>
		/// Constructor that wraps up an existing atom and host. In general, you will never need to call this directly.
		/// </summary>
		/// <param name="atom">Atom that is being wrapped</param>
		/// <param name="host">Host document that is being wrapped</param>
		public AnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(Helpers.GetString(Helpers.Strings.ExpectingType, "AnnotationElement"));
		}

		/// <summary>
		/// Constructor that wraps up an existing indirect object. In general, you will never need to call this directly.
		/// </summary>
		/// <param name="obj">Indirect object that is being wrapped up</param>
		public AnnotationElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException(Helpers.GetString(Helpers.Strings.ExpectingType, "AnnotationElement"));
		}

		/// <summary>
		/// Constructor to create a new annotation, which has relation to the existing other Element. In general, you will never need to call this directly.
		/// </summary>
		/// <param name="relation">An Element object will be used to find out which document is this element belong. This parameter cannot be null.</param>
		/// <param name="options">Controls how annotation will be created. Default is to create an indirect object.</param>
		public AnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#region Lifecycle

		/// <summary>
		/// Allows us to assign an existing atom and host to this Element.
		/// </summary>
		/// <param name="atom">Atom to use as the annotation.</param>
		/// <param name="host">Host document for this annotation.</param>
		/// <returns>True if assignment was successful, false otherwise.</returns>
		override public bool Assign(Atom atom, IndirectObject host)
        {
			if(!base.Assign(atom, host))
				return false;
			if(!(Atom is DictAtom))
				return false;
			return true;
		}

		/// <summary>
		/// Create a clone of this element.
		/// </summary>
		/// <returns>A clone of this element.</returns>
		/// <remarks>
		/// New element remains attached to the same document.
		/// </remarks>
        override public object Clone()
        {
			return Element.Clone<AnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Provides layer writirs with list of required entries. Not something you would need to use.
		/// </summary>
		/// <param name="entries">Collection of entries for this type of element.</param>
        override internal void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				"Subtype", "Rect", 
				"P", "AS",
				"StructParent", "Page"
			});
		}

		#endregion Lifecycle

		#region Version

		/// <summary>
		/// Get the PDF version that applies to a specific entry in this annotation type.
		/// </summary>
		/// <param name="entry">Name of the entry to query.</param>
		/// <returns>Version in which entry was first officially defined.</returns>
		override public PDFVersion GetEntryVersion(String entry)
        {
			var version = base.GetEntryVersion(entry);
			if(version != PDFVersion.Unknown)
				return version;
			switch(entry)
            {
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "Rect": return PDFVersion.PDF10;
				case "Contents": return PDFVersion.PDF10;
				case "P": return PDFVersion.PDF13;
				case "NM": return PDFVersion.PDF14;
				case "M": return PDFVersion.PDF11;
				case "F": return PDFVersion.PDF11;
				case "AP": return GetAppearanceVersion(PDFVersion.PDF12);
				case "AS": return PDFVersion.PDF12;
				case "Border": return PDFVersion.PDF10;
				case "C": return PDFVersion.PDF11;
				case "StructParent": return PDFVersion.PDF13;
				case "OC": return PDFVersion.PDF15;
				case "Page": return PDFVersion.PDF10;
				case "AF": return PDFVersion.PDF20;
				case "ca": return PDFVersion.PDF20;
				case "CA": return PDFVersion.PDF20;
				case "BM": return PDFVersion.PDF20;
				case "Lang":return PDFVersion.PDF20;
			}
			return PDFVersion.Unknown;
		}

		/// <summary>
		/// Compute the PDF version from line ending modifers.
		/// </summary>
		/// <param name="vs">A list of line endings to use.</param>
		/// <param name="version">Base version to work from.</param>
		/// <returns>Version that is the maximum of all modifier versions.</returns>
		protected internal static PDFVersion GetLineEndingVersion(IList<string> vs, PDFVersion version)
        {
			if(vs != null)
				foreach(var v in vs)
					version = GetLineEndingVersion(v, version);
			return version;
        }

		/// <summary>
		/// Compute the PDF version from line ending modifers.
		/// </summary>
		/// <param name="v">Line endings to use.</param>
		/// <param name="version">Base version to work from.</param>
		/// <returns>Version that is the maximum of all modifier versions.</returns>
		protected internal static PDFVersion GetLineEndingVersion(string v, PDFVersion version)
		{
			if(v == "Square" || v == "Circle" || v == "Diamond")
				version |= PDFVersion.PDF15;
			else if(v == "Butt")
				version |= PDFVersion.PDF16;
			return version;
        }

		#endregion Version

		#region Validation

		/// <summary>
		/// Validates this element against PDF specifications.
		/// </summary>
		/// <param name="validation">Validation to use.</param>
		override public void Validate(Validation validation)
        {
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				//type
				validation.Start("Type");
				string etype = EntryType;
				if(etype != "Annot" && etype != null)
					validation.ReportIncorrectEntryValue(etype);
				
				//subtype				
				validation.Start("Subtype");
				string esubtype = EntrySubtype;
				if (esubtype == null)
					validation.ReportMissingRequiredEntry();

				//rect
				validation.Start("Rect");
				RectangleElement erect = EntryRect;
				if (erect == null)
					validation.ReportMissingRequiredEntry();
				if (erect != null)
					erect.Validate(validation);

				//contents
				validation.Start("Contents");
				string econtents = EntryContents;

				//p
				validation.Start("P");
				PageObjectElement ep = EntryP;
				if (ep != null)
				{
					if (ep.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					ep.Validate(validation);
				}

				//NM
				validation.Start("NM");
				string enm = EntryNM;

				//M
				validation.Start("M");
				string em = EntryM;

				//F
				validation.Start("F");
				int? ef = EntryF;

				//AP
				validation.Start("AP");
				var eap = EntryAP;
				if (eap != null) 
					eap.Validate(validation);


				//AS
				validation.Start("AS");
				var eas = EntryAS;

				//Border
				validation.Start("Border");
				var eborder = EntryBorder;
				if(eborder != null)
				{
					int count = eborder.Count;
					try
					{
						mEntryBorder.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var elem = eborder[i];
							if(elem != null)
								elem.Validate(validation);
						}
					}
					finally
					{
						mEntryBorder.ValidationContext = null;
					}
				}

				//C
				validation.Start("C");
				var ec = EntryC;
				if(ec != null)
				{
					int count = ec.Count;
					try
					{
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var elem = ec[i];
							if (elem < 0.0)
								validation.ReportIncorrectEntryValue((elem).ToString());
							if (elem > 1.0)
								validation.ReportIncorrectEntryValue((elem).ToString());
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}

				//StructParent
				validation.Start("StructParent");
				int? estructparent = EntryStructParent;

				//OC
				validation.Start("OC");
				var eoc = EntryOC;
				if (eoc != null)
					if (eoc is Element) (eoc as Element).Validate(validation);

				//Page
				validation.Start("Page");
				int? epage = EntryPage;

				//AF
				validation.Start("AF");
				var eaf = EntryAF;
				if (eaf != null)
				{
					int count = eaf.Count;
					try
					{
						mEntryAF.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var elem = eaf[i];
							if (elem != null)
								elem.Validate(validation);
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}

				//ca
				validation.Start("ca");
				double? eca = Entry_ca;

				//CA
				validation.Start("CA");
				double? Eca = EntryCA;

				//BM
				validation.Start("BM");
				string ebm = EntryBM;
				if(ebm != null)
					switch(ebm)
                    {
						case "Normal":
						case "Multiply":
						case "Screen":
						case "Overlay":
						case "Darken":
						case "Lighten":
						case "ColorDodge":
						case "ColorBurn":
						case "HardLight":
						case "SoftLight":
						case "Difference":
						case "Exclusion":
						case "Hue":
						case "Saturation":
						case "Color":
						case "Luminosity":
						case "Compatible":
						break;
						default:
						    validation.ReportIncorrectEntryValue(ebm);
							break;
					}

				//Lang
				validation.Start("Lang");
				string elang = EntryLang;
				return;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region PDF Context

		/// <summary>
		/// Helper function to compute the appearance entry version correctly.
		/// </summary>
		/// <param name="a">PDF version to use.</param>
		/// <returns>Correct PDF version.</returns>
		private PDFVersion GetAppearanceVersion(PDFVersion a)
		{
			if (EntryAP != null)
				return a;
			var subtype = EntrySubtype;
			if (subtype == "Popup" || subtype == "Link")
				return a;
			var rect = EntryRect;
			if (rect == null || 
				NumAtom.Encode(rect.Elements[0]) == NumAtom.Encode(rect.Elements[2]) || 
				NumAtom.Encode(rect.Elements[1]) == NumAtom.Encode(rect.Elements[3]))
				return a;
			return a | PDFVersion.PDF20Deprecated;
		}

		#endregion PDF Context

		#region PDF Elements

		/// <summary>
		/// Gets or sets the type of the annotation element.
		/// </summary>
		/// <remarks>Annotation type should be "Annot". Do not set directly.</remarks>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		/// <summary>
		/// Gets or sets the subtype of the annotation element.
		/// </summary>
		/// <remarks>Annotation subtype determines what the annotation will be displayed on screen. Do not set yourself.</remarks>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRect = null;

		/// <summary>
		/// Gets or sets the rectangle element of this annotation.
		/// </summary>
		/// <remarks>
		/// This entry defines the item's location on the PDF page. It is
		/// the outer bounding box for some subtype.
		/// </remarks>
		public RectangleElement EntryRect
		{
			get
			{
				if (mEntryRect == null)
					mEntryRect = GetElement<RectangleElement>("Rect");
				return mEntryRect;
			}
			set { mEntryRect = SetElement<RectangleElement>("Rect", false, null, value); }
		}
		/// <summary>
		/// Gets or sets the text element for this annotation.
		/// </summary>
		/// <remarks>
		/// This entry specifies the contents to be displayed on annotation. This entry is required otherwise it will not be displayed. Might not be used if AP entry is present.
		/// </remarks>
		public string EntryContents
		{
			get { return GetString("Contents"); }
			set { SetString("Contents", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP = null;
		/// <summary>
		/// Gets or sets the page object that contains this annotation.
		/// </summary>
		/// <remarks>
		/// This entry points to the page that contains this annotation. Not set in form widget annotations.
		/// </remarks>
		/// <since>7.5</since>
		public PageObjectElement EntryP
		{
			get
			{
				if (mEntryP == null)
					mEntryP = GetElement<PageObjectElement>("P", true);
				return mEntryP;
			}
			set { mEntryP = SetElement<PageObjectElement>("P", true, null, value); }
		}

		/// <summary>
		/// Gets or sets a unique identifier for this annotation.
		/// </summary>
		/// <remarks>
		/// Only required if annotation is referred by other annotations in the document, such as
		/// a Popup annotation. In this situation, this element would need to have a unique name.
		/// </remarks>
		public string EntryNM
		{
			get { return GetString("NM"); }
			set { SetString("NM", value); }
		}
		/// <summary>
		/// Gets or sets the last modified time of this annotation.
		/// </summary>
		public string EntryM
		{
			get { return GetString("M"); }
			set { SetString("M", value); }
		}
		/// <summary>
		/// Gets or sets the flags for this annotation.
		/// </summary>
		/// <remarks>
		/// This element determines a set of different characteristics of a PDF annotation.
		/// </remarks>
		public int? EntryF
		{
			get { return GetNum("F"); }
			set { SetNum("F", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAP = null;
		/// <summary>
		/// Gets or sets the appearance definition for this annotation.
		/// </summary>
		/// <remarks>
		/// This entry might not be present. This entry is required if stream elements in the AP dictionary contains a Ref element.
		/// </remarks>
		public AppearanceElement EntryAP
		{
			get
			{
				if (mEntryAP == null)
					mEntryAP = GetElement<AppearanceElement>("AP");
				return mEntryAP;
			}
			set { mEntryAP = SetElement<AppearanceElement>("AP", false, null, value); }
		}
		/// <summary>
		/// Gets or sets the appearance state of this annotation.
		/// </summary>
		/// <remarks>
		/// If an appearance dictionary contains multiple state, this indicates which one is the current one.
		/// </remarks>
		public string EntryAS
		{
			get { return GetName("AS"); }
			set { SetName("AS", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryBorder = null;
		/// <summary>
		/// Gets or sets the border array element.
		/// </summary>
		/// <remarks>
		/// The second element defines the line width, and the third/fourth elements define the dash length and gap.
		/// </remarks>
		public ArrayElement<Element> EntryBorder
		{
			get
			{
				if (mEntryBorder == null)
					mEntryBorder = GetArrayElement<Element>("Border");
				return mEntryBorder;
			}
			set { mEntryBorder = SetArrayElement<Element>("Border", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC = null;
		/// <summary>
		/// Gets or sets the color array element.
		/// </summary>
		/// <remarks>
		/// This entry defines the color of this item and background color of appearance, which is drawn on the page, after the closing of the popup. Array length defines color space, 
		/// 0 would be transparent, 1 - DeviceGray, 3 - DeviceRGB, 4 - DeviceCMYK. Any element of this array must be within range of [0,1]
		/// </remarks>
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null)
					mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
				return mEntryC;
			}
			set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
		}
		/// <summary>
		/// Gets or sets the numeric key of this annotation in structural tree.
		/// </summary>
		public int? EntryStructParent
		{
			get { return GetNum("StructParent"); }
			set { SetNum("StructParent", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryOC = null;
		/// <summary>
		/// Gets or sets the optional content property of this annotation.
		/// </summary>
		public Element EntryOC
		{
			get
			{
				if(mEntryOC == null)
				{
					var oc = DictAtom["OC"];
					var ocd = Host.Resolve(oc);
					if(ocd != null)
                    {
						if(ocd is DictAtom && (((DictAtom)ocd)["Type"] is NameAtom && ((NameAtom)((DictAtom)ocd)["Type"]).Text == "OCG"))
							mEntryOC = GetElement<OptionalContentGroupElement>("OC");
						else
							mEntryOC = GetElement<OptionalContentMembershipElement>("OC");
					}
				}
				return mEntryOC;
			}
			set
			{
				if (value is OptionalContentGroupElement)
					mEntryOC = SetElement<OptionalContentGroupElement>("OC", false, null, value as OptionalContentGroupElement);
				else if(value is OptionalContentMembershipElement)
					mEntryOC = SetElement<OptionalContentMembershipElement>("OC", false, null, value as OptionalContentMembershipElement);
				else if(value != null)
					mEntryOC = SetElement<Element>("OC", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryOC = SetElement<Element>("OC", false, null, (Element)null);
			}
		}
		/// <summary>
		/// Gets or sets the zero-based page index of the page containing this annotation.
		/// </summary>
		public int? EntryPage
		{
			get { return GetNum("Page"); }
			set { SetNum("Page", value); }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF = null;
		/// <summary>
		/// Gets or sets an array of FileSpecification elements associated with this annotation compontent.
		/// </summary>
		/// <remarks>
		/// This entry specifies an arra of PDF file specification objects used in this annotation.
		/// </remarks>
		/// <since>9.2</since>
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF == null)
					mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
		/// <summary>
		/// Gets or sets the opacity of the non-stroking operations of this annotation on the page.
		/// </summary>
		/// <remarks>
		/// This value range from 0.0 (completely transparent) to 1.0 (completely opaque)
		/// </remarks>
		/// <since>9.9</since>
		public double? Entry_ca
		{
			get { return GetReal("ca"); }
			set { SetReal("ca", value); }
		}
		/// <summary>
		/// Gets or sets the opacity of the stroking operation of this annotation on the page.
		/// </summary>
		/// <remarks>
		/// This value range from 0.0 (completely transparent) to 1.0 (completely opaque)
		/// </remarks>
		/// <since>9.9</since>
		public double? EntryCA
		{
			get { return GetReal("CA"); }
			set { SetReal("CA", value); }
		}
		/// <summary>
		/// Gets or sets a name specifying the blend mode to be used when drawing this annotation.
		/// </summary>
		/// <since>9.9</since>
		public string EntryBM
		{
			get { return GetName("BM"); }
			set { SetName("BM", value); }
		}
		/// <summary>
		/// Gets or sets the language identifier for this annotation.
		/// </summary>
		public string EntryLang
		{
			get { return GetString("Lang"); }
			set { SetString("Lang", value); }
		}

		#endregion

		#region Internal housekeeping

		/// <summary>
		/// Clear internal cache.
		/// </summary>
		override public void ClearCache()
		{
			base.ClearCache();
			mEntryRect = null;
			mEntryP = null;
			mEntryAP = null;
			mEntryBorder = null;
			mEntryC = null;
			mEntryOC = null;
			mEntryAF = null;
		}

		#endregion
	}
}
