/*
 * Wraps a PDF dictionary whose Type is expected to be MediaPlayers, holding three optional arrays,
 * MU, A and NU, of MediaPlayerInfoElement items. Each array is fetched once through
 * GetArrayElement and cached until ClearCache. Validate checks Type, then handles each present
 * array in turn. It lends this element's ValidationContext to the array while it validates each
 * non-null item. A finally block takes the context back, so the array does not keep it after the
 * loop. MediaPlayParametersElement reaches this class through its PL entry.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class MediaPlayersElement : Element
	{
		#region Fields

		/// <summary>
		/// These are the array caches. The validation loops set and clear ValidationContext on
		/// these fields directly, so each field must already hold the array being looped over.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<MediaPlayerInfoElement> mEntryMU;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<MediaPlayerInfoElement> mEntryA;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<MediaPlayerInfoElement> mEntryNU;

		#endregion

		#region Initialization

		public MediaPlayersElement()
		{
		}

		public MediaPlayersElement( Atom atom, IndirectObject host )
			: this()
		{
			// When Assign fails this throws ArgumentException, naming this type and the atom's
			// type, or the LStr.q_n text when atom is null.
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( atom != null ? atom.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		public MediaPlayersElement( IndirectObject obj )
			: this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( Language.GetString( LStr.mx_CannotMakeElementFromAtomOfTypeX, this.GetType().Name, ( obj != null ? obj.GetType().Name : Language.GetString(LStr.q_n) ) ) );
		}

		/// <summary>
		/// Default options keep the current Indirect value. relation must be non-null, since its
		/// Host is read.
		/// </summary>
		public MediaPlayersElement( Element relation, CreationOptions options = CreationOptions.Default )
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
			// base.Assign must succeed and the atom must be a DictAtom, otherwise the result is
			// false.
			return ( base.Assign( atom, host ) && Atom is DictAtom );
		}

		public override object Clone()
		{
			MediaPlayersElement clone = (MediaPlayersElement)Element.Clone(this, this.Indirect );
			return clone;
		}

		#endregion

		#region Entries

		public override PDFVersion GetEntryVersion( string entry )
		{
			// The base answer wins. Failing that, Type, MU, A and NU map to PDF10, and other keys
			// return PDFVersionNone.
			var version = base.GetEntryVersion( entry );
			if ( version != Validation.PDFVersionNone )
				return version;

			switch( entry )
			{
				// standard
				case "Type":
				case "MU":
				case "A":
				case "NU":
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
				// The finally block still runs on this early return.
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );
				ValidationContext = validation;

				{
					validation.Start( "Type" );
					var entry = this.EntryType;
					switch ( entry )
					{
						case "MediaPlayers" /*E*/: break;
						default:if(null!=entry) validation.ReportIncorrectEntryValue(entry); break;
					}
				}
				{
					validation.Start( "MU" );
					var entry = this.EntryMU;
					if ( entry != null )
					{
						// Count is read once before the loop. For example, a three-item MU
						// validates indexes 0, 1 and 2.
						int count = entry.Count;
						try
						{
							// mEntryMU is the same object as entry here, because the EntryMU
							// getter has just filled the field. The context set on this element
							// above is shared with the array only for the duration of the loop.
							mEntryMU.ValidationContext = this.ValidationContext;
							for( int index = 0; index < count; index++ )
							{
								var item1 = entry[index];
								// Null items are skipped without any report.
								if ( item1 != null )
									item1.Validate( validation );
							}
						}
						finally
						{
							// This runs in finally, so an exception from an item's Validate does
							// not leave the context on the array. The outer catch then reports
							// that exception.
							mEntryMU.ValidationContext = null;
						}
					}
				}
				{
					validation.Start( "A" );
					var entry = this.EntryA;
					if ( entry != null )
					{
						int count = entry.Count;
						try
						{
							// This follows the same pattern as MU, lending the context to the
							// cached A array.
							mEntryA.ValidationContext = this.ValidationContext;
							for( int index = 0; index < count; index++ )
							{
								var item1 = entry[index];
								if ( item1 != null )
									item1.Validate( validation );
							}
						}
						finally
						{
							mEntryA.ValidationContext = null;
						}
					}
				}
				{
					validation.Start( "NU" );
					var entry = this.EntryNU;
					if ( entry != null )
					{
						int count = entry.Count;
						try
						{
							// The same pattern applies to NU, with mEntryNU just filled by the
							// EntryNU getter.
							mEntryNU.ValidationContext = this.ValidationContext;
							for( int index = 0; index < count; index++ )
							{
								var item1 = entry[index];
								if ( item1 != null )
									item1.Validate( validation );
							}
						}
						finally
						{
							mEntryNU.ValidationContext = null;
						}
					}
				}
			}
			catch ( Exception e )
			{
				// Any exception thrown during the entry checks is reported against this element.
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

		// MU - array of dictionary, optional
		public ArrayElement<MediaPlayerInfoElement> EntryMU
		{
			get
			{
				if ( mEntryMU == null )
				{
					// The three false flags and the null factory are passed unchanged to
					// GetArrayElement. A missing MU leaves the cache null, so the next get looks
					// again.
					mEntryMU = this.GetArrayElement<MediaPlayerInfoElement>( "MU", false, false, false, null );
				}
				return mEntryMU;
			}
			set
			{
				// The cache takes whatever SetArrayElement returns, so a later get and the
				// validation loop use that object.
				this.mEntryMU = SetArrayElement( "MU", false, false, false, null, value );
			}
		}

		// A - array of dictionary, optional
		public ArrayElement<MediaPlayerInfoElement> EntryA
		{
			get
			{
				if ( mEntryA == null )
				{
					mEntryA = this.GetArrayElement<MediaPlayerInfoElement>( "A", false, false, false, null );
				}
				return mEntryA;
			}
			set
			{
				this.mEntryA = SetArrayElement( "A", false, false, false, null, value );
			}
		}

		// NU - array of dictionary, optional
		public ArrayElement<MediaPlayerInfoElement> EntryNU
		{
			get
			{
				if ( mEntryNU == null )
				{
					mEntryNU = this.GetArrayElement<MediaPlayerInfoElement>( "NU", false, false, false, null );
				}
				return mEntryNU;
			}
			set
			{
				this.mEntryNU = SetArrayElement( "NU", false, false, false, null, value );
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();

			// Clearing all three arrays means the next getter and validation pass refetch them
			// from the dictionary.
			mEntryMU = null;
			mEntryA = null;
			mEntryNU = null;
		}

		#endregion
	}
}
