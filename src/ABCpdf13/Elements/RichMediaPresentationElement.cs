using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
///<summary>A Rich Media Presentation Element.</summary>
public class RichMediaPresentationElement : Element
{

///<summary>Creates a new RichMediaPresentationElement.</summary>
public RichMediaPresentationElement() {
}

///<summary>Creates a new RichMediaPresentationElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The existing <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaPresentationElement.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified Atom.</exception>
public RichMediaPresentationElement(Atom atom, IndirectObject host) : this() {
	// Assign can fail when the atom is not a dictionary, so construction throws.
	if (!Assign(atom,host)) throw new ArgumentException(am._("KhOB@jj}|4z|M;O~"));
}

///<summary>Creates a new RichMediaPresentationElement for an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="obj">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> for the existing Element.</param>
///<exception cref="System.ArgumentException">The Element cannot be based on the specified IndirectObject.</exception>
public RichMediaPresentationElement(IndirectObject obj) : this() {
	if (!Assign(obj)) throw new ArgumentException(am._("KhOB@jj}|4z|M;g"));
}

///<summary>Creates a new Element.</summary>
///<param name="relation">Another Element in the same Document.</param>
///<param name="options">Specifies how the new Element should be created.</param>
public RichMediaPresentationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	// The new dictionary is created in the host of the relation element; Default options leave the
	// element direct.
	Create(relation.Host);
}
///<summary>Assigns the RichMediaPresentationElement to an existing <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>.</summary>
///<param name="atom">The <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/> with which to assign the Element.</param>
///<param name="host">The <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/> associated with the RichMediaPresentationElement.</param>
///<returns><b>true</b> if the Element could be assigned to the <see cref="WebAlvetor.ABCpdf13.Objects.IndirectObject"/>, otherwise <b>false</b>.</returns>
///<remarks> As a general rule do not call Assign directly. Instead pass a RichMediaPresentationElement as a parameter to a constructor.</remarks>
public override bool Assign(Atom atom, IndirectObject host) {
	// Only dictionary atoms are accepted, since all accessors read from DictAtom.
	return base.Assign(atom,host) && Atom is DictAtom;
}
///<summary>Creates a duplicate RichMediaPresentationElement that is independent of the original.</summary>
///<returns>The new RichMediaPresentationElement.</returns>
///<remarks> When an Element is cloned all the elements referred to by the Element
///are also cloned. This ensures that the new Element is fully independent of the original.</remarks> 
public override object Clone() {
	return RichMediaPresentationElement.Clone<RichMediaPresentationElement>(this, Indirect);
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
		case am._("Khq?Mu{BjqsyhjBvzBl"): //Style
		case am._("Khq?Sy|pmBsz}}sQv~{"): //Window
		case am._("Khq?}vlxlCvzs|~}mvak"): //Transparent
		case am._("Khq?v{|{|Al2~zAyr"): //NavigationPane
		case am._("Khq?}}|k7sz}Al"): //Toolbar
		case am._("Khq?nv5Wsm{k3sz}AmsyXrz"): //PassContextClick
			return PDFVersion.PDF17Extension3;
	}
	return PDFVersion.Any;
}

///<summary>Validates the RichMediaPresentationElement.</summary>
///<param name="validation">The <see cref="Validation"> to use for validation.</param>
public override void Validate(Validation validation) {
	// Exceptions from any check are reported, and the finally block always clears the context and
	// finishes this element.
	try {
		// validate element and action only once
		if (!validation.Start(this)) return;
		base.Validate(validation);
		ValidationContext = validation;

		// Type = RichMediaPresentation, optional
		validation.Start(am._("KhmAwQhx}m}"));
		string EntryType_ = EntryType;
		if (EntryType_ != @"RichMediaPresentation" && EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);

		// Style = Embedded, optional
		validation.Start(am._("Khq?Mu{BjqsyhjBvzBl"));
		string EntryStyle_ = EntryStyle;
		// Only the two listed names are accepted; null passes because the entry is optional.
		if (EntryStyle_ != @"Embedded" && EntryStyle_ != @"Windowed" && EntryStyle_ != null) validation.ReportIncorrectEntryValue(EntryStyle_);

		// Window, optional
		validation.Start(am._("Khq?Sy|pmBsz}}sQv~{"));
		RichMediaWindowElement EntryWindow_ = EntryWindow;
		// The nested element validates into the same Validation object, and Start stops it from
		// being validated twice.
		if (EntryWindow_ != null) EntryWindow_.Validate(validation);

		// Transparent , optional
		validation.Start(am._("Khq?}vlxlCvzs|~}mvak"));
		// The flags are only read, so a value of the wrong type surfaces as a reported exception,
		// if reading throws.
		Boolean? EntryTransparent_ = EntryTransparent;

		// NavigationPane , optional
		validation.Start(am._("Khq?v{|{|Al2~zAyr"));
		Boolean? EntryNavigationPane_ = EntryNavigationPane;

		// Toolbar , optional
		validation.Start(am._("Khq?}}|k7sz}Al"));
		Boolean? EntryToolbar_ = EntryToolbar;

		// PassContextClick , optional
		validation.Start(am._("Khq?nv5Wsm{k3sz}AmsyXrz"));
		Boolean? EntryPassContextClick_ = EntryPassContextClick;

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
/// <summary>Gets and sets the Style entry.<p /> Style.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public string EntryStyle {
	get { return GetName(am._("Khq?Mu{BjqsyhjBvzBl")); }
	set { SetName(am._("Khq?Mu{BjqsyhjBvzBl"),value); }
}
/// <summary>Gets and sets the Window entry.<p /> Window.</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public RichMediaWindowElement EntryWindow {
	get {
		// The element is cached after the first read until ClearCache runs or the setter replaces
		// it.
		if (mEntryWindow == null) mEntryWindow = GetElement<RichMediaWindowElement>(am._("Khq?Sy|pmBsz}}sQv~{"));
		return mEntryWindow;
	}
	set {
		mEntryWindow = SetElement<RichMediaWindowElement>(am._("Khq?Sy|pmBsz}}sQv~{"), false, null, value);
	}
}
/// <summary>Gets and sets the Transparent  entry.<p /> ?Transparent .</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public Boolean? EntryTransparent {
	// Flags are nullable, so an absent entry reads as null rather than false.
	get { return GetBool(am._("Khq?}vlxlCvzs|~}mvak")); }
	set { SetBool(am._("Khq?}vlxlCvzs|~}mvak"),value); }
}
/// <summary>Gets and sets the NavigationPane  entry.<p /> ?NavigationPane .</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public Boolean? EntryNavigationPane {
	get { return GetBool(am._("Khq?v{|{|Al2~zAyr")); }
	set { SetBool(am._("Khq?v{|{|Al2~zAyr"),value); }
}
/// <summary>Gets and sets the Toolbar  entry.<p /> ?Toolbar .</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public Boolean? EntryToolbar {
	get { return GetBool(am._("Khq?}}|k7sz}Al")); }
	set { SetBool(am._("Khq?}}|k7sz}Al"),value); }
}
/// <summary>Gets and sets the PassContextClick  entry.<p /> ?PassContextClick .</summary>
/// <remarks>
/// <para>PDF versions: 1.7 Extension 3.</para>
/// </remarks>
public Boolean? EntryPassContextClick {
	get { return GetBool(am._("Khq?nv5Wsm{k3sz}AmsyXrz")); }
	set { SetBool(am._("Khq?nv5Wsm{k3sz}AmsyXrz"),value); }
}

/// <summary>Clears the cached data.</summary>
/// <remarks>This method frees any memory used by cached Elements. This can be helpful when
/// working with big documents. However the recommended way to free memory is to call Clear on the Document.</remarks>
public override void ClearCache() {
	// The cached element is dropped after the base cache so the next read rebuilds it.
	base.ClearCache();
	// clear factory caches
	mEntryWindow = null;
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
///<summary>This Element's Window cached value.</summary>
protected RichMediaWindowElement mEntryWindow;
}
}
