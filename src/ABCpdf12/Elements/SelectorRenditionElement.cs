/*
 * Wraps a selector rendition dictionary whose R entry is an array of renditions. The constructors
 * adopt an existing atom or indirect object, or create a new object in a related element's host.
 * The R array loads lazily into mEntryR and is reset by ClearCache. Validate checks Type and S,
 * requires R, and validates each non-null array item in order. The array carries the current
 * validation context only while its items are being checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// A <b>SelectorRenditionElement</b> represents a SelectorRendition element.
/// </summary>
public class SelectorRenditionElement : RenditionElement {
	/// <summary>
	/// Cached R array. It is null until EntryR first finds the entry, and again after ClearCache.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected ArrayElement<RenditionElement> mEntryR;

	#region ** public instance constructor: SelectorRenditionElement ()
	/// <summary>
	/// Initializes a new instance of the SelectorRenditionElement class.
	/// </summary>
	public SelectorRenditionElement() : base() {}
	#endregion
	#region ** public instance constructor: SelectorRenditionElement (Atom atom, IndirectObject host)
	/// <summary>
	/// Initializes a new instance of the SelectorRenditionElement class.
	/// </summary>
	public SelectorRenditionElement( Atom atom, IndirectObject host ) : this() {
		if ( !Assign( atom, host ) ) {
			throw new System.ArgumentException( "atom not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: SelectorRenditionElement (IndirectObject obj)
	/// <summary>
	/// Initializes a new instance of the SelectorRenditionElement class.
	/// </summary>
	public SelectorRenditionElement( IndirectObject obj ) : this() {
		if ( !Assign( obj ) ) {
			throw new System.ArgumentException( "indirect object not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: SelectorRenditionElement (Element relation, CreationOptions options)
	/// <summary>
	/// Initializes a new instance of the SelectorRenditionElement class.
	/// </summary>
	public SelectorRenditionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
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
	public override object Clone() { return Element.Clone<SelectorRenditionElement>( this, Indirect ); } 
	#endregion

	#region -- internal override GetRequiredEntries
	/// <inheritdoc />
	internal override void GetRequiredEntries( List<string> entries ) {
		base.GetRequiredEntries( entries );
		// S and R are appended after the base required entries.
		entries.AddRange( new string[] {
			"S",
			"R",
		} );
	} 
	#endregion
	#region -- public override GetEntryVersion
	/// <inheritdoc />
	public override PDFVersion GetEntryVersion( string entry ) {
		PDFVersion version = base.GetEntryVersion( entry );
		if ( version == PDFVersion.None ) {
			if ( entry == "Type" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "S" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "R" ) {
				version = PDFVersion.PDF10;
			}
		}
		return version;
	} 
	#endregion
	#region -- public override Validate
	/// <inheritdoc />
	public override void Validate( Validation validation ) {
		try {
			if ( !validation.Start( this ) ) return;
			base.Validate( validation );
			ValidationContext = validation;
			validation.Start( "Type" );
			string type = EntryType;
			// Type may be absent, but if present it must be Rendition. S is required and must be
			// SR.
			if ( type != "Rendition" && type != null ) {
				validation.ReportIncorrectEntryValue( type );
			}
			validation.Start( "S" );
			string subtype = EntryS;
			if ( subtype == null ) validation.ReportMissingRequiredEntry();
			if ( subtype != "SR" && subtype != null ) {
				validation.ReportIncorrectEntryValue( subtype );
			}
			validation.Start( "R" );
			ArrayElement<RenditionElement> r = EntryR;
			// A missing R is reported and the item loop is skipped, so mEntryR is only used when
			// the getter has just filled it.
			if ( r == null ) validation.ReportMissingRequiredEntry();
			if ( r != null ) {
				// Count is read once before the loop, and null items are skipped without a report.
				// For example, an array of three items with a null middle item validates items 0
				// and 2.
				int num = r.Count;
				try {
					// mEntryR is the same object as r because EntryR has just cached it. The inner
					// finally clears the context even when an item throws, before the outer catch
					// reports the exception.
					mEntryR.ValidationContext = ValidationContext;
					for ( int index = 0; index < num; ++index ) {
						var value = r[index];
						if ( value != null )
							value.Validate( validation );
					}
				} finally {
					mEntryR.ValidationContext = null;
				}
			}
		} catch ( System.Exception x ) {
			validation.ReportException( this, x );
		} finally {
			ValidationContext = null;
			validation.Finish( this );
		}
	} 
	#endregion

	#region ** public property EntryR
	/// <summary>
	/// The getter and setter of R both use this factory, so array items are read and written
	/// through the same one.
	/// </summary>
	static class statics {
		public static Element.Factory Factory_Entry = ElementFactories.AutodetectFactory;
	}
	/// <summary>Represents the EntryR property.</summary>
	public ArrayElement<RenditionElement> EntryR {
		get { if ( mEntryR == null ) mEntryR = GetArrayElement<RenditionElement>( "R", false, false, false, statics.Factory_Entry ); return mEntryR; }
		set { mEntryR = SetArrayElement<RenditionElement>( "R", false, false, false, statics.Factory_Entry, value ); }
	}
	#endregion

	#region -- public override ClearCache
	/// <inheritdoc />
	public override void ClearCache() {
		base.ClearCache();
		mEntryR = null;
	} 
	#endregion
} //class
} //ns
