using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

///<summary>A Rich Media Instance Element.</summary>
public class RichMediaInstanceElement : Element
{

///<summary>Creates a new indirect RichMediaInstanceElement.</summary>
public RichMediaInstanceElement() {
	// constructs an indirect element of the appropriate type that can belong to a Document
	Indirect = true;
}

///<summary>Creates a new RichMediaInstanceElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The existing <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaInstanceElement.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified Atom.</exception>
public RichMediaInstanceElement(Atom atom, IndirectObject host) : this() {
	// Assign can fail when the atom is not a dictionary, so construction throws rather than leave
	// an element with no usable dictionary.
	if (!Assign(atom,host)) throw new ArgumentException(am._("KhOB@jj}|4z|M;O~"));
}

///<summary>Creates a new RichMediaInstanceElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="obj">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> for the existing Element.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified IndirectObject.</exception>
public RichMediaInstanceElement(IndirectObject obj) : this() {
	if (!Assign(obj)) throw new ArgumentException(am._("KhOB@jj}|4z|M;g"));
}

///<summary>Creates a new Element.</summary>
///<param name="relation">Another Element in the same Document.</param>
///<param name="options">Specifies how the new Element should be created.</param>
public RichMediaInstanceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	// Only an explicit Indirect or Direct option changes the indirect flag set by the default
	// constructor, so Default keeps this element indirect.
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	// The new dictionary is created in the host of the relation element, which places it in that
	// element's document.
	Create(relation.Host);
}
///<summary>Assigns the RichMediaInstanceElement to an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/> with which to assign the Element.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaInstanceElement.</param>
///<returns><b>true</b> if the Element could be assigned to the <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>, otherwise <b>false</b>.</returns>
///<remarks> As a general rule do not call Assign directly. Instead pass a RichMediaInstanceElement as a parameter to a constructor.</remarks>
public override bool Assign(Atom atom, IndirectObject host) {
	// The base assignment runs first, and only a dictionary atom is accepted, because every entry
	// accessor below reads keys from DictAtom.
	return base.Assign(atom,host) && Atom is DictAtom;
}
///<summary>Creates a duplicate RichMediaInstanceElement that is independent of the original.</summary>
///<returns>The new RichMediaInstanceElement.</returns>
///<remarks> When an Element is cloned all the elements referred to by the Element
///are also cloned. This ensures that the new Element is fully independent of the original.</remarks> 
public override object Clone() {
	// Cloning keeps the current indirect flag, so a clone of an indirect element is also indirect.
	return RichMediaInstanceElement.Clone<RichMediaInstanceElement>(this, Indirect);
}
///<summary>Returns an ordered list of entries that are required by the Element.</summary>
///<param name="entries">The list of entries.</param>
///<remarks>The entries will be checked and their order rearranged by the Validation process.
///Missing required entries will be created with default values.</remarks>
internal override void GetRequiredEntries(List<string> entries) {
	// get required entries of all base classes
	base.GetRequiredEntries(entries);
	// Base class entries come first, then these two are appended in this order, and validation
	// uses that order when it rearranges entries.
	entries.AddRange(new string[] {am._("Khq?Gmj}Bz|L"), //Subtype
									am._("Khq?YSz}Lz|C9c"), //Asset
								});
}

///<summary>Returns the PDFVersion in which the entry first appeared.</summary>
///<param name="entry">An entry.</param>
///<returns>The PDFVersion in which the entry first appeared.</returns>
public override PDFVersion GetEntryVersion(string entry) {
	// get version of all base classes
	PDFVersion version = base.GetEntryVersion(entry);
	// A non-zero version from the base class wins, so entries shared with Element keep the version
	// the base reports.
	if (version != 0) return version;

	// Entries not listed here fall through to PDFVersion.Any.
	switch (entry) {
		case am._("KhmAwQhx}m}"): //Type
		case am._("Khq?Gmj}Bz|L"): //Subtype
		case am._("Khq?J{u}}BQry}lC"): //Params
		case am._("Khq?YSz}Lz|C9c"): //Asset
			return PDFVersion.PDF17Extension3;
	}
	return PDFVersion.Any;
}

///<summary>Validates the RichMediaInstanceElement.</summary>
///<param name="validation">The <see cref="Validation"> to use for validation.</param>
public override void Validate(Validation validation) {
	// Each failure inside the checks is passed to ReportException, so one bad entry does not abort
	// validation of the whole tree.
	try {
		// validate element and action only once
		if (!validation.Start(this)) return;
		// ValidationContext is set only after the base class has validated, and the finally block
		// always resets it to null.
		base.Validate(validation);
		ValidationContext = validation;

		// Type = RichMediaInstance, optional
		validation.Start(am._("KhmAwQhx}m}"));
		string EntryType_ = EntryType;
		// A missing entry is accepted because the entry is optional; only a present value that
		// fails the test is reported.
		if (EntryType_ != @"RichMediaInstance" && EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);

		// Subtype, required
		validation.Start(am._("Khq?Gmj}Bz|L"));
		string EntrySubtype_ = EntrySubtype;
		// The missing and the unexpected value cases are separate checks, so a null value reports
		// only the missing entry.
		if (EntrySubtype_ == null) validation.ReportMissingRequiredEntry();
		if (EntrySubtype_ != @"3D" && EntrySubtype_ != @"Flash" && EntrySubtype_ != @"Sound" && EntrySubtype_ != @"Video" && EntrySubtype_ != null) validation.ReportIncorrectEntryValue(EntrySubtype_);

		// Params, optional
		validation.Start(am._("Khq?J{u}}BQry}lC"));
		RichMediaParamsElement EntryParams_ = EntryParams;
		// Nested elements validate into the same Validation object, and Start stops any element
		// from being validated twice.
		if (EntryParams_ != null) EntryParams_.Validate(validation);

		// Asset, required
		validation.Start(am._("Khq?YSz}Lz|C9c"));
		FileSpecificationElement EntryAsset_ = EntryAsset;
		if (EntryAsset_ == null) validation.ReportMissingRequiredEntry();
		if (EntryAsset_ != null) {
			// The asset must be an indirect object, so a direct dictionary is reported even though
			// it is still validated below.
			if (EntryAsset_.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
			EntryAsset_.Validate(validation);
		}

	} catch (Exception e) {
		validation.ReportException(this, e);
	} finally {
		// Clearing the context in finally keeps the context from leaking when a check throws or
		// Start returns early.
		ValidationContext = null;
		validation.Finish(this);
	}
}

/// <summary>Gets and sets the Type entry.<p /> Type.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public string EntryType {
	get { return GetName(am._("KhmAwQhx}m}")); }
	set { SetName(am._("KhmAwQhx}m}"),value); }
}
/// <summary>Gets and sets the Subtype entry.<p /> Subtype.</summary>
/// <remarks>
/// <para>PDF normally requires this entry.</para>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public string EntrySubtype {
	get { return GetName(am._("Khq?Gmj}Bz|L")); }
	set { SetName(am._("Khq?Gmj}Bz|L"),value); }
}
/// <summary>Gets and sets the Params entry.<p /> ?Params.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public RichMediaParamsElement EntryParams {
	get {
		// The element is read once and cached; ClearCache drops the cache so the next read goes
		// back to the dictionary.
		if (mEntryParams == null) mEntryParams = GetElement<RichMediaParamsElement>(am._("Khq?J{u}}BQry}lC"));
		return mEntryParams;
	}
	set {
		// The setter stores whatever SetElement returns, so the cache tracks the value actually
		// written, including null.
		mEntryParams = SetElement<RichMediaParamsElement>(am._("Khq?J{u}}BQry}lC"), false, null, value);
	}
}
/// <summary>Gets and sets the Asset entry.<p /> Asset.</summary>
/// <remarks>
/// <para>PDF normally requires this entry.</para>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public FileSpecificationElement EntryAsset {
	get {
		// The asset is built through the file specification factory, so the element type is chosen
		// from the stored value rather than fixed.
		if (mEntryAsset == null) mEntryAsset = GetElement<FileSpecificationElement>(am._("Khq?YSz}Lz|C9c"), true, ElementFactories.FileSpecificationFactory);
		return mEntryAsset;
	}
	set {
		// The true flag in this call differs from the Params setter, matching the rule in Validate
		// that the asset be indirect.
		mEntryAsset = SetElement<FileSpecificationElement>(am._("Khq?YSz}Lz|C9c"), true, ElementFactories.FileSpecificationFactory, value);
	}
}

/// <summary>Clears the cached data.</summary>
/// <remarks>This method frees any memory used by cached Elements. This can be helpful when
/// working with big documents. However the recommended way to free memory is to call Clear on the Document.</remarks>
public override void ClearCache() {
	// The base cache is cleared first, then each cached sub-element is dropped so later reads
	// rebuild it.
	base.ClearCache();
	// clear factory caches
	mEntryParams = null;
	// clear factory caches
	mEntryAsset = null;
}

/// <summary>
/// Cached fields are hidden in the debugger so inspecting an element does not show values that may
/// be stale.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's Params cached value.</summary>
protected RichMediaParamsElement mEntryParams;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's Asset cached value.</summary>
protected FileSpecificationElement mEntryAsset;
///<summary>Creates new Elements.</summary>
private static class Factories {
///<summary>Returns a new Element.</summary>
public static Element.Factory NewElement = delegate(Atom atom, IndirectObject host)
{
	// return a new element
	return new RichMediaInstanceElement(atom, host);
};
}

}
}
