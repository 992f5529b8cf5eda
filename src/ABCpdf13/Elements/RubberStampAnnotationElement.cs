/*
 * Wraps a rubber stamp markup annotation dictionary on top of the markup annotation base. It adds
 * a required subtype entry, the PDF versions of its own entries and a validation pass. New
 * instances are indirect by default. The Name and IT entries are plain name values read straight
 * from the dictionary, so this class caches nothing of its own.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RubberStampAnnotationElement : MarkupAnnotationElement {

		#region Constructors
		/// <summary>
		/// Defaults to an indirect object; the relation constructor can still switch to direct when
		/// given CreationOptions.Direct.
		/// </summary>
		public RubberStampAnnotationElement() { Indirect = true; }

		public RubberStampAnnotationElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}

		public RubberStampAnnotationElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}

		public RubberStampAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		#endregion // Constructors

		#region Public
		public override object Clone() {
			return Clone<RubberStampAnnotationElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Appends to the list the base has already filled, so the subtype entry is required in
			// addition to every base requirement.
			entries.AddRange( new string[] {
				am.bkh( -420772616 )
			} );
		}

		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			// Versions from the base take precedence. Here only the entry read by EntryIT raises
			// the minimum, to PDF20, while the other two stay at PDF10.
			if ( result != PDFVersion.PDF10 ) return result;

			if ( entry == am.bkh( -420772616 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420805212 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420746532 ) ) result = PDFVersion.PDF20;
			return result;
		}

		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( am.bkh( -420772616 ) );
				var aSubtype = EntrySubtype;
				// A missing subtype and a wrong subtype produce separate reports; a present value
				// must equal one fixed name.
				if(aSubtype == null ) validation.ReportMissingRequiredEntry();
				if ( aSubtype != null && aSubtype != am.bkh( -420793660 ) ) validation.ReportIncorrectEntryValue( aSubtype );

				validation.Start( am.bkh( -420805212 ) );
				var aName = EntryName;
				validation.Start( am.bkh( -420746532 ) );
				var _ = EntryIT;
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
			get { return GetName( am.bkh( -420805212 ) ); }
			set { SetName( am.bkh( -420805212 ), value ); }
		}

		/// <summary>
		/// ISO 32000-2:2020 Table 181. 
		/// </summary>
		public override string EntryIT {
			get { return GetName( am.bkh( -420746532 ) ); }
			set { SetName( am.bkh( -420746532 ), value ); }
		}
		#endregion // Entries

		#region Internal
		/// <summary>
		/// This class keeps no cached fields of its own, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion // Internal
	}
}
