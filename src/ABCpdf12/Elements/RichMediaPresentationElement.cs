using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// <para>PDF Name value for Type property.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>When present, <b>Type</b> must be <b>RichMediaPresentation</b> for a rich media presentation dictionary</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>PDF Name value for Style property.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A name specifying the type of media in which the flash asset is embedded</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get the Window property of the RichMediaPresentation object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A Rich Media window dictionary (see Table 9.106) specifying the window in which the flash asset is displayed on the page</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the Transparent property of the RichMediaPresentation object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A flag specifying whether window regions outside the flash content area are to be transparent or filled with an opaque color:</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the NavigationPane property of the RichMediaPresentation object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A flag specifying whether the window in which the flash asset is displayed is to include a navigation pane:</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the Toolbar property of the RichMediaPresentation object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A flag specifying whether the window in which the flash asset is displayed is to include a toolbar</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the PassContextClick property of the RichMediaPresentation object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A flag specifying whether the conforming reader passes context clicks (a right&#x02010;click or Ctrl + left&#x02010;click in the window</para></para>
/// </div>
/// </remarks>
public class RichMediaPresentationElement : Element {
	/// <summary>
	/// Cached wrapper for the Window entry, reset by ClearCache.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RichMediaWindowElement mEntryWindow=null;
	/// <summary>
	/// <para>Initializes a new direct instance of the <see cref="RichMediaPresentationElement"/> class.
	/// </para>
	/// </summary>
	public RichMediaPresentationElement() {
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaPresentationElement"/> class to wrap the 
	/// specified atom. 
	/// </para>
	/// </summary>
	/// <param name="atom">The atom type must match the element type.</param>
	/// <param name="host">The host of this element. If the element is indirect, then
	/// the atom is replaced by a reference atom.</param>
	public RichMediaPresentationElement(Atom atom,IndirectObject host):this() {
		if( !this.Assign(atom,host) ) {
			throw new ArgumentException(ExceptionStrings.AtomInvalidForElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new indirect instance of the <see cref="RichMediaPresentationElement"/> class 
	/// to wrap an existing indirect object <paramref name="obj"/>. Assignment fails if the atom 
	/// normally associated with <paramref name="obj"/> is not valid for this object type.
	/// </para>
	/// </summary>
	/// <param name="obj"><see cref="IndirectObject"/> to store the instance data.</param>
	public RichMediaPresentationElement(IndirectObject obj):this() {
		if( !this.Assign(obj) ) {
			throw new ArgumentException(ExceptionStrings.ObjectDoesNotMatchElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaPresentationElement"/> class.
	/// A new element is created as either a direct or indirect object (based on <paramref name="options"/>). 
	/// The new element is created in the same document as the original element.
	/// </para>
	/// </summary>
	/// <param name="relation">A related object used to create the new element. The new element is created in the same relative place with resepect to this element. 
	/// For example, if <paramref name="relation"/> refers to an existing indirect <see cref="WebAlvetor.ABCpdf12.Elements.RichMediaPresentationElement"/>, 
	/// then the <paramref name="relation"/> element itself will be replaced with a reference to the new one.
	/// Created elements are initialized from <paramref name="relation"/> and increase transitivity via this reference.
	/// </param>
	/// <param name="options"><see cref="CreationOptions"/> that, by default, are set to <see cref="CreationOptions.Default"/>. Use this optional 
	/// parameter to help control whether the element is created as direct or indirect as well as how matching atoms are
	/// handled if a matching object is already present in the PDF.
	/// </param>
	public RichMediaPresentationElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
		// Only explicit Indirect or Direct override the direct default.
		if( options==CreationOptions.Indirect ) {
				this.Indirect=true;
		}
		if( options==CreationOptions.Direct ) {
				this.Indirect=false;
		}
		Create(relation.Host);
	}
	/// <summary>
	/// Changes the underlying atom and reassigns it to the correct document object. Assignment 
	/// succeeds if <paramref name="atom"/> is of the correct type. Assignment fails if the atom does not 
	/// match the required atom type. For simple objects the base <see cref="Element"/> class 
	/// accepts any atom type. 
	/// Derived types can override this behaviour and add more extensive type checking to 
	/// ensure that any underlying PDF data is valid. If the assignment fails then the original data stored
	/// in the object is left unchanged.
	/// </summary>
	/// <param name="atom"><see cref="Atom"/> to assign the the object.</param>
	/// <param name="host">The host of this element. If the element is indirect, then
	/// the atom is replaced by a reference atom.</param>
	/// <returns>Returns <c>true</c> is the object has been succesfully assigned. </returns>
	public override bool Assign(Atom atom,IndirectObject host) {
		// Only dictionary atoms are accepted.
		return base.Assign(atom,host) && this.Atom is DictAtom;
	}
	/// <summary>
	/// <para>Creates a copy of the <see cref="RichMediaPresentationElement"/>.</para>
	/// <para>This method recursively clones all objects that are dependencies of
	/// the <see cref="RichMediaPresentationElement"/> object. The copied data is added to the document 
	/// within the wrapped object. 
	/// This means that the cloned element must be a member of the document that it wraps.
	/// </para>
	/// <para>In the case that the cloned object is indirect any reference added to the document
	/// is also added, but the recursive cloning ensures that the referenced object is 
	/// inserted as a direct object. In this way the copied data is minimized.
	/// </para>
	/// </summary>
	/// <returns>A copy of the <see cref="RichMediaPresentationElement"/>. The copied 
	/// dependencies are registered in the host document.
	/// </returns>
	public override object Clone() {
		return Clone<RichMediaPresentationElement>(this,Indirect);
	}
	/// <summary>
	/// <para>Minimal PDF spesification version required to use this element.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>This is always the first version in which the object or entry 
	/// was documented in the relevant PDF specification.
	/// </para>
	/// </remarks>
	/// <param name="entry"><i>No documentation.</i></param>
	/// <returns><i>No documentation.</i></returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion ver=base.GetEntryVersion (entry);
		if( ver!=PDFVersion.None ) {
			return ver;
		}
		switch(entry) {
		// Every presentation entry maps to Extension Level 3.
		case "Type": ver=PDFVersion.PDF17Extension3; break;
		case "Style": ver=PDFVersion.PDF17Extension3; break;
		case "Window": ver=PDFVersion.PDF17Extension3; break;
		case "Transparent": ver=PDFVersion.PDF17Extension3; break;
		case "NavigationPane": ver=PDFVersion.PDF17Extension3; break;
		case "Toolbar": ver=PDFVersion.PDF17Extension3; break;
		case "PassContextClick": ver=PDFVersion.PDF17Extension3; break;
		}
		return ver;
	}

	/// <summary>
	/// <para>Carry out low level validation on the structure and integrity of the object.
	/// Errors and warnings are recorded in the validation. A typical usage of validation 
	/// is to ascertain whether an object or document conforms realiably to a certain PDF 
	/// specification.</para>
	/// </summary>
	/// <remarks><para>Validation does not address content.
	/// It considers: required object values; object values constrained to a limited set of
	/// values; values constrained to a range; removable or deprecated features.
	/// Compared with <see cref="WebAlvetor.ABCpdf12.Pdf.Clean()">Pdf.Clean</see> (which 
	/// prepares a document for streaming optimization) this validation is much more
	/// extensive.
	/// </remarks>
	/// <param name="validation">The accumulator to store validation messages.</param>
	public override void Validate(Validation validation) {
		try {
			// Repeat entry into an element already under validation is cut short here.
			if( !validation.Start(this) ) {
				return;
			}
			base.Validate (validation);
			this.ValidationContext=validation;
			validation.Start("Type");
			string ev3=this.EntryType;
			if(ev3!=null && ev3!="RichMediaPresentation") {
				validation.ReportIncorrectEntryValue(ev3);
			}
			validation.Start("Style");
			string ev4=this.EntryStyle;
			// Style may be absent; when present it must be Embedded or Windowed.
			if(ev4!=null && ev4!="Embedded" && ev4!="Windowed") {
				validation.ReportIncorrectEntryValue(ev4);
			}
			validation.Start("Window");
			RichMediaWindowElement ev5=this.EntryWindow;
			if(ev5!=null) {
				ev5.Validate(validation);
			}
			validation.Start("Transparent");
			// The flags are read only so an unreadable value throws and is reported; they have no
			// value rules.
			bool? ev6=this.EntryTransparent;
			validation.Start("NavigationPane");
			bool? ev7=this.EntryNavigationPane;
			validation.Start("Toolbar");
			bool? ev8=this.EntryToolbar;
			validation.Start("PassContextClick");
			bool? ev9=this.EntryPassContextClick;
		} catch( Exception ex ) {
			validation.ReportException(this, ex);
		} finally {
			this.ValidationContext=null;
			// Always runs, so the context is cleared and Start and Finish stay paired.
			validation.Finish(this);
		}
	}
	/// <summary>
	/// <para>Returns the stored PDF Name value for the <b>Type</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Value may be omitted entirely, otherwise <b>RichMediaPresentation</b> is required</para></para>
	/// <b>value must be RichMediaPresentation</b>
	/// </div>
	/// </remarks>
	public string EntryType {
		get {
			return GetName("Type");
		}
		set {
			SetName("Type", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored PDF Name value for the <b>Style</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: <b>Embedded</b></para></para>
	/// <b>value must be one of <c>Embedded</c>, <c>Windowed</c></b>
	/// </div>
	/// </remarks>
	public string EntryStyle {
		get {
			return GetName("Style");
		}
		set {
			SetName("Style", value);
		}
	}
	/// <summary>
	/// <para>Gets or sets the stored value of the <b>Window</b> entry as a <see cref="RichMediaWindowElement"/>.</para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>A Rich Media window dictionary (see Table 9.106) specifying the window in which the flash asset is displayed on the page</para> </para>
	/// </div>
	/// </remarks>
	public RichMediaWindowElement EntryWindow {
		get {
			if( mEntryWindow==null ) {
				// A missing Window entry returns null and is looked up again on the next read.
				mEntryWindow=GetElement<RichMediaWindowElement>("Window",false,null);
			}
			return mEntryWindow;
		}
		set {
			mEntryWindow=SetElement<RichMediaWindowElement>("Window", false, null, value);
		}
	}
	/// <summary>
	/// <para>Returns the stored bool value for the <b>Transparent</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: true</para></para>
	/// </div>
	/// </remarks>
	public bool? EntryTransparent {
		get {
			// Null means the flag is absent; the default true is not applied here.
			return GetBool("Transparent");
		}
		set {
			SetBool("Transparent", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored bool value for the <b>NavigationPane</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: false</para></para>
	/// </div>
	/// </remarks>
	public bool? EntryNavigationPane {
		get {
			// Null means absent; the default false is not applied.
			return GetBool("NavigationPane");
		}
		set {
			SetBool("NavigationPane", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored bool value for the <b>Toolbar</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: true</para></para>
	/// </div>
	/// </remarks>
	public bool? EntryToolbar {
		get {
			return GetBool("Toolbar");
		}
		set {
			SetBool("Toolbar", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored bool value for the <b>PassContextClick</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: true</para></para>
	/// </div>
	/// </remarks>
	public bool? EntryPassContextClick {
		get {
			return GetBool("PassContextClick");
		}
		set {
			SetBool("PassContextClick", value);
		}
	}
	/// <summary>
	/// <para>Clears all cached objects. </para>
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		// Window is the only cached link here and must be reset with the base cache.
		mEntryWindow=null;
	}
}
}
