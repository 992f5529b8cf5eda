using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
///<summary>A Rich Media Settings Element.</summary>
public class RichMediaSettingsElement : Element
{

///<summary>Creates a new RichMediaSettingsElement.</summary>
public RichMediaSettingsElement() {
}

///<summary>Creates a new RichMediaSettingsElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The existing <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaSettingsElement.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified Atom.</exception>
public RichMediaSettingsElement(Atom atom, IndirectObject host) : this() {
	// Assign can fail when the atom is not a dictionary, so construction throws.
	if (!Assign(atom,host)) throw new ArgumentException(am._("KhOB@jj}|4z|M;O~"));
}

///<summary>Creates a new RichMediaSettingsElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="obj">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> for the existing Element.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified IndirectObject.</exception>
public RichMediaSettingsElement(IndirectObject obj) : this() {
	if (!Assign(obj)) throw new ArgumentException(am._("KhOB@jj}|4z|M;g"));
}

///<summary>Creates a new Element.</summary>
///<param name="relation">Another Element in the same Document.</param>
///<param name="options">Specifies how the new Element should be created.</param>
public RichMediaSettingsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	// The new dictionary is created in the host of the relation element; Default options leave the
	// element direct.
	Create(relation.Host);
}
///<summary>Assigns the RichMediaSettingsElement to an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/> with which to assign the Element.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaSettingsElement.</param>
///<returns><b>true</b> if the Element could be assigned to the <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>, otherwise <b>false</b>.</returns>
///<remarks> As a general rule do not call Assign directly. Instead pass a RichMediaSettingsElement as a parameter to a constructor.</remarks>
public override bool Assign(Atom atom, IndirectObject host) {
	// Only dictionary atoms are accepted, since all accessors read from DictAtom.
	return base.Assign(atom,host) && Atom is DictAtom;
}
///<summary>Creates a duplicate RichMediaSettingsElement that is independent of the original.</summary>
///<returns>The new RichMediaSettingsElement.</returns>
///<remarks> When an Element is cloned all the elements referred to by the Element
///are also cloned. This ensures that the new Element is fully independent of the original.</remarks> 
public override object Clone() {
	return RichMediaSettingsElement.Clone<RichMediaSettingsElement>(this, Indirect);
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
		case am._("Khq?G@l@ysv"): //Activation
		case am._("Khq?DPkulCyvlGysv"): //Deactivation
			return PDFVersion.PDF17Extension3;
	}
	return PDFVersion.Any;
}

///<summary>Validates the RichMediaSettingsElement.</summary>
///<param name="validation">The <see cref="Validation"> to use for validation.</param>
public override void Validate(Validation validation) {
	// Exceptions from any check are reported, and the finally block always clears the context and
	// finishes this element.
	try {
		// validate element and action only once
		if (!validation.Start(this)) return;
		base.Validate(validation);
		ValidationContext = validation;

		// Type = RichMediaSettings, optional
		validation.Start(am._("KhmAwQhx}m}"));
		string EntryType_ = EntryType;
		if (EntryType_ != @"RichMediaSettings" && EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);

		// Activation, optional
		validation.Start(am._("Khq?G@l@ysv"));
		RichMediaActivationElement EntryActivation_ = EntryActivation;
		// Each nested element validates into the same Validation object, and Start stops it from
		// being validated twice.
		if (EntryActivation_ != null) EntryActivation_.Validate(validation);

		// Deactivation, optional
		validation.Start(am._("Khq?DPkulCyvlGysv"));
		RichMediaDeactivationElement EntryDeactivation_ = EntryDeactivation;
		if (EntryDeactivation_ != null) EntryDeactivation_.Validate(validation);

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
/// <summary>Gets and sets the Activation entry.<p /> Activation.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public RichMediaActivationElement EntryActivation {
	get {
		// The element is cached after the first read until ClearCache runs or the setter replaces
		// it.
		if (mEntryActivation == null) mEntryActivation = GetElement<RichMediaActivationElement>(am._("Khq?G@l@ysv"));
		return mEntryActivation;
	}
	set {
		// The cache takes what SetElement returns, so setting null clears both the entry and the
		// cache.
		mEntryActivation = SetElement<RichMediaActivationElement>(am._("Khq?G@l@ysv"), false, null, value);
	}
}
/// <summary>Gets and sets the Deactivation entry.<p /> Deactivation.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public RichMediaDeactivationElement EntryDeactivation {
	get {
		if (mEntryDeactivation == null) mEntryDeactivation = GetElement<RichMediaDeactivationElement>(am._("Khq?DPkulCyvlGysv"));
		return mEntryDeactivation;
	}
	set {
		mEntryDeactivation = SetElement<RichMediaDeactivationElement>(am._("Khq?DPkulCyvlGysv"), false, null, value);
	}
}

/// <summary>Clears the cached data.</summary>
/// <remarks>This method frees any memory used by cached Elements. This can be helpful when
/// working with big documents. However the recommended way to free memory is to call Clear on the Document.</remarks>
public override void ClearCache() {
	// Both cached elements are dropped after the base cache so later reads rebuild them.
	base.ClearCache();
	// clear factory caches
	mEntryActivation = null;
	// clear factory caches
	mEntryDeactivation = null;
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's Activation cached value.</summary>
protected RichMediaActivationElement mEntryActivation;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's Deactivation cached value.</summary>
protected RichMediaDeactivationElement mEntryDeactivation;
}
}
