using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	/// A SourceInformationElement wraps a PDF Source Information Dictionary.
	/// </summary>
	/// <remarks>
	/// To define the source of the prepress information.
	/// </remarks>	
	public class SourceInformationElement : Element
	{
		#region ** fields
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryAU;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected WebCaptureCommandElement mEntryC;
		#endregion	
	
		#region ** ctor
		///<summary>
		/// Overloaded. Constructs a SourceInformationElement.
		/// </summary>
		public SourceInformationElement()
		{
		}
		///<summary>
		/// Constructs a SourceInformationElement from an existing Atom.
		/// </summary>
		/// <param name="atom">An Atom containing a suitable dictionary.</param>
		/// <param name="host">An IndirectObject hosting the Atom.</param>
		public SourceInformationElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}
		///<summary>
		/// Constructs a SourceInformationElement from an existing IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing a suitable dictionary.</param>
		public SourceInformationElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}
		///<summary>
		/// SourceInformation constructor.
		/// </summary>
		/// <param name="relation">An element that exists in the target indirect object space.</param>
		/// <param name="options">Indicates whether the new element should be direct or indirect.</param>
		public SourceInformationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		
		///<inheritdoc/>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			// The atom must be a dictionary. Any other atom type makes Assign return false, and
			// the constructors then throw.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		///<summary>
		/// Deep copies a SourceInformationElement.
		/// </summary>
		///<return>A deep copy of the SourceInformationElement.</return>
		public override Object Clone()
		{
			return Clone<SourceInformationElement>( this, Indirect );
		}
		#endregion
		
		#region ** implementation
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// The entry behind EntryAU is the only one this class adds to the required list.
			entries.AddRange( new string[] { am.bkh( -420785217 ) } );
		}
		///<inheritdoc/>
		public override PDFVersion GetEntryVersion( string entry )
		{
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown )
				return version;

			// Every listed source-information entry dates from PDF 1.0. Unlisted names stay
			// Unknown.
			if      ( entry == am.bkh( -420785217 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420804876 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420743893 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420750033 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420743548 ) )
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
				
				validation.Start( am.bkh( -420785217 ) );
		
				// EntryAU may be either a bare string or a URL alias dictionary, so the string
				// case is handled separately.
				var SubElement = EntryAU;
				if ( SubElement == null )
					validation.ReportMissingRequiredEntry();

				// Reading Text forces the string to be decoded, so bad string data throws here and
				// is reported by the catch below.
				if ( SubElement != null && SubElement.Atom is StringAtom sa )
					_ = sa.Text;
					
				if ( SubElement != null && SubElement != null )
					SubElement.Validate( validation );

				validation.Start( am.bkh( -420804876 ) );
		
				// The timestamp, language and sequence entries are read only so that a malformed
				// value throws inside the try block.
				var TextElement = EntryTS;

				validation.Start( am.bkh( -420743893 ) );
		
				TextElement = EntryE;

				validation.Start( am.bkh( -420750033 ) );
		
				var NumElement = EntryS;

				validation.Start( am.bkh( -420743548 ) );
		
				var SubElement2 = EntryC;
				
				if ( SubElement2 != null )
				{
					// The command dictionary must be an indirect reference. A direct one is
					// reported, but it is still validated.
					if ( SubElement2.Ref == null && ValidationContext != null )
						ValidationContext.ReportNotIndirectObject();
				
					SubElement2.Validate( validation );
				}					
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
		
		#region ** properties

		///<summary>
		/// A URL alias element that specifies an entity's URL. Or an small element lacking a type that includes a Subject string that gives 
		/// the identity of an entity if no specific URL available. If the Subject is a generated URN, Subject and universally unique ID shall 
		/// be unique (across jobs, generator, and versions) within generator-id scope
		/// </summary>
		public Element EntryAU
		{
			get
			{
				if ( mEntryAU == null )
				{
					// The raw value is kept as origin so that a string element wraps the original
					// reference rather than the resolved atom.
					var origin = DictAtom[ am.bkh( -420785217 ) ];
					// A missing key resolves to null, which leaves the cache empty and makes the
					// getter return null.
					var atom = Host.Resolve( origin );
					if ( atom != null )
					{
						// A string becomes a plain Element. Anything else is read as a
						// UrlAliasElement.
						if ( atom is StringAtom )
							mEntryAU = new Element( origin, Host );
						else
							mEntryAU = GetElement<UrlAliasElement>( am.bkh( -420785217 ), false );
					}
				}

				// An absent entry is not cached, so every call retries the lookup until a value
				// exists.
				return mEntryAU;
			}
			set
			{
				// A string-backed element goes through the autodetect factory. A UrlAliasElement
				// is stored as a typed dictionary, any other element goes through autodetect, and
				// null removes the entry.
				if ( value is Element element && element.Atom is StringAtom )
					mEntryAU = SetElement( am.bkh( -420785217 ), false, ElementFactories.AutodetectFactory, value );
				else if ( value is UrlAliasElement )
					mEntryAU = SetElement( am.bkh( -420785217 ) , false, null, value as UrlAliasElement );
				else if ( value != null )
					mEntryAU = SetElement( am.bkh( -420785217 ), false, ElementFactories.AutodetectFactory, value );
				else
					mEntryAU = SetElement<Element>( am.bkh( -420785217 ), false, null, null );
			}
		}
		///<summary>
		/// An RFC 3339 full-date now-time in single quotes giving the time stamp of the job; the time component and following zone shall be 
		/// included to disambiguate times with minute or larger granularity.
		/// Type Text String
		/// </summary>
		public string EntryTS { get { return GetString( am.bkh( -420804876 ) ); } set { SetString( am.bkh( -420804876 ), value ); } }
		///<summary>
		/// An ISO 639-1 Alpha-2 code signifying the human language that is primary to an entity in this scope level, followed optionally by 
		/// hyphen and the zone code of preferred geographic zone for this element and its contents. E.g. ind-in, ind-gu means variations of 
		/// Hindi language in India using different fonts and conventional sorting and writing of dates and numbers.
		/// Type Text String
		/// </summary>
		public string EntryE { get { return GetString( am.bkh( -420743893 ) ); } set { SetString( am.bkh( -420743893 ), value ); } }
		///<summary>
		/// ISO 18688:2019 Sequence number of a subordinate element, permitting numbering outermost elements and entities (e.g. of layout) 
		/// which may lack identifiers. The numbering convention requires specification to identify and disambiguate subsequent revisions of a 
		/// numbered element.
		/// Type Integer
		/// </summary>
		public int? EntryS { get { return GetNum( am.bkh( -420750033 ) ); } set { SetNum( am.bkh( -420750033 ), value ); } }
		///<summary>
		/// The element hosting the name of an entity, RIP, or other software characteristics included in the Link container element that is 
		/// used to generate the PDF content:
		/// Type Web Capture Command
		/// </summary>
		public WebCaptureCommandElement EntryC { get { return mEntryC ?? ( mEntryC = GetElement<WebCaptureCommandElement>( am.bkh( -420743548 ), true ) ); } set { mEntryC = SetElement<WebCaptureCommandElement>( am.bkh( -420743548 ), true, null, value ); } }
		#endregion

		#region ** ClearCache
		///<inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			
			// Both cached wrappers are dropped so that the next reads rebuild them from the
			// dictionary.
			mEntryAU = null;
			mEntryC = null;
		}
		#endregion
	}
}
