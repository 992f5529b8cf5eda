/*
 * Wraps a PDF dictionary whose Type is expected to be MediaPlayerInfo. It holds a required PID
 * software identifier plus MH and BE dictionaries, which are exposed only as plain Element. PID,
 * MH and BE each sit behind a lazily filled cache field that ClearCache drops. GetRequiredEntries
 * adds PID to the base list. Validate checks the Type value, reports a missing PID, then passes
 * the validation to each child that exists. MediaPlayersElement holds arrays of these elements.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	// MediaPlayerInfo Elements
	public class MediaPlayerInfoElement : Element
	{
		#region Fields

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected SoftwareIdentifierElement mEntryPID;
		/// <summary>
		/// MH and BE are typed only as Element here, unlike the MediaPlayParametersMhBeElement type
		/// that MediaPlayParametersElement uses for its own MH and BE.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryMH;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryBE;

		#endregion

		#region Initialization

		public MediaPlayerInfoElement()
		{
		}

		public MediaPlayerInfoElement( Atom atom, IndirectObject host )
			: this()
		{
			// When Assign fails this throws ArgumentException, naming this type and the atom's
			// type, or the LStr.q_n text when atom is null.
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( atom != null ? atom.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		public MediaPlayerInfoElement( IndirectObject obj )
			: this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( obj != null ? obj.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		/// <summary>
		/// Default options leave Indirect unchanged. relation.Host supplies the host for Create, so
		/// relation must be non-null.
		/// </summary>
		public MediaPlayerInfoElement( Element relation, CreationOptions options = CreationOptions.Default )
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
			// Both checks must pass: base.Assign first, then the atom must be a DictAtom.
			return ( base.Assign( atom, host ) && Atom is DictAtom );
		}

		public override object Clone()
		{
			MediaPlayerInfoElement clone = (MediaPlayerInfoElement)Element.Clone(this, this.Indirect );
			return clone;
		}

		#endregion

		#region Entries

		internal override void GetRequiredEntries( System.Collections.Generic.List<string> entries )
		{
			// The base entries stay first and PID is appended. If the base adds none, the list
			// becomes just PID.
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{"PID"} );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			// The base answer wins unless it is PDFVersionNone. After that, Type, PID, MH and BE
			// map to PDF10.
			var version = base.GetEntryVersion( entry );
			if ( version != Validation.PDFVersionNone )
				return version;

			switch( entry )
			{
				// standard
				case "Type":
				case "PID":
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
				// The finally block still runs on this return, clearing ValidationContext and
				// calling Finish.
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );
				ValidationContext = validation;

				{
					validation.Start( "Type" );
					var entry = this.EntryType;
					switch ( entry )
					{
						case "MediaPlayerInfo" /*E*/: break;
						default:if(null!=entry) validation.ReportIncorrectEntryValue(entry); break;
					}
				}
				{
					validation.Start( "PID" );
					var entry = this.EntryPID;
					// A missing PID is reported once as a missing required entry, and the null
					// check below then skips its validation.
					if ( entry == null )
						validation.ReportMissingRequiredEntry();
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
				// Exceptions from reading or validating any entry are reported here against this
				// element.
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

		// PID - dictionary, most 1
		public SoftwareIdentifierElement EntryPID
		{
			get
			{
				if ( mEntryPID == null )
				{
					// An absent PID keeps the cache null, so the lookup repeats on each get.
					mEntryPID = this.GetElement<SoftwareIdentifierElement>( "PID", false, null );
				}
				return mEntryPID;
			}
			set
			{
				this.mEntryPID = SetElement( "PID", false, null, value );
			}
		}

		// MH - dictionary, most 1
		public Element EntryMH
		{
			get
			{
				if ( mEntryMH == null )
				{
					// Uses GetElement<Element> with a null factory, so the result is handled only
					// through the base Element type.
					mEntryMH = this.GetElement<Element>( "MH", false, null );
				}
				return mEntryMH;
			}
			set
			{
				this.mEntryMH = SetElement( "MH", false, null, value );
			}
		}

		// BE - dictionary, most 1
		public Element EntryBE
		{
			get
			{
				if ( mEntryBE == null )
				{
					mEntryBE = this.GetElement<Element>( "BE", false, null );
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

			// All three caches are reset, so the next reads go back to the dictionary.
			this.mEntryPID = null;
			this.mEntryMH = null;
			this.mEntryBE = null;
		}

		#endregion
	}
}
