using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// The circle annotation type.
	/// </summary>
	public class CircleAnnotationElement: MarkupAnnotationElement {
		/// <summary>
		/// Initializes a new instance of the CircleAnnotationElement class.
		/// </summary>
		public CircleAnnotationElement() {
			// Circle annotations default to indirect. Only CreationOptions.Direct in the relation
			// constructor makes them direct.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the CircleAnnotationElement class using the supplied atom and host.
		/// </summary>
		/// <param name="atom">The atom to use.</param>
		/// <param name="host">The host to use.</param>
		public CircleAnnotationElement( Atom atom, IndirectObject host ): this() {
			bool atomAssigned = Assign( atom, host );

			if ( !atomAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CircleAnnotationElement class using the supplied indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public CircleAnnotationElement( IndirectObject obj ): this() {
			bool isAssigned = Assign( obj );

			if ( !isAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CircleAnnotationElement class using the supplied relation element and options.
		/// </summary>
		/// <param name="relation">The relation element from which to obtain a host for the new element.</param>
		/// <param name="options">The CreationOptions to use.</param>
		public CircleAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ): this() {
			if ( options == CreationOptions.Indirect ) {
				Indirect = true;
			}

			if ( options == CreationOptions.Direct ) {
				Indirect = false;
			}

			Create( relation.Host );
		}

		/// <summary>
		/// Clones this CircleAnnotationElement.
		/// </summary>
		/// <returns>The cloned CircleAnnotationElement.</returns>
		public override object Clone() {
			return Element.Clone( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Subtype is added after the base class's required entries, matching the missing-entry
			// report in Validate.
			entries.AddRange( new string[] {
				"Subtype",
			} );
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

			if ( entry == "Subtype" ) { vers = PDFVersion.PDF10; }
			if ( entry == "BS" ) { vers = PDFVersion.PDF10; }
			// The later entries need newer versions: IC needs 1.4, BE and RD need 1.5, and IT
			// needs 1.6.
			if ( entry == "IC" ) { vers = PDFVersion.PDF14; }
			if ( entry == "BE" ) { vers = PDFVersion.PDF15; }
			if ( entry == "RD" ) { vers = PDFVersion.PDF15; }
			if ( entry == "IT" ) { vers = PDFVersion.PDF16; }

			return vers;
		}

		/// <summary>
		/// Validates this CircleAnnotationElement.
		/// </summary>
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) {
					return;
				}

				base.Validate( validation );

				ValidationContext = validation;

				//Subtype
				{
					validation.Start( "Subtype" );
					string tmpValue = EntrySubtype;
					// A missing Subtype is reported as missing and not also as incorrect, because
					// the next check skips null.
					if ( tmpValue == null ) {
						validation.ReportMissingRequiredEntry();
					}
					if ( tmpValue != "Circle" && tmpValue != null ) {
						validation.ReportIncorrectEntryValue( tmpValue );
					}
				}

				//BS
				{
					validation.Start( "BS" );
					BorderStyleElement tmpValue = EntryBS;
					if ( tmpValue != null ) {
						tmpValue.Validate( validation );
					}
				}

				//IC
				{
					validation.Start( "IC" );
					IList<double> tmpValue = EntryIC;
					if ( tmpValue != null ) {
						int tmpValueCount = tmpValue.Count;
						try {
							// The cached IC array shares the element's context only for the loop,
							// and the finally block clears it.
							mEntryIC.ValidationContext = ValidationContext;

							for ( int c = 0; c < tmpValueCount; c++ ) {
								double tmpCurr = tmpValue[ c ];
								// Each colour component must lie in 0.0 to 1.0 inclusive. For
								// example, 1.2 is reported, and so is -0.1.
								if ( tmpCurr < 0.0 ) {
									validation.ReportIncorrectEntryValue( tmpCurr.ToString() );
								}
								if ( tmpCurr > 1.0 ) {
									validation.ReportIncorrectEntryValue( tmpCurr.ToString() );
								}
							}
						} finally {
							mEntryIC.ValidationContext = null;
						}
					}
				}

				//BE
				{
					validation.Start( "BE" );
					BorderEffectElement tmpValue = EntryBE;
					if ( tmpValue != null ) {
						tmpValue.Validate( validation );
					}
				}

				//RD
				{
					validation.Start( "RD" );
					RectangleElement tmpValue = EntryRD;
					if ( tmpValue != null ) {
						tmpValue.Validate( validation );
					}
				}

				//IT
				{
					validation.Start( "IT" );
					string tmpValue = EntryIT;
				}
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected BorderStyleElement mEntryBS;
		///<summary>
		/// Gets or sets the BS entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public BorderStyleElement EntryBS {
			get {
				if ( mEntryBS == null ) { mEntryBS = GetElement<BorderStyleElement>( "BS", false, null ); };
				return mEntryBS;
			}
			set { mEntryBS = SetElement<BorderStyleElement>( "BS", false, null, value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryIC;
		///<summary>
		/// Gets or sets the IC entry.
		///</summary>
		///<remarks>
		/// <para>The minimum version required for the entry is 1.4.</para></remarks>
		public IList<double> EntryIC {
			get {
				if ( mEntryIC == null ) { mEntryIC = GetAtomicArrayElement<double>( "IC", false, AtomicTypes.Numbers ); };
				return mEntryIC;
			}
			set { mEntryIC = SetAtomicArrayElement<double>( "IC", AtomicTypes.Numbers, mEntryIC, value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected BorderEffectElement mEntryBE;
		///<summary>
		/// Gets or sets the BE entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.5.
		/// </remarks>
		public BorderEffectElement EntryBE {
			get {
				if ( mEntryBE == null ) { mEntryBE = GetElement<BorderEffectElement>( "BE", false, null ); };
				return mEntryBE;
			}
			set { mEntryBE = SetElement<BorderEffectElement>( "BE", false, null, value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected RectangleElement mEntryRD;
		///<summary>
		/// Gets or sets the RD entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.5.
		/// </remarks>
		public RectangleElement EntryRD {
			get {
				if ( mEntryRD == null ) { mEntryRD = GetElement<RectangleElement>( "RD", false, null ); };
				return mEntryRD;
			}
			set { mEntryRD = SetElement<RectangleElement>( "RD", false, null, value ); }
		}
		///<summary>
		/// Gets or sets the IT entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.6.
		/// </remarks>
		public override string EntryIT {
			// This overrides an IT property from the base class and stores the value as a name.
			get { return GetName( "IT" ); }
			set { SetName( "IT", value ); }
		}

		/// <summary>
		/// Clears cached data.
		/// </summary>
		/// <remarks>
		/// <para>Immediate child elements are not told to clear their cache.</para>
		/// </remarks>
		public override void ClearCache() {
			// Only the four element-valued caches are cleared. IT is read fresh each time, so it
			// has nothing to reset.
			base.ClearCache();
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}
	}
}
