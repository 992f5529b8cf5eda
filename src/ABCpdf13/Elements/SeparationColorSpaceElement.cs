/*
 * Wraps a separation color space that is stored as an array atom rather than a dictionary. The
 * colorant name sits at index 1, the alternate color space at index 2 and the tint transform
 * function at index 3. Validation requires all three and validates the nested color space and
 * function. None of the properties cache, so each read goes back to the array.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class SeparationColorSpaceElement : ColorSpaceElement {
		#region Constructors
		public SeparationColorSpaceElement() { }

		public SeparationColorSpaceElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}

		public SeparationColorSpaceElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}

		public SeparationColorSpaceElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		#endregion // Constructors

		#region Public
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			// Any entry the base left at PDF10 is reported as PDF12, whatever its name; for
			// example, an unknown entry returns PDF12 and not PDF10.
			if ( result != PDFVersion.PDF10 ) return result;

			return PDFVersion.PDF12;
		}

		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( am.bkh( -420805212 ) );
				// Only the presence of the name is checked; its value is not compared with
				// anything.
				if ( EntryName == null ) validation.ReportMissingRequiredEntry();
				validation.Start( am.bkh( -420791785 ) );
				var alternateColorSpace = EntryAlternateColorSpace;
				if ( alternateColorSpace == null ) validation.ReportMissingRequiredEntry();
				if ( alternateColorSpace != null ) alternateColorSpace.Validate( validation );
				validation.Start( am.bkh( -420791683 ) );
				var tintTransform = EntryTintTransform;
				if ( tintTransform == null ) validation.ReportMissingRequiredEntry();
				if ( tintTransform != null ) tintTransform.Validate( validation );
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion // Public

		#region Entries
		public string EntryName {
			get { return GetName( ArrayAtom, 1 ); }
			set { SetName( ArrayAtom, 1, value ); }
		}

		public ColorSpaceElement EntryAlternateColorSpace {
			// The color space factory chooses the concrete ColorSpaceElement subtype for the
			// element at index 2.
			get { return GetElement<ColorSpaceElement>( 2, false, ElementFactories.ColorSpaceFactory ); }
			set { SetElement<ColorSpaceElement>( 2, false, ElementFactories.ColorSpaceFactory, value ); }
		}

		public FunctionElement EntryTintTransform {
			// The autodetect factory chooses the concrete FunctionElement subtype for the element
			// at index 3.
			get { return GetElement<FunctionElement>( 3, false, ElementFactories.AutodetectFactory ); }
			set { SetElement<FunctionElement>( 3, false, ElementFactories.AutodetectFactory, value ); }
		}
		#endregion // Entries
	}
}
