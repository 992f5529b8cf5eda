/*
 * Represents a point-data dictionary whose Type must be PDI and Subtype GEO, with a Names array
 * and an XPTS array. All four entries are required, and all are tied to PDF 1.7 extension level 3.
 * Type and Subtype are read directly on each access. The two arrays are cached in fields that
 * ClearCache drops. Validate reports missing or wrong values per entry and recurses into each XPTS
 * item, lending each array the validation context while it is walked.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
namespace WebAlvetor.ABCpdf12.Elements {
public class PointDataElement : Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> mEntryNames;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryXPTS;
public PointDataElement() : base() {}
public PointDataElement(Atom atom, IndirectObject host) : this()
	{if (!Assign(atom, host)) throw new ArgumentException("Atom not permitted in this context");}
public PointDataElement(IndirectObject obj) : this()
	{if (!Assign(obj)) throw new ArgumentException("Atom not permitted in this context");}
/// <summary>
/// Creates a new <b>PointDataElement</b> from an existing <b>Element</b>.
/// </summary>
/// <param name="relation">Existing <b>Element</b> to host the new <b>PointDataElement</b>.</param>
/// <param name="options">The <see cref="CreationOptions"/>.</param>
public PointDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
	}
public override bool Assign(Atom atom, IndirectObject host) {
	// Only dictionary atoms are accepted; otherwise the atom constructors throw.
	return base.Assign(atom, host) && Atom is DictAtom;
	}
public override object Clone() => Clone(this, Indirect);
internal override void GetRequiredEntries(List<string> entries) {
	base.GetRequiredEntries(entries);
	// Appended after the base class's required entries; Validate separately reports each one when
	// it is missing.
	entries.AddRange(new[] {"Type","Subtype","Names","XPTS"});
	}
public override PDFVersion GetEntryVersion(string entry) {
	PDFVersion version = base.GetEntryVersion(entry);
	if (version != PDFVersion.AllPDF) return version;
	switch (entry) {
		case "Type": version=PDFVersion.PDF17Extension3; break;
		case "Subtype": version=PDFVersion.PDF17Extension3; break;
		case "Names": version=PDFVersion.PDF17Extension3; break;
		case "XPTS": version=PDFVersion.PDF17Extension3; break;
		}
	return version;
	}
public override void Validate(Validation validation) { try { if(!validation.Start(this)) return; 
base.Validate(validation); ValidationContext = validation;    
validation.Start("Type"); 
	string entryType = EntryType;
	if (entryType==null) validation.ReportMissingRequiredEntry();
	// Missing and wrong values are separate reports: an absent Type gives only the missing-entry
	// report, while a Type of XYZ gives only an incorrect-value report.
	if (entryType != "PDI" && entryType != null) validation.ReportIncorrectEntryValue(entryType);
validation.Start("Subtype"); 
	string entrySubtype = EntrySubtype;
	if (entrySubtype==null) validation.ReportMissingRequiredEntry();
	if (entrySubtype != "GEO" && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);
validation.Start("Names"); 
	IList<string> entryNames = EntryNames;
	if (entryNames==null) validation.ReportMissingRequiredEntry();
	// mEntryNames can be used directly because the EntryNames getter has just filled it; its
	// ValidationContext is cleared in finally even if an item throws.
	if (entryNames!=null) { int length=entryNames.Count; try { mEntryNames.ValidationContext = ValidationContext; for (int index=0;index<length;index++) { 
		string value=entryNames[index];
		// Each name must be LAT, LON or ALT. Null items are skipped, and duplicates are not
		// checked.
		if (value != "LAT" && value != "LON" && value != "ALT" && value != null) validation.ReportIncorrectEntryValue(value);
		} } finally { mEntryNames.ValidationContext=null; } }
validation.Start("XPTS"); 
	ArrayElement<Element> entryXPTS = EntryXPTS;
	if (entryXPTS==null)
	validation.ReportMissingRequiredEntry();
	// Each non-null XPTS item validates itself through its own override; null items are skipped
	// without a report.
	if (entryXPTS!=null) { int length=entryXPTS.Count; try { mEntryXPTS.ValidationContext = ValidationContext; for (int index=0;index<length;index++) { 
		Element value=entryXPTS[index];
		if (value != null) value.Validate(validation);
		} } finally { mEntryXPTS.ValidationContext=null; } }
return;
}
catch (Exception exception) { validation.ReportException(this,exception); return;
}
finally { ValidationContext = null; validation.Finish(this);}
}
public string EntryType { get { return GetName("Type"); } set { SetName("Type",value); } }
public string EntrySubtype { get { return GetName("Subtype"); } set { SetName("Subtype",value); } }
public IList<string> EntryNames {
// Names is read as an array of PDF names and cached; the setter is passed the current cached array
// together with the new values.
get { if (mEntryNames==null) mEntryNames=GetAtomicArrayElement<string>("Names",false,AtomicTypes.Names); return mEntryNames; }
set { mEntryNames=SetAtomicArrayElement<string>("Names",AtomicTypes.Names,mEntryNames,value); }
}
public ArrayElement<Element> EntryXPTS {
// XPTS items are built by the autodetect factory and typed as plain Element, so each item's own
// Validate runs during validation.
get { if (mEntryXPTS==null) mEntryXPTS=GetArrayElement<Element>("XPTS",false,false,false,ElementFactories.AutodetectFactory); return mEntryXPTS; }
set { mEntryXPTS=SetArrayElement<Element>("XPTS",false,false,false,ElementFactories.AutodetectFactory,value); }
}
public override void ClearCache() {
	base.ClearCache();
	// Only the cached arrays are reset; Type and Subtype are never cached and are read afresh on
	// each access.
	mEntryNames = null;
	mEntryXPTS = null;
	}
}
}
