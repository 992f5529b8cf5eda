using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A PageObjectElement describes a PDF page dictionary.
	/// </summary>
	public class PageObjectElement : global::WebAlvetor.ABCpdf13.Elements.Element
	{
		#pragma warning restore 1591
		
		/// <summary>
		/// Always indirect.
		/// </summary>
		public PageObjectElement()
		{
			 // Page dictionaries are indirect objects by default; only the Element-based
			 // constructor can change this.
			 this.Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="PageObjectElement"/> class from data stored in the Atom and IndirectObject provided.
		/// </summary>
		/// <param name="atom">An Atom containing the data for this Element.</param>
		/// <param name="host">An IndirectObject to host this Element.</param>
		public PageObjectElement(Atom atom, IndirectObject host) : this()
		{
			 // Throws when the atom is not a dictionary or the base class rejects the atom and
			 // host pair.
			 if( !this.Assign( atom, host ) ) throw new ArgumentException(am.bkh( -420744256 ));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PageObjectElement"/> class from an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject to use as a host for this Element.</param>
		public PageObjectElement(IndirectObject obj) : this()
		{
			 if( !this.Assign( obj ) ) throw new ArgumentException(am.bkh( -420744436 ));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PageObjectElement"/> class, copying the IndirectObject from another Element.
		/// </summary>
		/// <param name="relation">An Element belonging to the destination IndirectObject.</param>
		/// <param name="options">Indirectness of this Element. Defaults to Direct.</param>
		public PageObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so the page keeps the indirect
			// default set by the parameterless constructor.
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			 // The new page is created in the same indirect object host as the related element.
			 this.Create( relation.Host );
		}
		
		/// <inheritdoc />
		public override Boolean Assign(Atom atom, IndirectObject host)
		{
			 // An atom that is not a dictionary is rejected even when the base class accepts it.
			 return base.Assign( atom, host ) && this.Atom is DictAtom;
		}
		/// <inheritdoc />
		public override Object Clone()
		{
			 // The clone keeps this element's indirect setting.
			 return Element.Clone<PageObjectElement>( this, Indirect );
		}
		/// <inheritdoc />
		internal override void GetRequiredEntries(List<String> entries)
		{
			 base.GetRequiredEntries( entries );
			// These entries are added to those the base class requires; the list is appended to,
			// not replaced.
			entries.AddRange(new[] { am.bkh(-420760090), am.bkh(-420760770), am.bkh(-420795741), am.bkh(-420760626), am.bkh(-420783754), am.bkh(-420795754), am.bkh(-420783775), am.bkh(-420790878) });
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(String entry)
		{
			 // Entries the base class knows take priority; the checks below only apply to entries
			 // it reports as Unknown.
			 PDFVersion version = base.GetEntryVersion( entry );
			 if( version != PDFVersion.Unknown ) return version;
			 // A null entry name cannot match any key and returns Unknown.
			 if( entry == null ) return version;
			 if( entry == am.bkh( -420760090 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420760770 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420795741 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420760626 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420783754 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420746865 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420746759 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420746776 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420746790 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420783796 ) ) return PDFVersion.PDF14;
			 if( entry == am.bkh( -420743852 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420797949 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420790510 ) ) return PDFVersion.PDF14;
			 if( entry == am.bkh( -420796191 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420754515 ) ) return PDFVersion.PDF11;
			 if( entry == am.bkh( -420796783 ) ) return PDFVersion.PDF11;
			 if( entry == am.bkh( -420743975 ) ) return PDFVersion.PDF11;
			 if( entry == am.bkh( -420773179 ) ) return PDFVersion.PDF10;
			 if( entry == am.bkh( -420746463 ) ) return PDFVersion.PDF12;
			 if( entry == am.bkh( -420746297 ) ) return PDFVersion.PDF14;
			 if( entry == am.bkh( -420746420 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420795754 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420805436 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420783470 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420783488 ) ) return PDFVersion.PDF13;
			 if( entry == am.bkh( -420750032 ) ) return PDFVersion.PDF15;
			 if( entry == am.bkh( -420783775 ) ) return PDFVersion.PDF15;
			 if( entry == am.bkh( -420783437 ) ) return PDFVersion.PDF15;
			 if( entry == am.bkh( -420783453 ) ) return PDFVersion.PDF16;
			 if( entry == am.bkh( -420783477 ) ) return PDFVersion.PDF16;
			 if( entry == am.bkh( -420743499 ) ) return PDFVersion.PDF20;
			 if( entry == am.bkh( -420746408 ) ) return PDFVersion.PDF20;
			 if( entry == am.bkh( -420790878 ) ) return PDFVersion.PDF20;
			 // Entries not listed here stay Unknown.
			 return version;
		}
		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			 try
			{
			 // Start returns false when this element should not be validated again, which also
			 // keeps validation from recursing without end between a page and its parent node.
			 if( !validation.Start( this ) ) return;
			 base.Validate( validation );
			 // Child helpers report through ValidationContext, so it is set before any entry is
			 // checked and cleared in the finally block, even if a check throws.
			 this.ValidationContext = validation;
			 validation.Start( am.bkh( -420760090 ) );
			 String _entryType = this.EntryType;
			 if( _entryType == null ) validation.ReportMissingRequiredEntry();
			 // Two type names are accepted; any other non-null value is reported. A missing value
			 // has already been reported above, so null is excluded here to avoid a second report.
			 if( _entryType != am.bkh( -420743838 ) && _entryType != am.bkh( -420779587 ) && _entryType != null )
			 validation.ReportIncorrectEntryValue( _entryType );
			 validation.Start( am.bkh( -420760770 ) );
			 PageTreeNodeElement _entryParent = this.EntryParent;
			 if( _entryParent == null ) validation.ReportMissingRequiredEntry();
			 if( _entryParent != null )
			  { 
			 	// The parent must be referenced indirectly; a parent written inline is reported
			 	// but still validated.
			 	if( _entryParent.Ref == null && this.ValidationContext != null ) this.ValidationContext.ReportNotIndirectObject();
			 	 _entryParent.Validate( validation );
			  }
			 validation.Start( am.bkh( -420795741 ) );
			 String _entryLastModified = this.EntryLastModified;
			 validation.Start( am.bkh( -420760626 ) );
			 validation.Start( am.bkh( -420760626 ) );
			 ResourceElement _entryResources = this.EntryResources;
			 if( _entryResources == null )
			  {
			  	// When the page has no resources of its own, walk up the parent chain and use the
			  	// first ancestor that supplies them; the entry is reported missing only if no
			  	// ancestor has it.
			  	PageTreeNodeElement _parent = _entryParent;
			 	// Parent node IDs already visited; a parent chain that loops back on itself stops
			 	// the walk here instead of running forever.
			 	HashSet<Int32> _parents = new HashSet<Int32>();
			 	// The walk also stops at a node with no hosting object, because its ID cannot be
			 	// read to guard against cycles.
			 	while( _parent != null && _parent.Object != null )
			 	 {
			 		Int32 _parentId = _parent.Object.ID;
			 		if( _parents.Contains( _parentId ) ) break;
			 		_parents.Add( _parentId );
			 		_entryResources = _parent.EntryResources;
			 		if( _entryResources != null ) break;
			 		_parent = _parent.EntryParent;
			 	 }
			 	 if( _entryResources == null ) validation.ReportMissingRequiredEntry();
			 	 // An inherited resource dictionary is found only to decide whether the entry is
			 	 // missing; it is cleared so that the ancestor validates it in its own context,
			 	 // and only this page's own dictionary is validated below.
			 	 _entryResources = null;
			  }
			 if( _entryResources != null ) _entryResources.Validate( validation );
			 validation.Start( am.bkh( -420783754 ) );
			 validation.Start( am.bkh( -420783754 ) );
			 RectangleElement _entryMediaBox = this.EntryMediaBox;
			 if( _entryMediaBox == null )
			  {
			  	// Media size follows the same rule as resources: if this page has none, the
			  	// nearest ancestor that has one satisfies the requirement.
			  	PageTreeNodeElement _parent = _entryParent;
			 	// Same cycle guard as the resources walk, keyed on each parent's object ID.
			 	HashSet<Int32> _parents = new HashSet<Int32>();
			 	while( _parent != null && _parent.Object != null )
			 	 {
			 		Int32 _parentId = _parent.Object.ID;
			 		if( _parents.Contains( _parentId ) ) break;
			 		_parents.Add( _parentId );
			 		_entryMediaBox = _parent.EntryMediaBox;
			 		if( _entryMediaBox != null ) break;
			 		_parent = _parent.EntryParent;
			 	 }
			 	 if( _entryMediaBox == null ) validation.ReportMissingRequiredEntry();
			 	 // An inherited media box is not validated here; it belongs to the ancestor that
			 	 // declares it, so only a box set on this page is passed to Validate below.
			 	 _entryMediaBox = null;
			  }
			 if( _entryMediaBox != null ) _entryMediaBox.Validate( validation );
			 validation.Start( am.bkh( -420746865 ) );
			 RectangleElement _entryCropBox = this.EntryCropBox;
			 if( _entryCropBox != null ) _entryCropBox.Validate( validation );
			 validation.Start( am.bkh( -420746759 ) );
			 RectangleElement _entryBleedBox = this.EntryBleedBox;
			 if( _entryBleedBox != null ) _entryBleedBox.Validate( validation );
			 validation.Start( am.bkh( -420746776 ) );
			 RectangleElement _entryTrimBox = this.EntryTrimBox;
			 if( _entryTrimBox != null ) _entryTrimBox.Validate( validation );
			 validation.Start( am.bkh( -420746790 ) );
			 RectangleElement _entryArtBox = this.EntryArtBox;
			 if( _entryArtBox != null ) _entryArtBox.Validate( validation );
			 validation.Start( am.bkh( -420783796 ) );
			 BoxColorInformationElement _entryBoxColorInfo = this.EntryBoxColorInfo;
			 if( _entryBoxColorInfo != null ) _entryBoxColorInfo.Validate( validation );
			 validation.Start( am.bkh( -420743852 ) );
			 ArrayElement<StreamElement> _entryContents = this.EntryContents;
			 if( _entryContents != null )
			 {
			 	// The count is read once before the loop, so entries added while items are
			 	// validated are not visited.
			 	Int32 lenA = _entryContents.Count;
			 	try
			 	{
			 		// The array shares this page's validation context while its items are checked,
			 		// and the finally block detaches it again so a failing item cannot leave it
			 		// attached.
			 		this.mEntryContents.ValidationContext = this.ValidationContext;
			 		for (Int32 ia = 0; ia < lenA; ia += 1)
			 		{
			 			StreamElement _item = _entryContents[ia];
			 			if( _item != null ) _item.Validate( validation );
			 		}
			 	}
			 	finally
			 	{
			 		this.mEntryContents.ValidationContext = null;
			 	}
			 }
			 validation.Start( am.bkh( -420797949 ) );
			 Int32? _entryRotate = this.EntryRotate;
			 validation.Start( am.bkh( -420790510 ) );
			 GroupAttributesElement _entryGroup = this.EntryGroup;
			 if( _entryGroup != null ) _entryGroup.Validate( validation );
			 validation.Start( am.bkh( -420796191 ) );
			 ImageXObjectElement _entryThumb = this.EntryThumb;
			 if( _entryThumb != null )
			  { 
			 	// A thumbnail image must be an indirect object; an inline one is reported but
			 	// still validated.
			 	if( _entryThumb.Ref == null && this.ValidationContext != null ) this.ValidationContext.ReportNotIndirectObject();
			 	 _entryThumb.Validate( validation );
			  }
			 validation.Start( am.bkh( -420754515 ) );
			 ArrayElement<BeadElement> _entryB = this.EntryB;
			 if( _entryB != null )
			 {
			 	Int32 lenB= _entryB.Count;
			 	try
			 	{
			 		this.mEntryB.ValidationContext = this.ValidationContext;
			 		for (Int32 ib = 0; ib < lenB; ib += 1)
			 		{
			 			BeadElement _item = _entryB[ib];
			 			if( _item != null ) _item.Validate( validation );
			 		}
			 	}
			 	finally
			 	{
			 		this.mEntryB.ValidationContext = null;
			 	}
			 }
			 validation.Start( am.bkh( -420796783 ) );
			 Double? _entryDur = this.EntryDur;
			 validation.Start( am.bkh( -420743975 ) );
			 TransitionElement _entryTrans = this.EntryTrans;
			 if( _entryTrans != null ) _entryTrans.Validate( validation );
			 validation.Start( am.bkh( -420773179 ) );
			 ArrayElement<AnnotationElement> _entryAnnots = this.EntryAnnots;
			 if( _entryAnnots != null )
			 {
			 	Int32 lenC = _entryAnnots.Count;
			 	try
			 	{
			 		this.mEntryAnnots.ValidationContext = this.ValidationContext;
			 		for (Int32 ic = 0; ic < lenC; ic += 1)
			 		{
			 			AnnotationElement _item = _entryAnnots[ic];
			 			if( _item != null ) _item.Validate( validation );
			 		}
			 	}
			 	finally
			 	{
			 		this.mEntryAnnots.ValidationContext = null;
			 	}
			 }
			 validation.Start( am.bkh( -420746463 ) );
			 PageObjectAdditionalActionsElement _entryAA = this.EntryAA;
			 if( _entryAA != null ) _entryAA.Validate( validation );
			 validation.Start( am.bkh( -420746297 ) );
			 MetadataStreamElement _entryMetadata = this.EntryMetadata;
			 if( _entryMetadata != null )
			  { 
			 	// Page metadata must be an indirect stream; an inline one is reported and then
			 	// validated anyway.
			 	if( _entryMetadata.Ref == null && this.ValidationContext != null ) this.ValidationContext.ReportNotIndirectObject();
			 	 _entryMetadata.Validate( validation );
			  }
			 validation.Start( am.bkh( -420746420 ) );
			 DictElement<PagePieceDataElement> _entryPieceInfo = this.EntryPieceInfo;
			 if( _entryPieceInfo != null )
			 {
			 	// Each page-piece value is validated under its own key; null values are skipped.
			 	foreach( KeyValuePair<String, PagePieceDataElement> _pair in _entryPieceInfo )
			 	{
			 		if( _pair.Value != null ) _pair.Value.Validate( validation );
			 	}
			 }
			 validation.Start( am.bkh( -420795754 ) );
			 Int32? _entryStructParents = this.EntryStructParents;
			 validation.Start( am.bkh( -420805436 ) );
			 String _entryID = this.EntryID;
			 validation.Start( am.bkh( -420783470 ) );
			 Double? _entryPZ = this.EntryPZ;
			 validation.Start( am.bkh( -420783488 ) );
			 SeparationElement _entrySeparationInfo = this.EntrySeparationInfo;
			 if( _entrySeparationInfo != null ) _entrySeparationInfo.Validate( validation );
			 validation.Start( am.bkh( -420750032 ) );
			 String _entryTabs = this.EntryTabs;
			 // Only the listed tab-order names are valid; an absent entry is allowed because the
			 // entry is optional.
			 if( _entryTabs != am.bkh( -420750981 ) && _entryTabs != am.bkh( -420743548 ) && _entryTabs != am.bkh( -420750033 ) && _entryTabs != am.bkh( -420750951 ) && _entryTabs != am.bkh( -420754843 ) && _entryTabs != null )
			 validation.ReportIncorrectEntryValue( _entryTabs );
			 validation.Start( am.bkh( -420783775 ) );
			 String _entryTemplateInstantiated = this.EntryTemplateInstantiated;
			 validation.Start( am.bkh( -420783437 ) );
			 NavigationNodeElement _entryPresSteps = this.EntryPresSteps;
			 if( _entryPresSteps != null ) _entryPresSteps.Validate( validation );
			 validation.Start( am.bkh( -420783453 ) );
			 Double? _entryUserUnit = this.EntryUserUnit;
			 // A comparison with a null Double? is false, so a missing UserUnit is not reported;
			 // only zero or negative values are, for example 0.0 or -1.5.
			 if( _entryUserUnit <= 0.0 ) validation.ReportIncorrectEntryValue( _entryUserUnit.ToString() );
			 validation.Start( am.bkh( -420783477 ) );
			 ArrayElement<ViewportElement> _entryVP = this.EntryVP;
			 if( _entryVP != null )
			 {
			 	Int32 lend = _entryVP.Count;
			 	try
			 	{
			 		this.mEntryVP.ValidationContext = this.ValidationContext;
			 		for (Int32 id = 0; id < lend; id += 1)
			 		{
			 			ViewportElement _item = _entryVP[id];
			 			if( _item != null ) _item.Validate( validation );
			 		}
			 	}
			 	finally
			 	{
			 		this.mEntryVP.ValidationContext = null;
			 	}
			 }
			 validation.Start( am.bkh( -420743499 ) );
			 ArrayElement<FileSpecificationElement> _entryAF = this.EntryAF;
			 if( _entryAF != null )
			 {
			 	Int32 lene = _entryAF.Count;
			 	try
			 	{
			 		this.mEntryAF.ValidationContext = this.ValidationContext;
			 		for (Int32 ie = 0; ie < lene; ie += 1)
			 		{
			 			FileSpecificationElement _item = _entryAF[ie];
			 			if( _item != null ) _item.Validate( validation );
			 		}
			 	}
			 	finally
			 	{
			 		this.mEntryAF.ValidationContext = null;
			 	}
			 }
			 validation.Start( am.bkh( -420746408 ) );
			 ArrayElement<OutputIntentElement> _entryOutputIntents = this.EntryOutputIntents;
			 if( _entryOutputIntents != null )
			 {
			 	Int32 lenf = _entryOutputIntents.Count;
			 	try
			 	{
			 		this.mEntryOutputIntents.ValidationContext = this.ValidationContext;
			 		for (Int32 _if = 0; _if < lenf; _if += 1)
			 		{
			 			OutputIntentElement _item = _entryOutputIntents[_if];
			 			if( _item != null ) _item.Validate( validation );
			 		}
			 	}
			 	finally
			 	{
			 		this.mEntryOutputIntents.ValidationContext = null;
			 	}
			 }
			 validation.Start( am.bkh( -420790878 ) );
			 DocumentPartElement _entryDPart = this.EntryDPart;
			 if( _entryDPart != null )
			  { 
			 	// A document part must be referenced indirectly; an inline one is reported and
			 	// still validated.
			 	if( _entryDPart.Ref == null && this.ValidationContext != null ) this.ValidationContext.ReportNotIndirectObject();
			 	 _entryDPart.Validate( validation );
			  }
			}
			catch( Exception exception )
			{
			 // Any exception raised while checking an entry is recorded against this page rather
			 // than propagated, so validation of the rest of the document can continue.
			 validation.ReportException( this, exception );
			}
			finally
			{
			 // Always detaches the context and finishes this element, matching the Start call
			 // above, whether validation ended normally, early, or with an exception.
			 this.ValidationContext = null;
			 validation.Finish( this );
			}
		}
		
		/// <summary> 
		/// Required type of an object. In this case must be '/Page'.
		/// </summary>
		public String EntryType {
		get { 
		return this.GetName( am.bkh( -420760090 ) );
		}
		set {
		this.SetName(  am.bkh( -420760090 ), value ); }
		}
		
		/// <summary>
		/// Required The page tree node that is the immediate parent of
		// this page object.
		/// </summary>
		public PageTreeNodeElement EntryParent {
		get { 
		 // The parent element is read once and cached; ClearCache must be called if the underlying
		 // dictionary changes by other means.
		 if ( this.mEntryParent == null ) this.mEntryParent = this.GetElement<PageTreeNodeElement>(  am.bkh( -420760770 ), true, null );
		return this.mEntryParent; }
		set {
		 // The setter stores what SetElement returns, so the cache always holds the element
		 // actually written into the dictionary.
		 this.mEntryParent = this.SetElement<PageTreeNodeElement>(  am.bkh( -420760770 ), true, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) A date-time object indicating the time of last modification.
		/// </summary>
		public String EntryLastModified {
		get { 
		return this.GetString( am.bkh( -420795741 ) );
		}
		set {
		this.SetString(  am.bkh( -420795741 ), value ); }
		}
		
		/// <summary>
		/// A dictionary containing any resources required by the page.
		// 
		// If the page requires no resources, the value of this entry should
		// be an empty dictionary. Omitting the entry entirely indicates that
		// the resources shall be inherited from an ancestor of this page node.
		// 
		// At least one page node in the conforming reader's hierarchy
		// shall specify resources or declare the field Required.
		/// </summary>
		public ResourceElement EntryResources {
		get { 
		 // Reads only this page's own entry; inherited resources are not resolved here, so null
		 // can mean the page inherits them.
		 if ( this.mEntryResources == null ) this.mEntryResources = this.GetElement<ResourceElement>(  am.bkh( -420760626 ), false, null );
		return this.mEntryResources; }
		set {
		 this.mEntryResources = this.SetElement<ResourceElement>(  am.bkh( -420760626 ), false, null, value ); }
		}
		
		/// <summary>
		/// A rectangle, expressed in the default user space units,
		/// defining the boundaries of the physical medium on which the page
		/// shall be displayed or printed. Note that inheritable entry.
		/// </summary>
		public RectangleElement EntryMediaBox {
		get { 
		 // Returns only a box set on this page; a media box inherited from a parent node gives
		 // null here.
		 if ( this.mEntryMediaBox == null ) this.mEntryMediaBox = this.GetElement<RectangleElement>(  am.bkh( -420783754 ), false, null );
		return this.mEntryMediaBox; }
		set {
		 this.mEntryMediaBox = this.SetElement<RectangleElement>(  am.bkh( -420783754 ), false, null, value ); }
		}
		
		/// <summary>
		/// A rectangle, expressed in the default user space units,
		/// defining the visible region of default user space. When the page is
		/// displayed or printed, its contents shall be clipped to this rectangle.
		/// Note that inheritable entry.
		/// </summary>
		public RectangleElement EntryCropBox {
		get { 
		 if ( this.mEntryCropBox == null ) this.mEntryCropBox = this.GetElement<RectangleElement>(  am.bkh( -420746865 ), false, null );
		return this.mEntryCropBox; }
		set {
		 this.mEntryCropBox = this.SetElement<RectangleElement>(  am.bkh( -420746865 ), false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) A rectangle, expressed in default user space units,
		/// defining the region to which the contents of the page shall be clipped
		/// when output in a production environment.
		/// </summary>
		public RectangleElement EntryBleedBox {
		get { 
		 if ( this.mEntryBleedBox == null ) this.mEntryBleedBox = this.GetElement<RectangleElement>(  am.bkh( -420746759 ), false, null );
		return this.mEntryBleedBox; }
		set {
		 this.mEntryBleedBox = this.SetElement<RectangleElement>(  am.bkh( -420746759 ), false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) A rectangle, expressed in default user space units,
		/// defining the intended dimensions of the finished page after trimming.
		/// </summary>
		public RectangleElement EntryTrimBox {
		get { 
		 if ( this.mEntryTrimBox == null ) this.mEntryTrimBox = this.GetElement<RectangleElement>(  am.bkh( -420746776 ), false, null );
		return this.mEntryTrimBox; }
		set {
		 this.mEntryTrimBox = this.SetElement<RectangleElement>(  am.bkh( -420746776 ), false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) A rectangle, expressed in default user space units,
		/// defining the extent of the page’s meaningful content
		/// (including potential white space) as intended by the page’s creator.
		/// </summary>
		public RectangleElement EntryArtBox {
		get { 
		 if ( this.mEntryArtBox == null ) this.mEntryArtBox = this.GetElement<RectangleElement>(  am.bkh( -420746790 ), false, null );
		return this.mEntryArtBox; }
		set {
		 this.mEntryArtBox = this.SetElement<RectangleElement>(  am.bkh( -420746790 ), false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.4) A box colour information dictionary specifying the colours and
		/// other visual characteristics to be used in displaying guidelines on the
		/// screen for the various page boundaries.
		/// </summary>
		public BoxColorInformationElement EntryBoxColorInfo {
		get { 
		 if ( this.mEntryBoxColorInfo == null ) this.mEntryBoxColorInfo = this.GetElement<BoxColorInformationElement>(  am.bkh( -420783796 ), false, null );
		return this.mEntryBoxColorInfo; }
		set {
		 this.mEntryBoxColorInfo = this.SetElement<BoxColorInformationElement>(  am.bkh( -420783796 ), false, null, value ); }
		}
		
		/// <summary>
		/// A content stream describing the contents of this page.
		/// </summary>
		public ArrayElement<StreamElement> EntryContents {
		get { 
		 // The array is cached after the first read; ClearCache resets it.
		 if ( this.mEntryContents == null ) this.mEntryContents = this.GetArrayElement<StreamElement>(  am.bkh( -420743852 ), true, true, false, null );
		return this.mEntryContents; }
		set {
		 this.mEntryContents = this.SetArrayElement<StreamElement>(  am.bkh( -420743852 ), true, true, false, null, value ); }
		}
		
		/// <summary>
		/// The number of degrees by which the page shall be rotated
		/// clockwise when displayed or printed.
		// 
		// Note: Inheritable entry.
		/// </summary>
		public Int32? EntryRotate {
		get { 
		return this.GetNum( am.bkh( -420797949 ) );
		}
		set {
		this.SetNum(  am.bkh( -420797949 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.4) A group attributes dictionary indicating that the contents of the page
		/// should be treated as a group for the purposes of transparency imaging model.
		/// </summary>
		public GroupAttributesElement EntryGroup {
		get { 
		 if ( this.mEntryGroup == null ) this.mEntryGroup = this.GetElement<GroupAttributesElement>(  am.bkh( -420790510 ), false, null );
		return this.mEntryGroup; }
		set {
		 this.mEntryGroup = this.SetElement<GroupAttributesElement>(  am.bkh( -420790510 ), false, null, value ); }
		}
		
		/// <summary>
		/// (Optional) A thumb nail image.
		/// </summary>
		public ImageXObjectElement EntryThumb {
		get { 
		 if ( this.mEntryThumb == null ) this.mEntryThumb = this.GetElement<ImageXObjectElement>(  am.bkh( -420796191 ), true, null );
		return this.mEntryThumb; }
		set {
		 this.mEntryThumb = this.SetElement<ImageXObjectElement>(  am.bkh( -420796191 ), true, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.1) An array of indirect references to article beads
		/// appearing on the page. The beads are listed in the array in the natural
		/// reading order.
		/// </summary>
		public ArrayElement<BeadElement> EntryB {
		get { 
		 if ( this.mEntryB == null ) this.mEntryB = this.GetArrayElement<BeadElement>(  am.bkh( -420754515 ), true, false, false, null );
		return this.mEntryB; }
		set {
		 this.mEntryB = this.SetArrayElement<BeadElement>(  am.bkh( -420754515 ), true, false, false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.1) The page’s display duration (also called its advance
		/// timing): the maximum length of time, in seconds, that the page shall be
		/// displayed during presentations before the viewer application shall
		/// automatically advance to the next page.
		/// </summary>
		public Double? EntryDur {
		get { 
		return this.GetReal( am.bkh( -420796783 ) );
		}
		set {
		this.SetReal(  am.bkh( -420796783 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.1) A transition dictionary describing the transition
		/// effect to be used when displaying the page during presentations.
		/// </summary>
		public TransitionElement EntryTrans {
		get { 
		 if ( this.mEntryTrans == null ) this.mEntryTrans = this.GetElement<TransitionElement>(  am.bkh( -420743975 ), false, null );
		return this.mEntryTrans; }
		set {
		 this.mEntryTrans = this.SetElement<TransitionElement>(  am.bkh( -420743975 ), false, null, value ); }
		}
		
		/// <summary>
		/// An array of annotation dictionaries representing annotations associated with the page.
		/// </summary>
		public ArrayElement<AnnotationElement> EntryAnnots {
		get { 
		 // Annotation items are created through the autodetect factory, so each item can be read
		 // as its specific annotation type.
		 if ( this.mEntryAnnots == null ) this.mEntryAnnots = this.GetArrayElement<AnnotationElement>(  am.bkh( -420773179 ), true, false, false, ElementFactories.AutodetectFactory );
		return this.mEntryAnnots; }
		set {
		 this.mEntryAnnots = this.SetArrayElement<AnnotationElement>(  am.bkh( -420773179 ), true, false, false, ElementFactories.AutodetectFactory, value ); }
		}
		
		/// <summary>
		/// (PDF 1.2) An additional-actions dictionary defining actions
		/// to be performed when the page is opened or closed.
		/// </summary>
		public PageObjectAdditionalActionsElement EntryAA {
		get { 
		 if ( this.mEntryAA == null ) this.mEntryAA = this.GetElement<PageObjectAdditionalActionsElement>(  am.bkh( -420746463 ), false, null );
		return this.mEntryAA; }
		set {
		 this.mEntryAA = this.SetElement<PageObjectAdditionalActionsElement>(  am.bkh( -420746463 ), false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.4) A metadata stream that shall contain metadata for
		/// the page.
		/// </summary>
		public MetadataStreamElement EntryMetadata {
		get { 
		 if ( this.mEntryMetadata == null ) this.mEntryMetadata = this.GetMetadataStreamElement(  am.bkh( -420746297 ), true, false, null );
		return this.mEntryMetadata; }
		set {
		 this.mEntryMetadata = this.SetMetadataStreamElement(  am.bkh( -420746297 ), true, false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) A page-piece dictionary associated with the page
		/// object.
		/// </summary>
		public DictElement<PagePieceDataElement> EntryPieceInfo {
		get { 
		 if ( this.mEntryPieceInfo == null ) this.mEntryPieceInfo = this.GetDictElement<PagePieceDataElement>(  am.bkh( -420746420 ), false, null );
		return this.mEntryPieceInfo; }
		set {
		 this.mEntryPieceInfo = this.SetDictElement<PagePieceDataElement>(  am.bkh( -420746420 ), false, null, value ); }
		}
		
		/// <summary>
		/// (Required if the page contains structural content items; PDF 1.3; indirect) The integer key
		/// of the page’s entry in the structural parent tree.
		/// </summary>
		public Int32? EntryStructParents {
		get { 
		return this.GetNum( am.bkh( -420795754 ) );
		}
		set {
		this.SetNum(  am.bkh( -420795754 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) The digital identifier of the page’s parent Web Capture content set.
		/// </summary>
		public String EntryID {
		get { 
		return this.GetString( am.bkh( -420805436 ) );
		}
		set {
		this.SetString(  am.bkh( -420805436 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) The page’s preferred zoom (magnification) factor: the
		/// factor by which it shall be scaled when displayed.
		/// </summary>
		public Double? EntryPZ {
		get { 
		return this.GetReal( am.bkh( -420783470 ) );
		}
		set {
		this.SetReal(  am.bkh( -420783470 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.3) A Separation dictionary containing information
		/// needed to generate color separations for the page.
		/// </summary>
		public SeparationElement EntrySeparationInfo {
		get { 
		 if ( this.mEntrySeparationInfo == null ) this.mEntrySeparationInfo = this.GetElement<SeparationElement>(  am.bkh( -420783488 ), false, null );
		return this.mEntrySeparationInfo; }
		set {
		 this.mEntrySeparationInfo = this.SetElement<SeparationElement>(  am.bkh( -420783488 ), false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 1.5) The name of the page’s tab order 
		// (that is, the order in which its annotations shall be processed for
		// annotation-related user interface activities such as tabbing and text selection)
		// "/R" - Row order
		// "/C" - Column order
		// "/S" - Structure order
		/// </summary>
		public String EntryTabs {
		get { 
		return this.GetName( am.bkh( -420750032 ) );
		}
		set {
		this.SetName(  am.bkh( -420750032 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.5) If the page was created from a named page object,
		/// the name of that page object; otherwise absent.
		/// </summary>
		public String EntryTemplateInstantiated {
		get { 
		return this.GetName( am.bkh( -420783775 ) );
		}
		set {
		this.SetName(  am.bkh( -420783775 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.5) A presentation steps dictionary that can be used to
		/// control how the page’s contents are revealed during its display time.
		/// </summary>
		public NavigationNodeElement EntryPresSteps {
		get { 
		 if ( this.mEntryPresSteps == null ) this.mEntryPresSteps = this.GetElement<NavigationNodeElement>(  am.bkh( -420783437 ), false, null );
		return this.mEntryPresSteps; }
		set {
		 this.mEntryPresSteps = this.SetElement<NavigationNodeElement>(  am.bkh( -420783437 ), false, null, value ); }
		}
		
		/// <summary>
		/// A positive number giving the size of default user space units,
		/// in multiples of 1/72 inch.
		/// </summary>
		public Double? EntryUserUnit {
		get { 
		return this.GetReal( am.bkh( -420783453 ) );
		}
		set {
		this.SetReal(  am.bkh( -420783453 ), value ); }
		}
		
		/// <summary>
		/// (PDF 1.6) An array of arrays of viewport dictionaries describing
		/// regions of the page.
		/// </summary>
		public ArrayElement<ViewportElement> EntryVP {
		get { 
		 if ( this.mEntryVP == null ) this.mEntryVP = this.GetArrayElement<ViewportElement>(  am.bkh( -420783477 ), false, false, false, null );
		return this.mEntryVP; }
		set {
		 this.mEntryVP = this.SetArrayElement<ViewportElement>(  am.bkh( -420783477 ), false, false, false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 2.0) An array of PDF objects referring to the associated files.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF {
		get { 
		 // Associated-file items are created through the file-specification factory.
		 if ( this.mEntryAF == null ) this.mEntryAF = this.GetArrayElement<FileSpecificationElement>(  am.bkh( -420743499 ), false, false, false, ElementFactories.FileSpecificationFactory );
		return this.mEntryAF; }
		set {
		 this.mEntryAF = this.SetArrayElement<FileSpecificationElement>(  am.bkh( -420743499 ), false, false, false, ElementFactories.FileSpecificationFactory, value ); }
		}
		
		/// <summary>
		/// (PDF 2.0) An array of output intent dictionaries.
		/// </summary>
		public ArrayElement<OutputIntentElement> EntryOutputIntents {
		get { 
		 if ( this.mEntryOutputIntents == null ) this.mEntryOutputIntents = this.GetArrayElement<OutputIntentElement>(  am.bkh( -420746408 ), false, false, false, null );
		return this.mEntryOutputIntents; }
		set {
		 this.mEntryOutputIntents = this.SetArrayElement<OutputIntentElement>(  am.bkh( -420746408 ), false, false, false, null, value ); }
		}
		
		/// <summary>
		/// (PDF 2.0, optional) A document part (DPart) dictionary that shall be the direct parent of this page object.
		// (i.e. This page object shall be an entry in the Kids array of the parent element
		// dictionary.) This relationship shall apply only if the page object is part of a document
		// that includes a DPartRoot dictionary in its document catalog dictionary.
		// This dictionary can be used in creating packages (see ISO/TS 32001).
		/// </summary>
		public DocumentPartElement EntryDPart {
		get { 
		 if ( this.mEntryDPart == null ) this.mEntryDPart = this.GetElement<DocumentPartElement>(  am.bkh( -420790878 ), true, null );
		return this.mEntryDPart; }
		set {
		 this.mEntryDPart = this.SetElement<DocumentPartElement>(  am.bkh( -420790878 ), true, null, value ); }
		}
		
		#pragma warning disable 1591
		/// <summary>
		/// Drops every cached child element so the next property read rebuilds it from the
		/// dictionary. Entries read straight from the dictionary each time, such as names, numbers
		/// and strings, have no cache to clear.
		/// </summary>
		public override void ClearCache()
		{
			 base.ClearCache();
			 this.mEntryParent = null;
			 this.mEntryResources = null;
			 this.mEntryMediaBox = null;
			 this.mEntryCropBox = null;
			 this.mEntryBleedBox = null;
			 this.mEntryTrimBox = null;
			 this.mEntryArtBox = null;
			 this.mEntryBoxColorInfo = null;
			 this.mEntryContents = null;
			 this.mEntryGroup = null;
			 this.mEntryThumb = null;
			 this.mEntryB = null;
			 this.mEntryTrans = null;
			 this.mEntryAnnots = null;
			 this.mEntryAA = null;
			 this.mEntryPieceInfo = null;
			 this.mEntrySeparationInfo = null;
			 this.mEntryPresSteps = null;
			 this.mEntryVP = null;
			 this.mEntryAF = null;
			 this.mEntryOutputIntents = null;
			 this.mEntryDPart = null;
		}
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// Required The page tree node that is the immediate parent of
		// this page object.
		/// </summary>
		protected PageTreeNodeElement mEntryParent;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// A dictionary containing any resources required by the page.
		// 
		// If the page requires no resources, the value of this entry should
		// be an empty dictionary. Omitting the entry entirely indicates that
		// the resources shall be inherited from an ancestor of this page node.
		// 
		// At least one page node in the conforming reader's hierarchy
		// shall specify resources or declare the field Required.
		/// </summary>
		protected ResourceElement mEntryResources;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// A rectangle, expressed in the default user space units,
		/// defining the boundaries of the physical medium on which the page
		/// shall be displayed or printed. Note that inheritable entry.
		/// </summary>
		protected RectangleElement mEntryMediaBox;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// A rectangle, expressed in the default user space units,
		/// defining the visible region of default user space. When the page is
		/// displayed or printed, its contents shall be clipped to this rectangle.
		/// Note that inheritable entry.
		/// </summary>
		protected RectangleElement mEntryCropBox;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.3) A rectangle, expressed in default user space units,
		/// defining the region to which the contents of the page shall be clipped
		/// when output in a production environment.
		/// </summary>
		protected RectangleElement mEntryBleedBox;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.3) A rectangle, expressed in default user space units,
		/// defining the intended dimensions of the finished page after trimming.
		/// </summary>
		protected RectangleElement mEntryTrimBox;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.3) A rectangle, expressed in default user space units,
		/// defining the extent of the page’s meaningful content
		/// (including potential white space) as intended by the page’s creator.
		/// </summary>
		protected RectangleElement mEntryArtBox;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.4) A box colour information dictionary specifying the colours and
		/// other visual characteristics to be used in displaying guidelines on the
		/// screen for the various page boundaries.
		/// </summary>
		protected BoxColorInformationElement mEntryBoxColorInfo;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// A content stream describing the contents of this page.
		/// </summary>
		protected ArrayElement<StreamElement> mEntryContents;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.4) A group attributes dictionary indicating that the contents of the page
		/// should be treated as a group for the purposes of transparency imaging model.
		/// </summary>
		protected GroupAttributesElement mEntryGroup;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (Optional) A thumb nail image.
		/// </summary>
		protected ImageXObjectElement mEntryThumb;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.1) An array of indirect references to article beads
		/// appearing on the page. The beads are listed in the array in the natural
		/// reading order.
		/// </summary>
		protected ArrayElement<BeadElement> mEntryB;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.1) A transition dictionary describing the transition
		/// effect to be used when displaying the page during presentations.
		/// </summary>
		protected TransitionElement mEntryTrans;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// An array of annotation dictionaries representing annotations associated with the page.
		/// </summary>
		protected ArrayElement<AnnotationElement> mEntryAnnots;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.2) An additional-actions dictionary defining actions
		/// to be performed when the page is opened or closed.
		/// </summary>
		protected PageObjectAdditionalActionsElement mEntryAA;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.3) A page-piece dictionary associated with the page
		/// object.
		/// </summary>
		protected DictElement<PagePieceDataElement> mEntryPieceInfo;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.3) A Separation dictionary containing information
		/// needed to generate color separations for the page.
		/// </summary>
		protected SeparationElement mEntrySeparationInfo;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.5) A presentation steps dictionary that can be used to
		/// control how the page’s contents are revealed during its display time.
		/// </summary>
		protected NavigationNodeElement mEntryPresSteps;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 1.6) An array of arrays of viewport dictionaries describing
		/// regions of the page.
		/// </summary>
		protected ArrayElement<ViewportElement> mEntryVP;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 2.0) An array of PDF objects referring to the associated files.
		/// </summary>
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 2.0) An array of output intent dictionaries.
		/// </summary>
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		/// <summary>
		/// (PDF 2.0, optional) A document part (DPart) dictionary that shall be the direct parent of this page object.
		// (i.e. This page object shall be an entry in the Kids array of the parent element
		// dictionary.) This relationship shall apply only if the page object is part of a document
		// that includes a DPartRoot dictionary in its document catalog dictionary.
		// This dictionary can be used in creating packages (see ISO/TS 32001).
		/// </summary>
		protected DocumentPartElement mEntryDPart;
		#pragma warning restore 1591
	}
}
