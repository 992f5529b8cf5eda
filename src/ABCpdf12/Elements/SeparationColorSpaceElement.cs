/*
 * Wraps a Separation colour space that is stored as an array, not a dictionary. Item 1 is the
 * colorant name, item 2 the alternate colour space and item 3 the tint transform function. The
 * properties read and write those positions directly on every access, so there are no cache fields
 * and no ClearCache override. Validate treats all three items as required and calls Validate on
 * the alternate space and the function. GetEntryVersion gives PDF12 to any entry the base class
 * leaves without a version.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// A <b>SeparationColorSpaceElement</b> represents a SeparationColorSpace element.
/// </summary>
public class SeparationColorSpaceElement : ColorSpaceElement {

	#region ** public instance constructor: SeparationColorSpaceElement ()
	/// <summary>
	/// Initializes a new instance of the SeparationColorSpaceElement class.
	/// </summary>
	public SeparationColorSpaceElement() : base() {}
	#endregion
	#region ** public instance constructor: SeparationColorSpaceElement (Atom atom, IndirectObject host)
	/// <summary>
	/// Initializes a new instance of the SeparationColorSpaceElement class.
	/// </summary>
	public SeparationColorSpaceElement( Atom atom, IndirectObject host ) : this() {
		if ( !Assign( atom, host ) ) {
			throw new System.ArgumentException( "atom not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: SeparationColorSpaceElement (IndirectObject obj)
	/// <summary>
	/// Initializes a new instance of the SeparationColorSpaceElement class.
	/// </summary>
	public SeparationColorSpaceElement( IndirectObject obj ) : this() {
		if ( !Assign( obj ) ) {
			throw new System.ArgumentException( "indirect object not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: SeparationColorSpaceElement (Element relation, CreationOptions options)
	/// <summary>
	/// Initializes a new instance of the SeparationColorSpaceElement class.
	/// </summary>
	public SeparationColorSpaceElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
		if ( options == CreationOptions.Indirect ) {
			Indirect = true;
		} else if ( options == CreationOptions.Direct ) {
			Indirect = false;
		}
		Create( relation.Host );
	}
	#endregion

	#region -- public override GetEntryVersion
	/// <inheritdoc />
	public override PDFVersion GetEntryVersion( string entry ) {
		PDFVersion version = base.GetEntryVersion( entry );
		if ( version == PDFVersion.None ) {
			// Unlike the per-name lists in the other elements, every entry name falls through to
			// PDF12 here, including names this class does not expose.
			version = PDFVersion.PDF12;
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
			// The Start labels name array positions, not dictionary keys, because the values come
			// from indexes 1 to 3 of the array.
			validation.Start( "Name" );
			string name = EntryName;
			if ( name == null ) validation.ReportMissingRequiredEntry();
			validation.Start( "AlternateColorSpace" );
			var alternatecolorspace = EntryAlternateColorSpace;
			// A missing alternate space or tint transform is reported and then skipped; a present
			// one validates itself.
			if ( alternatecolorspace == null ) validation.ReportMissingRequiredEntry();
			if ( alternatecolorspace != null ) alternatecolorspace.Validate( validation );
			validation.Start( "TintTransform" );
			var tinttransform = EntryTintTransform;
			if ( tinttransform == null ) validation.ReportMissingRequiredEntry();
			if ( tinttransform != null ) tinttransform.Validate( validation );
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
		// Reads and writes index 1 of ArrayAtom. Index 0 is not exposed by this class.
		get { return GetName( ArrayAtom, 1 ); }
		set { SetName( ArrayAtom, 1, value ); }
	}
	#endregion
	#region ** public property EntryAlternateColorSpace
	/// <summary>
	/// Each property has its own nested static holder: the colour space factory serves index 2, and
	/// statics2 holds the autodetect factory for index 3.
	/// </summary>
	static class statics {
		public static Element.Factory Factory_Entry = ElementFactories.ColorSpaceFactory;
	}
	/// <summary>Represents the EntryAlternateColorSpace property.</summary>
	public ColorSpaceElement EntryAlternateColorSpace {
		// Not cached: each read calls GetElement for index 2 again.
		get { return GetElement<ColorSpaceElement>( 2, false, statics.Factory_Entry ); }
		set { SetElement<ColorSpaceElement>( 2, false, statics.Factory_Entry, value ); }
	}
	#endregion
	#region ** public property EntryTintTransform
	static class statics2 {
		public static Element.Factory Factory_Entry = ElementFactories.AutodetectFactory;
	}
	/// <summary>Represents the EntryTintTransform property.</summary>
	public FunctionElement EntryTintTransform {
		get { return GetElement<FunctionElement>( 3, false, statics2.Factory_Entry ); }
		set { SetElement<FunctionElement>( 3, false, statics2.Factory_Entry, value ); }
	}
	#endregion

} //class
} //ns
