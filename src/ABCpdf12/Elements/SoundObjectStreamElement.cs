using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	/// A SoundObjectStreamElement wraps a PDF Sound Object Stream Dictionary.
	/// </summary>
	/// <remarks>
	/// The sound shall consist of audio samples, such as 8-bit logarithmic (m-law) monaural samples compressed using Apple's building 
	/// blocks sample compression method
	/// </remarks>	
	public class SoundObjectStreamElement : Element
	{
		#region ** fields
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryCP;
		#endregion	
	
		#region ** ctor
		///<summary>
		/// Overloaded. Constructs a SoundObjectStreamElement.
		/// </summary>
		public SoundObjectStreamElement()
		{
			// Streams cannot be direct objects, so this wrapper defaults to indirect.
			Indirect = true;
		}
		///<summary>
		/// Constructs a SoundObjectStreamElement from an existing Atom.
		/// </summary>
		/// <param name="atom">An Atom containing a suitable dictionary.</param>
		/// <param name="host">An IndirectObject hosting the Atom.</param>
		public SoundObjectStreamElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}
		///<summary>
		/// Constructs a SoundObjectStreamElement from an existing IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing a suitable dictionary.</param>
		public SoundObjectStreamElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}
		///<summary>
		/// Sound constructor.
		/// </summary>
		/// <param name="relation">An element that exists in the target indirect object space.</param>
		/// <param name="options">Indicates whether the new element should be direct or indirect.</param>
		public SoundObjectStreamElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		
		///<inheritdoc/>
		protected override void Create( IndirectObject host )
		{
			// The element is always created as a new stream in the host's soup, never as a plain
			// dictionary.
			Assign( new StreamObject( host.Soup ) );
		}
		///<inheritdoc/>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Binding succeeds only when the base accepts the atom and the resolved object is a
			// stream. A bare dictionary is rejected, so the constructors throw for it.
			return base.Assign( atom, host ) && Object is StreamObject;
		}
		///<summary>
		/// Deep copies a SoundObjectStreamElement.
		/// </summary>
		///<return>A deep copy of the SoundObjectStreamElement.</return>
		public override Object Clone()
		{
			return Clone<SoundObjectStreamElement>( this, Indirect );
		}
		#endregion
		
		#region ** implementation
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Only the sampling-rate entry behind EntryR is added as required. The stream's own
			// required entries come from the base.
			entries.AddRange( new string[] { am.bkh( -420750981 ) } );
		}
		///<inheritdoc/>
		public override PDFVersion GetEntryVersion( string entry )
		{
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown )
				return version;

			// Stream dictionary entries are resolved through the stream element after the base, so
			// those names are never matched by the chain below.
			var SE = StreamElement;
			if ( SE != null )
			{
				version = SE.GetEntryVersion( entry );
				if ( version != PDFVersion.Unknown )
					return version;
			}

			// This chain is reached only for names unknown to both the base and the stream
			// element. Each name it lists dates from PDF 1.0.
			if      ( entry == am.bkh( -420760090 ) )
				version = PDFVersion.PDF10;
			else if ( entry == "R" )
				version = PDFVersion.PDF10;
			else if ( entry == "C" )
				version = PDFVersion.PDF10;
			else if ( entry == "B" )
				version = PDFVersion.PDF10;
			else if ( entry == "E" )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420791823 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420798214 ) )
				version = PDFVersion.PDF10;

			return version;			
		}
		///<inheritdoc/>
		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) )
					return;
				
				base.Validate( validation );
				
				ValidationContext = validation;
				
				// The stream element is validated first. Its absence is reported as a missing
				// required entry before the sound-specific entries are checked.
				var SE = StreamElement;
				if ( SE != null )
				{
					SE.Validate( validation );
				}

				if ( SE == null )
					validation.ReportMissingRequiredEntry();
				
				validation.Start( am.bkh( -420760090 ) );

				// Type is optional, so null passes, and any other value must match the single
				// accepted name.
				if ( EntryType != am.bkh( -420744059 ) && EntryType != null )
					validation.ReportIncorrectEntryValue( EntryType );

				validation.Start( am.bkh( -420750981 ) );

				// A missing sampling rate is reported, but its value is not range-checked here.
				if ( EntryR == null )
					validation.ReportMissingRequiredEntry();
				
				validation.Start( am.bkh( -420743548 ) );
		
				var NumElement = EntryC;

				validation.Start( am.bkh( -420754515 ) );
		
				NumElement = EntryB;

				validation.Start( am.bkh( -420743893 ) );

				var EncodingElement = EntryE;

				// The encoding must be absent or one of the three accepted names. Any other value
				// is reported once.
				if ( EncodingElement != am.bkh( -420785575 ) && EncodingElement != am.bkh( -420785577 ) && EncodingElement != am.bkh( -420785600 ) && EncodingElement != null )
					validation.ReportIncorrectEntryValue( EncodingElement );

				validation.Start( am.bkh( -420791823 ) );
		
				// EntryCO and the channel and bit counts above are read only so that a malformed
				// value throws and is caught below.
				var NameElement = EntryCO;

				validation.Start( am.bkh( -420798214 ) );
		
				var SubElement = EntryCP;

				// The parameter dictionary is not validated in depth. It is only marked as seen,
				// so validation does not flag it as unvisited.
				if ( SubElement != null && ValidationContext != null )
					ValidationContext.Seen( SubElement.Ref );
			}
			catch ( Exception exception )
			{
				validation.ReportException( this, exception );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region ** StreamElement
		///<summary>
		/// StreamElement, if present.
		/// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		#endregion
		
		#region ** properties

		///<summary>
		/// (Optional) The type of PDF object that this dictionary describes; shall be Sound for a sound object. 
		/// Type Name
		/// </summary>
		public string EntryType { get { return GetName( am.bkh( -420760090 ) ); } set { SetName( am.bkh( -420760090 ), value ); } }
		///<summary>
		/// (Required in PDF 1.3; optional otherwise) The sampling rate, in samples per second, of the sound.
		/// Type Real Number
		/// </summary>
		public double? EntryR { get { return GetReal( am.bkh( -420750981 ) ); } set { SetReal( am.bkh( -420750981 ), value ); } }
		///<summary>
		/// (Optional) The number of sound channels. 
		/// Type Integer
		/// </summary>
		public int? EntryC { get { return GetNum( am.bkh( -420743548 ) ); } set { SetNum( am.bkh( -420743548 ), value ); } }
		///<summary>
		/// (Optional) The number of bits per sample value per channel; see implementation notes.
		/// Type Integer
		/// </summary>
		public int? EntryB { get { return GetNum( am.bkh( -420754515 ) ); } set { SetNum( am.bkh( -420754515 ), value ); } }
		///<summary>
		/// (Required when C is 2; otherwise, optional) The encoding format for the sound data. 
		/// Type Name
		/// </summary>
		public string EntryE { get { return GetName( am.bkh( -420743893 ) ); } set { SetName( am.bkh( -420743893 ), value ); } }
		///<summary>
		/// (Optional) A name specifying a byte-encoding format for the sound data; see implementation notes.
		/// Type Name
		/// </summary>
		public string EntryCO { get { return GetName( am.bkh( -420791823 ) ); } set { SetName( am.bkh( -420791823 ), value ); } }
		///<summary>
		/// (Required if CO is present; otherwise, optional) A parameter dictionary associated with the specified byte-encoding format.
		/// Type Dictionary
		/// </summary>
		public Element EntryCP { get { return mEntryCP ?? ( mEntryCP = GetElement<Element>( am.bkh( -420798214 ), false ) ); } set { mEntryCP = SetElement<Element>( am.bkh( -420798214 ), false, null, value ); } }
		#endregion

		#region ** ClearCache
		///<inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			
			// Only the cached EntryCP wrapper needs dropping. The other entries are read fresh on
			// each access.
			mEntryCP = null;
		}
		#endregion
	}
}
