/*
 * Models a polygon annotation dictionary on the markup annotation base. It adds vertex
 * coordinates, line endings, border style and effect, interior colour, intent, measurement and
 * path entries. Instances are indirect unless created with the Direct option. Complex entries are
 * fetched lazily into protected fields, which ClearCache resets. After base validation, Validate
 * visits each entry in turn. It reports a missing Subtype or Vertices, a Subtype other than
 * Polygon, colour components outside 0 to 1 and unknown intents, and it recurses into nested
 * elements.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
namespace WebAlvetor.ABCpdf12.Elements {
public class PolygonAnnotationElement : MarkupAnnotationElement
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryVertices;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryLE;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected BorderStyleElement mEntryBS;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryIC;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected BorderEffectElement mEntryBE;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected MeasureElement mEntryMeasure;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryPath;
/// <summary>
/// Every other constructor chains here, so Indirect starts true; the relation constructor changes
/// it only when Direct is passed.
/// </summary>
public PolygonAnnotationElement() : base() { Indirect = true; }
public PolygonAnnotationElement(Atom atom, IndirectObject host) : this()
	{if (!Assign(atom, host)) throw new ArgumentException("Atom not permitted in this context");}
public PolygonAnnotationElement(IndirectObject obj) : this()
	{if (!Assign(obj)) throw new ArgumentException("Atom not permitted in this context");}
/// <summary>
/// Creates a new <b>PolygonAnnotationElement</b> from an existing <b>Element</b>.
/// </summary>
/// <param name="relation">Existing <b>Element</b> to host the new <b>PolygonAnnotationElement</b>.</param>
/// <param name="options">The <see cref="CreationOptions"/>.</param>
public PolygonAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	// Create is given the relation's host object, not the relation element itself.
	Create(relation.Host);
	}
public override object Clone() => Clone(this, Indirect);
internal override void GetRequiredEntries(List<string> entries) {
	base.GetRequiredEntries(entries);
	// Added to the base annotation's required entries; Validate reports either one as missing when
	// it is absent.
	entries.AddRange(new[] {"Subtype","Vertices"});
	}
public override PDFVersion GetEntryVersion(string entry) {
	PDFVersion version = base.GetEntryVersion(entry);
	// Versions from the base class take precedence; for example, IC maps to PDF 1.4 and Path to
	// PDF 2.0, while an unlisted name stays AllPDF.
	if (version != PDFVersion.AllPDF) return version;
	switch (entry) {
		case "Subtype": version=PDFVersion.PDF10; break;
		case "Vertices": version=PDFVersion.PDF10; break;
		case "LE": version=PDFVersion.PDF10; break;
		case "BS": version=PDFVersion.PDF10; break;
		case "IC": version=PDFVersion.PDF14; break;
		case "BE": version=PDFVersion.PDF10; break;
		case "IT": version=PDFVersion.PDF16; break;
		case "Measure": version=PDFVersion.PDF17; break;
		case "Path": version=PDFVersion.PDF20; break;
		}
	return version;
	}
/// <summary>
/// Any exception from an entry is reported against this element, and the finally block always
/// clears ValidationContext and finishes the element.
/// </summary>
public override void Validate(Validation validation) { try { if(!validation.Start(this)) return; 
base.Validate(validation); ValidationContext = validation;    
validation.Start("Subtype"); 
	string entrySubtype = EntrySubtype;
	// A missing Subtype gives only the missing-entry report, because the value check skips null.
	if (entrySubtype==null)
	validation.ReportMissingRequiredEntry();	if (entrySubtype != "Polygon" && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);
validation.Start("Vertices"); 
	IList<double> entryVertices = EntryVertices;
	if (entryVertices==null) validation.ReportMissingRequiredEntry();
	if (entryVertices!=null) { int length=entryVertices.Count; try { mEntryVertices.ValidationContext = ValidationContext; for (int index=0;index<length;index++) { 
		double value=entryVertices[index];
		} } finally { mEntryVertices.ValidationContext=null; } }
validation.Start("LE"); 
	ArrayElement<Element> entryLE = EntryLE;
	// Each non-null line-ending item validates itself under the array's context, which is cleared
	// in finally even if an item throws.
	if (entryLE!=null) { int length=entryLE.Count; try { mEntryLE.ValidationContext = ValidationContext; for (int index=0;index<length;index++) { 
		Element value=entryLE[index];
		if (value != null) value.Validate(validation);
		} } finally { mEntryLE.ValidationContext=null; } }
validation.Start("BS"); 
	BorderStyleElement entryBS = EntryBS;
	// Nested dictionaries validate into the same validation object, so their reports join this
	// annotation's own.
	if (entryBS!=null) entryBS.Validate(validation);
validation.Start("IC"); 
	IList<double> entryIC = EntryIC;
	if (entryIC!=null) { int length=entryIC.Count; try { mEntryIC.ValidationContext = ValidationContext; for (int index=0;index<length;index++) { 
		double value=entryIC[index];
		// Each colour component must lie between 0 and 1 inclusive; for example, IC [0.5 1.2 -0.1]
		// reports 1.2 and -0.1, each by its ToString text.
		if (value < 0.0) validation.ReportIncorrectEntryValue(value.ToString());
		if (value > 1.0) validation.ReportIncorrectEntryValue(value.ToString());
		} } finally { mEntryIC.ValidationContext=null; } }
validation.Start("BE"); 
	BorderEffectElement entryBE = EntryBE;
	if (entryBE!=null) entryBE.Validate(validation);
validation.Start("IT"); 
	string entryIT = EntryIT;
	// IT is optional, so null passes; any value other than the three listed intents is reported.
	if (entryIT != "PolygonCloud" && entryIT != "PolygonDimension" && entryIT != "PolyLineDimension" && entryIT != null) validation.ReportIncorrectEntryValue(entryIT);
validation.Start("Measure"); 
	MeasureElement entryMeasure = EntryMeasure;
	if (entryMeasure!=null) entryMeasure.Validate(validation);
validation.Start("Path"); 
	ArrayElement<Element> entryPath = EntryPath;
	if (entryPath!=null) { int length=entryPath.Count; try { mEntryPath.ValidationContext = ValidationContext; for (int index=0;index<length;index++) { 
		Element value=entryPath[index];
		if (value != null) value.Validate(validation);
		} } finally { mEntryPath.ValidationContext=null; } }
return;
}
catch (Exception exception) { validation.ReportException(this,exception); return;
}
finally { ValidationContext = null; validation.Finish(this);}
}
public IList<double> EntryVertices {
// Vertices is read as a number array and cached; the setter receives the cached array as well as
// the new list.
get { if (mEntryVertices==null) mEntryVertices=GetAtomicArrayElement<double>("Vertices",false,AtomicTypes.Numbers); return mEntryVertices; }
set { mEntryVertices=SetAtomicArrayElement<double>("Vertices",AtomicTypes.Numbers,mEntryVertices,value); }
}
public ArrayElement<Element> EntryLE {
get { if (mEntryLE==null) mEntryLE=GetArrayElement<Element>("LE",false,false,false,ElementFactories.AutodetectFactory); return mEntryLE; }
set { mEntryLE=SetArrayElement<Element>("LE",false,false,false,ElementFactories.AutodetectFactory,value); }
}
public BorderStyleElement EntryBS {
// Sub-dictionaries are fetched once and kept until the setter or ClearCache replaces them.
get { if (mEntryBS==null) mEntryBS=GetElement<BorderStyleElement>("BS",false); return mEntryBS; }
set { mEntryBS=SetElement<BorderStyleElement>("BS",false,value); }
}
public IList<double> EntryIC {
get { if (mEntryIC==null) mEntryIC=GetAtomicArrayElement<double>("IC",false,AtomicTypes.Numbers); return mEntryIC; }
set { mEntryIC=SetAtomicArrayElement<double>("IC",AtomicTypes.Numbers,mEntryIC,value); }
}
public BorderEffectElement EntryBE {
get { if (mEntryBE==null) mEntryBE=GetElement<BorderEffectElement>("BE",false); return mEntryBE; }
set { mEntryBE=SetElement<BorderEffectElement>("BE",false,value); }
}
/// <summary>
/// IT overrides the base property and is read as a name on every access, never cached.
/// </summary>
public override string EntryIT { get { return GetName("IT"); } set { SetName("IT",value); } }
public MeasureElement EntryMeasure {
// Measure is built through MeasureElementFactory, while BS and BE use the plain GetElement
// overload.
get { if (mEntryMeasure==null) mEntryMeasure=GetElement<MeasureElement>("Measure",false,ElementFactories.MeasureElementFactory); return mEntryMeasure; }
set { mEntryMeasure=SetElement<MeasureElement>("Measure",false,ElementFactories.MeasureElementFactory,value); }
}
public ArrayElement<Element> EntryPath {
// Path items come from the autodetect factory, as LE items do, so each item keeps its own Validate
// override.
get { if (mEntryPath==null) mEntryPath=GetArrayElement<Element>("Path",false,false,false,ElementFactories.AutodetectFactory); return mEntryPath; }
set { mEntryPath=SetArrayElement<Element>("Path",false,false,false,ElementFactories.AutodetectFactory,value); }
}
public override void ClearCache() {
	// Every cached entry is reset, so the next property access fetches it again through its
	// getter.
	base.ClearCache();
	mEntryVertices = null;
	mEntryLE = null;
	mEntryBS = null;
	mEntryIC = null;
	mEntryBE = null;
	mEntryMeasure = null;
	mEntryPath = null;
	}
}
}
