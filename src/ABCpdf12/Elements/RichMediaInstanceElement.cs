using System;
using System.Collections.Generic;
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
/// <para>When present, <b>Type</b> must be <b>RichMediaInstance</b> for a rich media instance dictionary</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>PDF Name value for Subtype property.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>The name of the rich media subtype with which the instance is associated</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get the Params property of the RichMediaInstance object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>An ActivationParams dictionary (see Table 9.97), which describes how the annotation is to be activated</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get the Asset property of the RichMediaInstance object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A file specification for the actual rich media asset (for example, the .swf file)</para></para>
/// <para>Required</para>
/// </div>
/// </remarks>
public class RichMediaInstanceElement : Element {
	/// <summary>
	/// Cached wrapper for the Params entry, filled lazily by EntryParams and dropped by ClearCache,
	/// so it can go stale if the dictionary is edited elsewhere.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RichMediaParamsElement mEntryParams=null;
	/// <summary>
	/// Cached wrapper for the Asset entry; ClearCache must reset it together with mEntryParams.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FileSpecificationElement mEntryAsset=null;
	/// <summary>
	/// <para>Initializes a new indirect instance of the <see cref="RichMediaInstanceElement"/> class.
	/// </para>
	/// </summary>
	public RichMediaInstanceElement() {
		// Instance dictionaries default to indirect, unlike the other rich-media wrappers, whose
		// parameterless constructors leave the default untouched.
		this.Indirect=true;
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaInstanceElement"/> class to wrap the 
	/// specified atom. 
	/// </para>
	/// </summary>
	/// <param name="atom">The atom type must match the element type.</param>
	/// <param name="host">The host of this element. If the element is indirect, then
	/// the atom is replaced by a reference atom.</param>
	public RichMediaInstanceElement(Atom atom,IndirectObject host):this() {
		// Assign rejects any atom that is not a dictionary, so a mismatched atom ends in an
		// exception rather than a half-built wrapper.
		if( !this.Assign(atom,host) ) {
			throw new ArgumentException(ExceptionStrings.AtomInvalidForElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new indirect instance of the <see cref="RichMediaInstanceElement"/> class 
	/// to wrap an existing indirect object <paramref name="obj"/>. Assignment fails if the atom 
	/// normally associated with <paramref name="obj"/> is not valid for this object type.
	/// </para>
	/// </summary>
	/// <param name="obj"><see cref="IndirectObject"/> to store the instance data.</param>
	public RichMediaInstanceElement(IndirectObject obj):this() {
		if( !this.Assign(obj) ) {
			throw new ArgumentException(ExceptionStrings.ObjectDoesNotMatchElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaInstanceElement"/> class.
	/// A new element is created as either a direct or indirect object (based on <paramref name="options"/>). 
	/// The new element is created in the same document as the original element.
	/// </para>
	/// </summary>
	/// <param name="relation">A related object used to create the new element. The new element is created in the same relative place with resepect to this element. 
	/// For example, if <paramref name="relation"/> refers to an existing indirect <see cref="WebAlvetor.ABCpdf12.Elements.RichMediaInstanceElement"/>, 
	/// then the <paramref name="relation"/> element itself will be replaced with a reference to the new one.
	/// Created elements are initialized from <paramref name="relation"/> and increase transitivity via this reference.
	/// </param>
	/// <param name="options"><see cref="CreationOptions"/> that, by default, are set to <see cref="CreationOptions.Default"/>. Use this optional 
	/// parameter to help control whether the element is created as direct or indirect as well as how matching atoms are
	/// handled if a matching object is already present in the PDF.
	/// </param>
	public RichMediaInstanceElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
		// Only the explicit Indirect and Direct options override the indirect default set by
		// this(); any other option keeps it.
		if( options==CreationOptions.Indirect ) {
				this.Indirect=true;
		}
		if( options==CreationOptions.Direct ) {
				this.Indirect=false;
		}
		// The new dictionary is created in the host of relation, so relation must already belong
		// to a document.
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
		// The base assignment runs first and may already have changed state; the dictionary check
		// only decides the return value.
		return base.Assign(atom,host) && this.Atom is DictAtom;
	}
	/// <summary>
	/// <para>Creates a copy of the <see cref="RichMediaInstanceElement"/>.</para>
	/// <para>This method recursively clones all objects that are dependencies of
	/// the <see cref="RichMediaInstanceElement"/> object. The copied data is added to the document 
	/// within the wrapped object. 
	/// This means that the cloned element must be a member of the document that it wraps.
	/// </para>
	/// <para>In the case that the cloned object is indirect any reference added to the document
	/// is also added, but the recursive cloning ensures that the referenced object is 
	/// inserted as a direct object. In this way the copied data is minimized.
	/// </para>
	/// </summary>
	/// <returns>A copy of the <see cref="RichMediaInstanceElement"/>. The copied 
	/// dependencies are registered in the host document.
	/// </returns>
	public override object Clone() {
		return Clone<RichMediaInstanceElement>(this,Indirect);
	}
	internal override void GetRequiredEntries(List<String> entries) {
		base.GetRequiredEntries (entries);
		// Subtype and Asset are the only required entries; Validate reports them as missing when
		// absent.
		entries.AddRange(new String[] {"Subtype","Asset"});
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
		// A version known to the base class for a shared entry wins over the local table.
		if( ver!=PDFVersion.None ) {
			return ver;
		}
		switch(entry) {
		// Every entry of this dictionary dates from the Extension Level 3 additions; unknown
		// entries fall through and return None.
		case "Type": ver=PDFVersion.PDF17Extension3; break;
		case "Subtype": ver=PDFVersion.PDF17Extension3; break;
		case "Params": ver=PDFVersion.PDF17Extension3; break;
		case "Asset": ver=PDFVersion.PDF17Extension3; break;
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
			// Start returns false when this element is already being validated, which stops
			// endless recursion through cyclic references.
			if( !validation.Start(this) ) {
				return;
			}
			base.Validate (validation);
			// Set after the base pass so nested checks below can report against this element; the
			// finally block always clears it.
			this.ValidationContext=validation;
			validation.Start("Type");
			string ev3=this.EntryType;
			// Type is optional, so only a present value that differs from RichMediaInstance is
			// reported.
			if(ev3!=null && ev3!="RichMediaInstance") {
				validation.ReportIncorrectEntryValue(ev3);
			}
			validation.Start("Subtype");
			string ev4=this.EntrySubtype;
			if(ev4==null) {
				validation.ReportMissingRequiredEntry();
			}
			// A missing Subtype has already been reported above, so the allowed-value check skips
			// null to avoid a second message.
			if(ev4!=null && ev4!="Flash" && ev4!="Image" && ev4!="Sound" && ev4!="Video") {
				validation.ReportIncorrectEntryValue(ev4);
			}
			validation.Start("Params");
			RichMediaParamsElement ev5=this.EntryParams;
			if(ev5!=null) {
				ev5.Validate(validation);
			}
			validation.Start("Asset");
			FileSpecificationElement ev6=this.EntryAsset;
			if(ev6==null) {
				validation.ReportMissingRequiredEntry();
			}
			if( ev6!=null ) {
				// The asset file specification is expected to be an indirect object; a direct one
				// is reported but still validated.
				if( ev6.Ref==null && this.ValidationContext!=null ) {
					this.ValidationContext.ReportNotIndirectObject();
				}
				ev6.Validate(validation);
			}
		} catch( Exception ex ) {
			// Any exception raised while reading entries becomes a validation message instead of
			// escaping the caller.
			validation.ReportException(this, ex);
		} finally {
			this.ValidationContext=null;
			// Finish pairs with Start even on early return or failure, keeping the validation
			// nesting balanced.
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
	/// <para>Value may be omitted entirely, otherwise <b>RichMediaInstance</b> is required</para></para>
	/// <b>value must be RichMediaInstance</b>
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
	/// <para>Returns the stored PDF Name value for the <b>Subtype</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para><b>Required</b></para> </para>
	/// <b>value must be one of <c>Flash</c>, <c>Image</c>, <c>Sound</c>, <c>Video</c></b>
	/// </div>
	/// </remarks>
	public string EntrySubtype {
		get {
			return GetName("Subtype");
		}
		set {
			SetName("Subtype", value);
		}
	}
	/// <summary>
	/// <para>Gets or sets the stored value of the <b>Params</b> entry as a <see cref="RichMediaParamsElement"/>.</para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>An ActivationParams dictionary (see Table 9.97), which describes how the annotation is to be activated</para> </para>
	/// </div>
	/// </remarks>
	public RichMediaParamsElement EntryParams {
		get {
			if( mEntryParams==null ) {
				// A missing entry yields null, so the lookup is repeated on every access until the
				// entry exists.
				mEntryParams=GetElement<RichMediaParamsElement>("Params",false,null);
			}
			return mEntryParams;
		}
		set {
			mEntryParams=SetElement<RichMediaParamsElement>("Params", false, null, value);
		}
	}
	/// <summary>
	/// <para>Gets or sets the stored value of the <b>Asset</b> entry as a <see cref="FileSpecificationElement"/>.</para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>A file specification for the actual rich media asset (for example, the .swf file)</para> </para>
	/// </div>
	/// </remarks>
	public FileSpecificationElement EntryAsset {
		get {
			if( mEntryAsset==null ) {
				// The getter passes true here as does the setter below, so reading and
				// writing Asset use the same mode.
				mEntryAsset=GetElement<FileSpecificationElement>("Asset",true,ElementFactories.FileSpecificationFactory);
			}
			return mEntryAsset;
		}
		set {
			// The returned wrapper replaces the cache, so later reads see the value just stored.
			mEntryAsset=SetElement<FileSpecificationElement>("Asset", true, ElementFactories.FileSpecificationFactory, value);
		}
	}
	/// <summary>
	/// <para>Clears all cached objects. </para>
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		// Both cached fields must be reset here; adding a cached entry means adding its reset too.
		mEntryParams=null;
		mEntryAsset=null;
	}
}
}
