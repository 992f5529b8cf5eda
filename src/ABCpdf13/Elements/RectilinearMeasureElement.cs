/*
 * Wraps a PDF rectilinear measure dictionary and exposes its entries as typed properties over the
 * element's dictionary. R and CYX are read and written straight through on every access. The X, Y,
 * D, A, T, S and O arrays are loaded lazily into protected cache fields on first get, and each
 * setter replaces its cache with whatever the helper returns. Validate visits each key in turn: it
 * reports missing required arrays and wrong counts, and descends into every number format item.
 * ClearCache drops the cached arrays so the next get rereads the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Derives from MeasureElement, so that class's required keys, entry versions and validation
	/// run before this class adds its own.
	/// </summary>
	public class RectilinearMeasureElement : MeasureElement
	{
		#region Supporting classes...


		#endregion

		#region Constructors

		public RectilinearMeasureElement() :
			base()
		{ }

		/// <summary>
		/// Wraps an existing atom owned by host; if Assign rejects it, the constructor throws
		/// ArgumentException rather than returning a half-assigned element.
		/// </summary>
		public RectilinearMeasureElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( "atom" );
		}

		public RectilinearMeasureElement( IndirectObject obj ) :
			this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( "obj" );
		}

		/// <summary>
		/// Builds a new measure dictionary in the same host as relation. Default leaves Indirect as
		/// the parameterless constructor set it, and only Indirect or Direct override that. A null
		/// relation fails with NullReferenceException at relation.Host.
		/// </summary>
		public RectilinearMeasureElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			if ( options == CreationOptions.Indirect )
				this.Indirect = true;

			if ( options == CreationOptions.Direct )
				this.Indirect = false;

			this.Create( relation.Host );
		}


		public override object Clone()
		{
			// The copy keeps this element's current Indirect setting.
			return Element.Clone<RectilinearMeasureElement>( this, this.Indirect );
		}

		#endregion

		#region Other

		/// <summary>
		/// Extends the inherited list rather than replacing it, so base required keys come first
		/// and R, X, D and A are appended after them.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );

			entries.AddRange( new string[] {
				DictKeyRectilinearMeasureElement.R,
				DictKeyRectilinearMeasureElement.X,
				DictKeyRectilinearMeasureElement.D,
				DictKeyRectilinearMeasureElement.A,
			} );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			// The base answer wins whenever it differs from PDF10; only when the base says PDF10
			// does the switch run, and any listed key then keeps PDF10.
			PDFVersion pdfv = base.GetEntryVersion( entry );
			if ( pdfv != PDFVersion.PDF10 )
				return pdfv;

			switch ( entry )
			{
				case DictKeyRectilinearMeasureElement.Type:
				case DictKeyRectilinearMeasureElement.Subtype:
				case DictKeyRectilinearMeasureElement.R:
				case DictKeyRectilinearMeasureElement.X:
				case DictKeyRectilinearMeasureElement.Y:
				case DictKeyRectilinearMeasureElement.D:
				case DictKeyRectilinearMeasureElement.A:
				case DictKeyRectilinearMeasureElement.T:
				case DictKeyRectilinearMeasureElement.S:
				case DictKeyRectilinearMeasureElement.O:
				case DictKeyRectilinearMeasureElement.CYX:
					pdfv = PDFVersion.PDF10;
					break;
			}

			return pdfv;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				// When Start declines this element the method returns at once, but the finally
				// block still clears ValidationContext and calls Finish, so Start(this) is always
				// paired with Finish(this).
				if ( validation.Start( this ) == false )
					return;

				// The inherited checks run first, before this class sets ValidationContext for its
				// own entries.
				base.Validate( validation );

				this.ValidationContext = validation;

				#region Entries

				// Type and Subtype are optional here: null passes, and only a non-null value that
				// differs from the expected constant is reported.
				validation.Start( DictKeyRectilinearMeasureElement.Type );
				{
					string type = this.EntryType;
					if ( type != DictValueRectilinearMeasureElement.Type && type != null )
						validation.ReportIncorrectEntryValue( type );
				}

				validation.Start( DictKeyRectilinearMeasureElement.Subtype );
				{
					string type = this.EntrySubtype;
					if ( type != DictValueRectilinearMeasureElement.Subtype && type != null )
						validation.ReportIncorrectEntryValue( type );
				}

				// R is checked only for presence; any non-null string is accepted.
				validation.Start( DictKeyRectilinearMeasureElement.R );
				{
					string entry = this.EntryR;
					if ( entry == null )
						validation.ReportMissingRequiredEntry();
				}

				validation.Start( DictKeyRectilinearMeasureElement.X );
				{
					// Reading the property fills mEntryX, so when xcol is non-null the field used
					// below is that same object and can be dereferenced.
					ArrayElement<NumberFormatElement> xcol = this.EntryX;
					if ( xcol == null )
						validation.ReportMissingRequiredEntry();
					if ( xcol != null )
					{
						int xcount = xcol.Count;
						try
						{
							// Each array borrows the validation context only for its item loop;
							// the finally resets it to null even if the loop throws.
							this.mEntryX.ValidationContext = this.ValidationContext;
							for ( int x = 0; x < xcount; x++ )
							{
								NumberFormatElement entry = xcol[x];
								// Null slots are skipped without any report.
								if ( entry != null ) entry.Validate( validation );
							}
						}
						finally { this.mEntryX.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRectilinearMeasureElement.Y );
				{
					// Y, like T and S below, is optional: an absent array produces no report and
					// simply skips the item loop.
					ArrayElement<NumberFormatElement> ycol = this.EntryY;
					if ( ycol != null )
					{
						int ycount = ycol.Count;
						try
						{
							this.mEntryY.ValidationContext = this.ValidationContext;
							for ( int y = 0; y < ycount; y++ )
							{
								NumberFormatElement entry = ycol[y];
								if ( entry != null ) entry.Validate( validation );
							}
						}
						finally { this.mEntryY.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRectilinearMeasureElement.D );
				{
					// D and A follow the same pattern as X: absence is reported as a missing
					// required entry, otherwise every non-null item is validated.
					ArrayElement<NumberFormatElement> dcol = this.EntryD;
					if ( dcol == null )
						validation.ReportMissingRequiredEntry();
					if ( dcol != null )
					{
						int dcount = dcol.Count;
						try
						{
							this.mEntryD.ValidationContext = this.ValidationContext;
							for ( int d = 0; d < dcount; d++ )
							{
								NumberFormatElement entry = dcol[d];
								if ( entry != null ) entry.Validate( validation );
							}
						}
						finally { this.mEntryD.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRectilinearMeasureElement.A );
				{
					ArrayElement<NumberFormatElement> acol = this.EntryA;
					if ( acol == null )
						validation.ReportMissingRequiredEntry();
					if ( acol != null )
					{
						int acount = acol.Count;
						try
						{
							this.mEntryA.ValidationContext = this.ValidationContext;
							for ( int a = 0; a < acount; a++ )
							{
								NumberFormatElement entry = acol[a];
								if ( entry != null ) entry.Validate( validation );
							}
						}
						finally { this.mEntryA.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRectilinearMeasureElement.T );
				{
					ArrayElement<NumberFormatElement> tcol = this.EntryT;
					if ( tcol != null )
					{
						int tcount = tcol.Count;
						try
						{
							this.mEntryT.ValidationContext = this.ValidationContext;
							for ( int t = 0; t < tcount; t++ )
							{
								NumberFormatElement entry = tcol[t];
								if ( entry != null ) entry.Validate( validation );
							}
						}
						finally { this.mEntryT.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRectilinearMeasureElement.S );
				{
					ArrayElement<NumberFormatElement> scol = this.EntryS;
					if ( scol != null )
					{
						int scount = scol.Count;
						try
						{
							this.mEntryS.ValidationContext = this.ValidationContext;
							for ( int s = 0; s < scount; s++ )
							{
								NumberFormatElement entry = scol[s];
								if ( entry != null ) entry.Validate( validation );
							}
						}
						finally { this.mEntryS.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRectilinearMeasureElement.O );
				{
					// O must hold exactly two numbers; three values, for example, produce
					// ReportIncorrectNumberOfEntries(2, 3), and the loop still walks all of them.
					IList<double> ocol = this.EntryO;
					if ( ocol != null )
					{
						int ocount = ocol.Count;
						if ( ocount != 2 )
							validation.ReportIncorrectNumberOfEntries( 2, ocount );
						try
						{
							this.mEntryO.ValidationContext = this.ValidationContext;
							for ( int o = 0; o < ocount; o++ )
							{
								double entry = ocol[o];
							}
						}
						finally { this.mEntryO.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRectilinearMeasureElement.CYX );
				{
					double? entry = this.EntryCYX;
				}
				#endregion
			}
			catch ( Exception ex )
			{
				// Any exception from the entry checks is recorded against this element instead of
				// propagating to the caller.
				validation.ReportException( this, ex );
			}
			finally
			{
				// Clearing the context here covers the early return, normal completion and the
				// exception path alike.
				this.ValidationContext = null;

				validation.Finish( this );
			}
		}
		#endregion


		#region Entries

		/// <summary>
		/// Not cached: every get and set goes straight to the dictionary string under R.
		/// </summary>
		public string EntryR
		{
			get { return this.GetString( DictKeyRectilinearMeasureElement.R ); }
			set { this.SetString( DictKeyRectilinearMeasureElement.R, value ); }
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<NumberFormatElement> mEntryX = null;
		public ArrayElement<NumberFormatElement> EntryX
		{
			get
			{
				// Lazy load: the dictionary is consulted only while the cache is empty, so changes
				// made to the dictionary by other means are not seen until ClearCache runs.
				if ( this.mEntryX == null )
					this.mEntryX = this.GetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.X, false, false, false, null );
				return this.mEntryX;
			}
			set
			{
				// The cache takes the helper's return value rather than value itself, so a later
				// get returns whatever SetArrayElement stored.
				this.mEntryX = this.SetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.X, false, false, false, null, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<NumberFormatElement> mEntryY = null;
		public ArrayElement<NumberFormatElement> EntryY
		{
			get
			{
				if ( this.mEntryY == null )
					this.mEntryY = this.GetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.Y, false, false, false, null );
				return this.mEntryY;
			}
			set
			{
				this.mEntryY = this.SetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.Y, false, false, false, null, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<NumberFormatElement> mEntryD = null;
		public ArrayElement<NumberFormatElement> EntryD
		{
			get
			{
				if ( this.mEntryD == null )
					this.mEntryD = this.GetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.D, false, false, false, null );
				return this.mEntryD;
			}
			set
			{
				this.mEntryD = this.SetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.D, false, false, false, null, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<NumberFormatElement> mEntryA = null;
		public ArrayElement<NumberFormatElement> EntryA
		{
			get
			{
				if ( this.mEntryA == null )
					this.mEntryA = this.GetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.A, false, false, false, null );
				return this.mEntryA;
			}
			set
			{
				this.mEntryA = this.SetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.A, false, false, false, null, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<NumberFormatElement> mEntryT = null;
		public ArrayElement<NumberFormatElement> EntryT
		{
			get
			{
				if ( this.mEntryT == null )
					this.mEntryT = this.GetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.T, false, false, false, null );
				return this.mEntryT;
			}
			set
			{
				this.mEntryT = this.SetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.T, false, false, false, null, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<NumberFormatElement> mEntryS = null;
		public ArrayElement<NumberFormatElement> EntryS
		{
			get
			{
				if ( this.mEntryS == null )
					this.mEntryS = this.GetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.S, false, false, false, null );
				return this.mEntryS;
			}
			set
			{
				this.mEntryS = this.SetArrayElement<NumberFormatElement>( DictKeyRectilinearMeasureElement.S, false, false, false, null, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryO = null;
		public IList<double> EntryO
		{
			get
			{
				if ( this.mEntryO == null )
					this.mEntryO = this.GetAtomicArrayElement<double>( DictKeyRectilinearMeasureElement.O, false, AtomicTypes.Numbers );
				return this.mEntryO;
			}
			set
			{
				// Unlike the element arrays, this setter also hands the current cached wrapper to
				// the helper, then replaces the cache with the helper's result.
				this.mEntryO = this.SetAtomicArrayElement<double>( DictKeyRectilinearMeasureElement.O, AtomicTypes.Numbers, this.mEntryO, value );
			}
		}

		/// <summary>
		/// Not cached; each access reads or writes the CYX real directly.
		/// </summary>
		public double? EntryCYX
		{
			get { return this.GetReal( DictKeyRectilinearMeasureElement.CYX ); }
			set { this.SetReal( DictKeyRectilinearMeasureElement.CYX, value ); }
		}

		#endregion

		#region Other

		/// <summary>
		/// Call this after the dictionary changes outside these properties. The seven cached arrays
		/// are reset so the next get rereads them, while R and CYX need no reset because they are
		/// never cached.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			this.mEntryX = null;
			this.mEntryY = null;
			this.mEntryD = null;
			this.mEntryA = null;
			this.mEntryT = null;
			this.mEntryS = null;
			this.mEntryO = null;
		}
		#endregion
	}
}
