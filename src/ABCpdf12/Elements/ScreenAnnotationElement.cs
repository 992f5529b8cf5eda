/*
 * Wraps a screen annotation dictionary and exposes its title string T, appearance characteristics
 * MK, action A and additional actions AA. Instances default to indirect objects. The constructors
 * adopt an existing atom or indirect object, or create a new object in a related element's host.
 * MK, A and AA load lazily into protected fields that ClearCache resets, while T is read from the
 * dictionary on each access. Validate checks Subtype, reads T, then calls Validate on each
 * sub-element that is present, and reports any exception against this annotation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// A <b>ScreenAnnotationElement</b> represents a ScreenAnnotation element.
/// </summary>
public class ScreenAnnotationElement : AnnotationElement {
	/// <summary>
	/// Lazily filled caches for MK, A and AA. They stay null while the entry is absent and are
	/// emptied by ClearCache.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AppearanceCharacteristicsElement mEntryMK;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected ActionElement mEntryA;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AnnotationAdditionalActionsElement mEntryAA;

	#region ** public instance constructor: ScreenAnnotationElement ()
	/// <summary>
	/// Initializes a new instance of the ScreenAnnotationElement class.
	/// </summary>
	public ScreenAnnotationElement() : base() {
		// All other constructors chain here, so a screen annotation is indirect unless
		// CreationOptions.Direct overrides it.
		Indirect = true;
	}
	#endregion
	#region ** public instance constructor: ScreenAnnotationElement (Atom atom, IndirectObject host)
	/// <summary>
	/// Initializes a new instance of the ScreenAnnotationElement class.
	/// </summary>
	public ScreenAnnotationElement( Atom atom, IndirectObject host ) : this() {
		if ( !Assign( atom, host ) ) {
			throw new System.ArgumentException( "atom not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: ScreenAnnotationElement (IndirectObject obj)
	/// <summary>
	/// Initializes a new instance of the ScreenAnnotationElement class.
	/// </summary>
	public ScreenAnnotationElement( IndirectObject obj ) : this() {
		if ( !Assign( obj ) ) {
			throw new System.ArgumentException( "indirect object not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: ScreenAnnotationElement (Element relation, CreationOptions options)
	/// <summary>
	/// Initializes a new instance of the ScreenAnnotationElement class.
	/// </summary>
	public ScreenAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
		// With CreationOptions.Default, the Indirect = true set by the parameterless constructor
		// is kept.
		if ( options == CreationOptions.Indirect ) {
			Indirect = true;
		} else if ( options == CreationOptions.Direct ) {
			Indirect = false;
		}
		Create( relation.Host );
	}
	#endregion

	#region -- public override Clone
	/// <inheritdoc />
	public override object Clone() { return Element.Clone<ScreenAnnotationElement>( this, Indirect ); } 
	#endregion

	#region -- internal override GetRequiredEntries
	/// <inheritdoc />
	internal override void GetRequiredEntries( List<string> entries ) {
		base.GetRequiredEntries( entries );
		entries.AddRange( new string[] {
			"Subtype",
		} );
	} 
	#endregion
	#region -- public override GetEntryVersion
	/// <inheritdoc />
	public override PDFVersion GetEntryVersion( string entry ) {
		// For example, AA yields PDF12 and A yields PDF11 when the base class returns None for
		// them. Names outside this list stay None.
		PDFVersion version = base.GetEntryVersion( entry );
		if ( version == PDFVersion.None ) {
			if ( entry == "Subtype" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "T" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "MK" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "A" ) {
				version = PDFVersion.PDF11;
			} else if ( entry == "AA" ) {
				version = PDFVersion.PDF12;
			}
		}
		return version;
	} 
	#endregion
	#region -- public override Validate
	/// <inheritdoc />
	public override void Validate( Validation validation ) {
		try {
			// Returning here still runs the finally block, so ValidationContext is cleared and
			// Finish is called even when validation of this element is skipped.
			if ( !validation.Start( this ) ) return;
			base.Validate( validation );
			ValidationContext = validation;
			validation.Start( "Subtype" );
			string subtype = EntrySubtype;
			// A null Subtype is reported as missing, and a present value other than Screen as
			// incorrect. The two reports never fire for the same value.
			if ( subtype == null ) validation.ReportMissingRequiredEntry();
			if ( subtype != "Screen" && subtype != null ) {
				validation.ReportIncorrectEntryValue( subtype );
			}
			validation.Start( "T" );
			string title = EntryT;
			validation.Start( "MK" );
			var mk = EntryMK;
			// Each present sub-element validates itself with the same Validation object. Absent
			// optional entries are passed over without a report.
			if ( mk != null ) mk.Validate( validation );
			validation.Start( "A" );
			var a = EntryA;
			if ( a != null ) a.Validate( validation );
			validation.Start( "AA" );
			var aa = EntryAA;
			if ( aa != null ) aa.Validate( validation );
		} catch ( System.Exception x ) {
			validation.ReportException( this, x );
		} finally {
			ValidationContext = null;
			validation.Finish( this );
		}
	} 
	#endregion

	#region ** public property EntryT
	/// <summary>Represents the EntryT property.</summary>
	public string EntryT {
		get { return GetString( "T" ); }
		set { SetString( "T", value ); }
	}
	#endregion
	#region ** public property EntryMK
	/// <summary>Represents the EntryMK property.</summary>
	public AppearanceCharacteristicsElement EntryMK {
		get { if ( mEntryMK == null ) mEntryMK = GetElement<AppearanceCharacteristicsElement>( "MK", false, null ); return mEntryMK; }
		set { mEntryMK = SetElement<AppearanceCharacteristicsElement>( "MK", false, null, value ); }
	}
	#endregion
	#region ** public property EntryA
	/// <summary>
	/// Nested static holder whose field is initialised before the class is first used. EntryA
	/// passes the same factory to both GetElement and SetElement, so reads and writes of A use one
	/// factory.
	/// </summary>
	static class statics {
		public static Element.Factory Factory_AA = ElementFactories.AutodetectFactory;
	}
	/// <summary>Represents the EntryA property.</summary>
	public ActionElement EntryA {
		// A null result is not cached, so an absent A entry is looked up again on each read.
		get { if ( mEntryA == null ) mEntryA = GetElement<ActionElement>( "A", false, statics.Factory_AA ); return mEntryA; }
		set { mEntryA = SetElement<ActionElement>( "A", false, statics.Factory_AA, value ); }
	}
	#endregion
	#region ** public property EntryAA
	/// <summary>Represents the EntryAA property.</summary>
	public AnnotationAdditionalActionsElement EntryAA {
		get { if ( mEntryAA == null ) mEntryAA = GetElement<AnnotationAdditionalActionsElement>( "AA", false, null ); return mEntryAA; }
		set { mEntryAA = SetElement<AnnotationAdditionalActionsElement>( "AA", false, null, value ); }
	}
	#endregion

	#region -- public override ClearCache
	/// <inheritdoc />
	public override void ClearCache() {
		// The base cache is cleared first, then the three local caches, so the next property read
		// rebuilds them from the dictionary.
		base.ClearCache();
		mEntryMK = null;
		mEntryA = null;
		mEntryAA = null;
	} 
	#endregion
} //class
} //ns
