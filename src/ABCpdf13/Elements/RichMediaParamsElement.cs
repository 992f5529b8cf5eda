using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

///<summary>A Rich Media Params Element.</summary>
public class RichMediaParamsElement : Element
{

///<summary>Creates a new RichMediaParamsElement.</summary>
public RichMediaParamsElement() {
}

///<summary>Creates a new RichMediaParamsElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The existing <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaParamsElement.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified Atom.</exception>
public RichMediaParamsElement(Atom atom, IndirectObject host) : this() {
	// Assign can fail when the atom is not a dictionary, so construction throws.
	if (!Assign(atom,host)) throw new ArgumentException(am._("KhOB@jj}|4z|M;O~"));
}

///<summary>Creates a new RichMediaParamsElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="obj">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> for the existing Element.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified IndirectObject.</exception>
public RichMediaParamsElement(IndirectObject obj) : this() {
	if (!Assign(obj)) throw new ArgumentException(am._("KhOB@jj}|4z|M;g"));
}

///<summary>Creates a new Element.</summary>
///<param name="relation">Another Element in the same Document.</param>
///<param name="options">Specifies how the new Element should be created.</param>
public RichMediaParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	// The new dictionary is created in the host of the relation element; with Default options the
	// indirect flag stays false.
	Create(relation.Host);
}
///<summary>Assigns the RichMediaParamsElement to an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/> with which to assign the Element.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaParamsElement.</param>
///<returns><b>true</b> if the Element could be assigned to the <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>, otherwise <b>false</b>.</returns>
///<remarks> As a general rule do not call Assign directly. Instead pass a RichMediaParamsElement as a parameter to a constructor.</remarks>
public override bool Assign(Atom atom, IndirectObject host) {
	// Only dictionary atoms are accepted, since all accessors read from DictAtom.
	return base.Assign(atom,host) && Atom is DictAtom;
}
///<summary>Creates a duplicate RichMediaParamsElement that is independent of the original.</summary>
///<returns>The new RichMediaParamsElement.</returns>
///<remarks> When an Element is cloned all the elements referred to by the Element
///are also cloned. This ensures that the new Element is fully independent of the original.</remarks> 
public override object Clone() {
	return RichMediaParamsElement.Clone<RichMediaParamsElement>(this, Indirect);
}
///<summary>Returns an ordered list of entries that are required by the Element.</summary>
///<param name="entries">The list of entries.</param>
///<remarks>The entries will be checked and their order rearranged by the Validation process.
///Missing required entries will be created with default values.</remarks>
internal override void GetRequiredEntries(List<string> entries) {
	// get required entries of all base classes
	base.GetRequiredEntries(entries);
	// No entry of this dictionary is required; BindingMaterialName and Settings are optional and
	// Validate reports none when missing.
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
		case am._("Khq?J{u}}Av5~Ss"): //FlashVars
		case am._("Khq?J}|u~Bc{k"): //Binding
		case am._("Khq?J{u}}BjqsyhjPS"): //BindingMaterialName
		case am._("Khq?J{u}}J}|u~vQys}l|"): //CuePoints
			return PDFVersion.PDF17Extension3;
		// This entry reports a different version from the others in this switch, so it is kept as
		// its own case.
		case am._("Khq?J{u}}N}sxlwQlp~|y"): //Settings
			return PDFVersion.PDF10;
	}
	return PDFVersion.Any;
}

///<summary>Validates the RichMediaParamsElement.</summary>
///<param name="validation">The <see cref="Validation"> to use for validation.</param>
public override void Validate(Validation validation) {
	// Exceptions from any entry check are reported, and the finally block always resets the
	// context and finishes this element.
	try {
		// validate element and action only once
		if (!validation.Start(this)) return;
		base.Validate(validation);
		ValidationContext = validation;

		// Type = RichMediaParams, optional
		validation.Start(am._("KhmAwQhx}m}"));
		string EntryType_ = EntryType;
		if (EntryType_ != @"RichMediaParams" && EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);

		// FlashVars, optional
		validation.Start(am._("Khq?J{u}}Av5~Ss"));
		Element EntryFlashVars_ = EntryFlashVars;
		// Both a string and a stream are accepted for this entry, so the text is read only when
		// the atom is a string.
		if (EntryFlashVars_ != null && EntryFlashVars_.Atom is StringAtom) { String @string = ((StringAtom)EntryFlashVars_.Atom).Text; };
		if (EntryFlashVars_ != null) EntryFlashVars_.Validate(validation);

		// Binding = Doc, optional
		validation.Start(am._("Khq?J}|u~Bc{k"));
		string EntryBinding_ = EntryBinding;
		// Only the four listed names are accepted; null passes because the entry is optional.
		if (EntryBinding_ != @"Doc" && EntryBinding_ != @"Page" && EntryBinding_ != @"Annotation" && EntryBinding_ != @"Material" && EntryBinding_ != null) validation.ReportIncorrectEntryValue(EntryBinding_);

		// BindingMaterialName, optional
		validation.Start(am._("Khq?J{u}}BjqsyhjPS"));
		// The value is read so a bad string surfaces as an exception inside the try block.
		String EntryBindingMaterialName_ = EntryBindingMaterialName;

		// CuePoints, optional
		validation.Start(am._("Khq?J{u}}J}|u~vQys}l|"));
		ArrayElement<CuePointElement> EntryCuePoints_ = EntryCuePoints;
		if (EntryCuePoints_ != null) {
			// The count is read once before the loop, so the array is not re-queried on each pass.
			int i_, n_=EntryCuePoints_.Count;
			CuePointElement element;
			try {
				// The cached array gets the validation context for the loop, and finally clears it
				// even if an item throws.
				mEntryCuePoints.ValidationContext = ValidationContext;
				for (i_=0; i_<n_; i_++) {
					element = EntryCuePoints_[i_];
					// Null items in the array are skipped instead of being validated.
					if (element != null) element.Validate(validation);
				}
			} finally {
				mEntryCuePoints.ValidationContext = null;
			}
		}

		// Settings, optional
		validation.Start(am._("Khq?J{u}}N}sxlwQlp~|y"));
		Element EntrySettings_ = EntrySettings;
		if (EntrySettings_ != null && EntrySettings_.Atom is StringAtom) { String @string = ((StringAtom)EntrySettings_.Atom).Text; };
		if (EntrySettings_ != null) EntrySettings_.Validate(validation);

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
/// <summary>Gets and sets the FlashVars entry.<p /> FlashVars.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public Element EntryFlashVars {
	get {
		if (mEntryFlashVars == null) {
			// The raw atom is kept so a string element can wrap the original entry, while the
			// resolved atom decides its type.
			Atom atom = DictAtom[am._("Khq?J{u}}Av5~Ss")];
			Atom atom2 = Host.Resolve(atom);
			// A missing or unresolvable entry leaves the cache null, so the next read tries again.
			if (atom2 != null) {
				// A string value is wrapped as a plain Element; any other value is read as a
				// stream.
				if (atom2 is StringAtom) mEntryFlashVars = new Element(atom,Host);
				else mEntryFlashVars = GetElement<StreamElement>(am._("Khq?J{u}}Av5~Ss"));
			}
		}
		return mEntryFlashVars;
	}
	set {
		// String values are stored directly; streams and other elements are written with the flag
		// set to true; null removes the entry.
		if (value != null && value.Atom is StringAtom) mEntryFlashVars = SetElement<Element>(am._("Khq?J{u}}Av5~Ss"), false, ElementFactories.AutodetectFactory, value);
		else if (value is StreamElement) mEntryFlashVars = SetElement<StreamElement>(am._("Khq?J{u}}Av5~Ss"),true,null,value as StreamElement);
		else if (value != null) mEntryFlashVars = SetElement<Element>(am._("Khq?J{u}}Av5~Ss"), true, ElementFactories.AutodetectFactory, value);
		else mEntryFlashVars = SetElement<Element>(am._("Khq?J{u}}Av5~Ss"),false,null,null);
	}
}
/// <summary>Gets and sets the Binding entry.<p /> Binding.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public string EntryBinding {
	get { return GetName(am._("Khq?J}|u~Bc{k")); }
	set { SetName(am._("Khq?J}|u~Bc{k"),value); }
}
/// <summary>Gets and sets the BindingMaterialName entry.<p /> BindingMaterialName.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public String EntryBindingMaterialName {
	get { return GetString(am._("Khq?J{u}}BjqsyhjPS")); }
	set { SetString(am._("Khq?J{u}}BjqsyhjPS"),value); }
}
/// <summary>Gets and sets the CuePoints entry.<p /> CuePoints.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public ArrayElement<CuePointElement> EntryCuePoints {
	get {
		// The array is cached after the first read until ClearCache runs or the setter replaces
		// it.
		if (mEntryCuePoints == null) mEntryCuePoints = GetArrayElement<CuePointElement>(am._("Khq?J{u}}J}|u~vQys}l|"));
		return mEntryCuePoints;
	}
	set {
		// The returned array replaces the cache, so a null value leaves both the entry and the
		// cache empty.
		mEntryCuePoints = SetArrayElement<CuePointElement>(am._("Khq?J{u}}J}|u~vQys}l|"), false, false, false, null, value);
	}
}
/// <summary>Gets and sets the Settings entry.<p /> Settings.</summary>
/// <remarks>
/// <para>PDF versions: All.</para>
/// </remarks>
public Element EntrySettings {
	get {
		if (mEntrySettings == null) {
			// This accessor follows the same rule as the one for the previous string-or-stream
			// entry: strings wrapped as Element, anything else read as a stream.
			Atom atom = DictAtom[am._("Khq?J{u}}N}sxlwQlp~|y")];
			Atom atom2 = Host.Resolve(atom);
			if (atom2 != null) {
				if (atom2 is StringAtom) mEntrySettings = new Element(atom,Host);
				else mEntrySettings = GetElement<StreamElement>(am._("Khq?J{u}}N}sxlwQlp~|y"));
			}
		}
		return mEntrySettings;
	}
	set {
		// String values are stored directly, streams and other elements use the true flag, and
		// null removes the entry.
		if (value != null && value.Atom is StringAtom) mEntrySettings = SetElement<Element>(am._("Khq?J{u}}N}sxlwQlp~|y"), false, ElementFactories.AutodetectFactory, value);
		else if (value is StreamElement) mEntrySettings = SetElement<StreamElement>(am._("Khq?J{u}}N}sxlwQlp~|y"),true,null,value as StreamElement);
		else if (value != null) mEntrySettings = SetElement<Element>(am._("Khq?J{u}}N}sxlwQlp~|y"), true, ElementFactories.AutodetectFactory, value);
		else mEntrySettings = SetElement<Element>(am._("Khq?J{u}}N}sxlwQlp~|y"),false,null,null);
	}
}

/// <summary>Clears the cached data.</summary>
/// <remarks>This method frees any memory used by cached Elements. This can be helpful when
/// working with big documents. However the recommended way to free memory is to call Clear on the Document.</remarks>
public override void ClearCache() {
	// Every cached sub-element is dropped after the base cache, including the array used during
	// validation.
	base.ClearCache();
	// clear factory caches
	mEntryFlashVars = null;
	// clear factory caches
	mEntryCuePoints = null;
	// clear factory caches
	mEntrySettings = null;
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's FlashVars cached value.</summary>
protected Element mEntryFlashVars;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's CuePoints cached value.</summary>
protected ArrayElement<CuePointElement> mEntryCuePoints;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's Settings cached value.</summary>
protected Element mEntrySettings;
///<summary>Creates new Elements.</summary>
private static class Factories {
///<summary>Returns a new Element.</summary>
public static Element.Factory NewElement = delegate(Atom atom, IndirectObject host)
{
	// return a new element
	return new RichMediaParamsElement(atom, host);
};
}

}
}
