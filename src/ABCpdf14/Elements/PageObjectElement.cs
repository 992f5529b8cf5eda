/*
 * Wraps a PDF page (or template) dictionary, giving typed, cached access to its entries and
 * checking them against the dictionary's rules. Element-valued properties read their entry on
 * first use, keep the wrapper in a protected field and hand it back until ClearCache resets the
 * fields. Validate walks the entries in a fixed order, calling Start on the shared Validation for
 * each one before checking the value's type, allowed names, indirectness or range. Resources and
 * MediaBox that are absent here are searched for up the Parent chain, with a visited set so a
 * cyclic chain cannot loop forever. GetRequiredEntries and GetEntryVersion report entry names and
 * the PDF version each entry first appears in, layered over the base class answers.
 */
#pragma warning disable IDE0016, IDE0017, IDE0018, IDE0019, IDE1006, IDE0044, IDE0060

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements{
public class PageObjectElement: Element { 

	/// <summary>
	/// Cached wrappers for element-valued entries, hidden from the debugger; each is filled lazily
	/// by its property getter or setter and set back to null by ClearCache.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageTreeNodeElement mEntryParent;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ResourceElement mEntryResources;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryMediaBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryCropBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryBleedBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryTrimBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryArtBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BoxColorInformationElement mEntryBoxColorInfo;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<StreamElement> mEntryContents;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected GroupAttributesElement mEntryGroup;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryThumb;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<BeadElement> mEntryB;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TransitionElement mEntryTrans;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<AnnotationElement> mEntryAnnots;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageObjectAdditionalActionsElement mEntryAA;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MetadataStreamElement mEntryMetadata;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DictElement<PagePieceDataElement> mEntryPieceInfo;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected SeparationElement mEntrySeparationInfo;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigationNodeElement mEntryPresSteps;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ViewportElement> mEntryVP;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FileSpecificationElement> mEntryAF;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DocumentPartElement mEntryDPart;

	/// <summary>
	/// New page dictionaries start out indirect; the other constructors chain here first, so they
	/// inherit this default before changing it.
	/// </summary>
	public PageObjectElement(){
		Indirect=true;
	}
	/// <summary>
	/// Throws when Assign fails, which includes an atom that is not a dictionary, since the Assign
	/// override below demands a DictAtom.
	/// </summary>
	public PageObjectElement(Atom atom,IndirectObject host):this(){
		if(!Assign(atom,host))
			throw new ArgumentException("Can't assign ");
	}
	public PageObjectElement(IndirectObject obj):this(){
		if(!Assign(obj))
			throw new ArgumentException("Can't assign ");
	}
	/// <summary>
	/// With CreationOptions.Default the indirect flag from the chained constructor stays true;
	/// Create then builds the dictionary in the same host as relation.
	/// </summary>
	public PageObjectElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
		if(options==CreationOptions.Indirect)Indirect=true;
		if(options==CreationOptions.Direct)Indirect=false;
		Create(relation.Host);
	}
	public override bool Assign(Atom atom,IndirectObject host){
		// Succeeds only if the base assignment works and the resulting atom is a dictionary, so
		// non-dictionary atoms are refused even when the base accepts them.
		return base.Assign(atom,host) && (Atom is DictAtom);
	}
	public override object Clone(){
		// The copy keeps this element's current indirect setting.
		return Clone<PageObjectElement>(this,Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries) { 
		base.GetRequiredEntries(entries);
		// These names are appended after whatever the base class has already added, so the list
		// holds the base entries followed by this dictionary's own.
		entries.AddRange(new string[] {"Type","Parent","LastModified","Resources","MediaBox","StructParents","TemplateInstantiated","DPart"});
	}
	public override PDFVersion GetEntryVersion(string entry) { 
		// The base class answers first; only when it returns PDFVersion.Invalid is the table below
		// consulted, so a base mapping always wins over a local one.
		var result=base.GetEntryVersion(entry);
		if(result!=PDFVersion.Invalid) return result;
		switch(entry){
				case "Type": return PDFVersion.PDF10;
				case "Parent": return PDFVersion.PDF10;
				case "LastModified": return PDFVersion.PDF13;
				case "Resources": return PDFVersion.PDF10;
				case "MediaBox": return PDFVersion.PDF10;
				case "CropBox": return PDFVersion.PDF10;
				case "BleedBox": return PDFVersion.PDF13;
				case "TrimBox": return PDFVersion.PDF13;
				case "ArtBox": return PDFVersion.PDF13;
				case "BoxColorInfo": return PDFVersion.PDF14;
				case "Contents": return PDFVersion.PDF10;
				case "Rotate": return PDFVersion.PDF10;
				case "Group": return PDFVersion.PDF14;
				case "Thumb": return PDFVersion.PDF10;
				case "B": return PDFVersion.PDF11;
				case "Dur": return PDFVersion.PDF11;
				case "Trans": return PDFVersion.PDF11;
				case "Annots": return PDFVersion.PDF10;
				case "AA": return PDFVersion.PDF12;
				case "Metadata": return PDFVersion.PDF14;
				case "PieceInfo": return PDFVersion.PDF13;
				case "StructParents": return PDFVersion.PDF13;
				case "ID": return PDFVersion.PDF13;
				case "PZ": return PDFVersion.PDF13;
				case "SeparationInfo": return PDFVersion.PDF13;
				case "Tabs": return PDFVersion.PDF15;
				case "TemplateInstantiated": return PDFVersion.PDF15;
				case "PresSteps": return PDFVersion.PDF15;
				case "UserUnit": return PDFVersion.PDF16;
				case "VP": return PDFVersion.PDF16;
				case "AF": return PDFVersion.PDF20;
				case "OutputIntents": return PDFVersion.PDF20;
				case "DPart": return PDFVersion.PDF20;
		}
		// Reached only for names missing from both tables, so result is still PDFVersion.Invalid
		// here; for example "BleedBox" returns PDF13, while an unknown "Foo" returns Invalid.
		return result;
	}

#region Delegates
#endregion
#region Methods

/// <summary>
/// Any exception thrown while checking is handed to validation.ReportException instead of escaping,
/// and the finally block clears ValidationContext and calls Finish on every path, including the
/// early return below.
/// </summary>
public override void Validate(Validation validation) { try {

	// When Start declines this element nothing is checked, but the finally block still runs
	// Finish.
	if(!validation.Start(this)) return;

	base.Validate(validation);


	// The same Validation object serves as both innerValidation and ValidationContext for the
	// whole walk; the finally block resets the context to null.
	Validation innerValidation=(ValidationContext=validation);

	innerValidation.Start("Type");
	var valueType=EntryType;
	// A missing Type is reported as a missing required entry; any value other than the names Page
	// or Template is reported as incorrect, and null is never reported twice.
	if(valueType==null)innerValidation.ReportMissingRequiredEntry();	if(valueType!="Page" && valueType!="Template" && valueType!=null) innerValidation.ReportIncorrectEntryValue(valueType);
	innerValidation.Start("Parent");
	var valueParent=EntryParent;
	// Parent is required and must be an indirect reference; a present but direct Parent gets a
	// not-indirect report and is still validated.
	if(valueParent==null)innerValidation.ReportMissingRequiredEntry();	if(valueParent!=null) { if(valueParent.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();	valueParent.Validate(validation); }
	innerValidation.Start("LastModified");
	var valueLastModified=EntryLastModified;
	innerValidation.Start("Resources");
	innerValidation.Start("Resources");
#region PDFBoxValidator.Unit27._9.PageObject.Resources
	// Resources may be inherited: if this page has none, the Parent chain is climbed until an
	// ancestor supplies one.
	var valueResources=EntryResources;
	if(valueResources==null)
	{
		var parentPo=valueParent;
		// Keyed on object IDs so that a chain such as Parent A, A's Parent B, B's Parent A stops
		// at the second visit to A instead of looping forever.
		var visited = new HashSet<int>();
		while(parentPo!=null && parentPo.Object!=null)
		{
			var objid = parentPo.Object.ID;
			if(visited.Contains(objid)) break;
			visited.Add(objid);
			valueResources=parentPo.EntryResources;
			if(valueResources!=null)break;
			parentPo=parentPo.EntryParent;
		}
		// Missing is reported only when neither this page nor any reachable ancestor has
		// Resources.
		if(valueResources==null)			innerValidation.ReportMissingRequiredEntry();
		// Only a Resources dictionary stored directly on this page is validated below; an
		// inherited one only satisfies the required-entry check.
		valueResources=null;
	}
	if(valueResources!=null) { valueResources.Validate(validation); }
#endregion
	innerValidation.Start("MediaBox");
	innerValidation.Start("MediaBox");
#region PDFBoxValidator.Unit27._9.PageObject.MediaBox
	// MediaBox follows the same inheritance search and the same cycle guard as Resources above.
	var valueMediaBox=EntryMediaBox;
	if(valueMediaBox==null)
	{
		var parentPo=valueParent;
		var visited = new HashSet<int>();
		while(parentPo!=null && parentPo.Object!=null)
		{
			var objid = parentPo.Object.ID;
			if(visited.Contains(objid)) break;
			visited.Add(objid);
			valueMediaBox=parentPo.EntryMediaBox;
			if(valueMediaBox!=null)break;
			parentPo=parentPo.EntryParent;
		}
		if(valueMediaBox==null)			innerValidation.ReportMissingRequiredEntry();
		valueMediaBox=null;
	}
	// As with Resources, only a MediaBox held by this page itself is validated; one found on an
	// ancestor only prevents the missing-entry report.
	if(valueMediaBox!=null) { valueMediaBox.Validate(validation); }
#endregion
	innerValidation.Start("CropBox");
	var valueCropBox=EntryCropBox;
	if(valueCropBox!=null) { valueCropBox.Validate(validation); }
	innerValidation.Start("BleedBox");
	var valueBleedBox=EntryBleedBox;
	if(valueBleedBox!=null) { valueBleedBox.Validate(validation); }
	innerValidation.Start("TrimBox");
	var valueTrimBox=EntryTrimBox;
	if(valueTrimBox!=null) { valueTrimBox.Validate(validation); }
	innerValidation.Start("ArtBox");
	var valueArtBox=EntryArtBox;
	if(valueArtBox!=null) { valueArtBox.Validate(validation); }
	innerValidation.Start("BoxColorInfo");
	var valueBoxColorInfo=EntryBoxColorInfo;
	if(valueBoxColorInfo!=null) { valueBoxColorInfo.Validate(validation); }
	// The optional box and colour entries above are validated only when present; absence is never
	// reported for them.
	innerValidation.Start("Contents");
	#region PDFBoxValidator.Unit27._9.PageObject.Contents

	var valueContents=EntryContents;
	if(valueContents!=null) {
		// The count is read once before the loop; null items inside the array are skipped rather
		// than reported.
		var count = valueContents.Count;
		try
		{
			// The array element gets the current context only for the duration of the loop, and
			// the finally block clears it even if an item's Validate throws; this pattern repeats
			// for B, Annots, VP, AF and OutputIntents.
			mEntryContents.ValidationContext = ValidationContext;
			for (int i = 0; i < count; i++)
			{
				var value = valueContents[i];
				if(value!=null) { value.Validate(validation); }
			}
		}
		finally
		{
			mEntryContents.ValidationContext = null;
		}
	}
	#endregion
	innerValidation.Start("Rotate");
	var valueRotate=EntryRotate;
	innerValidation.Start("Group");
	var valueGroup=EntryGroup;
	if(valueGroup!=null) { valueGroup.Validate(validation); }
	innerValidation.Start("Thumb");
	var valueThumb=EntryThumb;
	// Thumb must be indirect; a direct one gets a not-indirect report and is still validated.
	if(valueThumb!=null) { if(valueThumb.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();	valueThumb.Validate(validation); }
	innerValidation.Start("B");
	var valueB=EntryB;
	if(valueB!=null) {
		var count = valueB.Count;
		try
		{
			mEntryB.ValidationContext = ValidationContext;
			for (int i = 0; i < count; i++)
			{
				var value = valueB[i];
				if(value!=null) { value.Validate(validation); }
			}
		}
		finally
		{
			mEntryB.ValidationContext = null;
		}
	}
	innerValidation.Start("Dur");
	var valueDur=EntryDur;
	innerValidation.Start("Trans");
	var valueTrans=EntryTrans;
	if(valueTrans!=null) { valueTrans.Validate(validation); }
	innerValidation.Start("Annots");
	var valueAnnots=EntryAnnots;
	if(valueAnnots!=null) {
		var count = valueAnnots.Count;
		try
		{
			mEntryAnnots.ValidationContext = ValidationContext;
			for (int i = 0; i < count; i++)
			{
				var value = valueAnnots[i];
				if(value!=null) { value.Validate(validation); }
			}
		}
		finally
		{
			mEntryAnnots.ValidationContext = null;
		}
	}
	innerValidation.Start("AA");
	var valueAA=EntryAA;
	if(valueAA!=null) { valueAA.Validate(validation); }
	innerValidation.Start("Metadata");
	var valueMetadata=EntryMetadata;
	// Metadata, like Parent and Thumb, must be an indirect reference.
	if(valueMetadata!=null) { if(valueMetadata.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();	valueMetadata.Validate(validation); }
	innerValidation.Start("PieceInfo");
	var valuePieceInfo=EntryPieceInfo;
	if(valuePieceInfo!=null) {
		// Each value in the PieceInfo dictionary is validated in enumeration order; null values
		// are skipped and the keys themselves are not checked.
		foreach(var kp in valuePieceInfo)
			if(kp.Value!=null) { kp.Value.Validate(validation); }
	}
	innerValidation.Start("StructParents");
	var valueStructParents=EntryStructParents;
	innerValidation.Start("ID");
	var valueID=EntryID;
	innerValidation.Start("PZ");
	var valuePZ=EntryPZ;
	innerValidation.Start("SeparationInfo");
	var valueSeparationInfo=EntrySeparationInfo;
	if(valueSeparationInfo!=null) { valueSeparationInfo.Validate(validation); }
	innerValidation.Start("Tabs");
	var valueTabs=EntryTabs;
	// Tabs, when present, must be one of the names R, C, S, A or W; absence is accepted.
	if(valueTabs!="R" && valueTabs!="C" && valueTabs!="S" && valueTabs!="A" && valueTabs!="W" && valueTabs!=null) innerValidation.ReportIncorrectEntryValue(valueTabs);
	innerValidation.Start("TemplateInstantiated");
	var valueTemplateInstantiated=EntryTemplateInstantiated;
	innerValidation.Start("PresSteps");
	var valuePresSteps=EntryPresSteps;
	if(valuePresSteps!=null) { valuePresSteps.Validate(validation); }
	innerValidation.Start("UserUnit");
	var valueUserUnit=EntryUserUnit;
	// UserUnit must be strictly positive when present: 0 or -1.5 is reported as incorrect, 2.0
	// passes and an absent value is skipped.
	if(valueUserUnit!=null && valueUserUnit<=0) innerValidation.ReportIncorrectEntryValue(valueUserUnit.ToString());
	innerValidation.Start("VP");
	var valueVP=EntryVP;
	if(valueVP!=null) {
		var count = valueVP.Count;
		try
		{
			mEntryVP.ValidationContext = ValidationContext;
			for (int i = 0; i < count; i++)
			{
				var value = valueVP[i];
				if(value!=null) { value.Validate(validation); }
			}
		}
		finally
		{
			mEntryVP.ValidationContext = null;
		}
	}
	innerValidation.Start("AF");
	var valueAF=EntryAF;
	if(valueAF!=null) {
		var count = valueAF.Count;
		try
		{
			mEntryAF.ValidationContext = ValidationContext;
			for (int i = 0; i < count; i++)
			{
				var value = valueAF[i];
				if(value!=null) { value.Validate(validation); }
			}
		}
		finally
		{
			mEntryAF.ValidationContext = null;
		}
	}
	innerValidation.Start("OutputIntents");
	var valueOutputIntents=EntryOutputIntents;
	if(valueOutputIntents!=null) {
		var count = valueOutputIntents.Count;
		try
		{
			mEntryOutputIntents.ValidationContext = ValidationContext;
			for (int i = 0; i < count; i++)
			{
				var value = valueOutputIntents[i];
				if(value!=null) { value.Validate(validation); }
			}
		}
		finally
		{
			mEntryOutputIntents.ValidationContext = null;
		}
	}
	innerValidation.Start("DPart");
	var valueDPart=EntryDPart;
	// DPart must also be an indirect reference; a direct one is reported and then validated
	// anyway.
	if(valueDPart!=null) { if(valueDPart.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();	valueDPart.Validate(validation); }

}	catch(Exception exception) { validation.ReportException(this,exception); } finally { ValidationContext=null; validation.Finish(this); } }

#endregion
#region Properties

	/// <summary>
	/// Scalar entries like this one are read and written straight through to the dictionary on each
	/// call and have no cache field, so ClearCache does not affect them.
	/// </summary>
	public string EntryType { 
		get { return GetName("Type"); }
		set { SetName("Type",value); }
}
	public PageTreeNodeElement EntryParent { 
		// The wrapper is looked up once and kept in mEntryParent; later calls return the cached
		// object until the setter or ClearCache replaces it.
		get { if(mEntryParent==null) mEntryParent=GetElement<PageTreeNodeElement>("Parent",true); return mEntryParent; }
		// The setter stores whatever SetElement returns, so the cache always reflects the element
		// actually written rather than necessarily the passed object.
		set { mEntryParent=SetElement<PageTreeNodeElement>("Parent",true,null,value);}
}
	public string EntryLastModified { 
		get { return GetString("LastModified"); }
		set { SetString("LastModified",value); }
}
	public ResourceElement EntryResources { 
		get { if(mEntryResources==null) mEntryResources=GetElement<ResourceElement>("Resources"); return mEntryResources; }
		set { mEntryResources=SetElement<ResourceElement>("Resources",false,null,value);}
}
	public RectangleElement EntryMediaBox { 
		get { if(mEntryMediaBox==null) mEntryMediaBox=GetElement<RectangleElement>("MediaBox"); return mEntryMediaBox; }
		set { mEntryMediaBox=SetElement<RectangleElement>("MediaBox",false,null,value);}
}
	public RectangleElement EntryCropBox { 
		get { if(mEntryCropBox==null) mEntryCropBox=GetElement<RectangleElement>("CropBox"); return mEntryCropBox; }
		set { mEntryCropBox=SetElement<RectangleElement>("CropBox",false,null,value);}
}
	public RectangleElement EntryBleedBox { 
		get { if(mEntryBleedBox==null) mEntryBleedBox=GetElement<RectangleElement>("BleedBox"); return mEntryBleedBox; }
		set { mEntryBleedBox=SetElement<RectangleElement>("BleedBox",false,null,value);}
}
	public RectangleElement EntryTrimBox { 
		get { if(mEntryTrimBox==null) mEntryTrimBox=GetElement<RectangleElement>("TrimBox"); return mEntryTrimBox; }
		set { mEntryTrimBox=SetElement<RectangleElement>("TrimBox",false,null,value);}
}
	public RectangleElement EntryArtBox { 
		get { if(mEntryArtBox==null) mEntryArtBox=GetElement<RectangleElement>("ArtBox"); return mEntryArtBox; }
		set { mEntryArtBox=SetElement<RectangleElement>("ArtBox",false,null,value);}
}
	public BoxColorInformationElement EntryBoxColorInfo { 
		get { if(mEntryBoxColorInfo==null) mEntryBoxColorInfo=GetElement<BoxColorInformationElement>("BoxColorInfo"); return mEntryBoxColorInfo; }
		set { mEntryBoxColorInfo=SetElement<BoxColorInformationElement>("BoxColorInfo",false,null,value);}
}
	public ArrayElement<StreamElement> EntryContents { 
		// Contents is fetched with both flags true, unlike the other array entries, and the result
		// is cached like the element properties.
		get { if(mEntryContents==null) mEntryContents=GetArrayElement<StreamElement>("Contents",true,true); return mEntryContents; }
		set { mEntryContents=SetArrayElement<StreamElement>("Contents",true,true,value);}
}
	public int? EntryRotate { 
		get { return GetNum("Rotate"); }
		set { SetNum("Rotate",value); }
}
	public GroupAttributesElement EntryGroup { 
		get { if(mEntryGroup==null) mEntryGroup=GetElement<GroupAttributesElement>("Group"); return mEntryGroup; }
		set { mEntryGroup=SetElement<GroupAttributesElement>("Group",false,null,value);}
}
	public ImageXObjectElement EntryThumb { 
		get { if(mEntryThumb==null) mEntryThumb=GetElement<ImageXObjectElement>("Thumb",true); return mEntryThumb; }
		set { mEntryThumb=SetElement<ImageXObjectElement>("Thumb",true,null,value);}
}
	public ArrayElement<BeadElement> EntryB { 
		// B passes true then false to the array helpers, where Contents passes true and true.
		get { if(mEntryB==null) mEntryB=GetArrayElement<BeadElement>("B",true,false); return mEntryB; }
		set { mEntryB=SetArrayElement<BeadElement>("B",true,false,value);}
}
	public double? EntryDur { 
		get { return GetReal("Dur"); }
		set { SetReal("Dur",value); }
}
	public TransitionElement EntryTrans { 
		get { if(mEntryTrans==null) mEntryTrans=GetElement<TransitionElement>("Trans"); return mEntryTrans; }
		set { mEntryTrans=SetElement<TransitionElement>("Trans",false,null,value);}
}
	public ArrayElement<AnnotationElement> EntryAnnots { 
		// Items are built through ElementFactories.AutodetectFactory instead of the short overload
		// used for VP and OutputIntents; getter and setter must pass the same factory.
		get { if(mEntryAnnots==null) mEntryAnnots=GetArrayElement<AnnotationElement>("Annots",false,false,false,ElementFactories.AutodetectFactory); return mEntryAnnots; }
		set { mEntryAnnots=SetArrayElement<AnnotationElement>("Annots",false,false,false,ElementFactories.AutodetectFactory,value);}
}
	public PageObjectAdditionalActionsElement EntryAA { 
		get { if(mEntryAA==null) mEntryAA=GetElement<PageObjectAdditionalActionsElement>("AA"); return mEntryAA; }
		set { mEntryAA=SetElement<PageObjectAdditionalActionsElement>("AA",false,null,value);}
}
	/// <summary>
	/// (PDF 1.4) A metadata stream that shall contain metadata for
	/// the page.
	/// </summary>
	public MetadataStreamElement EntryMetadata {
		get {
		 // Same lazy-cache pattern as the other element properties, with the entry key supplied by
		 // a call rather than a literal and true passed as for Parent, Thumb and DPart.
		 if ( this.mEntryMetadata == null ) this.mEntryMetadata = this.GetElement<MetadataStreamElement>(  am.bkh( -420746297 ), true, null );
		return this.mEntryMetadata; }
		set {
		 this.mEntryMetadata = this.SetElement<MetadataStreamElement>(  am.bkh( -420746297 ), true, null, value ); }
	}
	public DictElement<PagePieceDataElement> EntryPieceInfo { 
		// Lazily cached dictionary of piece data; Validate enumerates its values.
		get { if(mEntryPieceInfo==null) mEntryPieceInfo=GetDictElement<PagePieceDataElement>("PieceInfo"); return mEntryPieceInfo; }
		set { mEntryPieceInfo=SetDictElement<PagePieceDataElement>("PieceInfo",false,null,value);}
}
	public int? EntryStructParents { 
		get { return GetNum("StructParents"); }
		set { SetNum("StructParents",value); }
}
	public string EntryID { 
		get { return GetString("ID"); }
		set { SetString("ID",value); }
}
	public double? EntryPZ { 
		get { return GetReal("PZ"); }
		set { SetReal("PZ",value); }
}
	public SeparationElement EntrySeparationInfo { 
		get { if(mEntrySeparationInfo==null) mEntrySeparationInfo=GetElement<SeparationElement>("SeparationInfo"); return mEntrySeparationInfo; }
		set { mEntrySeparationInfo=SetElement<SeparationElement>("SeparationInfo",false,null,value);}
}
	public string EntryTabs { 
		get { return GetName("Tabs"); }
		set { SetName("Tabs",value); }
}
	public string EntryTemplateInstantiated { 
		get { return GetName("TemplateInstantiated"); }
		set { SetName("TemplateInstantiated",value); }
}
	public NavigationNodeElement EntryPresSteps { 
		get { if(mEntryPresSteps==null) mEntryPresSteps=GetElement<NavigationNodeElement>("PresSteps"); return mEntryPresSteps; }
		set { mEntryPresSteps=SetElement<NavigationNodeElement>("PresSteps",false,null,value);}
}
	public double? EntryUserUnit { 
		get { return GetReal("UserUnit"); }
		set { SetReal("UserUnit",value); }
}
	public ArrayElement<ViewportElement> EntryVP { 
		get { if(mEntryVP==null) mEntryVP=GetArrayElement<ViewportElement>("VP"); return mEntryVP; }
		set { mEntryVP=SetArrayElement<ViewportElement>("VP",false,false,value);}
}
	public ArrayElement<FileSpecificationElement> EntryAF { 
		// Items are created through ElementFactories.FileSpecificationFactory, mirrored in the
		// setter.
		get { if(mEntryAF==null) mEntryAF=GetArrayElement<FileSpecificationElement>("AF",false,false,false,ElementFactories.FileSpecificationFactory); return mEntryAF; }
		set { mEntryAF=SetArrayElement<FileSpecificationElement>("AF",false,false,false,ElementFactories.FileSpecificationFactory,value);}
}
	public ArrayElement<OutputIntentElement> EntryOutputIntents { 
		get { if(mEntryOutputIntents==null) mEntryOutputIntents=GetArrayElement<OutputIntentElement>("OutputIntents"); return mEntryOutputIntents; }
		set { mEntryOutputIntents=SetArrayElement<OutputIntentElement>("OutputIntents",false,false,value);}
}
	public DocumentPartElement EntryDPart { 
		// Cached like Parent and read with the same true flag; Validate requires this entry to be
		// indirect.
		get { if(mEntryDPart==null) mEntryDPart=GetElement<DocumentPartElement>("DPart",true); return mEntryDPart; }
		set { mEntryDPart=SetElement<DocumentPartElement>("DPart",true,null,value);}
}

#endregion
#region Overrides

		/// <summary>
		/// Drops every cached wrapper so the next property read goes back to the dictionary; any
		/// new cached field added above needs a matching reset here, or it would keep returning a
		/// stale wrapper after the underlying data changes.
		/// </summary>
		public override void ClearCache() { 
			// The base cache is cleared first, then this class's own fields.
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
			mEntryMetadata=null;
			mEntryPieceInfo=null;
			mEntrySeparationInfo=null;
			mEntryPresSteps=null;
			mEntryVP=null;
			mEntryAF=null;
			mEntryOutputIntents=null;
			mEntryDPart=null;
}

		#endregion

	}

}
