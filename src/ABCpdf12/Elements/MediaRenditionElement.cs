/*
 * Wraps a rendition dictionary of subtype MR, extending RenditionElement with a media clip C, play
 * parameters P and screen parameters SP. GetRequiredEntries adds S and C to whatever the base
 * requires. Validate checks the Type and S names before validating each present child. C is
 * fetched through ElementFactories.AutodetectFactory, while P and SP use a null factory. All three
 * are cached lazily and dropped by ClearCache. P leads to MediaPlayParametersElement and SP to
 * MediaScreenParametersElement.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a Rendition (for media) element in a PDF.
	/// </summary>
	public class MediaRenditionElement : RenditionElement
	{
		#region Fields

		/// <summary>
		/// These are lazy caches for C, P and SP. Each is null until its getter runs and again
		/// after ClearCache.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaClipElement mEntryC;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaPlayParametersElement mEntryP;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaScreenParametersElement mEntrySP;

		#endregion

		#region Initialization

		public MediaRenditionElement()
		{
		}

		public MediaRenditionElement( Atom atom, IndirectObject host )
			: this()
		{
			// When Assign fails this throws ArgumentException, naming this type and the atom's
			// type, or the LStr.q_n text when atom is null.
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( atom != null ? atom.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		public MediaRenditionElement( IndirectObject obj )
			: this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( obj != null ? obj.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		/// <summary>
		/// With Default options, Indirect stays as it was. Create uses relation.Host, so relation
		/// cannot be null.
		/// </summary>
		public MediaRenditionElement( Element relation, CreationOptions options = CreationOptions.Default )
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

		public override object Clone()
		{
			// Element.Clone is given this element's Indirect flag. The cast throws
			// InvalidCastException if the returned object is not a MediaRenditionElement.
			MediaRenditionElement clone = (MediaRenditionElement)Element.Clone(this, this.Indirect );
			return clone;
		}

		#endregion

		#region Entries

		internal override void GetRequiredEntries( System.Collections.Generic.List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// S and C are appended after whatever entries the base class adds.
			entries.AddRange( new string[]{"S", "C"} );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			// A base result other than PDFVersionNone is kept. Otherwise Type, S, C, P and SP map
			// to PDF10.
			var version = base.GetEntryVersion( entry );
			if ( version != Validation.PDFVersionNone )
				return version;

			switch( entry )
			{
				// standard
				case "Type":
				case "S":
				case "C":
				case "P":
				case "SP":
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
				// On this return the finally block still clears ValidationContext and calls
				// Finish.
				if ( validation.Start( this ) == false )
					return;

				// base.Validate runs before this element's ValidationContext is set.
				base.Validate( validation );
				ValidationContext = validation;

				{
					validation.Start( "Type" );
					var entry = this.EntryType;
					switch ( entry )
					{
						case "Rendition" /*F*/: break;
						default:if(null!=entry) validation.ReportIncorrectEntryValue(entry); break;
					}
				}
				{
					validation.Start( "S" );
					var entry = this.EntryS;
					// A missing S is reported once as missing. The switch then goes to default,
					// where the null test avoids a second report. S set to MR passes, while for
					// example SR is reported as an incorrect value.
					if ( entry == null )
						validation.ReportMissingRequiredEntry();
					switch ( entry )
					{
						case "MR" /*F*/: break;
						default:if(null!=entry) validation.ReportIncorrectEntryValue(entry); break;
					}
				}
				{
					validation.Start( "C" );
					var entry = this.EntryC;
					if ( entry != null )
						entry.Validate( validation );
				}
				{
					validation.Start( "P" );
					var entry = this.EntryP;
					if ( entry != null )
						entry.Validate( validation );
				}
				{
					validation.Start( "SP" );
					var entry = this.EntrySP;
					if ( entry != null )
						entry.Validate( validation );
				}
			}
			catch ( Exception e )
			{
				// Exceptions from any entry check or child validation are reported against this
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

		// C - dictionary, most 1
		public MediaClipElement EntryC
		{
			get
			{
				if ( mEntryC == null )
				{
					// AutodetectFactory is passed here instead of null, in both the getter and the
					// setter for C.
					mEntryC = this.GetElement<MediaClipElement>( "C", false, ElementFactories.AutodetectFactory );
				}
				return mEntryC;
			}
			set
			{
				this.mEntryC = SetElement( "C", false, ElementFactories.AutodetectFactory, value );
			}
		}

		// P - dictionary, optional
		public MediaPlayParametersElement EntryP
		{
			get
			{
				if ( mEntryP == null )
				{
					// An absent P leaves the cache null, so each get repeats the lookup.
					mEntryP = this.GetElement<MediaPlayParametersElement>( "P", false, null );
				}
				return mEntryP;
			}
			set
			{
				this.mEntryP = SetElement( "P", false, null, value );
			}
		}

		// SP - dictionary, optional
		public MediaScreenParametersElement EntrySP
		{
			get
			{
				if ( mEntrySP == null )
				{
					mEntrySP = this.GetElement<MediaScreenParametersElement>( "SP", false, null );
				}
				return mEntrySP;
			}
			set
			{
				this.mEntrySP = SetElement( "SP", false, null, value );
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();

			// Dropping the three caches forces the next reads to go back to the dictionary.
			this.mEntryC = null;
			this.mEntryP = null;
			this.mEntrySP = null;
		}

		#endregion
	}
}
