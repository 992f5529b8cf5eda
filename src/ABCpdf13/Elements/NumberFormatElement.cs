using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;

namespace WebAlvetor.ABCpdf13.Elements {

	/// <summary>
	/// Provides access to Number Format Element (PDF 1.6)
	/// </summary>
	public class NumberFormatElement : Element {

		// *** CONSTRUCTORS & INITIALIZERS

		/// <summary>
		/// Initializes an instance of the NumberFormatElement class
		/// </summary>
		public NumberFormatElement() {
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="atom">For internal use only.</param>
		/// <param name="host">For internal use only.</param>
		public NumberFormatElement( Atom atom, IndirectObject host ) : this() {
			// A failed Assign means the atom is not a dictionary or could not be bound, so
			// construction fails.
			if ( !Assign( atom, host ) ) { throw new ArgumentException( LocalRes.CreateAssignError ); }
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="obj">For internal use only.</param>
		public NumberFormatElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) { throw new ArgumentException( LocalRes.CreateAssignError ); }
		}

		/// <summary>
		/// Initializes an instance of this element type. Copied
		/// parameters can be changed via properties.
		/// </summary>
		/// <param name="relation">An element of the same document.</param>
		/// <param name="options">A creation option.</param>
		public NumberFormatElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// Number formats have no indirect default of their own, so Default keeps whatever the
			// base Element sets.
			if ( options == CreationOptions.Indirect ) { Indirect = true; }
			if ( options == CreationOptions.Direct ) { Indirect = false; }
			Create( relation.Host );
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="atom">For internal use only.</param>
		/// <param name="host">For internal use only.</param>
		/// <returns>For internal use only.</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <returns>For internal use only.</returns>
		public override object Clone() {
			return Clone<NumberFormatElement>( this, Indirect );
		}

		// *** PRIVATE IMPLEMENTATION

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// U, the label, and C, the conversion factor, are the only required entries.
			entries.AddRange( new string[] { "U", "C" } );
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="entry">For internal use only.</param>
		/// <returns>For internal use only.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.None ) { return result; }
			switch ( entry ) {
			// Every number format entry reports PDF 1.0 unless the base class already knows it.
			case "Type": return PDFVersion.PDF10;
			case "U": return PDFVersion.PDF10;
			case "C": return PDFVersion.PDF10;
			case "F": return PDFVersion.PDF10;
			case "D": return PDFVersion.PDF10;
			case "FD": return PDFVersion.PDF10;
			case "RT": return PDFVersion.PDF10;
			case "RD": return PDFVersion.PDF10;
			case "PS": return PDFVersion.PDF10;
			case "SS": return PDFVersion.PDF10;
			case "O": return PDFVersion.PDF10;
			}
			return PDFVersion.None;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="validation">For internal use only.</param>
		public override void Validate(Validation validation) {
			try {
				if ( !validation.Start( this ) ) { return; }
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Type" );
				string entryTypeValue1 = EntryType;
				// A missing Type is accepted; only a present value other than NumberFormat is
				// reported.
				if ( entryTypeValue1 != "NumberFormat" && entryTypeValue1 != null ) {
					validation.ReportIncorrectEntryValue( entryTypeValue1 );
				}
				validation.Start( "U" );
				if ( EntryU == null ) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start( "C" );
				if ( EntryC == null ) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start( "F" );
				string entryFValue1 = EntryF;
				// F may be absent or one of the names D, F, R or T; any other name is reported.
				if ( entryFValue1 != "D" && entryFValue1 != "F" && entryFValue1 != "R" && entryFValue1 != "T" && entryFValue1 != null ) {
					validation.ReportIncorrectEntryValue( entryFValue1 );
				}
				validation.Start( "D" );
				int? entryDValue1 = EntryD;
				// D, when present, must be at least 1; for example 0 or -3 is reported.
				if ( entryDValue1 != null && entryDValue1 < 1 ) {
					validation.ReportIncorrectEntryValue( entryDValue1.ToString() );
				}
				validation.Start( "FD" );
				bool? entryFDValue1 = EntryFD;
				validation.Start( "RT" );
				string entryRTValue1 = EntryRT;
				validation.Start( "RD" );
				string entryRDValue1 = EntryRD;
				validation.Start( "PS" );
				string entryPSValue1 = EntryPS;
				validation.Start( "SS" );
				string entrySSValue1 = EntrySS;
				validation.Start( "O" );
				string entryOValue1 = EntryO;
				// O may be absent, S or P; any other name is reported.
				if ( entryOValue1 != "S" && entryOValue1 != "P" && entryOValue1 != null ) {
					validation.ReportIncorrectEntryValue( entryOValue1 );
				}
			}
			catch ( Exception exception ) {
				// Exceptions raised while reading entries are reported against this element, and
				// Finish still runs.
				validation.ReportException( this, exception );
			}
			finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// *** PUBLIC IMPLEMENTATION

		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryType {
			get { return GetName( "Type" ); }
			set { SetName( "Type", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryU {
			get { return GetString( "U" ); }
			set { SetString( "U", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public double? EntryC {
			// C is read as a real number, so an integer stored in the file is still accepted.
			get { return GetReal( "C" ); }
			set { SetReal( "C", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryF {
			get { return GetName( "F" ); }
			set { SetName( "F", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public int? EntryD {
			get { return GetNum( "D" ); }
			set { SetNum( "D", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public bool? EntryFD {
			get { return GetBool( "FD" ); }
			set { SetBool( "FD", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryRT {
			get { return GetString( "RT" ); }
			set { SetString( "RT", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryRD {
			get { return GetString( "RD" ); }
			set { SetString( "RD", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryPS {
			get { return GetString( "PS" ); }
			set { SetString( "PS", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntrySS {
			get { return GetString( "SS" ); }
			set { SetString( "SS", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryO {
			get { return GetName( "O" ); }
			set { SetName( "O", value ); }
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		public override void ClearCache() {
			// No entry wrappers are cached here, so only the base cache is cleared.
			base.ClearCache();
		}

	}

}
