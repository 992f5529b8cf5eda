/*
 * Wraps a PDF dictionary whose Type is expected to be MediaScreenParams, with optional MH and BE
 * dictionaries exposed as plain Element. Both children are cached lazily and cleared by
 * ClearCache. Validate checks Type, then passes the validation to each child that exists, catching
 * and reporting any exception against this element. MediaRenditionElement reaches this class
 * through its SP entry.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class MediaScreenParametersElement : Element
	{
		#region Fields

		/// <summary>
		/// These caches are typed only as Element. Each stays null until its getter finds the
		/// entry.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryMH;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryBE;

		#endregion

		#region Initialization

		public MediaScreenParametersElement()
		{
		}

		public MediaScreenParametersElement( Atom atom, IndirectObject host )
			: this()
		{
			// When Assign fails this throws ArgumentException, naming this type and the atom's
			// type, or the LStr.q_n text when atom is null.
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( atom != null ? atom.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		public MediaScreenParametersElement( IndirectObject obj )
			: this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( obj != null ? obj.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		/// <summary>
		/// Default options leave Indirect unchanged. relation must be non-null because
		/// relation.Host is read.
		/// </summary>
		public MediaScreenParametersElement( Element relation, CreationOptions options = CreationOptions.Default )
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
			// The result is true only when base.Assign succeeds and the atom is a DictAtom.
			return ( base.Assign( atom, host ) && Atom is DictAtom );
		}

		public override object Clone()
		{
			MediaScreenParametersElement clone = (MediaScreenParametersElement)Element.Clone(this, this.Indirect );
			return clone;
		}

		#endregion

		#region Entries

		public override PDFVersion GetEntryVersion( string entry )
		{
			// The base result is kept unless it is PDFVersionNone. After that, only Type, MH and
			// BE map to PDF10.
			var version = base.GetEntryVersion( entry );
			if ( version != Validation.PDFVersionNone )
				return version;

			switch( entry )
			{
				// standard
				case "Type":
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
				// The finally block still runs after this return.
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );
				ValidationContext = validation;

				{
					validation.Start( "Type" );
					var entry = this.EntryType;
					// A null Type goes to default and is not reported. Any name other than
					// MediaScreenParams is reported as an incorrect value.
					switch ( entry )
					{
						case "MediaScreenParams" /*E*/: break;
						default:if(null!=entry) validation.ReportIncorrectEntryValue(entry); break;
					}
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
				// Any exception thrown while checking entries is reported here rather than
				// propagated.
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

		// MH - dictionary, most 1
		public Element EntryMH
		{
			get
			{
				if ( mEntryMH == null )
				{
					// A missing MH keeps the cache null, so the lookup repeats on each get.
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

			// Both caches are reset, so the next getters refetch from the dictionary.
			this.mEntryMH = null;
			this.mEntryBE = null;
		}

		#endregion
	}
}
