using System;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// <para>PDF Name value for Type property.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>When present, <b>Type</b> must be <b>RichMediaPosition</b> for a rich media position dictionary</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the HAlign property of the RichMediaPosition object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>The horizontal alignment of the flash content within the window</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the VAlign property of the RichMediaPosition object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>The vertical alignment of the flash content within the window</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the HOffset property of the RichMediaPosition object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>The horizontal offset in pixels from the left edge of the window or the right edge, depending on the alignment; default value: &#x02010;1.0</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the VOffset property of the RichMediaPosition object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>The vertical offset in pixels from the top edge of the window or the bottom edge, depending on the alignment; default value: &#x02010;1.0</para></para>
/// </div>
/// </remarks>
public class RichMediaPositionElement : Element {
	/// <summary>
	/// <para>Initializes a new direct instance of the <see cref="RichMediaPositionElement"/> class.
	/// </para>
	/// </summary>
	public RichMediaPositionElement() {
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaPositionElement"/> class to wrap the 
	/// specified atom. 
	/// </para>
	/// </summary>
	/// <param name="atom">The atom type must match the element type.</param>
	/// <param name="host">The host of this element. If the element is indirect, then
	/// the atom is replaced by a reference atom.</param>
	public RichMediaPositionElement(Atom atom,IndirectObject host):this() {
		// Non-dictionary atoms are refused with an exception.
		if( !this.Assign(atom,host) ) {
			throw new ArgumentException(ExceptionStrings.AtomInvalidForElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new indirect instance of the <see cref="RichMediaPositionElement"/> class 
	/// to wrap an existing indirect object <paramref name="obj"/>. Assignment fails if the atom 
	/// normally associated with <paramref name="obj"/> is not valid for this object type.
	/// </para>
	/// </summary>
	/// <param name="obj"><see cref="IndirectObject"/> to store the instance data.</param>
	public RichMediaPositionElement(IndirectObject obj):this() {
		if( !this.Assign(obj) ) {
			throw new ArgumentException(ExceptionStrings.ObjectDoesNotMatchElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaPositionElement"/> class.
	/// A new element is created as either a direct or indirect object (based on <paramref name="options"/>). 
	/// The new element is created in the same document as the original element.
	/// </para>
	/// </summary>
	/// <param name="relation">A related object used to create the new element. The new element is created in the same relative place with resepect to this element. 
	/// For example, if <paramref name="relation"/> refers to an existing indirect <see cref="WebAlvetor.ABCpdf12.Elements.RichMediaPositionElement"/>, 
	/// then the <paramref name="relation"/> element itself will be replaced with a reference to the new one.
	/// Created elements are initialized from <paramref name="relation"/> and increase transitivity via this reference.
	/// </param>
	/// <param name="options"><see cref="CreationOptions"/> that, by default, are set to <see cref="CreationOptions.Default"/>. Use this optional 
	/// parameter to help control whether the element is created as direct or indirect as well as how matching atoms are
	/// handled if a matching object is already present in the PDF.
	/// </param>
	public RichMediaPositionElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
		// Only explicit Indirect or Direct change the direct default of this wrapper.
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
		// Succeeds only when the base assignment works and the atom is a dictionary.
		return base.Assign(atom,host) && this.Atom is DictAtom;
	}
	/// <summary>
	/// <para>Creates a copy of the <see cref="RichMediaPositionElement"/>.</para>
	/// <para>This method recursively clones all objects that are dependencies of
	/// the <see cref="RichMediaPositionElement"/> object. The copied data is added to the document 
	/// within the wrapped object. 
	/// This means that the cloned element must be a member of the document that it wraps.
	/// </para>
	/// <para>In the case that the cloned object is indirect any reference added to the document
	/// is also added, but the recursive cloning ensures that the referenced object is 
	/// inserted as a direct object. In this way the copied data is minimized.
	/// </para>
	/// </summary>
	/// <returns>A copy of the <see cref="RichMediaPositionElement"/>. The copied 
	/// dependencies are registered in the host document.
	/// </returns>
	public override object Clone() {
		return Clone<RichMediaPositionElement>(this,Indirect);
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
		// All position entries share the Extension Level 3 version; other names defer to the base
		// result or None.
		case "Type": ver=PDFVersion.PDF17Extension3; break;
		case "HAlign": ver=PDFVersion.PDF17Extension3; break;
		case "VAlign": ver=PDFVersion.PDF17Extension3; break;
		case "HOffset": ver=PDFVersion.PDF17Extension3; break;
		case "VOffset": ver=PDFVersion.PDF17Extension3; break;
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
			// Returns early when this element is already under validation, avoiding repeat work on
			// shared objects.
			if( !validation.Start(this) ) {
				return;
			}
			base.Validate (validation);
			this.ValidationContext=validation;
			validation.Start("Type");
			string ev3=this.EntryType;
			if(ev3!=null && ev3!="RichMediaPosition") {
				validation.ReportIncorrectEntryValue(ev3);
			}
			validation.Start("HAlign");
			string ev4=this.EntryHAlign;
			// HAlign and VAlign accept only Center, Near or Far when present; absence is fine.
			if(ev4!=null && ev4!="Center" && ev4!="Near" && ev4!="Far") {
				validation.ReportIncorrectEntryValue(ev4);
			}
			validation.Start("VAlign");
			string ev5=this.EntryVAlign;
			if(ev5!=null && ev5!="Center" && ev5!="Near" && ev5!="Far") {
				validation.ReportIncorrectEntryValue(ev5);
			}
			validation.Start("HOffset");
			double? ev6=this.EntryHOffset;
			// An offset of zero or less is reported, so a stored 0 or -1.0 is flagged even though
			// -1.0 is the documented default; an absent offset passes.
			if(ev6!=null && ev6<=0) {
				// The value is reported as text, for example "-1" for a stored -1.0.
				validation.ReportIncorrectEntryValue(ev6.ToString());
			}
			validation.Start("VOffset");
			double? ev7=this.EntryVOffset;
			if(ev7!=null && ev7<=0) {
				validation.ReportIncorrectEntryValue(ev7.ToString());
			}
		} catch( Exception ex ) {
			validation.ReportException(this, ex);
		} finally {
			this.ValidationContext=null;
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
	/// <para>Value may be omitted entirely, otherwise <b>RichMediaPosition</b> is required</para></para>
	/// <b>value must be RichMediaPosition</b>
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
	/// <para>Returns the stored PDF Name value for the <b>HAlign</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: <b>Center</b></para></para>
	/// <b>value must be one of <c>Center</c>, <c>Far</c>, or <c>Near</c></b>
	/// </div>
	/// </remarks>
	public string EntryHAlign {
		get {
			return GetName("HAlign");
		}
		set {
			SetName("HAlign", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored PDF Name value for the <b>VAlign</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: <b>Center</b></para></para>
	/// <b>value must be one of <c>Center</c>, <c>Far</c>, or <c>Near</c></b>
	/// </div>
	/// </remarks>
	public string EntryVAlign {
		get {
			return GetName("VAlign");
		}
		set {
			SetName("VAlign", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored double value for the <b>HOffset</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: <c>−1.0</c></para></para>
	/// <b>value must be > 0</b>
	/// </div>
	/// </remarks>
	public double? EntryHOffset {
		get {
			// Null means the entry is absent; no default is substituted here.
			return GetReal("HOffset");
		}
		set {
			SetReal("HOffset", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored double value for the <b>VOffset</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Default value: <c>−1.0</c></para></para>
	/// <b>value must be > 0</b>
	/// </div>
	/// </remarks>
	public double? EntryVOffset {
		get {
			return GetReal("VOffset");
		}
		set {
			SetReal("VOffset", value);
		}
	}
	/// <summary>
	/// <para>Clears all cached objects. </para>
	/// </summary>
	public override void ClearCache() {
		// This wrapper caches no linked objects, so only the base cache is cleared.
		base.ClearCache();
	}
}
}
