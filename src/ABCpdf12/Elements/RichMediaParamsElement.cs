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
/// <para>When present, <b>Type</b> must be <b>RichMediaParams</b> for a rich media activation parameter dictionary.</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the FlashVars property of the RichMediaParams object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A dictionary (or, in some cases, a stream) containing name-value pairs that deliver variables from the author of the rich media asset to its receiver</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the Binding property of the RichMediaParams object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A name specifying whether and how the rich media asset is bound to an external 3D asset as a texture</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the BindingMaterialName property of the RichMediaParams object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>Specifies which 3D materials are to be overriden by the 3D asset text</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the CuePoints property of the RichMediaParams object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>An array of descriptive strings to be passed to the application that processes the rich media content</para></para>
/// </div>
/// </remarks>

/// <summary>
/// <para>Get or set the Settings property of the RichMediaParams object.
/// </para>
/// </summary>
/// <remarks>
/// <div>
/// <para>A dictionary (or, in some cases, a stream) containing additional parameters that are added by the developing application as private fields</para></para>
/// </div>
/// </remarks>
public class RichMediaParamsElement : Element {
	/// <summary>
	/// Holds either a plain wrapper around a string or a stream wrapper, depending on what the
	/// entry resolved to.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryFlashVars=null;
	/// <summary>
	/// Cached array wrapper; Validate sets and clears its ValidationContext, so it must be filled
	/// before that point.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<CuePointElement> mEntryCuePoints=null;
	/// <summary>
	/// Same dual string-or-stream caching as mEntryFlashVars.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntrySettings=null;
	/// <summary>
	/// <para>Initializes a new direct instance of the <see cref="RichMediaParamsElement"/> class.
	/// </para>
	/// </summary>
	public RichMediaParamsElement() {
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaParamsElement"/> class to wrap the 
	/// specified atom. 
	/// </para>
	/// </summary>
	/// <param name="atom">The atom type must match the element type.</param>
	/// <param name="host">The host of this element. If the element is indirect, then
	/// the atom is replaced by a reference atom.</param>
	public RichMediaParamsElement(Atom atom,IndirectObject host):this() {
		if( !this.Assign(atom,host) ) {
			throw new ArgumentException(ExceptionStrings.AtomInvalidForElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new indirect instance of the <see cref="RichMediaParamsElement"/> class 
	/// to wrap an existing indirect object <paramref name="obj"/>. Assignment fails if the atom 
	/// normally associated with <paramref name="obj"/> is not valid for this object type.
	/// </para>
	/// </summary>
	/// <param name="obj"><see cref="IndirectObject"/> to store the instance data.</param>
	public RichMediaParamsElement(IndirectObject obj):this() {
		if( !this.Assign(obj) ) {
			throw new ArgumentException(ExceptionStrings.ObjectDoesNotMatchElement);
		}
	}
	/// <summary>
	/// <para>Initializes a new instance of the <see cref="RichMediaParamsElement"/> class.
	/// A new element is created as either a direct or indirect object (based on <paramref name="options"/>). 
	/// The new element is created in the same document as the original element.
	/// </para>
	/// </summary>
	/// <param name="relation">A related object used to create the new element. The new element is created in the same relative place with resepect to this element. 
	/// For example, if <paramref name="relation"/> refers to an existing indirect <see cref="WebAlvetor.ABCpdf12.Elements.RichMediaParamsElement"/>, 
	/// then the <paramref name="relation"/> element itself will be replaced with a reference to the new one.
	/// Created elements are initialized from <paramref name="relation"/> and increase transitivity via this reference.
	/// </param>
	/// <param name="options"><see cref="CreationOptions"/> that, by default, are set to <see cref="CreationOptions.Default"/>. Use this optional 
	/// parameter to help control whether the element is created as direct or indirect as well as how matching atoms are
	/// handled if a matching object is already present in the PDF.
	/// </param>
	public RichMediaParamsElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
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
		return base.Assign(atom,host) && this.Atom is DictAtom;
	}
	/// <summary>
	/// <para>Creates a copy of the <see cref="RichMediaParamsElement"/>.</para>
	/// <para>This method recursively clones all objects that are dependencies of
	/// the <see cref="RichMediaParamsElement"/> object. The copied data is added to the document 
	/// within the wrapped object. 
	/// This means that the cloned element must be a member of the document that it wraps.
	/// </para>
	/// <para>In the case that the cloned object is indirect any reference added to the document
	/// is also added, but the recursive cloning ensures that the referenced object is 
	/// inserted as a direct object. In this way the copied data is minimized.
	/// </para>
	/// </summary>
	/// <returns>A copy of the <see cref="RichMediaParamsElement"/>. The copied 
	/// dependencies are registered in the host document.
	/// </returns>
	public override object Clone() {
		return Clone<RichMediaParamsElement>(this,Indirect);
	}
	internal override void GetRequiredEntries(List<String> entries) {
		base.GetRequiredEntries (entries);
		// No entry of this dictionary is required; Validate reports none when missing.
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
		case "Type": ver=PDFVersion.PDF17Extension3; break;
		case "FlashVars": ver=PDFVersion.PDF17Extension3; break;
		case "Binding": ver=PDFVersion.PDF17Extension3; break;
		case "BindingMaterialName": ver=PDFVersion.PDF17Extension3; break;
		case "CuePoints": ver=PDFVersion.PDF17Extension3; break;
		// Settings is the one entry here mapped to PDF 1.0 instead of the Extension Level 3
		// version.
		case "Settings": ver=PDFVersion.PDF10; break;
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
			if( !validation.Start(this) ) {
				return;
			}
			base.Validate (validation);
			this.ValidationContext=validation;
			validation.Start("Type");
			string ev3=this.EntryType;
			// Type is optional; only a present, wrong name is reported.
			if(ev3!=null && ev3!="RichMediaParams") {
				validation.ReportIncorrectEntryValue(ev3);
			}
			validation.Start("FlashVars");
			Element ev4=this.EntryFlashVars;
			if(ev4!=null && ev4.Atom is StringAtom) {
				// Reads the text only to force decoding, so a broken string throws inside the try
				// and is reported as an exception.
				_ = ((StringAtom)ev4.Atom).Text;
			}
			if( ev4!=null ) {
				ev4.Validate(validation);
			}
			validation.Start("Binding");
			string ev5=this.EntryBinding;
			// Null is allowed; any other Binding name outside the four listed is reported.
			if(ev5!=null && ev5!="Background" && ev5!="Foreground" && ev5!="Material"
				&& ev5!="MaterialAlpha") {
				validation.ReportIncorrectEntryValue(ev5);
			}
			validation.Start("BindingMaterialName");
			// Read only so that a bad value raises inside the try; no value rule is applied.
			_ = this.EntryBindingMaterialName;
			validation.Start("CuePoints");
			ArrayElement<CuePointElement> ev6=this.EntryCuePoints;
			if(ev6!=null) {
				int len=ev6.Count;
				try {
					// Relies on the EntryCuePoints read above having filled mEntryCuePoints; the
					// context lets array items report against this element.
					this.mEntryCuePoints.ValidationContext=this.ValidationContext;
					for( int i=0;i<len;i++) {
						CuePointElement v=ev6[i];
						// Null slots in the array are skipped rather than reported.
						if( v!=null ) {
							v.Validate(validation);
						}
					}
				} finally {
					// Cleared in finally so a failing cue point cannot leave the array pointing at
					// a finished validation.
					this.mEntryCuePoints.ValidationContext=null;
				}
			}
			validation.Start("Settings");
			Element ev7=this.EntrySettings;
			if(ev7!=null && ev7.Atom is StringAtom) {
				_ = ((StringAtom)ev7.Atom).Text;
			}
			if( ev7!=null ) {
				ev7.Validate(validation);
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
	/// <para>Value may be omitted entirely, otherwise <b>RichMediaParams</b> is required</para></para>
	/// <b>value must be RichMediaParams</b>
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
	/// <para>Gets or sets the stored value of the <b>FlashVars</b> entry as Element object.</para>
	/// <para>For elements that can be modified portions of their underlying data are cached for performance.
	/// This also ensures that when the object is modified in <i>available modification document</i> that subsequent 
	/// requests return the correct values.
	/// If the underlying data will be modified outside of this class instance, 
	/// then the cache must be cleared so that the element reflects the changed data.Use <see cref="ClearCache"/> for
	/// a specific instance or <see cref="Pdf.ClearCaches"/> to clear data caches for the entire document.
	/// </para>
	/// <para>For indirect elements, the cached value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Vars may be present when <b>Binding</b> is set to <b>Material</b> or <b>MaterialAlpha</b>; otherwise they should not be present</para> </para>
	/// </div>
	/// </remarks>
	public Element EntryFlashVars {
		get {
			if( mEntryFlashVars==null ) {
				Atom atomFlashVars=this.DictAtom["FlashVars"];
				// Resolving a reference decides the wrapper type: a string is wrapped around the
				// original atom, anything else is read as a stream.
				Atom atomValue=this.Host.Resolve(atomFlashVars);
				// An absent entry leaves the cache null, so the next read retries the lookup.
				if( atomValue!=null ) {
					if(atomValue is StringAtom) {
						mEntryFlashVars=new Element(
							atomFlashVars,
							Host);
					}else {
						mEntryFlashVars=GetElement<StreamElement>("FlashVars",true,null);
					}
				}
			}
			return mEntryFlashVars;
		}
		set {
			// Strings are stored directly, streams and other elements are stored indirectly, and
			// null removes the entry.
			if(value!=null && value.Atom is StringAtom) {
				mEntryFlashVars=SetElement<Element>("FlashVars",false,ElementFactories.AutodetectFactory, value);
			} else if(value is StreamElement) {
				mEntryFlashVars=SetElement<StreamElement>("FlashVars",true,null, value as StreamElement);
			} else if(value !=null) {
				mEntryFlashVars=SetElement<Element>("FlashVars", true, ElementFactories.AutodetectFactory, value);
			} else {
				mEntryFlashVars=SetElement<Element>("FlashVars",false,null, null);
			}
		}
	}
	/// <summary>
	/// <para>Returns the stored PDF Name value for the <b>Binding</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>The binding specification allows the 3D asset to use the flash movie as a texture, overlays it between the background image and the foreground text of the page, 
	/// or overrides selected materials with it. The MaterialAlpha binding also overlays it as a texture, but with its alpha component specifying the opacity of the material as a whole</para></para>
	/// <b>value must be one of <c>Background</c>, <c>Foreground</c>, <c>Material</c>, <c>MaterialAlpha</c></b>
	/// </div>
	/// </remarks>
	public string EntryBinding {
		get {
			return GetName("Binding");
		}
		set {
			SetName("Binding", value);
		}
	}
	/// <summary>
	/// <para>Returns the stored Text value for the <b>BindingMaterialName</b> entry. </para>
	/// <para>For indirect elements, this value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>Required if <b>Binding</b> is set to <code>Material</code> or <code> MaterialAlpha</code>, and its value matches the name of an 
	/// embedded 3D material that may then be referred to by the 3D asset. Permissible only for Rich Media instance structures whose type is <b>3D</b>.</para></para>
	/// </div>
	/// </remarks>
	public string EntryBindingMaterialName {
		get {
			return GetString("BindingMaterialName");
		}
		set {
			SetString("BindingMaterialName", value);
		}
	}
	/// <summary>
	/// <para>Gets the stored value of the <b>CuePoints</b> entry as a <see cref="WebAlvetor.ABCpdf12.Elements.CuePointElement"/>.</para>
	/// <para>For elements that can be modified portions of their underlying data are cached for performance.
	/// This also ensures that when the object is modified in <i>available modification document</i> that subsequent 
	/// requests return the correct values.
	/// If the underlying data will be modified outside of this class instance, 
	/// then the cache must be cleared so that the element reflects the changed data.Use <see cref="ClearCache"/> for
	/// a specific instance or <see cref="Pdf.ClearCaches"/> to clear data caches for the entire document.
	/// </para>
	/// <para>For indirect elements, the cached value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>An array of dictionaries (see Table 9.99) specifying locations within the asset at which events are to be triggered</para> </para>
	/// </div>
	/// </remarks>
	public ArrayElement<CuePointElement> EntryCuePoints {
		get {
			if( mEntryCuePoints==null ) {
				mEntryCuePoints=GetArrayElement<CuePointElement>("CuePoints",false,false,false,null);
			}
			return mEntryCuePoints;
		}
		set {
			mEntryCuePoints=SetArrayElement<CuePointElement>("CuePoints", false, false, false, null, value);
		}
	}
	/// <summary>
	/// <para>Gets or sets the stored value of the <b>Settings</b> entry as Element object.</para>
	/// <para>For elements that can be modified portions of their underlying data are cached for performance.
	/// This also ensures that when the object is modified in <i>available modification document</i> that subsequent 
	/// requests return the correct values.
	/// If the underlying data will be modified outside of this class instance, 
	/// then the cache must be cleared so that the element reflects the changed data.Use <see cref="ClearCache"/> for
	/// a specific instance or <see cref="Pdf.ClearCaches"/> to clear data caches for the entire document.
	/// </para>
	/// <para>For indirect elements, the cached value is only valid while an object has a pin using
	/// <see cref="Pdf.Pin"/>, or is otherwise guarded from garbage collection.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <div>
	/// <para>
	/// <para>A string or stream containing a serialized Adobe Flash 9.0 properties object, as described in Adobe Flash ActionScript Reference Guide, ActionScript 3.0.
	/// <cite idref="AdobeFlash9APIReference"/>. 
	/// A PDF consumer is required to decode the string or stream and expose its contents as private properties of the Flash rich media asset. Private properties stored in this 
	/// object shall take precedence in case of a name conflict with properties specified in the Params dictionary</para></para>
	/// </div>
	/// </remarks>
	public Element EntrySettings {
		get {
			if( mEntrySettings==null ) {
				Atom atomSettings=this.DictAtom["Settings"];
				// Same resolution rule as FlashVars: string kept in place, otherwise treated as a
				// stream.
				Atom atomValue=this.Host.Resolve(atomSettings);
				if( atomValue!=null ) {
					if(atomValue is StringAtom) {
						mEntrySettings=new Element(
							atomSettings,
							Host);
					}else {
						mEntrySettings=GetElement<StreamElement>("Settings",true,null);
					}
				}
			}
			return mEntrySettings;
		}
		set {
			// Mirrors the FlashVars setter: direct for strings, indirect for streams and others,
			// null removes.
			if(value!=null && value.Atom is StringAtom) {
				mEntrySettings=SetElement<Element>("Settings",false,ElementFactories.AutodetectFactory, value);
			} else if(value is StreamElement) {
				mEntrySettings=SetElement<StreamElement>("Settings",true,null, value as StreamElement);
			} else if(value !=null) {
				mEntrySettings=SetElement<Element>("Settings", true, ElementFactories.AutodetectFactory, value);
			} else {
				mEntrySettings=SetElement<Element>("Settings",false,null, null);
			}
		}
	}
	/// <summary>
	/// <para>Clears all cached objects. </para>
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		// All three cached wrappers are reset so the next reads go back to the dictionary.
		mEntryFlashVars=null;
		mEntryCuePoints=null;
		mEntrySettings=null;
	}
}
}
