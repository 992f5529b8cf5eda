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
/// <para>When present, <b>Type</b> must be <b>RichMediaSettings</b> for a rich media settings dictionary</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get the Activation property of the RichMediaSettings object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A Rich Media activation dictionary (see Table 9.103) specifying how the asset is to be activated</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get the Deactivation property of the RichMediaSettings object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>Not used in PDF 1.7</para></para>
/// </div>
/// </remarks>
public class RichMediaSettingsElement : Element {
	/// <summary>
	/// Cached activation wrapper, cleared by ClearCache.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RichMediaActivationElement mEntryActivation=null;
	/// <summary>
	/// Cached deactivation wrapper, still read and validated like Activation.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RichMediaDeactivationElement mEntryDeactivation=null;
	/// <summary>
	/// <para>Initializes a new direct instance of the <see cref="RichMediaSettingsElement"/> class.
	/// </para>
	/// </summary>
	public RichMediaSettingsElement() {
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaSettingsElement"/> class to wrap the 
	/// specified atom. 
	/// </para>
	/// </summary>
	/// <param name="atom">The atom type must match the element type.</param>
	/// <param name="host">The host of this element. If the element is indirect, then
	/// the atom is replaced by a reference atom.</param>
	public RichMediaSettingsElement(Atom atom,IndirectObject host):this() {
		if( !this.Assign(atom,host) ) {
			throw new ArgumentException(ExceptionStrings.AtomInvalidForElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new indirect instance of the <see cref="RichMediaSettingsElement"/> class 
	/// to wrap an existing indirect object <paramref name="obj"/>. Assignment fails if the atom 
	/// normally associated with <paramref name="obj"/> is not valid for this object type.
	/// </para>
	/// </summary>
	/// <param name="obj"><see cref="IndirectObject"/> to store the instance data.</param>
	public RichMediaSettingsElement(IndirectObject obj):this() {
		if( !this.Assign(obj) ) {
			throw new ArgumentException(ExceptionStrings.ObjectDoesNotMatchElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaSettingsElement"/> class.
	/// A new element is created as either a direct or indirect object (based on <paramref name="options"/>). 
	/// The new element is created in the same document as the original element.
	/// </para>
	/// </summary>
	/// <param name="relation">A related object used to create the new element. The new element is created in the same relative place with resepect to this element. 
	/// For example, if <paramref name="relation"/> refers to an existing indirect <see cref="WebAlvetor.ABCpdf12.Elements.RichMediaSettingsElement"/>, 
	/// then the <paramref name="relation"/> element itself will be replaced with a reference to the new one.
	/// Created elements are initialized from <paramref name="relation"/> and increase transitivity via this reference.
	/// </param>
	/// <param name="options"><see cref="CreationOptions"/> that, by default, are set to <see cref="CreationOptions.Default"/>. Use this optional 
	/// parameter to help control whether the element is created as direct or indirect as well as how matching atoms are
	/// handled if a matching object is already present in the PDF.
	/// </param>
	public RichMediaSettingsElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
		// Only explicit Indirect or Direct change the direct default.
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
		// Anything but a dictionary atom fails assignment.
		return base.Assign(atom,host) && this.Atom is DictAtom;
	}
	/// <summary>
	/// <para>Creates a copy of the <see cref="RichMediaSettingsElement"/>.</para>
	/// <para>This method recursively clones all objects that are dependencies of
	/// the <see cref="RichMediaSettingsElement"/> object. The copied data is added to the document 
	/// within the wrapped object. 
	/// This means that the cloned element must be a member of the document that it wraps.
	/// </para>
	/// <para>In the case that the cloned object is indirect any reference added to the document
	/// is also added, but the recursive cloning ensures that the referenced object is 
	/// inserted as a direct object. In this way the copied data is minimized.
	/// </para>
	/// </summary>
	/// <returns>A copy of the <see cref="RichMediaSettingsElement"/>. The copied 
	/// dependencies are registered in the host document.
	/// </returns>
	public override object Clone() {
		return Clone<RichMediaSettingsElement>(this,Indirect);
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
		// All three entries map to Extension Level 3.
		case "Type": ver=PDFVersion.PDF17Extension3; break;
		case "Activation": ver=PDFVersion.PDF17Extension3; break;
		case "Deactivation": ver=PDFVersion.PDF17Extension3; break;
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
			// Stops at once when this element is already under validation.
			if( !validation.Start(this) ) {
				return;
			}
			base.Validate (validation);
			this.ValidationContext=validation;
			validation.Start("Type");
			string ev3=this.EntryType;
			if(ev3!=null && ev3!="RichMediaSettings") {
				validation.ReportIncorrectEntryValue(ev3);
			}
			validation.Start("Activation");
			RichMediaActivationElement ev4=this.EntryActivation;
			// Both sub-dictionaries are optional; present ones are validated recursively.
			if(ev4!=null) {
				ev4.Validate(validation);
			}
			validation.Start("Deactivation");
			RichMediaDeactivationElement ev5=this.EntryDeactivation;
			if(ev5!=null) {
				ev5.Validate(validation);
			}
		} catch( Exception ex ) {
			validation.ReportException(this, ex);
		} finally {
			this.ValidationContext=null;
			// Keeps the validation nesting balanced on every exit path.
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
	/// <para>Value may be omitted entirely, otherwise <b>RichMediaSettings</b> is required</para></para>
	/// <b>value must be RichMediaSettings</b>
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
	/// <para>Gets or sets the stored value of the <b>Activation</b> entry as a <see cref="RichMediaActivationElement"/>.</para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>A Rich Media activation dictionary (see Table 9.103) specifying how the asset is to be activated</para> </para>
	/// </div>
	/// </remarks>
	public RichMediaActivationElement EntryActivation {
		get {
			if( mEntryActivation==null ) {
				// Null result is not cached, so an absent entry is looked up on each read.
				mEntryActivation=GetElement<RichMediaActivationElement>("Activation",false,null);
			}
			return mEntryActivation;
		}
		set {
			mEntryActivation=SetElement<RichMediaActivationElement>("Activation", false, null, value);
		}
	}
	/// <summary>
	/// <para>Gets or sets the stored value of the <b>Deactivation</b> entry as a <see cref="RichMediaDeactivationElement"/>.</para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>A Rich Media deactivation dictionary . Not used in PDF 1.7. If a rich media annotation needs a deactivation process, use the PO option of the NoView property of the Rich Media activation dictionary.</para> </para>
	/// </div>
	/// </remarks>
	public RichMediaDeactivationElement EntryDeactivation {
		get {
			if( mEntryDeactivation==null ) {
				mEntryDeactivation=GetElement<RichMediaDeactivationElement>("Deactivation",false,null);
			}
			return mEntryDeactivation;
		}
		set {
			// Setting null removes the entry and clears the cached wrapper.
			mEntryDeactivation=SetElement<RichMediaDeactivationElement>("Deactivation", false, null, value);
		}
	}
	/// <summary>
	/// <para>Clears all cached objects. </para>
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		// Both cached sub-dictionaries are reset with the base cache.
		mEntryActivation=null;
		mEntryDeactivation=null;
	}
}
}
