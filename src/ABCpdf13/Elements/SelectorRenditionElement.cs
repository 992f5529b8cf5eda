/*
 * Wraps a selector rendition dictionary on top of the rendition base. Two entries are declared
 * required and three entries map to PDF10. Validation checks the type and selector entries, then
 * every rendition in the EntryR array. The array wrapper is loaded lazily into mEntryR using the
 * autodetect factory, so each item can be a different RenditionElement subtype, and ClearCache
 * drops the wrapper.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class SelectorRenditionElement : RenditionElement {

		#region Constructors
		public SelectorRenditionElement() { }

		public SelectorRenditionElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}

		public SelectorRenditionElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}

		public SelectorRenditionElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		#endregion // Constructors

		#region Public
		public override object Clone() {
			return Clone<SelectorRenditionElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Adds the two entries read by EntryS and EntryR to the base requirements.
			entries.AddRange( new string[] {
				am.bkh( -420750033 ), am.bkh( -420750981 )
			} );
		}

		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.PDF10 ) return result;

			// All three entries map to PDF10, so this override never raises the version above what
			// the base returned.
			if ( entry == am.bkh( -420760090 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420750033 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420750981 ) ) result = PDFVersion.PDF10;
			return result;
		}

		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( am.bkh( -420760090 ) );
				var aType = EntryType;
				// Type is optional, so only a present value other than the expected name is
				// reported.
				if ( aType != null && aType != am.bkh( -420744114 ) ) validation.ReportIncorrectEntryValue( aType );

				validation.Start( am.bkh( -420750033 ) );
				var aS = EntryS;
				if ( aS == null ) validation.ReportMissingRequiredEntry();
				// EntryS is required and must equal one fixed name; a null value and a wrong value
				// are reported separately.
				if ( aS != null && aS != am.bkh( -420793167 ) ) validation.ReportIncorrectEntryValue( aS );

				validation.Start( am.bkh( -420750981 ) );
				var aR = EntryR;
				if ( aR == null ) validation.ReportMissingRequiredEntry();
				if ( aR != null ) {
					var R_Count = aR.Count;
					// The EntryR getter has just cached its result in mEntryR, so this is the same
					// array as aR. It carries the validation context while the items are checked,
					// and the finally block resets it even if an item throws.
					mEntryR.ValidationContext = ValidationContext;
					try {
						// The count is read once before the loop, and null items are skipped
						// rather than reported.
						for ( int i = 0; i < R_Count; i++ ) {
							var o = aR[ i ];
							if ( o != null ) o.Validate( validation );
						}
					} finally {
						mEntryR.ValidationContext = null;
					}
				}
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion // Public

		#region Entries
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ArrayElement<RenditionElement> mEntryR;
		/// <summary>
		///  (Required) An array of rendition objects (which may be either Rendition dictionaries or SelectorRendition dictionaries), sorted in order of decreasing preference. 
		/// </summary>
		public ArrayElement<RenditionElement> EntryR {
			get {
				if ( mEntryR == null ) {
					// The autodetect factory picks the concrete rendition type for each item, and
					// the setter passes the same arguments so reads and writes agree.
					mEntryR = GetArrayElement<RenditionElement>( am.bkh( -420750981 ), false, false, false, ElementFactories.AutodetectFactory );
				}
				return mEntryR;
			}
			set {
				mEntryR = SetArrayElement<RenditionElement>( am.bkh( -420750981 ), false, false, false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion // Entries

		#region Internal
		public override void ClearCache() {
			base.ClearCache();
			mEntryR = null;
		}
		#endregion // Internal
	}
}
