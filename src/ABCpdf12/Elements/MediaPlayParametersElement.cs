/*
 * Wraps a PDF dictionary whose Type is expected to be MediaPlayParams and exposes its PL, MH and
 * BE entries as typed child elements. Each child getter keeps the element it fetches in a
 * protected field until ClearCache clears it. Each setter writes the entry and keeps whatever
 * SetElement returns. Validate checks the Type value and then hands the same Validation object to
 * each child that is present. Errors from MediaPlayersElement and MediaPlayParametersMhBeElement
 * are therefore reported under this element's PL, MH or BE entry.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class MediaPlayParametersElement : Element
	{
		#region Fields

		/// <summary>
		/// These fields cache the child elements. Null means the entry has not been read yet or the
		/// cache was cleared, so the getter asks the dictionary again.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaPlayersElement mEntryPL;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaPlayParametersMhBeElement mEntryMH;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaPlayParametersMhBeElement mEntryBE;

		#endregion

		#region Initialization

		public MediaPlayParametersElement()
		{
		}

		public MediaPlayParametersElement( Atom atom, IndirectObject host )
			: this()
		{
			// When Assign fails this throws ArgumentException, naming this type and the atom's
			// type, or the LStr.q_n text when atom is null.
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( atom != null ? atom.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		public MediaPlayParametersElement( IndirectObject obj )
			: this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( obj != null ? obj.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		/// <summary>
		/// With CreationOptions.Default neither branch below runs, and Indirect keeps its existing
		/// value. relation must be non-null, because relation.Host is read to create the
		/// dictionary.
		/// </summary>
		public MediaPlayParametersElement( Element relation, CreationOptions options = CreationOptions.Default )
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
			// The && short-circuits, so the DictAtom check runs only after base.Assign has
			// succeeded. A non-dictionary atom makes Assign return false even when the base
			// accepted it.
			return ( base.Assign( atom, host ) && Atom is DictAtom );
		}

		public override object Clone()
		{
			MediaPlayParametersElement clone = (MediaPlayParametersElement)Element.Clone(this, this.Indirect );
			return clone;
		}

		#endregion

		#region Entries

		public override PDFVersion GetEntryVersion( string entry )
		{
			// The base class answer wins. Only when the base returns PDFVersionNone do the keys
			// listed below map to PDF10. Any other key falls through with PDFVersionNone still
			// held in version.
			var version = base.GetEntryVersion( entry );
			if ( version != Validation.PDFVersionNone )
				return version;

			switch( entry )
			{
				// standard
				case "Type":
				case "PL":
				case "MH":
				case "BE":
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
				// An early return here still runs the finally block, so ValidationContext is reset
				// and Finish is called for this element.
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );
				ValidationContext = validation;

				{
					validation.Start( "Type" );
					var entry = this.EntryType;
					// A missing Type reads as null, which the switch sends to default, where the
					// null test suppresses a report. For example, Type "Foo" is reported as an
					// incorrect value, while MediaPlayParams passes.
					switch ( entry )
					{
						case "MediaPlayParams" /*E*/: break;
						default:if(null!=entry) validation.ReportIncorrectEntryValue(entry); break;
					}
				}
				{
					validation.Start( "PL" );
					var entry = this.EntryPL;
					if ( entry != null )
						entry.Validate( validation );
				}
				{
					validation.Start( "MH" );
					var entry = this.EntryMH;
					if ( entry != null )
						entry.Validate( validation );
				}
				{
					validation.Start( "BE" );
					var entry = this.EntryBE;
					if ( entry != null )
						entry.Validate( validation );
				}
			}
			catch ( Exception e )
			{
				// Any exception from an entry read or a child validation is reported against this
				// element instead of propagating to the caller.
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

		// Type (Name) [E] 
		public string EntryType
		{
			get { return this.GetName( "Type" ); }
			set { this.SetName( "Type", value ); }
		}

		// PL - dictionary, most 1
		public MediaPlayersElement EntryPL
		{
			get
			{
				if ( mEntryPL == null )
				{
					// If PL is absent, GetElement leaves the field null, so every later get
					// repeats the lookup.
					mEntryPL = this.GetElement<MediaPlayersElement>( "PL", false, null );
				}
				return mEntryPL;
			}
			set
			{
				this.mEntryPL = SetElement( "PL", false, null, value );
			}
		}

		// MH - dictionary, most 1
		public MediaPlayParametersMhBeElement EntryMH
		{
			get
			{
				if ( mEntryMH == null )
				{
					mEntryMH = this.GetElement<MediaPlayParametersMhBeElement>( "MH", false, null );
				}
				return mEntryMH;
			}
			set
			{
				this.mEntryMH = SetElement( "MH", false, null, value );
			}
		}

		// BE - dictionary, most 1
		public MediaPlayParametersMhBeElement EntryBE
		{
			get
			{
				if ( mEntryBE == null )
				{
					mEntryBE = this.GetElement<MediaPlayParametersMhBeElement>( "BE", false, null );
				}
				return mEntryBE;
			}
			set
			{
				this.mEntryBE = SetElement( "BE", false, null, value );
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();

			// Clearing the caches makes the next getter read fresh elements from the dictionary
			// rather than returning stale ones.
			this.mEntryPL = null;
			this.mEntryMH = null;
			this.mEntryBE = null;
		}

		#endregion
	}
}
