using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	/// A SoundActionElement wraps a PDF Sound Action Dictionary.
	/// </summary>
	/// <remarks>
	/// Defines a sound to be played.
	/// </remarks>	
	public class SoundActionElement : ActionElement
	{
		#region ** fields
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected SoundObjectStreamElement mEntrySound;
		#endregion	
	
		#region ** ctor
		///<summary>
		/// Overloaded. Constructs a SoundActionElement.
		/// </summary>
		public SoundActionElement()
		{
		}
		///<summary>
		/// Constructs a SoundActionElement from an existing Atom.
		/// </summary>
		/// <param name="atom">An Atom containing a suitable dictionary.</param>
		/// <param name="host">An IndirectObject hosting the Atom.</param>
		public SoundActionElement( Atom atom, IndirectObject host ) : this()
		{
			// Assign returns false rather than throwing when the atom does not fit this wrapper,
			// so the constructor turns that into an ArgumentException and never hands back a
			// half-bound element.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}
		///<summary>
		/// Constructs a SoundActionElement from an existing IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing a suitable dictionary.</param>
		public SoundActionElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}
		///<summary>
		/// Sound constructor.
		/// </summary>
		/// <param name="relation">An element that exists in the target indirect object space.</param>
		/// <param name="options">Indicates whether the new element should be direct or indirect.</param>
		public SoundActionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			// CreationOptions.Default leaves Indirect as the parameterless constructor set it.
			// This class sets nothing there, so the base default applies.
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			// The new dictionary is created in the relation's host, so it lives in the same
			// indirect object space as the element it will be linked from.
			Create( relation.Host );
		}
		
		///<summary>
		/// Deep copies a SoundActionElement.
		/// </summary>
		///<return>A deep copy of the SoundActionElement.</return>
		public override Object Clone()
		{
			// The Indirect flag is passed on so the copy keeps the same direct or indirect form as
			// the source.
			return Clone<SoundActionElement>( this, Indirect );
		}
		#endregion
		
		#region ** implementation
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// The base list comes first, and this class adds its own two entries after it. The
			// entry added second is the same key that EntrySound reads.
			entries.AddRange( new string[] { am.bkh( -420750033 ), am.bkh( -420744059 ) } );
		}
		///<inheritdoc/>
		public override PDFVersion GetEntryVersion( string entry )
		{
			// Entries known to the base type take precedence. The chain below is only consulted
			// when the base returns Unknown.
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown )
				return version;

			// Every entry of this dictionary dates from PDF 1.0. Any name not listed here keeps
			// Unknown.
			if      ( entry == am.bkh( -420750033 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420744059 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420797795 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420797699 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420797900 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420785565 ) )
				version = PDFVersion.PDF10;

			// Unknown is returned for names that neither the base nor this chain recognise.
			return version;			
		}
		///<inheritdoc/>
		public override void Validate( Validation validation )
		{
			try
			{
				// Start returns false when this element should not be checked, for example when it
				// has already been visited. Validation then stops early, but the finally block
				// still calls Finish.
				if ( !validation.Start( this ) )
					return;
				
				base.Validate( validation );
				
				// ValidationContext is set only for the duration of this call, and the finally
				// block always clears it. The nested check below relies on it being non-null here.
				ValidationContext = validation;
				
				// Each Start call names the entry that later reports are attributed to, so every
				// report must come after the matching Start.
				validation.Start( am.bkh( -420750033 ) );

				if ( EntryS == null )
					validation.ReportMissingRequiredEntry();

				// This only compares against the single accepted value. A missing entry has
				// already been reported above, so null is excluded here to avoid a second report.
				if ( EntryS != am.bkh( -420744059 ) && EntryS != null )
					validation.ReportIncorrectEntryValue( EntryS );

				validation.Start( am.bkh( -420744059 ) );
				
				var SoundElement = EntrySound;
				
				if ( SoundElement == null )
					validation.ReportMissingRequiredEntry();
					
				if ( SoundElement != null )
				{
					// The sound must be an indirect reference. A direct stream is reported, but it
					// is still validated below.
					if ( SoundElement.Ref == null && ValidationContext != null )
						ValidationContext.ReportNotIndirectObject();
				
					SoundElement.Validate( validation );
				}					

				validation.Start( am.bkh( -420797795 ) );
				
				var RealElement = EntryVolume;

				// The volume must lie between 0.0 and 1.0 inclusive. A null volume compares false
				// on both sides, so an absent entry is never reported.
				if ( RealElement < 0.0 )
					validation.ReportIncorrectEntryValue( RealElement.ToString() );

				if ( RealElement > 1.0 )
					validation.ReportIncorrectEntryValue( RealElement.ToString() );
				
				validation.Start( am.bkh( -420797699 ) );
		
				// The flag values are only read here. Reading still runs the getters, so a
				// malformed entry that throws is caught below and reported against this element.
				var BoolElement = EntrySynchronous;

				validation.Start( am.bkh( -420797900 ) );
		
				BoolElement = EntryRepeat;

				validation.Start( am.bkh( -420785565 ) );
		
				BoolElement = EntryMix;
			}
			catch ( Exception exception )
			{
				// Any exception from a getter or a nested validation is recorded as a report
				// instead of escaping, so one bad entry does not abort validation of the whole
				// document.
				validation.ReportException( this, exception );
			}
			finally
			{
				// The context is cleared before Finish so no element keeps a reference to a
				// finished validation.
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion
		
		#region ** properties

		///<summary>
		/// The Sound dictionary shall define the sound to be played when the sound action is triggered.
		/// Type SoundObjectStreamElement
		/// </summary>
		public SoundObjectStreamElement EntrySound { get { return mEntrySound ?? ( mEntrySound = GetElement<SoundObjectStreamElement>( am.bkh( -420744059 ), true ) ); } set { mEntrySound = SetElement<SoundObjectStreamElement>( am.bkh( -420744059 ), true, null, value ); } }
		///<summary>
		/// The volume at which to play the sound; valid values are 0.0 to 1.0.
		/// Type Real Number
		/// </summary>
		public double? EntryVolume { get { return GetReal( am.bkh( -420797795 ) ); } set { SetReal( am.bkh( -420797795 ), value ); } }
		///<summary>
		/// A flag specifying whether to wait for the completion of the previous sound before beginning to play the specified sound
		/// </summary>
		public bool? EntrySynchronous { get { return GetBool( am.bkh( -420797699 ) ); } set { SetBool( am.bkh( -420797699 ), value ); } }
		///<summary>
		/// A flag specifying whether to repeat playing the sound until another sound action is played or the document is closed.
		/// </summary>
		public bool? EntryRepeat { get { return GetBool( am.bkh( -420797900 ) ); } set { SetBool( am.bkh( -420797900 ), value ); } }
		///<summary>
		/// A flag specifying whether to play the sound mixed with other sounds
		/// </summary>
		public bool? EntryMix { get { return GetBool( am.bkh( -420785565 ) ); } set { SetBool( am.bkh( -420785565 ), value ); } }
		#endregion

		#region ** ClearCache
		///<inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			
			// Clearing the cached sound wrapper forces the next EntrySound read to rebuild it from
			// the underlying dictionary.
			mEntrySound = null;
		}
		#endregion
	}
}
