using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	///An indirect object that describes the location of a page piece in a document.
	/// </summary>
	public class PagePieceDataElement:Element {
		/// <summary>
		///(Optional) Information private to the application that created the original page piece.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPrivate;
		/// <summary>
		///Creates a new, floating, page piece data element.
		/// </summary>
		///<remarks>
		///<para>
		///This constructor creates a shadow element which does not yet has a
		///valid state. To complete creation you must call <see cref="Element.Create(Doc)"/>
		///with an appropriate document. This method is useful for creating
		///document records, such as an annotations or a pages, which cannot
		///easily be created until the target document is known. </para>
		///</remarks>
		public PagePieceDataElement():base() {
		}
		public PagePieceDataElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(ErrorInvalidInitializer);
		}
		// construct this element over an indirect object
		public PagePieceDataElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(ErrorInvalidInitializer_IndirectObject);
		}
		/// <param name="relation">The element to act as the creation relation.</param>
		/// <param name="options">Whether the new element should be direct or indirect.</param>
		public PagePieceDataElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			// Default leaves Indirect as the base constructor set it; only an explicit option
			// overrides it.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// The new element is created in the relation's host document, not attached to the
			// relation itself.
			Create(relation.Host);
		}
		/// <remarks>
		///Verifies the atom is <see cref="DictAtom"/>.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			// The base assignment runs first, so Atom is only tested after it has been set; a
			// non-dictionary atom makes the constructors above throw.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<PagePieceDataElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
					"LastModified"
				});
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class wins for entries it knows; PDFVersion.None means it does not, and
			// unknown names fall through and still return None.
			PDFVersion result=base.GetEntryVersion(entry); if (result!=PDFVersion.None) return result;
			switch (entry) {
				case "LastModified": result=PDFVersion.PDF10; break;
				case "Private": result=PDFVersion.PDF10; break;
			}
			return result;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so that nested calls below can use it; it is cleared
				// again in finally.
				ValidationContext=validation;
				validation.Start("LastModified");
				// Only presence is checked, not the format of the date string.
				if (EntryLastModified==null) validation.ReportMissingRequiredEntry();
				validation.Start("Private");
				{	Element el;
				if ((el=EntryPrivate)!=null) {
						// Private is only marked as seen through its reference, not validated in
						// depth.
						if (ValidationContext!=null) ValidationContext.Seen(el.Ref);
				}	}
			}
			catch (Exception exception) {
				// Any exception during validation is turned into a report on this element rather
				// than propagating to the caller.
				validation.ReportException(this,exception);
			}
			finally {
				ValidationContext=null;
				// Runs whether validation finished normally, threw or returned early, keeping
				// Start and Finish paired.
				validation.Finish(this);
			}
		}
		/// <summary>
		///(Required) A string containing the date and time that the referenced placed graphic was last modified.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetString("LastModified")</code>
		///and/or
		///<code>SetString("LastModified", ...)</code>.
		///</para>
		/// </remarks>
		public string EntryLastModified{get{return GetString("LastModified");}set{SetString("LastModified",value);}}
		/// <summary>
		///(Optional) Information private to the application that created the original page piece.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetElement&lt;Element&gt;("Private", false, null)</code>
		///and/or
		///<code>SetElement&lt;Element&gt;("Private", false, null, value)</code>.
		///</para>
		/// </remarks>
		public Element EntryPrivate{get{if (mEntryPrivate==null) mEntryPrivate=GetElement<Element>("Private",false,null); return mEntryPrivate;}set{mEntryPrivate=SetElement<Element>("Private",false,null,value);}}
		/// <summary>
		/// Drops the cached Private element so the next read goes back to the dictionary, for
		/// example after the underlying atom changes.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryPrivate=null;
		}
	}
}
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	///A node in a page tree.
	/// </summary>
	public class PageTreeNodeElement:Element {
		/// <summary>
		///(Required except in root node) The page tree node's parent.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent;
		/// <summary>
		///(Required) An array of indirect references to the immediate children of this node.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryKids;
		/// <summary>
		///(Optional) Resource dictionary for the currently active resources at all pages in this node
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		/// <summary>
		///(Optional) A rectangle expressed in default user space units, defining the boundaries of the
		///physical medium on which the page is intended to be displayed or printed.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox;
		/// <summary>
		///(Optional) A rectangle expressed in default user space units, defining the visible region of
		///default user space.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mValidateAsRoot;
		/// <summary>
		///Creates a new, floating, page tree node element.
		/// </summary>
		///<remarks>
		///<para>
		///This constructor creates a shadow element which does not yet has a
		///valid state. To complete creation you must call <see cref="Element.Create(Doc)"/>
		///with an appropriate document. This method is useful for creating
		///document records, such as an annotations or a pages, which cannot
		///easily be created until the target document is known. </para>
		///</remarks>
		public PageTreeNodeElement():base() {
			// Page tree nodes default to indirect, so only an explicit CreationOptions.Direct in
			// the relation constructor makes one direct.
			Indirect=true;
		}
		public PageTreeNodeElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(ErrorInvalidInitializer);
		}
		// construct this element over an indirect object
		public PageTreeNodeElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(ErrorInvalidInitializer_IndirectObject);
		}
		/// <param name="relation">The element to act as the creation relation.</param>
		/// <param name="options">Whether the new element should be direct or indirect.</param>
		public PageTreeNodeElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			// Default keeps the indirect setting made by the parameterless constructor.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <remarks>
		///Verifies the atom is <see cref="DictAtom"/>.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<PageTreeNodeElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
					"Type",
					"Parent",
					"Kids",
					"Count"
				});
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class answers first; entries unknown to both return PDFVersion.None.
			PDFVersion result=base.GetEntryVersion(entry); if (result!=PDFVersion.None) return result;
			switch (entry) {
				case "Type": result=PDFVersion.PDF10; break;
				case "Parent": result=PDFVersion.PDF10; break;
				case "Kids": result=PDFVersion.PDF10; break;
				case "Count": result=PDFVersion.PDF10; break;
				case "Resources": result=PDFVersion.PDF10; break;
				case "MediaBox": result=PDFVersion.PDF10; break;
				case "CropBox": result=PDFVersion.PDF10; break;
				case "Rotate": result=PDFVersion.PDF10; break;
			}
			return result;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool ValidateAsRoot {get{return mValidateAsRoot;}set{mValidateAsRoot=value;}}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("Type");
				{	string txt;
				// A missing Type and a Type other than Pages are reported differently: missing
				// entry versus incorrect value.
				if ((txt=EntryType)==null) validation.ReportMissingRequiredEntry();
				else if (txt!="Pages") validation.ReportIncorrectEntryValue(txt);}
				validation.Start("Parent");
				{	PageTreeNodeElement el=EntryParent;
				// A root node must not carry Parent and every other node must, so the same entry
				// is reported as unknown in one case and as missing in the other.
				if (ValidateAsRoot) {
					if (el!=null) validation.ReportUnknownEntryName("Parent");
				}
				else {
					if (el==null) validation.ReportMissingRequiredEntry();
				}
				// Whether or not the presence check passed, a Parent that is present is still
				// checked for being an indirect reference and then validated in turn, so
				// validation climbs towards the root.
				if (el!=null) {
						if (el.Ref==null) if (ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
						el.Validate(validation);
				}}
				validation.Start("Kids");
				{	ArrayElement<Element> list=EntryKids;
				if (list==null) validation.ReportMissingRequiredEntry();
				if (list!=null) {
						int cnt=list.Count;
						try {
							// Relies on the EntryKids getter above having filled mEntryKids; the
							// context lets the array report against this validation run.
							mEntryKids.ValidationContext=ValidationContext;
							for (int i=0;i<cnt;i++) {
								Element value=list[i];
								// Null items are skipped here and are not reported as errors.
								if (value!=null) value.Validate(validation);
							}
						}
						finally {
							// Cleared in finally so the cached array never keeps a context from a
							// run that has ended, even when a child throws.
							mEntryKids.ValidationContext=null;
						}
				}}
				validation.Start("Count");
				// Only presence is checked; Count is not compared with the number of Kids.
				if (!EntryCount.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("Resources");
				{	ResourceElement el=EntryResources;
				if (el!=null) el.Validate(validation);}
				validation.Start("MediaBox");
				{	RectangleElement el=EntryMediaBox;
				if (el!=null) el.Validate(validation);}
				validation.Start("CropBox");
				{	RectangleElement el=EntryCropBox;
				if (el!=null) el.Validate(validation);}
				validation.Start("Rotate");
				// Rotate is only read, not checked; reading it inside the try means any exception
				// it raises is reported against this node.
				_=EntryRotate;
			}
			catch (Exception exception) {
				validation.ReportException(this,exception);
			}
			finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		///(Required; inheritable) The type of page tree node.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetName("Type")</code>
		///and/or
		///<code>SetName("Type", ...)</code>.
		///</para>
		/// </remarks>
		public string EntryType{get{return GetName("Type");}set{SetName("Type",value);}}
		/// <summary>
		///(Required except in root node; must be an indirect reference) The page tree node's parent.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetElement&lt;PageTreeNodeElement&gt;("Parent", true, null)</code>
		///and/or
		///<code>SetElement&lt;PageTreeNodeElement&gt;("Parent", true, null, value)</code>.
		///</para>
		/// </remarks>
		public PageTreeNodeElement EntryParent{get{if (mEntryParent==null) mEntryParent=GetElement<PageTreeNodeElement>("Parent",true,null); return mEntryParent;}set{mEntryParent=SetElement<PageTreeNodeElement>("Parent",true,null,value);}}
		/// <summary>
		///(Required; must be an indirect reference) An array of indirect references (PageTreeNodeElement or PageElement) to the immediate children of this node.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetArrayElement&lt;Element&gt;("Kids", true, false, false, ElementFactories.PageOrPageNodeFactory);</code>
		///and/or
		///<code>SetArrayElement&lt;Element&gt;("Kids", true, false, false, ElementFactories.PageOrPageNodeFactory, ...)</code>.
		///</para>
		/// </remarks>
		public ArrayElement<Element> EntryKids{get{if (mEntryKids==null) mEntryKids=GetArrayElement<Element>("Kids",true,false,false,ElementFactories.PageOrPageNodeFactory); return mEntryKids;}set{mEntryKids=SetArrayElement<Element>("Kids",true,false,false,ElementFactories.PageOrPageNodeFactory,value);}}
		/// <summary>
		///(Required) The number of leaf nodes (page objects) that are descendants of this node within the page tree.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetNum("Count")</code>
		///and/or
		///<code>SetNum("Count", ...)</code>.
		///</para>
		/// </remarks>
		public int? EntryCount{get{return GetNum("Count");}set{SetNum("Count",value);}}
		/// <summary>
		///(Optional; inheritable) Resource dictionary for the currently active resources at all pages in this node
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetElement&lt;ResourceElement&gt;("Resources", false, null)</code>
		///and/or
		///<code>SetElement&lt;ResourceElement&gt;("Resources", false, null, value)</code>.
		///</para>
		/// </remarks>
		public ResourceElement EntryResources{get{if (mEntryResources==null) mEntryResources=GetElement<ResourceElement>("Resources",false,null); return mEntryResources;}set{mEntryResources=SetElement<ResourceElement>("Resources",false,null,value);}}
		/// <summary>
		///(Optional; inheritable) A rectangle expressed in default user space units, defining the boundaries of the
		///physical medium on which the page is intended to be displayed or printed.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetElement&lt;RectangleElement&gt;("MediaBox", false, null)</code>
		///and/or
		///<code>SetElement&lt;RectangleElement&gt;("MediaBox", false, null, value)</code>.
		///</para>
		/// </remarks>
		public RectangleElement EntryMediaBox{get{if (mEntryMediaBox==null) mEntryMediaBox=GetElement<RectangleElement>("MediaBox",false,null); return mEntryMediaBox;}set{mEntryMediaBox=SetElement<RectangleElement>("MediaBox",false,null,value);}}
		/// <summary>
		///(Optional; inheritable) A rectangle expressed in default user space units, defining the visible region of
		///default user space.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetElement&lt;RectangleElement&gt;("CropBox", false, null)</code>
		///and/or
		///<code>SetElement&lt;RectangleElement&gt;("CropBox", false, null, value)</code>.
		///</para>
		/// </remarks>
		public RectangleElement EntryCropBox{get{if (mEntryCropBox==null) mEntryCropBox=GetElement<RectangleElement>("CropBox",false,null); return mEntryCropBox;}set{mEntryCropBox=SetElement<RectangleElement>("CropBox",false,null,value);}}
		/// <summary>
		///(Optional; inheritable) The number of degrees by which the page should be rotated clockwise when displayed or printed. The value must be a multiple of 90. Default value: 0.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetNum("Rotate")</code>
		///and/or
		///<code>SetNum("Rotate", ...)</code>.
		///</para>
		/// </remarks>
		public int? EntryRotate{get{return GetNum("Rotate");}set{SetNum("Rotate",value);}}
		/// <summary>
		/// Every cached child element is dropped so later reads come from the dictionary again;
		/// Count, Type and Rotate are never cached and need no reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryParent=null;
			this.mEntryKids=null;
			this.mEntryResources=null;
			this.mEntryMediaBox=null;
			this.mEntryCropBox=null;
		}
	}
}
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	///A dictionary containing options controlling how the PDF417 was created.
	/// </summary>
	public class PaperMetaDataGenerationParametersElement:Element {
		/// <summary>
		///Creates a new, floating, paper meta data generation parametere element.
		/// </summary>
		///<remarks>
		///<para>
		///This constructor creates a shadow element which does not yet has a
		///valid state. To complete creation you must call <see cref="Element.Create(Doc)"/>
		///with an appropriate document. This method is useful for creating
		///document records, such as an annotations or a pages, which cannot
		///easily be created until the target document is known. </para>
		///</remarks>
		public PaperMetaDataGenerationParametersElement():base() {
		}
		public PaperMetaDataGenerationParametersElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(ErrorInvalidInitializer);
		}
		// construct this element over an indirect object
		public PaperMetaDataGenerationParametersElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(ErrorInvalidInitializer_IndirectObject);
		}
		/// <param name="relation">The element to act as the creation relation.</param>
		/// <param name="options">Whether the new element should be direct or indirect.</param>
		public PaperMetaDataGenerationParametersElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <remarks>
		///Verifies the atom is <see cref="DictAtom"/>.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<PaperMetaDataGenerationParametersElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
					"Type",
					"Version",
					"Symbology",
					"Width",
					"Height",
					"XSymWidth",
					"XSymHeight",
					"ECC",
					"NCodeWordRow",
					"NCodeWordCol"
				});
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			// NCodeWordRow and NCodeWordCol report PDF 1.0 while the other listed entries report
			// PDF 1.7 extension level 3.
			PDFVersion result=base.GetEntryVersion(entry); if (result!=PDFVersion.None) return result;
			switch (entry) {
				case "Type": result=PDFVersion.PDF17Extension3; break;
				case "Version": result=PDFVersion.PDF17Extension3; break;
				case "Resolution": result=PDFVersion.PDF17Extension3; break;
				case "Caption": result=PDFVersion.PDF17Extension3; break;
				case "Symbology": result=PDFVersion.PDF17Extension3; break;
				case "Width": result=PDFVersion.PDF17Extension3; break;
				case "Height": result=PDFVersion.PDF17Extension3; break;
				case "XSymWidth": result=PDFVersion.PDF17Extension3; break;
				case "XSymHeight": result=PDFVersion.PDF17Extension3; break;
				case "ECC": result=PDFVersion.PDF17Extension3; break;
				case "NCodeWordRow": result=PDFVersion.PDF10; break;
				case "NCodeWordCol": result=PDFVersion.PDF10; break;
			}
			return result;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("Type");
				{	string txt;
				// Type must be present and exactly PaperMetaDataGenerationParameters.
				if ((txt=EntryType)==null) validation.ReportMissingRequiredEntry();
				else if (txt!="PaperMetaDataGenerationParameters") validation.ReportIncorrectEntryValue(txt);}
				validation.Start("Version");
				if (!EntryVersion.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("Resolution");
				// EntryResolution - Optional
				_=EntryResolution;
				validation.Start("Caption");
				// EntryCaption - Optional
				_=EntryCaption;
				validation.Start("Symbology");
				{	string txt=EntrySymbology;
				// Symbology must be present and one of PDF417, MaxiCode TLV or XImage.
				if (txt==null) validation.ReportMissingRequiredEntry();
				else if (txt!="PDF417" && txt!="MaxiCode TLV" && txt!="XImage" && txt!=null) validation.ReportIncorrectEntryValue(txt);}
				validation.Start("Width");
				if (!EntryWidth.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("Height");
				if (!EntryHeight.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("XSymWidth");
				if (!EntryXSymWidth.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("XSymHeight");
				if (!EntryXSymHeight.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("ECC");
				// ECC and the code word counts are optional and are only read, not range checked.
				_=EntryECC;
				validation.Start("NCodeWordRow");
				_=EntryNCodeWordRow;
				validation.Start("NCodeWordCol");
				_=EntryNCodeWordCol;
			}
			catch (Exception exception) {
				validation.ReportException(this,exception);
			}
			finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		///(Required) The type name, which should be PaperMetaDataGenerationParameters for this type of generation parameter dictionary.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetName("Type")</code>
		///and/or
		///<code>SetName("Type", ...)</code>.
		///</para>
		/// </remarks>
		public string EntryType{get{return GetName("Type");}set{SetName("Type",value);}}
		/// <summary>
		///(Required) The version number for the represented data format. Only version 1.0 is currently supported.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("Version")</code>
		///and/or
		///<code>SetReal("Version", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryVersion{get{return GetReal("Version");}set{SetReal("Version",value);}}
		/// <summary>
		///(Optional) The resolution of the scanning device in pixels per inch (PPI) or dots per inch (DPI)
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("Resolution")</code>
		///and/or
		///<code>SetReal("Resolution", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryResolution{get{return GetReal("Resolution");}set{SetReal("Resolution",value);}}
		/// <summary>
		///(Optional) An identifier for what the content in the data portion of stream represents.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetString("Caption")</code>
		///and/or
		///<code>SetString("Caption", ...)</code>.
		///</para>
		/// </remarks>
		public string EntryCaption{get{return GetString("Caption");}set{SetString("Caption",value);}}
		/// <summary>
		///(Required) The barcode bar code type.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetName("Symbology")</code>
		///and/or
		///<code>SetName("Symbology", ...)</code>.
		///</para>
		/// </remarks>
		public string EntrySymbology{get{return GetName("Symbology");}set{SetName("Symbology",value);}}
		/// <summary>
		///(Required) The barth width of the X pattern in units of 0.003 inches, per Code 128 format. A minimum value of 2 is required for unknown X-dimension systems.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("Width")</code>
		///and/or
		///<code>SetReal("Width", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryWidth{get{return GetReal("Width");}set{SetReal("Width",value);}}
		/// <summary>
		///(Required) The height in units of 0.003 inches per Code 128 format.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("Height")</code>
		///and/or
		///<code>SetReal("Height", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryHeight{get{return GetReal("Height");}set{SetReal("Height",value);}}
		/// <summary>
		///(Required) The width in “Xsym” units (i.e., module width in PDF417) as defined per Tables 11 and 12 of ISO 15438 [PDF417]. Note that although 2D bar code symbologies like PDF417 do not have a fundamental Xsym in two dimensions,
		///ISO defines a Xsym equivalent that generally represents the width of a single narrow element for purposes of defining and validating 2D bar code symbology specifications.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("XSymWidth")</code>
		///and/or
		///<code>SetReal("XSymWidth", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryXSymWidth{get{return GetReal("XSymWidth");}set{SetReal("XSymWidth",value);}}
		/// <summary>
		///(Required) The height in units of “Xsym” height for the representing the PDF417 barcode..
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("XSymHeight")</code>
		///and/or
		///<code>SetReal("XSymHeight", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryXSymHeight{get{return GetReal("XSymHeight");}set{SetReal("XSymHeight",value);}}
		/// <summary>
		///(Optional) The error correction level.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("ECC")</code>
		///and/or
		///<code>SetReal("ECC", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryECC{get{return GetReal("ECC");}set{SetReal("ECC",value);}}
		/// <summary>
		///(Optional) MaxiCode Only: The number of rows in table to include in code
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("NCodeWordRow")</code>
		///and/or
		///<code>SetReal("NCodeWordRow", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryNCodeWordRow{get{return GetReal("NCodeWordRow");}set{SetReal("NCodeWordRow",value);}}
		/// <summary>
		///(Optional) MaxiCode Only: The number of columns in table to include in code
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetReal("NCodeWordCol")</code>
		///and/or
		///<code>SetReal("NCodeWordCol", ...)</code>.
		///</para>
		/// </remarks>
		public double? EntryNCodeWordCol{get{return GetReal("NCodeWordCol");}set{SetReal("NCodeWordCol",value);}}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	///A dictionary containing operands to be used in place in operators that expected one or
	///more of the operands to occur before the operator.
	/// </summary>
	public class ParameterElement:Element {
		/// <summary>
		///Creates a new, floating, parameter element.
		/// </summary>
		///<remarks>
		///<para>
		///This constructor creates a shadow element which does not yet has a
		///valid state. To complete creation you must call <see cref="Element.Create(Doc)"/>
		///with an appropriate document. This method is useful for creating
		///document records, such as an annotations or a pages, which cannot
		///easily be created until the target document is known. </para>
		///</remarks>
		public ParameterElement():base() {
		}
		public ParameterElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(ErrorInvalidInitializer);
		}
		// construct this element over an indirect object
		public ParameterElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(ErrorInvalidInitializer_IndirectObject);
		}
		/// <param name="relation">The element to act as the creation relation.</param>
		/// <param name="options">Whether the new element should be direct or indirect.</param>
		public ParameterElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <remarks>
		///Verifies the atom is <see cref="DictAtom"/>.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<ParameterElement>(this,Indirect);
		}
		/// <summary>
		/// No entries are cached by this class, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	///Specifies a color space in which pattern colors are to be specified,
	///and develops the color values used to paint the pattern.
	/// </summary>
	public class PatternColorSpaceElement:ColorSpaceElement {
		/// <summary>
		///Creates a new, floating, pattern color space element.
		/// </summary>
		///<remarks>
		///<para>
		///This constructor creates a shadow element which does not yet has a
		///valid state. To complete creation you must call <see cref="Element.Create(Doc)"/>
		///with an appropriate document. This method is useful for creating
		///document records, such as an annotations or a pages, which cannot
		///easily be created until the target document is known. </para>
		///</remarks>
		public PatternColorSpaceElement():base() {
		}
		public PatternColorSpaceElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(ErrorInvalidInitializer);
		}
		// construct this element over an indirect object
		public PatternColorSpaceElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(ErrorInvalidInitializer_IndirectObject);
		}
		/// <param name="relation">The element to act as the creation relation.</param>
		/// <param name="options">Whether the new element should be direct or indirect.</param>
		public PatternColorSpaceElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <remarks>
		///Verifies the atom is <see cref="ArrayAtom"/> or <see cref="NameAtom"/>.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			// Both the array form and the bare name form are accepted, so every member below must
			// cope with ArrayAtom or NameAtom being null.
			return base.Assign(atom,host) && (Atom is ArrayAtom || Atom is NameAtom);
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			// Any entry the base class does not recognise is reported as needing PDF 1.2, since
			// this class names no individual entries.
			PDFVersion result=base.GetEntryVersion(entry); if (result!=PDFVersion.None) return result;
			return PDFVersion.PDF12;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be validated now, and the early
				// return still passes through the finally block, so Finish is always paired with
				// Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				// Entries here are positions in the array, so index 1 is started under the name
				// "1".
				validation.Start("1");
				{	ColorSpaceElement el=EntryUnderlyingColorSpace;
				// Absent in the bare name form and in a one-item array; in those cases nothing is
				// validated.
				if (el!=null) el.Validate(validation);}
			}
			catch (Exception exception) {
				validation.ReportException(this,exception);
			}
			finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		///The underlying color space to be used at the (item 1) index when specifying the pattern space.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetElement&lt;ColorSpaceElement&gt;(1, false, ElementFactories.ColorSpaceFactory)</code>
		///and/or
		///<code>SetElement&lt;ColorSpaceElement&gt;(1, false, ElementFactories.ColorSpaceFactory, value)</code>.
		///</para>
		/// </remarks>
		public ColorSpaceElement EntryUnderlyingColorSpace{get{if (ArrayAtom==null || ArrayAtom.Count<=1) return null; return GetElement<ColorSpaceElement>(1,false,ElementFactories.ColorSpaceFactory);}set{if (ArrayAtom==null && NameAtom!=null) throw new ArgumentException("Underlying color space not currently valid for a PatternColorSpace in this format"); if (ArrayAtom.Count==1) ArrayAtom.Add(new NullAtom()); SetElement<ColorSpaceElement>(1,false,ElementFactories.ColorSpaceFactory,value);}}
	}
}
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	///A pattern element.
	/// </summary>
	public class PatternElement:Element {
		/// <summary>
		///Creates a new, floating, pattern element.
		/// </summary>
		///<remarks>
		///<para>
		///This constructor creates a shadow element which does not yet has a
		///valid state. To complete creation you must call <see cref="Element.Create(Doc)"/>
		///with an appropriate document. This method is useful for creating
		///document records, such as an annotations or a pages, which cannot
		///easily be created until the target document is known. </para>
		///</remarks>
		public PatternElement():base() {
		}
		public PatternElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(ErrorInvalidInitializer);
		}
		// construct this element over an indirect object
		public PatternElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(ErrorInvalidInitializer_IndirectObject);
		}
		/// <param name="relation">The element to act as the creation relation.</param>
		/// <param name="options">Whether the new element should be direct or indirect.</param>
		public PatternElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <remarks>
		///Verifies the atom is <see cref="DictAtom"/>.
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<PatternElement>(this,Indirect);
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			// Type is the only entry this class assigns a version to; others not known by the base
			// return None.
			PDFVersion result=base.GetEntryVersion(entry); if (result!=PDFVersion.None) return result;
			switch (entry) {
				case "Type": result=PDFVersion.PDF10; break;
			}
			return result;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("Type");
				{	string txt;
				// Type is optional here, so a missing Type passes and only a present value other
				// than Pattern is reported.
				if ((txt=EntryType)!="Pattern" && txt!=null) validation.ReportIncorrectEntryValue(txt);}
			}
			catch (Exception exception) {
				validation.ReportException(this,exception);
			}
			finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		///(Optional) The type of PDF object that this dictionary describes; if present, must be Pattern.
		/// </summary>
		///<remarks>
		///<para>
		///This entry is equivalent to calling:
		///<code>GetName("Type")</code>
		///and/or
		///<code>SetName("Type", ...)</code>.
		///</para>
		/// </remarks>
		public string EntryType{get{return GetName("Type");}set{SetName("Type",value);}}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
