/*
 * Wraps one page dictionary of a PDF document as typed properties and checks it against the
 * page-object rules. Reference-valued entries are read lazily through the base Element helpers and
 * cached in protected fields. ClearCache drops those cached wrappers so the next read goes back to
 * the dictionary. Plain values (names, strings, numbers) are read fresh on every access. Validate
 * walks the entries in a fixed order, calling validation.Start before each one. For Resources and
 * MediaBox it falls back to the parent chain before reporting them missing. GetEntryVersion and
 * GetRequiredEntries supply per-key data that builds on the base class's results.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am=WebAlvetor.ABCpdf12.Internal.ampersand;
namespace WebAlvetor.ABCpdf12.Elements {
	///<summary>
	///Reference 3.4.3 Page Objects
	///Version: 1.5
	///</summary>
	public class PageObjectElement : Element {
		#region Entries
		///<summary>
		///Required
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public string EntryType {
			// Name-valued entries are not cached: each get reads the dictionary again and each set
			// writes straight through, which is why no field or ClearCache line exists for them.
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090),value);
			}
		}
		///<summary>
		///Required (see description)
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public PageTreeNodeElement EntryParent {
			// Cached lookup: the dictionary is consulted only while the field is null, so a page
			// with no parent entry repeats the lookup on every read. Once a wrapper is found it is
			// reused until ClearCache or the setter replaces it. The flag passed here is true, as
			// it also is for Thumb and DPart, the other single entries that Validate requires to
			// be indirect references.
			get {
				if (mEntryParent==null) mEntryParent=GetElement<PageTreeNodeElement>(am.bkh(-420760770),true);
				return mEntryParent;
			}
			// The field takes whatever SetElement returns, so a following get hands back that
			// object without another lookup.
			set {
				mEntryParent=SetElement<PageTreeNodeElement>(am.bkh(-420760770),true,null,value);
			}
		}
		/// <summary>
		/// Hidden from debugger variable windows, so inspecting the object shows the property
		/// rather than the raw, possibly still-null cache field.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent;
		///<summary>
		///Recommended if PieceInfo is present
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public string EntryLastModified {
			get {
				return GetString(am.bkh(-420795741));
			}
			set {
				SetString(am.bkh(-420795741),value);
			}
		}
		///<summary>
		///Required (see description)
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ResourceElement EntryResources {
			// Same lazy-cache pattern as EntryParent, but with the flag false. If this page has no
			// own entry, the getter returns null; it does not look at ancestors, and only Validate
			// walks the parent chain.
			get {
				if (mEntryResources==null) mEntryResources=GetElement<ResourceElement>(am.bkh(-420760626),false);
				return mEntryResources;
			}
			set {
				mEntryResources=SetElement<ResourceElement>(am.bkh(-420760626),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		///<summary>
		///Required (see description); inheritable
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public RectangleElement EntryMediaBox {
			// A null result means only that this page's own dictionary lacks the box. Callers that
			// need the effective box must do their own parent walk, as Validate does.
			get {
				if (mEntryMediaBox==null) mEntryMediaBox=GetElement<RectangleElement>(am.bkh(-420783754),false);
				return mEntryMediaBox;
			}
			set {
				mEntryMediaBox=SetElement<RectangleElement>(am.bkh(-420783754),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox;
		///<summary>
		///Optional; inheritable
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public RectangleElement EntryCropBox {
			get {
				if (mEntryCropBox==null) mEntryCropBox=GetElement<RectangleElement>(am.bkh(-420746865),false);
				return mEntryCropBox;
			}
			set {
				mEntryCropBox=SetElement<RectangleElement>(am.bkh(-420746865),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox;
		///<summary>
		///Optional
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public RectangleElement EntryBleedBox {
			get {
				if (mEntryBleedBox==null) mEntryBleedBox=GetElement<RectangleElement>(am.bkh(-420746759),false);
				return mEntryBleedBox;
			}
			set {
				mEntryBleedBox=SetElement<RectangleElement>(am.bkh(-420746759),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBleedBox;
		///<summary>
		///Optional
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public RectangleElement EntryTrimBox {
			get {
				if (mEntryTrimBox==null) mEntryTrimBox=GetElement<RectangleElement>(am.bkh(-420746776),false);
				return mEntryTrimBox;
			}
			set {
				mEntryTrimBox=SetElement<RectangleElement>(am.bkh(-420746776),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryTrimBox;
		///<summary>
		///Optional
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public RectangleElement EntryArtBox {
			get {
				if (mEntryArtBox==null) mEntryArtBox=GetElement<RectangleElement>(am.bkh(-420746790),false);
				return mEntryArtBox;
			}
			set {
				mEntryArtBox=SetElement<RectangleElement>(am.bkh(-420746790),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryArtBox;
		///<summary>
		///Optional; PDF 1.4
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public BoxColorInformationElement EntryBoxColorInfo {
			get {
				if (mEntryBoxColorInfo==null) mEntryBoxColorInfo=GetElement<BoxColorInformationElement>(am.bkh(-420783796),false);
				return mEntryBoxColorInfo;
			}
			set {
				mEntryBoxColorInfo=SetElement<BoxColorInformationElement>(am.bkh(-420783796),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BoxColorInformationElement mEntryBoxColorInfo;
		///<summary>
		///Optional
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ArrayElement<StreamElement> EntryContents {
			// Unlike the other array entries, Contents passes true for both flags. The cached
			// array object is the one whose ValidationContext Validate sets and clears through
			// mEntryContents.
			get {
				if (mEntryContents==null) mEntryContents=GetArrayElement<StreamElement>(am.bkh(-420743852),true,true);
				return mEntryContents;
			}
			set {
				mEntryContents=SetArrayElement<StreamElement>(am.bkh(-420743852),true,true,false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryContents;
		///<summary>
		///Optional; inheritable
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public int? EntryRotate {
			// Read fresh on every access as a nullable int; null means the key is absent.
			get {
				return GetNum(am.bkh(-420797949));
			}
			set {
				SetNum(am.bkh(-420797949),value);
			}
		}
		///<summary>
		///Optional; PDF 1.4
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public GroupAttributesElement EntryGroup {
			get {
				if (mEntryGroup==null) mEntryGroup=GetElement<GroupAttributesElement>(am.bkh(-420790510),false);
				return mEntryGroup;
			}
			set {
				mEntryGroup=SetElement<GroupAttributesElement>(am.bkh(-420790510),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected GroupAttributesElement mEntryGroup;
		///<summary>
		///Optional
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ImageXObjectElement EntryThumb {
			get {
				if (mEntryThumb==null) mEntryThumb=GetElement<ImageXObjectElement>(am.bkh(-420796191),true);
				return mEntryThumb;
			}
			set {
				mEntryThumb=SetElement<ImageXObjectElement>(am.bkh(-420796191),true,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb;
		///<summary>
		///Optional; PDF 1.1
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ArrayElement<BeadElement> EntryB {
			get {
				if (mEntryB==null) mEntryB=GetArrayElement<BeadElement>(am.bkh(-420754515),true,false);
				return mEntryB;
			}
			set {
				mEntryB=SetArrayElement<BeadElement>(am.bkh(-420754515),true,false,false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<BeadElement> mEntryB;
		///<summary>
		///Optional; PDF 1.1
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public double? EntryDur {
			get {
				return GetReal(am.bkh(-420796783));
			}
			set {
				SetReal(am.bkh(-420796783),value);
			}
		}
		///<summary>
		///Optional; PDF 1.1
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public TransitionElement EntryTrans {
			get {
				if (mEntryTrans==null) mEntryTrans=GetElement<TransitionElement>(am.bkh(-420743975),false);
				return mEntryTrans;
			}
			set {
				mEntryTrans=SetElement<TransitionElement>(am.bkh(-420743975),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected TransitionElement mEntryTrans;
		///<summary>
		///Optional
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ArrayElement<AnnotationElement> EntryAnnots {
			// Annotation items are built through the autodetecting factory. AF uses its own
			// factory, while the other array entries either pass null or use the overload without
			// one. The setter passes the same factory, so written and read items are built the
			// same way.
			get {
				if (mEntryAnnots==null) mEntryAnnots=GetArrayElement<AnnotationElement>(am.bkh(-420773179),true,false,false,ElementFactories.AutodetectFactory);
				return mEntryAnnots;
			}
			set {
				mEntryAnnots=SetArrayElement<AnnotationElement>(am.bkh(-420773179),true,false,false,ElementFactories.AutodetectFactory,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;
		///<summary>
		///Optional; PDF 1.2
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public PageObjectAdditionalActionsElement EntryAA {
			get {
				if (mEntryAA==null) mEntryAA=GetElement<PageObjectAdditionalActionsElement>(am.bkh(-420746463),false);
				return mEntryAA;
			}
			set {
				mEntryAA=SetElement<PageObjectAdditionalActionsElement>(am.bkh(-420746463),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectAdditionalActionsElement mEntryAA;
		///<summary>
		///Optional; PDF 1.4
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public DictElement<PagePieceDataElement> EntryPieceInfo {
			// Exposed as a keyed dictionary of piece data. Validate enumerates its key/value pairs
			// rather than indexing it.
			get {
				if (mEntryPieceInfo==null) mEntryPieceInfo=GetDictElement<PagePieceDataElement>(am.bkh(-420746420),false);
				return mEntryPieceInfo;
			}
			set {
				mEntryPieceInfo=SetDictElement<PagePieceDataElement>(am.bkh(-420746420),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<PagePieceDataElement> mEntryPieceInfo;
		///<summary>
		///Required if the page contains structural content items; PDF 1.3
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public int? EntryStructParents {
			get {
				return GetNum(am.bkh(-420795754));
			}
			set {
				SetNum(am.bkh(-420795754),value);
			}
		}
		///<summary>
		///Optional; PDF 1.3
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public string EntryID {
			get {
				return GetString(am.bkh(-420805436));
			}
			set {
				SetString(am.bkh(-420805436),value);
			}
		}
		///<summary>
		///Optional; PDF 1.3
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public double? EntryPZ {
			get {
				return GetReal(am.bkh(-420783470));
			}
			set {
				SetReal(am.bkh(-420783470),value);
			}
		}
		///<summary>
		///Optional; PDF 1.3
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public SeparationElement EntrySeparationInfo {
			get {
				if (mEntrySeparationInfo==null) mEntrySeparationInfo=GetElement<SeparationElement>(am.bkh(-420783488),false);
				return mEntrySeparationInfo;
			}
			set {
				mEntrySeparationInfo=SetElement<SeparationElement>(am.bkh(-420783488),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SeparationElement mEntrySeparationInfo;
		///<summary>
		///Optional; PDF 1.5
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public string EntryTabs {
			get {
				return GetName(am.bkh(-420750032));
			}
			set {
				SetName(am.bkh(-420750032),value);
			}
		}
		///<summary>
		///Optional; PDF 1.5
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public string EntryTemplateInstantiated {
			get {
				return GetName(am.bkh(-420783775));
			}
			set {
				SetName(am.bkh(-420783775),value);
			}
		}
		///<summary>
		///Optional; PDF 1.5
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public NavigationNodeElement EntryPresSteps {
			get {
				if (mEntryPresSteps==null) mEntryPresSteps=GetElement<NavigationNodeElement>(am.bkh(-420783437),false);
				return mEntryPresSteps;
			}
			set {
				mEntryPresSteps=SetElement<NavigationNodeElement>(am.bkh(-420783437),false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryPresSteps;
		///<summary>
		///Optional; PDF 1.6
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public double? EntryUserUnit {
			get {
				return GetReal(am.bkh(-420783453));
			}
			set {
				SetReal(am.bkh(-420783453),value);
			}
		}
		///<summary>
		///Optional; PDF 1.6
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ArrayElement<ViewportElement> EntryVP {
			get {
				if (mEntryVP==null) mEntryVP=GetArrayElement<ViewportElement>(am.bkh(-420783477),false,false);
				return mEntryVP;
			}
			set {
				mEntryVP=SetArrayElement<ViewportElement>(am.bkh(-420783477),false,false,false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewportElement> mEntryVP;
		///<summary>
		///Optional; PDF 2.0
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ArrayElement<FileSpecificationElement> EntryAF {
			// File specifications are built through the dedicated factory, both here and in the
			// setter.
			get {
				if (mEntryAF==null) mEntryAF=GetArrayElement<FileSpecificationElement>(am.bkh(-420743499),false,false,false,ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set {
				mEntryAF=SetArrayElement<FileSpecificationElement>(am.bkh(-420743499),false,false,false,ElementFactories.FileSpecificationFactory,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		///<summary>
		///Optional; PDF 2.0
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public ArrayElement<OutputIntentElement> EntryOutputIntents {
			get {
				if (mEntryOutputIntents==null) mEntryOutputIntents=GetArrayElement<OutputIntentElement>(am.bkh(-420746408),false,false,false);
				return mEntryOutputIntents;
			}
			set {
				mEntryOutputIntents=SetArrayElement<OutputIntentElement>(am.bkh(-420746408),false,false,false,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
		///<summary>
		///Optional; PDF 2.0
		///Reference: Table 30 - Entries in a page object
		///</summary>
		public DocumentPartElement EntryDPart {
			get {
				if (mEntryDPart==null) mEntryDPart=GetElement<DocumentPartElement>(am.bkh(-420790878),true);
				return mEntryDPart;
			}
			set {
				mEntryDPart=SetElement<DocumentPartElement>(am.bkh(-420790878),true,null,value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDPart;
		#endregion
		#region ValidationContextAware
		///<summary>
		///C# only
		///Handles and clears any cached members
		///</summary>
		public override void ClearCache() {
			// The base cache is cleared first, then every cached reference field of this class is
			// reset, so later gets re-read the underlying dictionary. Any new cached property
			// added above needs its field reset here, or it will keep serving a stale wrapper.
			base.ClearCache();
			mEntryParent=null;
			mEntryResources=null;
			mEntryMediaBox=null;
			mEntryCropBox=null;
			mEntryBleedBox=null;
			mEntryTrimBox=null;
			mEntryArtBox=null;
			mEntryBoxColorInfo=null;
			mEntryContents=null;
			mEntryGroup=null;
			mEntryThumb=null;
			mEntryB=null;
			mEntryTrans=null;
			mEntryAnnots=null;
			mEntryAA=null;
			mEntryPieceInfo=null;
			mEntrySeparationInfo=null;
			mEntryPresSteps=null;
			mEntryVP=null;
			mEntryAF=null;
			mEntryOutputIntents=null;
			mEntryDPart=null;
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Every constructor chains to this one, so a page object starts out indirect unless a
		/// later step changes that.
		/// </summary>
		public PageObjectElement() {
			Indirect=true;
		}
		///<summary>
		///C# only.
		///Constructs a new instance of the PageObjectElement class.
		///</summary>
		///<param name="atom">The underlying atom for this object</param>
		///<param name="host">A reference to the parent document</param>
		public PageObjectElement(WebAlvetor.ABCpdf12.Atoms.Atom atom,IndirectObject host) : this() {
			// Assign fails, and this constructor throws ArgumentException, when the base
			// assignment fails or the atom is not a dictionary.
			if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
		}
		///<summary>
		///C# only.
		///Constructs a new instance of the PageObjectElement class.
		///</summary>
		///<param name="obj">An indirect object to use as the underlying atom</param>
		public PageObjectElement(IndirectObject obj) : this() {
			// Uses the Assign overload that takes only the indirect object. The exception is
			// raised whenever that call returns false.
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		///<summary>
		///C# only.
		///Constructs a new instance of the PageObjectElement class as a clone of an
		///element.
		///</summary>
		///<param name="relation">The element to clone</param>
		///<param name="options">How the new object is to be created (default is to use the same indirectness as the clone element)</param>
		public PageObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With CreationOptions.Default neither branch runs, so Indirect stays true from the
			// parameterless constructor. Only Direct makes the new page a direct object.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// Only the relation's Host is used, so the new page belongs to that document. This
			// code copies none of the relation's entries.
			Create(relation.Host);
		}
		#endregion
		#region Methods
		public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host) {
			// Both conditions must hold. The base assignment runs first, and the type test then
			// checks the Atom it set, rejecting arrays, streams or scalars.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			// Passes the current Indirect value, so the clone keeps the same direct or indirect
			// form as this page.
			return Clone<PageObjectElement>(this,Indirect);
		}
		///<summary>
		///C# only.  Used internally.
		///Generate a list of all required dictionary keys (i.e. should be present)
		///</summary>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base keys come first, then the four keys read by EntryType, EntryParent,
			// EntryResources and EntryMediaBox are appended. Resources and MediaBox appear here
			// even though Validate accepts them from an ancestor.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420760090),
				am.bkh(-420760770),
				am.bkh(-420760626),
				am.bkh(-420783754)
			});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-zero answer from the base class wins. Only keys the base does not know fall
			// through to the chain below.
			PDFVersion ver=base.GetEntryVersion(entry);
			if (ver!=0) return ver;
			// Each branch maps one key to the PDF version that introduced it. For example, the key
			// read by EntryUserUnit yields PDF16 and the key read by EntryDPart yields PDF20. A
			// key matching no branch keeps the base result, which is 0 at this point.
			if (entry==am.bkh(-420760090)) { //Type
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420760770)) { //Parent
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420795741)) { //LastModified
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420760626)) { //Resources
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420783754)) { //MediaBox
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420746865)) { //CropBox
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420746759)) { //BleedBox
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420746776)) { //TrimBox
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420746790)) { //ArtBox
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420783796)) { //BoxColorInfo
				ver=PDFVersion.PDF14;
			} else if (entry==am.bkh(-420743852)) { //Contents
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420797949)) { //Rotate
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420790510)) { //Group
				ver=PDFVersion.PDF14;
			} else if (entry==am.bkh(-420796191)) { //Thumb
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420754515)) { //B
				ver=PDFVersion.PDF11;
			} else if (entry==am.bkh(-420796783)) { //Dur
				ver=PDFVersion.PDF11;
			} else if (entry==am.bkh(-420743975)) { //Trans
				ver=PDFVersion.PDF11;
			} else if (entry==am.bkh(-420773179)) { //Annots
				ver=PDFVersion.PDF10;
			} else if (entry==am.bkh(-420746463)) { //AA
				ver=PDFVersion.PDF12;
			} else if (entry==am.bkh(-420746297)) { //Metadata
				ver=PDFVersion.PDF14;
			} else if (entry==am.bkh(-420746420)) { //PieceInfo
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420795754)) { //StructParents
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420805436)) { //ID
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420783470)) { //PZ
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420783488)) { //SeparationInfo
				ver=PDFVersion.PDF13;
			} else if (entry==am.bkh(-420750032)) { //Tabs
				ver=PDFVersion.PDF15;
			} else if (entry==am.bkh(-420783775)) { //TemplateInstantiated
				ver=PDFVersion.PDF15;
			} else if (entry==am.bkh(-420783437)) { //PresSteps
				ver=PDFVersion.PDF15;
			} else if (entry==am.bkh(-420783453)) { //UserUnit
				ver=PDFVersion.PDF16;
			} else if (entry==am.bkh(-420783477)) { //VP
				ver=PDFVersion.PDF16;
			} else if (entry==am.bkh(-420743499)) { //AF
				ver=PDFVersion.PDF20;
			} else if (entry==am.bkh(-420746408)) { //OutputIntents
				ver=PDFVersion.PDF20;
			} else if (entry==am.bkh(-420790878)) { //DPart
				ver=PDFVersion.PDF20;
			}
			// Returns 0 for keys neither the base class nor this chain recognises.
			return ver;
		}
		///<summary>
		///Check this object, possibly adding warnings or errors into the Validation object supplied
		///</summary>
		///<param name="validation">A Validation object to receive any warnings or errors from the inspection</param>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish(this) is called and
				// ValidationContext is reset even when Start refuses the element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the checks below, and the arrays given this context,
				// report into the current validation. The finally block clears it again.
				ValidationContext=validation;
				// Each validation.Start call marks which entry the following reports refer to, so
				// a report must come after the Start for its own key.
				validation.Start(am.bkh(-420760090));
				string entryType=EntryType;
				if (entryType==null) validation.ReportMissingRequiredEntry();
				// A present Type must equal one of exactly two accepted names. A missing Type has
				// already been reported as missing, and the trailing null test stops it being
				// reported a second time as incorrect.
				if (entryType!=am.bkh(-420743838) && entryType!=am.bkh(-420779587) && entryType!=null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkh(-420760770));
				PageTreeNodeElement entryParent=EntryParent;
				{
					if (entryParent==null) validation.ReportMissingRequiredEntry();
					// A parent that is present but has no Ref is reported as not indirect, yet it
					// is still validated recursively.
					if (entryParent!=null) {if (entryParent.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();entryParent.Validate(validation);}
				}
				validation.Start(am.bkh(-420795741));
				string entryLastModified=EntryLastModified;
				validation.Start(am.bkh(-420760626));
				validation.Start(am.bkh(-420760626));
				ResourceElement entryResources=EntryResources;
				{
					// Resources may be inherited. With no own entry, the walk climbs EntryParent
					// links until an ancestor supplies one.
					if (entryResources==null) {
						PageTreeNodeElement ancestor=entryParent;
						HashSet<int> recursion=new HashSet<int>();
						// The walk stops when there is no ancestor or the ancestor has no
						// underlying Object. A page whose EntryParent is null therefore goes
						// straight to the missing report.
						while(ancestor!=null && ancestor.Object!=null) {
							int objectId=ancestor.Object.ID;
							// Object IDs already visited end the walk, so a cyclic parent chain
							// cannot loop forever. For a chain with IDs 5 then 3 then 5, the
							// second 5 breaks out with nothing found and Resources is reported
							// missing.
							if (recursion.Contains(objectId)) break;
							recursion.Add(objectId);
							entryResources=ancestor.EntryResources;
							if (entryResources!=null) break;
							ancestor=ancestor.EntryParent;
						}
						if (entryResources==null) validation.ReportMissingRequiredEntry();
						// An inherited dictionary only satisfies the requirement; clearing it here
						// means it is not validated as part of this page. For a page with no
						// Resources whose parent (ID 5) lacks them and whose grandparent (ID 3)
						// has them, nothing is reported and nothing is validated.
						entryResources=null;
					}
					if (entryResources!=null) entryResources.Validate(validation);
				}
				validation.Start(am.bkh(-420783754));
				validation.Start(am.bkh(-420783754));
				RectangleElement entryMediaBox=EntryMediaBox;
				{
					// The same ancestor walk as for Resources, with its own visited set. An
					// inherited MediaBox counts as present but is not validated here.
					if (entryMediaBox==null) {
						PageTreeNodeElement ancestor=entryParent;
						HashSet<int> recursion=new HashSet<int>();
						while(ancestor!=null && ancestor.Object!=null) {
							int objectId=ancestor.Object.ID;
							if (recursion.Contains(objectId)) break;
							recursion.Add(objectId);
							entryMediaBox=ancestor.EntryMediaBox;
							if (entryMediaBox!=null) break;
							ancestor=ancestor.EntryParent;
						}
						if (entryMediaBox==null) validation.ReportMissingRequiredEntry();
						entryMediaBox=null;
					}
					if (entryMediaBox!=null) entryMediaBox.Validate(validation);
				}
				validation.Start(am.bkh(-420746865));
				RectangleElement entryCropBox=EntryCropBox;
				{
					if (entryCropBox!=null) entryCropBox.Validate(validation);
				}
				validation.Start(am.bkh(-420746759));
				RectangleElement entryBleedBox=EntryBleedBox;
				{
					if (entryBleedBox!=null) entryBleedBox.Validate(validation);
				}
				validation.Start(am.bkh(-420746776));
				RectangleElement entryTrimBox=EntryTrimBox;
				{
					if (entryTrimBox!=null) entryTrimBox.Validate(validation);
				}
				validation.Start(am.bkh(-420746790));
				RectangleElement entryArtBox=EntryArtBox;
				{
					if (entryArtBox!=null) entryArtBox.Validate(validation);
				}
				validation.Start(am.bkh(-420783796));
				BoxColorInformationElement entryBoxColorInfo=EntryBoxColorInfo;
				{
					if (entryBoxColorInfo!=null) entryBoxColorInfo.Validate(validation);
				}
				validation.Start(am.bkh(-420743852));
				// The local and mEntryContents refer to the same cached array, because the getter
				// just filled the field. That is why the context can be set on the field.
				ArrayElement<StreamElement> entryContents=EntryContents;
				if (entryContents!=null) {
					int entryContentsCount=entryContents.Count;
					try {
						mEntryContents.ValidationContext=ValidationContext;
						// The count is taken once before the loop. Null items are skipped rather
						// than reported.
						for(int i=0;i!=entryContentsCount;++i) {
							StreamElement arrayElement1=entryContents[i];
							if (arrayElement1!=null) arrayElement1.Validate(validation);
						}
					} finally {
						// Reset in finally so the array never keeps a reference to this
						// validation, even when an item's Validate throws.
						mEntryContents.ValidationContext=null;
					}
				}
				validation.Start(am.bkh(-420797949));
				// Rotate is only read under its Start; no range or value check is applied to it
				// here.
				int? entryRotate=EntryRotate;
				{
				}
				validation.Start(am.bkh(-420790510));
				GroupAttributesElement entryGroup=EntryGroup;
				{
					if (entryGroup!=null) entryGroup.Validate(validation);
				}
				validation.Start(am.bkh(-420796191));
				ImageXObjectElement entryThumb=EntryThumb;
				{
					// The same indirect-reference check as Parent: a thumbnail with no Ref is
					// reported but still validated.
					if (entryThumb!=null) {if (entryThumb.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();entryThumb.Validate(validation);}
				}
				validation.Start(am.bkh(-420754515));
				ArrayElement<BeadElement> entryB=EntryB;
				if (entryB!=null) {
					int entryBCount=entryB.Count;
					try {
						// B follows the same set/loop/clear pattern as Contents, using the cached
						// field the getter just filled.
						mEntryB.ValidationContext=ValidationContext;
						for(int i=0;i!=entryBCount;++i) {
							BeadElement arrayElement1=entryB[i];
							if (arrayElement1!=null) arrayElement1.Validate(validation);
						}
					} finally {
						mEntryB.ValidationContext=null;
					}
				}
				validation.Start(am.bkh(-420796783));
				// Dur is read but not checked, so any number or absence passes.
				double? entryDur=EntryDur;
				{
				}
				validation.Start(am.bkh(-420743975));
				TransitionElement entryTrans=EntryTrans;
				{
					if (entryTrans!=null) entryTrans.Validate(validation);
				}
				validation.Start(am.bkh(-420773179));
				ArrayElement<AnnotationElement> entryAnnots=EntryAnnots;
				if (entryAnnots!=null) {
					int entryAnnotsCount=entryAnnots.Count;
					try {
						// Each annotation is validated through the object the autodetecting
						// factory built, so type-specific checks come from that object's own
						// Validate.
						mEntryAnnots.ValidationContext=ValidationContext;
						for(int i=0;i!=entryAnnotsCount;++i) {
							AnnotationElement arrayElement1=entryAnnots[i];
							if (arrayElement1!=null) arrayElement1.Validate(validation);
						}
					} finally {
						mEntryAnnots.ValidationContext=null;
					}
				}
				validation.Start(am.bkh(-420746463));
				PageObjectAdditionalActionsElement entryAA=EntryAA;
				{
					if (entryAA!=null) entryAA.Validate(validation);
				}
				validation.Start(am.bkh(-420746297));
				// Metadata has no property in this class but is checked like Thumb: reported if
				// not indirect, then validated.
				MetadataStreamElement entryMetadata=EntryMetadata;
				{
					if (entryMetadata!=null) {if (entryMetadata.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();entryMetadata.Validate(validation);}
				}
				validation.Start(am.bkh(-420746420));
				DictElement<PagePieceDataElement> entryPieceInfo=EntryPieceInfo;
				if (entryPieceInfo!=null) {
					// The cast selects the key/value enumeration of the dictionary wrapper.
					// Entries with a null value are skipped.
					foreach(KeyValuePair<string,PagePieceDataElement> element in (entryPieceInfo as IEnumerable<KeyValuePair<string,PagePieceDataElement>>)){
						if (element.Value!=null) element.Value.Validate(validation);
					}
				}
				validation.Start(am.bkh(-420795754));
				// StructParents, ID, PZ and TemplateInstantiated are read under their own Start
				// calls with no further checks.
				int? entryStructParents=EntryStructParents;
				validation.Start(am.bkh(-420805436));
				string entryID=EntryID;
				validation.Start(am.bkh(-420783470));
				double? entryPZ=EntryPZ;
				validation.Start(am.bkh(-420783488));
				SeparationElement entrySeparationInfo=EntrySeparationInfo;
				{
					if (entrySeparationInfo!=null) entrySeparationInfo.Validate(validation);
				}
				validation.Start(am.bkh(-420750032));
				string entryTabs=EntryTabs;
				{
					// Tabs is optional. A null value passes, and any present name must be one of
					// five accepted names or it is reported with its value.
					if (entryTabs!=am.bkh(-420750981) && entryTabs!=am.bkh(-420743548) && entryTabs!=am.bkh(-420750033) && entryTabs!=am.bkh(-420750951) && entryTabs!=am.bkh(-420754843) && entryTabs!=null) validation.ReportIncorrectEntryValue(entryTabs);
				}
				validation.Start(am.bkh(-420783775));
				string entryTemplateInstantiated=EntryTemplateInstantiated;
				validation.Start(am.bkh(-420783437));
				NavigationNodeElement entryPresSteps=EntryPresSteps;
				{
					if (entryPresSteps!=null) entryPresSteps.Validate(validation);
				}
				validation.Start(am.bkh(-420783453));
				double? entryUserUnit=EntryUserUnit;
				{
					// Only a present value that is zero or negative is reported. For example, 0 is
					// reported as "0", while 1.5 or an absent entry passes.
					if (entryUserUnit!=null && entryUserUnit<=0) validation.ReportIncorrectEntryValue(entryUserUnit.ToString());
				}
				validation.Start(am.bkh(-420783477));
				ArrayElement<ViewportElement> entryVP=EntryVP;
				if (entryVP!=null) {
					int entryVPCount=entryVP.Count;
					try {
						// VP, AF and OutputIntents repeat the array pattern: set the context on
						// the cached array, validate each non-null item, then clear it in finally.
						mEntryVP.ValidationContext=ValidationContext;
						for(int i=0;i!=entryVPCount;++i) {
							ViewportElement arrayElement1=entryVP[i];
							if (arrayElement1!=null) arrayElement1.Validate(validation);
						}
					} finally {
						mEntryVP.ValidationContext=null;
					}
				}
				validation.Start(am.bkh(-420743499));
				ArrayElement<FileSpecificationElement> entryAF=EntryAF;
				if (entryAF!=null) {
					int entryAFCount=entryAF.Count;
					try {
						mEntryAF.ValidationContext=ValidationContext;
						for(int i=0;i!=entryAFCount;++i) {
							FileSpecificationElement arrayElement1=entryAF[i];
							if (arrayElement1!=null) arrayElement1.Validate(validation);
						}
					} finally {
						mEntryAF.ValidationContext=null;
					}
				}
				validation.Start(am.bkh(-420746408));
				ArrayElement<OutputIntentElement> entryOutputIntents=EntryOutputIntents;
				if (entryOutputIntents!=null) {
					int entryOutputIntentsCount=entryOutputIntents.Count;
					try {
						mEntryOutputIntents.ValidationContext=ValidationContext;
						for(int i=0;i!=entryOutputIntentsCount;++i) {
							OutputIntentElement arrayElement1=entryOutputIntents[i];
							if (arrayElement1!=null) arrayElement1.Validate(validation);
						}
					} finally {
						mEntryOutputIntents.ValidationContext=null;
					}
				}
				validation.Start(am.bkh(-420790878));
				DocumentPartElement entryDPart=EntryDPart;
				{
					// DPart is the last entry checked. A non-indirect value is reported and still
					// validated.
					if (entryDPart!=null) {if (entryDPart.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();entryDPart.Validate(validation);}
				}
			} catch(Exception e) {
				// Any exception thrown while reading or validating entries is recorded against
				// this page instead of propagating. The checks after the failing entry are then
				// skipped.
				validation.ReportException(this,e);
			} finally {
				// Always runs, so the element never keeps a stale context after validation, and
				// Finish pairs with the Start(this) at the top.
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#endregion
	}
}
