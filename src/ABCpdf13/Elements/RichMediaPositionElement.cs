using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
///<summary>A Rich Media Position Element.</summary>
public class RichMediaPositionElement : Element
{

///<summary>Creates a new RichMediaPositionElement.</summary>
public RichMediaPositionElement() {
}

///<summary>Creates a new RichMediaPositionElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The existing <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaPositionElement.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified Atom.</exception>
public RichMediaPositionElement(Atom atom, IndirectObject host) : this() {
	// Assign can fail when the atom is not a dictionary, so construction throws.
	if (!Assign(atom,host)) throw new ArgumentException(am._("KhOB@jj}|4z|M;O~"));
}

///<summary>Creates a new RichMediaPositionElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="obj">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> for the existing Element.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified IndirectObject.</exception>
public RichMediaPositionElement(IndirectObject obj) : this() {
	if (!Assign(obj)) throw new ArgumentException(am._("KhOB@jj}|4z|M;g"));
}

///<summary>Creates a new Element.</summary>
///<param name="relation">Another Element in the same Document.</param>
///<param name="options">Specifies how the new Element should be created.</param>
public RichMediaPositionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	// The new dictionary is created in the host of the relation element; Default options leave the
	// element direct.
	Create(relation.Host);
}
///<summary>Assigns the RichMediaPositionElement to an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/> with which to assign the Element.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaPositionElement.</param>
///<returns><b>true</b> if the Element could be assigned to the <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>, otherwise <b>false</b>.</returns>
///<remarks> As a general rule do not call Assign directly. Instead pass a RichMediaPositionElement as a parameter to a constructor.</remarks>
public override bool Assign(Atom atom, IndirectObject host) {
	// Only dictionary atoms are accepted, since all accessors read from DictAtom.
	return base.Assign(atom,host) && Atom is DictAtom;
}
///<summary>Creates a duplicate RichMediaPositionElement that is independent of the original.</summary>
///<returns>The new RichMediaPositionElement.</returns>
///<remarks> When an Element is cloned all the elements referred to by the Element
///are also cloned. This ensures that the new Element is fully independent of the original.</remarks> 
public override object Clone() {
	return RichMediaPositionElement.Clone<RichMediaPositionElement>(this, Indirect);
}
///<summary>Returns the PDFVersion in which the entry first appeared.</summary>
///<param name="entry">An entry.</param>
///<returns>The PDFVersion in which the entry first appeared.</returns>
public override PDFVersion GetEntryVersion(string entry) {
	// get version of all base classes
	PDFVersion version = base.GetEntryVersion(entry);
	// A non-zero base version takes priority over the cases below.
	if (version != 0) return version;

	switch (entry) {
		case am._("KhmAwQhx}m}"): //Type
		case am._("Khq?APv}Al"): //HAlign
		case am._("Khq?APv}APv}Al"): //VAlign
		case am._("Khq?APv}HPfsyv"): //HOffset
		case am._("Khq?APv}VPfsyv"): //VOffset
			return PDFVersion.PDF17Extension3;
	}
	return PDFVersion.Any;
}

///<summary>Validates the RichMediaPositionElement.</summary>
///<param name="validation">The <see cref="Validation"> to use for validation.</param>
public override void Validate(Validation validation) {
	// Exceptions from any check are reported, and the finally block always clears the context and
	// finishes this element.
	try {
		// validate element and action only once
		if (!validation.Start(this)) return;
		base.Validate(validation);
		ValidationContext = validation;

		// Type = RichMediaPosition, optional
		validation.Start(am._("KhmAwQhx}m}"));
		string EntryType_ = EntryType;
		if (EntryType_ != @"RichMediaPosition" && EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);

		// HAlign = Far, optional
		validation.Start(am._("Khq?APv}Al"));
		string EntryHAlign_ = EntryHAlign;
		// Only the three listed names, the same as for VAlign, are accepted; null passes because
		// the entry is optional.
		if (EntryHAlign_ != @"Near" && EntryHAlign_ != @"Center" && EntryHAlign_ != @"Far" && EntryHAlign_ != null) validation.ReportIncorrectEntryValue(EntryHAlign_);

		// VAlign = Near, optional
		validation.Start(am._("Khq?APv}APv}Al"));
		string EntryVAlign_ = EntryVAlign;
		if (EntryVAlign_ != @"Near" && EntryVAlign_ != @"Center" && EntryVAlign_ != @"Far" && EntryVAlign_ != null) validation.ReportIncorrectEntryValue(EntryVAlign_);

		// HOffset = 0, optional
		validation.Start(am._("Khq?APv}HPfsyv"));
		double? EntryHOffset_ = EntryHOffset;
		// Offsets must not be negative; zero is allowed, and null means the entry is absent.
		if (EntryHOffset_ != null && EntryHOffset_ < 0) validation.ReportIncorrectEntryValue("" + EntryHOffset_);

		// VOffset = 0, optional
		validation.Start(am._("Khq?APv}VPfsyv"));
		double? EntryVOffset_ = EntryVOffset;
		// A value such as -2.5 is reported as the text "-2.5".
		if (EntryVOffset_ != null && EntryVOffset_ < 0) validation.ReportIncorrectEntryValue("" + EntryVOffset_);

	} catch (Exception e) {
		validation.ReportException(this, e);
	} finally {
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
/// <summary>Gets and sets the HAlign entry.<p /> ?HAlign.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public string EntryHAlign {
	get { return GetName(am._("Khq?APv}Al")); }
	set { SetName(am._("Khq?APv}Al"),value); }
}
/// <summary>Gets and sets the VAlign entry.<p /> ?VAlign.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public string EntryVAlign {
	get { return GetName(am._("Khq?APv}APv}Al")); }
	set { SetName(am._("Khq?APv}APv}Al"),value); }
}
/// <summary>Gets and sets the HOffset entry.<p /> ?HOffset.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public double? EntryHOffset {
	// Reals are nullable, so an absent entry reads as null rather than as zero.
	get { return GetReal(am._("Khq?APv}HPfsyv")); }
	set { SetReal(am._("Khq?APv}HPfsyv"),value); }
}
/// <summary>Gets and sets the VOffset entry.<p /> ?VOffset.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public double? EntryVOffset {
	get { return GetReal(am._("Khq?APv}VPfsyv")); }
	set { SetReal(am._("Khq?APv}VPfsyv"),value); }
}

/// <summary>Clears the cached data.</summary>
/// <remarks>This method frees any memory used by cached Elements. This can be helpful when
/// working with big documents. However the recommended way to free memory is to call Clear on the Document.</remarks>
public override void ClearCache() {
	// There are no cached sub-elements here, so only the base cache is cleared.
	base.ClearCache();
}

}
}
