using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Define the filter parameter dictionary for a filter whose filter name is CCITTFaxDecode.
	/// </summary>
	public class CcittParametersElement: ParameterElement {
		/// <overloads>
		/// Initializes a new instance of the CcittParametersElement class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the CcittParametersElement class.
		/// </summary>
		public CcittParametersElement() {
		}

		/// <summary>
		/// Initializes a new instance of the CcittParametersElement class using the supplied atom and host.
		/// </summary>
		/// <param name="atom">The atom to use.</param>
		/// <param name="host">The host to use.</param>
		public CcittParametersElement( Atom atom, IndirectObject host ): this() {
			// Assign returns false on a mismatch, so the constructor throws instead of leaving an
			// unusable element.
			bool atomAssigned = Assign( atom, host );

			if ( !atomAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CcittParametersElement class using the supplied indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public CcittParametersElement( IndirectObject obj ): this() {
			bool isAssigned = Assign( obj );

			if ( !isAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CcittParametersElement class using the supplied relation element and options.
		/// </summary>
		/// <param name="relation">The relation element from which to obtain a host for the new element.</param>
		/// <param name="options">The CreationOptions to use.</param>
		public CcittParametersElement( Element relation, CreationOptions options = CreationOptions.Default ): this() {
			if ( options == CreationOptions.Indirect ) {
				Indirect = true;
			}

			if ( options == CreationOptions.Direct ) {
				Indirect = false;
			}

			// Indirect is decided before Create, so the new dictionary is made directly or
			// indirectly as the options ask. Default changes neither setting.
			Create( relation.Host );
		}

		/// <summary>
		/// Clones this CcittParametersElement.
		/// </summary>
		/// <returns>The cloned CcittParametersElement.</returns>
		public override object Clone() {
			return Element.Clone( this, Indirect );
		}

		/// <summary>
		/// Gets the minimum version required for an element entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The minimum version required.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion baseVersion = base.GetEntryVersion( entry );

			if ( baseVersion != PDFVersion.Undefined ) {
				return baseVersion;
			}

			PDFVersion vers = PDFVersion.Undefined;

			if ( entry == "K" ) { vers = PDFVersion.PDF10; }
			if ( entry == "EndOfLine" ) { vers = PDFVersion.PDF10; }
			if ( entry == "EncodedByteAlign" ) { vers = PDFVersion.PDF10; }
			if ( entry == "Columns" ) { vers = PDFVersion.PDF10; }
			if ( entry == "Rows" ) { vers = PDFVersion.PDF10; }
			if ( entry == "EndOfBlock" ) { vers = PDFVersion.PDF10; }
			if ( entry == "BlackIs1" ) { vers = PDFVersion.PDF10; }
			if ( entry == "DamagedRowsBeforeError" ) { vers = PDFVersion.PDF10; }

			return vers;
		}

		/// <summary>
		/// Validates this CcittParametersElement.
		/// </summary>
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) {
					return;
				}

				base.Validate( validation );

				ValidationContext = validation;

				//K
				{
					validation.Start( "K" );
					// K, like the boolean entries, is only read, so any value, negative ones
					// included, passes.
					int? tmpValue = EntryK;
				}

				//EndOfLine
				{
					validation.Start( "EndOfLine" );
					bool? tmpValue = EntryEndOfLine;
				}

				//EncodedByteAlign
				{
					validation.Start( "EncodedByteAlign" );
					bool? tmpValue = EntryEncodedByteAlign;
				}

				//Columns
				{
					validation.Start( "Columns" );
					int? tmpValue = EntryColumns;
					// A missing entry is null and is not reported; only a present negative value
					// is reported, so zero passes.
					if ( tmpValue != null && tmpValue < 0 ) {
						validation.ReportIncorrectEntryValue( tmpValue.ToString() );
					}
				}

				//Rows
				{
					validation.Start( "Rows" );
					int? tmpValue = EntryRows;
					if ( tmpValue != null && tmpValue < 0 ) {
						validation.ReportIncorrectEntryValue( tmpValue.ToString() );
					}
				}

				//EndOfBlock
				{
					validation.Start( "EndOfBlock" );
					bool? tmpValue = EntryEndOfBlock;
				}

				//BlackIs1
				{
					validation.Start( "BlackIs1" );
					bool? tmpValue = EntryBlackIs1;
				}

				//DamagedRowsBeforeError
				{
					validation.Start( "DamagedRowsBeforeError" );
					// The same non-negative rule as Columns and Rows; a count of 0 is accepted.
					int? tmpValue = EntryDamagedRowsBeforeError;
					if ( tmpValue != null && tmpValue < 0 ) {
						validation.ReportIncorrectEntryValue( tmpValue.ToString() );
					}
				}
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		///<summary>
		/// Gets or sets the K entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public int? EntryK {
			get { return GetNum( "K" ); }
			set { SetNum( "K", value ); }
		}
		///<summary>
		/// Gets or sets the EndOfLine entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public bool? EntryEndOfLine {
			get { return GetBool( "EndOfLine" ); }
			set { SetBool( "EndOfLine", value ); }
		}
		///<summary>
		/// Gets or sets the EncodedByteAlign entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public bool? EntryEncodedByteAlign {
			get { return GetBool( "EncodedByteAlign" ); }
			set { SetBool( "EncodedByteAlign", value ); }
		}
		///<summary>
		/// Gets or sets the Columns entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public int? EntryColumns {
			get { return GetNum( "Columns" ); }
			set { SetNum( "Columns", value ); }
		}
		///<summary>
		/// Gets or sets the Rows entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public int? EntryRows {
			get { return GetNum( "Rows" ); }
			set { SetNum( "Rows", value ); }
		}
		///<summary>
		/// Gets or sets the EndOfBlock entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public bool? EntryEndOfBlock {
			get { return GetBool( "EndOfBlock" ); }
			set { SetBool( "EndOfBlock", value ); }
		}
		///<summary>
		/// Gets or sets the BlackIs1 entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public bool? EntryBlackIs1 {
			get { return GetBool( "BlackIs1" ); }
			set { SetBool( "BlackIs1", value ); }
		}
		///<summary>
		/// Gets or sets the DamagedRowsBeforeError entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public int? EntryDamagedRowsBeforeError {
			get { return GetNum( "DamagedRowsBeforeError" ); }
			set { SetNum( "DamagedRowsBeforeError", value ); }
		}

		/// <summary>
		/// Clears cached data.
		/// </summary>
		/// <remarks>
		/// <para>Immediate child elements are not told to clear their cache.</para>
		/// </remarks>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
