using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An element representing an alternate representation of an image.
	/// </summary>
	/// <remarks>
	/// Table 4.30 of various PDF 1.5 spec.
	/// </remarks>
	public class AlternateImageElement : Element
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public AlternateImageElement()
		{
		}


		/// <summary>
		/// Initializes a new instance for an existing atom.
		/// </summary>
		/// <param name="atom">Existing atom.</param>
		/// <param name="host">The host this element will reside within.</param>
		/// <exception cref="System.ArgumentException"><paramref name="atom"/> is not of the right type.</exception>
		public AlternateImageElement( Atom atom, Objects.IndirectObject host ) : this()
		{ 
			if( !Assign( atom, host ) )
				throw new System.ArgumentException( am.bkh( -420744256 ) ); 
		}


		/// <summary>
		/// Initializes a new instance for an existing PDF object.
		/// </summary>
		/// <param name="obj">An existing indirect object</param>
		/// <exception cref="System.ArgumentException">The supplied object is not of the right type.</exception>
		public AlternateImageElement( Objects.IndirectObject obj ) : this()
		{ 
			if( !Assign( obj ) )
				throw new System.ArgumentException( am.bkh( -420744436 ) ); 
		}


		/// <summary>
		/// Initializes a new instance for a new PDF object, attached to a relation.
		/// </summary>
		/// <param name="relation">Any element that already belongs to the document in which the new element will be created.</param>
		/// <param name="options">Signifies whether the new element should be direct or indirect.</param>
		/// <remarks>
		/// This constructor allows new elements to be created without a direct reference to the document in which
		/// they will be used.  For instance, creating a new matrix element indirectly might look like this:
		/// <code>
		/// matrix = new MatrixElement( doc.Catalog.Root );
		/// </code>
		/// </remarks>
		public AlternateImageElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if( options == CreationOptions.Indirect )
				Indirect = true;
			if( options == CreationOptions.Direct )
				Indirect = false;

			Create( relation.Host );
		}




		/// <exclude/>
		public override bool Assign( Atom atom, Objects.IndirectObject host )
		{ 
			// Only a dictionary atom can hold an alternate image.
			return base.Assign( atom, host ) && Atom is DictAtom; 
		}


		/// <exclude/>
		public override object Clone()
		{
			return Clone<AlternateImageElement>( this, Indirect );
		}


		/// <exclude/>
		#region GetRequiredEntries
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// The image entry is the only required entry in this dictionary.
			entries.AddRange( new string[] { 
				am.bkh( -420743785 ),
			} );
		}
		#endregion

		/// <exclude/>
		#region GetEntryVersion
		public override PDFVersion GetEntryVersion( string entry )
		{
			// Entries the base class recognises keep the version it gives.
			PDFVersion ver = base.GetEntryVersion( entry );
			if( ver != PDFVersion.Unknown )
				return ver;

			// table 4.31 of pdf 1.5 spec
			// could optimize by grouping on ver here, but sequential is more maintainable

			if( entry == am.bkh( -420743785 ) )
				ver = PDFVersion.PDF10;

			else if( entry == am.bkh( -420743805 ) )
				ver = PDFVersion.PDF10;

			else if( entry == am.bkh( -420743704 ) )
				ver = PDFVersion.PDF15;

			return ver;
		}
		#endregion

		/// <exclude/>
		#region Validate
		public override void Validate( Validation validation )
		{ try
		{
			// make sure we should be here
			if( !validation.Start( this ) )
				return;

			// let base do its thing
			base.Validate( validation );

			// register context
			ValidationContext = validation;


			// Image
			validation.Start( am.bkh( -420743785 ) );
			ImageXObjectElement Image = EntryImage;
			if( Image == null )
				validation.ReportMissingRequiredEntry();
			if( Image != null )
			{
				// should be indirect, assume can't clear validation, since just set
				if( ( Image.Ref == null ) && ValidationContext != null )
					ValidationContext.ReportNotIndirectObject();

				// kick off validation
				Image.Validate( validation );
			}


			// DefaultForPrinting
			validation.Start( am.bkh( -420743805 ) );
			// Reading the flag is enough to catch a wrongly typed value, since no range rule
			// applies to a boolean.
			System.Nullable<bool> bool_DefaultForPrinting = EntryDefaultForPrinting;


			// OC
			validation.Start( am.bkh( -420743704 ) );
			OptionalContentGroupElement OC = EntryOC;
			// An absent optional content group is allowed and is not reported.
			if( OC != null )
				OC.Validate( validation );
		}
		catch( Exception e ) { validation.ReportException( this, e ); }
		finally
		{
			ValidationContext = null;
			validation.Finish( this );
		}
		}
		#endregion

		/// <exclude/>
		#region Entry_Image
		/// <summary>
		/// Required.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ImageXObjectElement mEntryImage;
		/// <summary>
		/// Required.
		/// </summary>
		public ImageXObjectElement EntryImage
		{
			get
			{
				if( mEntryImage == null )
					mEntryImage = GetElement<ImageXObjectElement>( am.bkh( -420743785 ), true, null );
				return mEntryImage;
			}
			set
			{
				mEntryImage = SetElement<ImageXObjectElement>( am.bkh( -420743785 ), true, null, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_DefaultForPrinting
		/// <summary>
		/// Optional.
		/// A flag indicating whether this is the default image for printing (PDF 1.5).
		/// </summary>
		public System.Nullable<bool> EntryDefaultForPrinting
		{
			get { return GetBool( am.bkh( -420743805 ) ); }
			set { SetBool( am.bkh( -420743805 ), value ); }
		}
		#endregion

		/// <exclude/>
		#region Entry_OC
		/// <summary>
		/// Optional.
		/// An optional content group to be checked to determine whether the image should be visible.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected OptionalContentGroupElement mEntryOC;
		/// <summary>
		/// Optional.
		/// An optional content group to be checked to determine whether the image should be visible.
		/// </summary>
		public OptionalContentGroupElement EntryOC
		{
			get
			{
				if( mEntryOC == null )
					mEntryOC = GetElement<OptionalContentGroupElement>( am.bkh( -420743704 ), false, null );
				return mEntryOC;
			}
			set
			{
				mEntryOC = SetElement<OptionalContentGroupElement>( am.bkh( -420743704 ), false, null, value );
			}
		}
		#endregion


		/// <exclude/>
		#region ClearCache
		/// <exclude/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Drop both cached children so they are reloaded from the atom on the next read.
			mEntryImage = null;
			mEntryOC = null;
		}
		#endregion
	}
}
