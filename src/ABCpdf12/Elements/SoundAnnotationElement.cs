using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	/// A SoundAnnotationElement wraps a PDF Sound Annotation Dictionary.
	/// </summary>
	/// <remarks>
	/// Represents a markup annotation that responds to the user's actions by playing a sound
	/// </remarks>	
	public class SoundAnnotationElement : MarkupAnnotationElement
	{
		#region ** fields
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected SoundObjectStreamElement mEntrySound;
		#endregion	
	
		#region ** ctor
		///<summary>
		/// Overloaded. Constructs a SoundAnnotationElement.
		/// </summary>
		public SoundAnnotationElement()
		{
			// Annotations are indirect by default. The relation constructor can still override
			// this through CreationOptions.Direct.
			Indirect = true;
		}
		///<summary>
		/// Constructs a SoundAnnotationElement from an existing Atom.
		/// </summary>
		/// <param name="atom">An Atom containing a suitable dictionary.</param>
		/// <param name="host">An IndirectObject hosting the Atom.</param>
		public SoundAnnotationElement( Atom atom, IndirectObject host ) : this()
		{
			// A failed Assign becomes an ArgumentException, so a constructed element is always
			// bound to a suitable dictionary.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}
		///<summary>
		/// Constructs a SoundAnnotationElement from an existing IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing a suitable dictionary.</param>
		public SoundAnnotationElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}
		///<summary>
		/// Sound constructor.
		/// </summary>
		/// <param name="relation">An element that exists in the target indirect object space.</param>
		/// <param name="options">Indicates whether the new element should be direct or indirect.</param>
		public SoundAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			// The dictionary is created in the relation's host so that both objects share one
			// indirect object space.
			Create( relation.Host );
		}
		
		///<summary>
		/// Deep copies a SoundAnnotationElement.
		/// </summary>
		///<return>A deep copy of the SoundAnnotationElement.</return>
		public override Object Clone()
		{
			// The Indirect flag is passed on so the copy keeps the source's direct or indirect
			// form.
			return Clone<SoundAnnotationElement>( this, Indirect );
		}
		#endregion
		
		#region ** implementation
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// The required entries are added after the markup annotation's own list. The second
			// one is the key used by EntrySound.
			entries.AddRange( new string[] { am.bkh( -420772616 ), am.bkh( -420744059 ) } );
		}
		///<inheritdoc/>
		public override PDFVersion GetEntryVersion( string entry )
		{
			// Base markup and annotation entries are resolved first. Only names the base reports
			// as Unknown fall through to this chain.
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown )
				return version;

			if      ( entry == am.bkh( -420772616 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420744059 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420805212 ) )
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
				
				// The base markup annotation entries are validated before this subtype's own
				// entries.
				base.Validate( validation );
				
				ValidationContext = validation;
				
				validation.Start( am.bkh( -420772616 ) );

				if ( EntrySubtype == null )
					validation.ReportMissingRequiredEntry();

				// Subtype must equal one fixed value. Null is excluded because the missing case
				// was already reported just above.
				if ( EntrySubtype != am.bkh( -420744059 ) && EntrySubtype != null )
					validation.ReportIncorrectEntryValue( EntrySubtype );

				validation.Start( am.bkh( -420744059 ) );
				
				var SoundElement = EntrySound;
				
				if ( SoundElement == null )
					validation.ReportMissingRequiredEntry();
					
				if ( SoundElement != null )
				{
					// The sound stream must be referenced indirectly. A direct value is reported,
					// but it is still validated.
					if ( SoundElement.Ref == null && ValidationContext != null )
						ValidationContext.ReportNotIndirectObject();
				
					SoundElement.Validate( validation );
				}					

				validation.Start( am.bkh( -420805212 ) );
		
				// EntryName is read only so that a malformed entry throws inside the try block and
				// gets reported.
				var NameElement = EntryName;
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
		/// The sound that shall be played when the annotation is activated.
		/// Type SoundObjectStreamElement
		/// </summary>
		public SoundObjectStreamElement EntrySound { get { return mEntrySound ?? ( mEntrySound = GetElement<SoundObjectStreamElement>( am.bkh( -420744059 ), true ) ); } set { mEntrySound = SetElement<SoundObjectStreamElement>( am.bkh( -420744059 ), true, null, value ); } }
		///<summary>
		/// The name of an icon that shall be used in displaying the annotation.
		/// Type Name
		/// </summary>
		public string EntryName { get { return GetName( am.bkh( -420805212 ) ); } set { SetName( am.bkh( -420805212 ), value ); } }
		#endregion

		#region ** ClearCache
		///<inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			
			// Dropping the cached wrapper keeps EntrySound in step after the underlying dictionary
			// changes.
			mEntrySound = null;
		}
		#endregion
	}
}
