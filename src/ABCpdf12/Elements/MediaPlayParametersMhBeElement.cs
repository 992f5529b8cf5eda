/*
 * Wraps a PDF dictionary used for both the MH and BE entries of MediaPlayParametersElement. It
 * offers integer V and F, boolean C and A, real RC and a nested D dictionary. The scalar entries
 * go straight through GetNum, GetBool and GetReal on every access. D is held in a cached
 * MediaDurationElement that ClearCache drops. Validate reads each entry in turn under its own
 * Start name and passes the validation on to D.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a MediaPlayParameters-MH or MediaPlayParameters-BE element in a PDF.
	/// </summary>
	public class MediaPlayParametersMhBeElement : Element
	{
		#region Fields

		/// <summary>
		/// This is the cache for D. EntryD fills it lazily and ClearCache resets it to null.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaDurationElement mEntryD;

		#endregion

		#region Initialization

		public MediaPlayParametersMhBeElement()
		{
		}

		public MediaPlayParametersMhBeElement( Atom atom, IndirectObject host )
			: this()
		{
			// When Assign fails this throws ArgumentException, naming this type and the atom's
			// type, or the LStr.q_n text when atom is null.
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( atom != null ? atom.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		public MediaPlayParametersMhBeElement( IndirectObject obj )
			: this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( obj != null ? obj.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		/// <summary>
		/// Default options leave Indirect unchanged. Only Indirect and Direct force it.
		/// relation.Host is read, so relation must not be null.
		/// </summary>
		public MediaPlayParametersMhBeElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			// hide value
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			// show value
			if ( options == CreationOptions.Direct )
				Indirect = false;
			// create
			Create( relation.Host );
		}

		public override bool Assign( Atom atom, IndirectObject host )
		{
			// The atom must be a DictAtom after base.Assign succeeds. Otherwise the result is
			// false and the constructors throw.
			return ( base.Assign( atom, host ) && Atom is DictAtom );
		}

		public override object Clone()
		{
			MediaPlayParametersMhBeElement clone = (MediaPlayParametersMhBeElement)Element.Clone(this, this.Indirect );
			return clone;
		}

		#endregion

		#region Entries

		public override PDFVersion GetEntryVersion( string entry )
		{
			// A base result other than PDFVersionNone is returned as is. Otherwise only the six
			// keys below get PDF10.
			var version = base.GetEntryVersion( entry );
			if ( version != Validation.PDFVersionNone )
				return version;

			switch( entry )
			{
				// standard
				case "V":
				case "C":
				case "F":
				case "D":
				case "A":
				case "RC":
					version = PDFVersion.PDF10;
					break;
				default:
					break;
			}

			return version;
		}

		#endregion

		#region Validation

		public override void Validate( Validation validation )
		{
			try
			{
				// Returning here still runs the finally block below, which clears
				// ValidationContext and calls Finish.
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );
				ValidationContext = validation;

				{
					validation.Start( "V" );
					// V, C, F, A and RC are only read here. If reading one throws, the catch below
					// reports the exception against this element.
					var entry = this.EntryV;
				}
				{
					validation.Start( "C" );
					var entry = this.EntryC;
				}
				{
					validation.Start( "F" );
					var entry = this.EntryF;
				}
				{
					validation.Start( "D" );
					// D is the only entry in this dictionary with its own Validate, which runs on
					// the cached MediaDurationElement.
					var entry = this.EntryD;
					if ( entry != null )
						entry.Validate( validation );
				}
				{
					validation.Start( "A" );
					var entry = this.EntryA;
				}
				{
					validation.Start( "RC" );
					var entry = this.EntryRC;
				}
			}
			catch ( Exception e )
			{
				validation.ReportException( this, e );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		#endregion

		#region Generated

		// V (Integer) 
		public int? EntryV
		{
			get { return this.GetNum( "V" ); }
			set { this.SetNum( "V", value ); }
		}

		// C (Boolean) 
		public bool? EntryC
		{
			get { return this.GetBool( "C" ); }
			set { this.SetBool( "C", value ); }
		}

		// F (Integer) 
		public int? EntryF
		{
			get { return this.GetNum( "F" ); }
			set { this.SetNum( "F", value ); }
		}

		// D - dictionary, most 1
		public MediaDurationElement EntryD
		{
			get
			{
				if ( mEntryD == null )
				{
					// A missing D leaves the cache null, so each get repeats the lookup until D is
					// present.
					mEntryD = this.GetElement<MediaDurationElement>( "D", false, null );
				}
				return mEntryD;
			}
			set
			{
				this.mEntryD = SetElement( "D", false, null, value );
			}
		}

		// A (Boolean) 
		public bool? EntryA
		{
			get { return this.GetBool( "A" ); }
			set { this.SetBool( "A", value ); }
		}

		// RC (Real) 
		public double? EntryRC
		{
			// RC is read as a nullable double through GetReal, while V and F go through GetNum as
			// nullable ints.
			get { return this.GetReal( "RC" ); }
			set { this.SetReal( "RC", value ); }
		}

		public override void ClearCache()
		{
			base.ClearCache();

			// Dropping the cached D forces EntryD to fetch it again on next use.
			this.mEntryD = null;
		}

		#endregion
	}
}
