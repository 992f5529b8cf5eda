/*
 * Wraps a rubber stamp markup annotation dictionary and adds the Name and IT entries to what
 * MarkupAnnotationElement provides. New instances default to indirect objects. The constructors
 * adopt an existing atom or object, or create a fresh object in a related element's host.
 * GetRequiredEntries and GetEntryVersion extend the base answers, and Validate runs the base
 * checks before checking Subtype and reading Name and IT.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// A <b>RubberStampAnnotationElement</b> represents a RubberStampAnnotation element.
/// </summary>
public class RubberStampAnnotationElement : MarkupAnnotationElement {

	#region ** public instance constructor: RubberStampAnnotationElement ()
	/// <summary>
	/// Initializes a new instance of the RubberStampAnnotationElement class.
	/// </summary>
	public RubberStampAnnotationElement() : base() {
		// Every constructor chains to this one, so indirect storage is the default unless the
		// relation constructor is given CreationOptions.Direct.
		Indirect = true;
	}
	#endregion
	#region ** public instance constructor: RubberStampAnnotationElement (Atom atom, IndirectObject host)
	/// <summary>
	/// Initializes a new instance of the RubberStampAnnotationElement class.
	/// </summary>
	public RubberStampAnnotationElement( Atom atom, IndirectObject host ) : this() {
		if ( !Assign( atom, host ) ) {
			throw new System.ArgumentException( "atom not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: RubberStampAnnotationElement (IndirectObject obj)
	/// <summary>
	/// Initializes a new instance of the RubberStampAnnotationElement class.
	/// </summary>
	public RubberStampAnnotationElement( IndirectObject obj ) : this() {
		if ( !Assign( obj ) ) {
			throw new System.ArgumentException( "indirect object not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: RubberStampAnnotationElement (Element relation, CreationOptions options)
	/// <summary>
	/// Initializes a new instance of the RubberStampAnnotationElement class.
	/// </summary>
	public RubberStampAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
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
	public override object Clone() { return Element.Clone<RubberStampAnnotationElement>( this, Indirect ); } 
	#endregion

	#region -- internal override GetRequiredEntries
	/// <inheritdoc />
	internal override void GetRequiredEntries( List<string> entries ) {
		// The base required entries are collected first, then Subtype is appended to the same
		// caller-supplied list.
		base.GetRequiredEntries( entries );
		entries.AddRange( new string[] {
			"Subtype",
		} );
	} 
	#endregion
	#region -- public override GetEntryVersion
	/// <inheritdoc />
	public override PDFVersion GetEntryVersion( string entry ) {
		PDFVersion version = base.GetEntryVersion( entry );
		// For example, Name gives PDF10 and IT gives PDF20, but only when the base class has not
		// already given them a version.
		if ( version == PDFVersion.None ) {
			if ( entry == "Subtype" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "Name" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "IT" ) {
				version = PDFVersion.PDF20;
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
			validation.Start( "Subtype" );
			string subtype = EntrySubtype;
			// A missing Subtype is reported as a missing required entry, and a present value other
			// than RubberStamp is reported as incorrect. At most one of the two reports fires for
			// a given value.
			if ( subtype == null ) validation.ReportMissingRequiredEntry();
			if ( subtype != "RubberStamp" && subtype != null ) {
				validation.ReportIncorrectEntryValue( subtype );
			}
			string name;
			// Name and IT are only read after their Start calls. An exception thrown while reading
			// either one reaches the catch block and is reported against this element.
			validation.Start( "Name" );
			name = EntryName;
			validation.Start( "IT" );
			name = EntryIT;
		} catch ( System.Exception x ) {
			validation.ReportException( this, x );
		} finally {
			ValidationContext = null;
			validation.Finish( this );
		}
	} 
	#endregion

	#region ** public property EntryName
	/// <summary>Represents the EntryName property.</summary>
	public string EntryName {
		get { return GetName( "Name" ); }
		set { SetName( "Name", value ); }
	}
	#endregion
	#region ** public override property EntryIT
	/// <inheritdoc />
	public override string EntryIT {
		// Overrides the base EntryIT and stores the value as a name under the IT key.
		get { return GetName( "IT" ); }
		set { SetName( "IT", value ); }
	}
	#endregion

	#region -- public override ClearCache
	/// <inheritdoc />
	public override void ClearCache() {
		// This class has no cache fields of its own, so clearing only delegates to the base.
		base.ClearCache();
	} 
	#endregion
} //class
} //ns
