/*
 * Wraps a screen annotation dictionary on top of the general annotation base. It declares the
 * subtype entry as required, maps five entries to the PDF version that introduced them, and
 * validates the subtype together with the nested appearance, action and additional-actions
 * elements. Those three nested elements are cached lazily in protected fields, while EntryT is a
 * text string read and written straight through. ClearCache resets the three caches so later reads
 * reload from the dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class ScreenAnnotationElement : AnnotationElement {

		#region Constructors
		/// <summary>
		/// Screen annotations default to indirect objects unless CreationOptions.Direct is passed
		/// to the relation constructor.
		/// </summary>
		public ScreenAnnotationElement() { Indirect = true; }

		public ScreenAnnotationElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}

		public ScreenAnnotationElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}

		public ScreenAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		#endregion // Constructors

		#region Public
		public override object Clone() {
			return Clone<ScreenAnnotationElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] {
				am.bkh( -420772616 )
			} );
		}

		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			// If the base has already assigned a version above PDF10, it is returned unchanged.
			// Otherwise the action entry maps to PDF11 and the additional-actions entry to PDF12.
			// An entry unknown to both stays at PDF10.
			if ( result != PDFVersion.PDF10 ) return result;

			if ( entry == am.bkh( -420772616 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420746848 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420785959 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420750951 ) ) result = PDFVersion.PDF11;
			else if ( entry == am.bkh( -420746463 ) ) result = PDFVersion.PDF12;
			return result;
		}

		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( am.bkh( -420772616 ) );
				var aSubtype = EntrySubtype;
				// Subtype is required: null reports a missing entry, and any value other than the
				// expected name reports an incorrect value.
				if ( aSubtype == null ) validation.ReportMissingRequiredEntry();
				if ( aSubtype != null && aSubtype != am.bkh( -420743447 ) ) validation.ReportIncorrectEntryValue( aSubtype );

				validation.Start( am.bkh( -420746848 ) );
				var aT = EntryT;
				validation.Start( am.bkh( -420785959 ) );
				// Each nested element is optional, so it is validated only when present, using the
				// same validation object as this annotation.
				var aMK = EntryMK;
				if ( aMK != null ) aMK.Validate( validation );
				validation.Start( am.bkh( -420750951 ) );
				var aA = EntryA;
				if ( aA != null ) aA.Validate( validation );
				validation.Start( am.bkh( -420746463 ) );
				var aAA = EntryAA;
				if ( aAA != null ) aAA.Validate( validation );
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion // Public

		#region Entries
		public string EntryT {
			// Uses GetString rather than GetName, so the entry is handled as a PDF text string and
			// not as a name.
			get { return GetString( am.bkh( -420746848 ) ); }
			set { SetString( am.bkh( -420746848 ), value ); }
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected AppearanceCharacteristicsElement mEntryMK;
		public AppearanceCharacteristicsElement EntryMK {
			get {
				if ( mEntryMK == null ) {
					mEntryMK = GetElement<AppearanceCharacteristicsElement>( am.bkh( -420785959 ) );
				}
				return mEntryMK;
			}
			set {
				mEntryMK = SetElement<AppearanceCharacteristicsElement>( am.bkh( -420785959 ), value );
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryA;
		/// <summary>
		///  (Optional; PDF 1.1) An action to be performed when the annotation is activated (see 12.6, “Actions”).
		/// </summary>
		public ActionElement EntryA {
			get {
				if ( mEntryA == null ) {
					// The autodetect factory decides which ActionElement subtype wraps the
					// dictionary. The setter passes the same factory, so reads and writes agree.
					mEntryA = GetElement<ActionElement>( am.bkh( -420750951 ), false, ElementFactories.AutodetectFactory );
				}
				return mEntryA;
			}
			set {
				mEntryA = SetElement<ActionElement>( am.bkh( -420750951 ), false, ElementFactories.AutodetectFactory, value );
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected AnnotationAdditionalActionsElement mEntryAA;
		/// <summary>
		/// (Optional; PDF 1.2) An additional-actions dictionary defining the annotation’s behaviour in response to various trigger events (see 12.6.3, “Trigger Events”).
		/// </summary>
		public AnnotationAdditionalActionsElement EntryAA {
			get {
				if ( mEntryAA == null ) {
					// Loaded once and cached; the setter below replaces the cache with the element
					// that SetElement returns.
					mEntryAA = GetElement<AnnotationAdditionalActionsElement>( am.bkh( -420746463 ) );
				}
				return mEntryAA;
			}
			set {
				mEntryAA = SetElement<AnnotationAdditionalActionsElement>( am.bkh( -420746463 ), value );
			}
		}
		#endregion // Entries

		#region Internal
		/// <summary>
		/// Resets each cached nested element after the base cache is cleared, so wrappers built
		/// from an earlier state of the dictionary are not returned.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
		}
		#endregion // Internal
	}
}
