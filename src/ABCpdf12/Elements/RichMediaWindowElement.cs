/*
 * Wraps a PDF dictionary for a RichMediaWindow and exposes its Type name and its Width, Height and
 * Position sub-elements as properties. The constructors either adopt an existing atom or indirect
 * object, rejecting anything that is not a dictionary, or create a new object in the host of a
 * related element. Width, Height and Position load lazily into protected fields, and ClearCache
 * empties those fields so later reads go back to the dictionary. Validate walks the entries in a
 * fixed order, calling Start on the Validation object before each one and handing sub-elements the
 * same Validation object.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// A <b>RichMediaWindowElement</b> represents a RichMediaWindow element.
/// </summary>
public class RichMediaWindowElement : Element {
	/// <summary>
	/// Lazily filled caches for Width, Height and Position. Null means the entry was never loaded,
	/// is absent, or was reset by ClearCache, so the getters query the dictionary again.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected RichMediaDimensionsElement mEntryWidth;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected RichMediaDimensionsElement mEntryHeight;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected RichMediaPositionElement mEntryPosition;

	#region ** public instance constructor: RichMediaWindowElement ()
	/// <summary>
	/// Initializes a new instance of the RichMediaWindowElement class.
	/// </summary>
	public RichMediaWindowElement() : base() {}
	#endregion
	#region ** public instance constructor: RichMediaWindowElement (Atom atom, IndirectObject host)
	/// <summary>
	/// Initializes a new instance of the RichMediaWindowElement class.
	/// </summary>
	public RichMediaWindowElement( Atom atom, IndirectObject host ) : this() {
		// Assign returns false for a non-dictionary atom (see the Assign override), and that false
		// becomes an ArgumentException here.
		if ( !Assign( atom, host ) ) {
			throw new System.ArgumentException( "atom not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: RichMediaWindowElement (IndirectObject obj)
	/// <summary>
	/// Initializes a new instance of the RichMediaWindowElement class.
	/// </summary>
	public RichMediaWindowElement( IndirectObject obj ) : this() {
		if ( !Assign( obj ) ) {
			throw new System.ArgumentException( "indirect object not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: RichMediaWindowElement (Element relation, CreationOptions options)
	/// <summary>
	/// Initializes a new instance of the RichMediaWindowElement class.
	/// </summary>
	public RichMediaWindowElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
		// CreationOptions.Default changes nothing and keeps the Indirect value left by the base
		// constructor. The relation is used only for its Host, which becomes the owner of the new
		// object.
		if ( options == CreationOptions.Indirect ) {
			Indirect = true;
		} else if ( options == CreationOptions.Direct ) {
			Indirect = false;
		}
		Create( relation.Host );
	}
	#endregion

	#region -- public override Assign
	/// <inheritdoc />
	public override bool Assign( Atom atom, IndirectObject host ) {
		// The Atom type is tested only after the base assignment succeeds, so an atom the base
		// accepts is still rejected unless it is a DictAtom.
		return base.Assign( atom, host ) && Atom is DictAtom;
	} 
	#endregion

	#region -- public override Clone
	/// <inheritdoc />
	public override object Clone() { return Element.Clone<RichMediaWindowElement>( this, Indirect ); } 
	#endregion

	#region -- public override GetEntryVersion
	/// <inheritdoc />
	public override PDFVersion GetEntryVersion( string entry ) {
		PDFVersion version = base.GetEntryVersion( entry );
		// Entries the base class already knows keep its version. Only names it reports as None get
		// a version here. For example, "Width" gives PDF17Extension3, while an unlisted name stays
		// None.
		if ( version == PDFVersion.None ) {
			if ( entry == "Type" ) {
				version = PDFVersion.PDF17Extension3;
			} else if ( entry == "Width" ) {
				version = PDFVersion.PDF17Extension3;
			} else if ( entry == "Height" ) {
				version = PDFVersion.PDF17Extension3;
			} else if ( entry == "Position" ) {
				version = PDFVersion.PDF17Extension3;
			}
		}
		return version;
	} 
	#endregion
	#region -- public override Validate
	/// <inheritdoc />
	public override void Validate( Validation validation ) {
		try {
			// When Start returns false the method returns at once, but the finally block still
			// clears ValidationContext and calls Finish. Every Start(this) is therefore paired
			// with Finish(this).
			if ( !validation.Start( this ) ) return;
			base.Validate( validation );
			ValidationContext = validation;
			validation.Start( "Type" );
			string subtype = EntryType;
			// A missing Type is accepted; only a present value other than RichMediaWindow is
			// reported.
			if ( subtype != "RichMediaWindow" && subtype != null ) {
				validation.ReportIncorrectEntryValue( subtype );
			}
			validation.Start( "Width" );
			var width = EntryWidth;
			if ( width != null ) width.Validate( validation );
			validation.Start( "Height" );
			var height = EntryHeight;
			if ( height != null ) height.Validate( validation );
			validation.Start( "Position" );
			var position = EntryPosition;
			if ( position != null ) position.Validate( validation );
		} catch ( System.Exception x ) {
			validation.ReportException( this, x );
		} finally {
			ValidationContext = null;
			validation.Finish( this );
		}
	} 
	#endregion

	#region ** public property EntryType
	/// <summary>Represents the EntryType property.</summary>
	public string EntryType {
		get { return GetName( "Type" ); }
		set { SetName( "Type", value ); }
	}
	#endregion
	#region ** public property EntryWidth
	/// <summary>Represents the EntryWidth property.</summary>
	public RichMediaDimensionsElement EntryWidth {
		// If GetElement returns null the cache stays empty, so an absent Width is looked up again
		// on every read.
		get { if ( mEntryWidth == null ) mEntryWidth = GetElement<RichMediaDimensionsElement>( "Width", false, null ); return mEntryWidth; }
		set { mEntryWidth = SetElement<RichMediaDimensionsElement>( "Width", false, null, value ); }
	}
	#endregion
	#region ** public property EntryHeight
	/// <summary>Represents the EntryHeight property.</summary>
	public RichMediaDimensionsElement EntryHeight {
		get { if ( mEntryHeight == null ) mEntryHeight = GetElement<RichMediaDimensionsElement>( "Height", false, null ); return mEntryHeight; }
		set { mEntryHeight = SetElement<RichMediaDimensionsElement>( "Height", false, null, value ); }
	}
	#endregion
	#region ** public property EntryPosition
	/// <summary>Represents the EntryPosition property.</summary>
	public RichMediaPositionElement EntryPosition {
		get { if ( mEntryPosition == null ) mEntryPosition = GetElement<RichMediaPositionElement>( "Position", false, null ); return mEntryPosition; }
		set { mEntryPosition = SetElement<RichMediaPositionElement>( "Position", false, null, value ); }
	}
	#endregion

	#region -- public override ClearCache
	/// <inheritdoc />
	public override void ClearCache() {
		base.ClearCache();
		mEntryWidth = null;
		mEntryHeight = null;
		mEntryPosition = null;
	} 
	#endregion
} //class
} //ns
