/*
 * Wraps an alternate image dictionary. It exposes the Image, DefaultForPrinting and OC entries and
 * the PDF version each one needs. It validates that Image is present and stored as an indirect
 * object, and validates the image and any optional content group in turn. The Image and OC
 * wrappers are cached until ClearCache or a setter replaces them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Interface;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class AlternateImageElement : Element
	{
		#region Public Constructors

		public AlternateImageElement( ) : base( )
		{
		}
		/// <summary>
		/// Throws ArgumentException when Assign fails, for example when the atom is not a
		/// dictionary.
		/// </summary>
		public AlternateImageElement( Atom atom, IndirectObject host ) : this( )
		{
			if ( !Assign( atom, host ) ) { throw new ArgumentException( "AN5iBK" ); }
		}
		public AlternateImageElement( IndirectObject obj ) : this( )
		{
			if ( !Assign( obj ) ) { throw new ArgumentException( "AN5mMM" ); }
		}
		/// <summary>
		/// Only the Indirect and Direct options change Indirect; the dictionary is created in the
		/// host of relation.
		/// </summary>
		public AlternateImageElement( Element relation, CreationOptions options = CreationOptions.Default ) : this( ) 
		{
			if ( options == CreationOptions.Indirect )  { Indirect = true; }
			if ( options == CreationOptions.Direct )    { Indirect = false; }
			Create( relation.Host );
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Accepts the atom only when the base accepts it and it is a dictionary.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			return ( base.Assign( atom, host ) && ( Atom is DictAtom ) );
		}
		public override object Clone( )
		{
			return Element.Clone< AlternateImageElement >( this, Indirect );
		}
		/// <summary>
		/// Image is the one entry added to the base's required list.
		/// </summary>
		internal override void GetRequiredEntries( List< string > entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{
				"Image"
			} );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			// A version known to the base wins, and unlisted entries stay Unspecified.
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unspecified ) { return version; }
			switch ( entry )
			{
				case "Image": { version = PDFVersion.PDF10; break; }
				case "DefaultForPrinting": { version = PDFVersion.PDF10; break; }
				case "OC": { version = PDFVersion.PDF15; break; }
			}
			return version;
		}
		public override void Validate( Validation validation )
		{
			try
			{
				// Even on this early return the finally block calls Finish.
				if ( !validation.Start( this ) ) { return; }
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Image" );
				ImageXObjectElement image = EntryImage;
				if ( image == null ) 
				{ 
					validation.ReportMissingRequiredEntry( );
				}
				else
				{
					// An image with no reference is reported as not indirect, and validation of
					// the image still goes on.
					if ( ( image.Ref == null ) && ( ValidationContext != null ) ) { ValidationContext.ReportNotIndirectObject( ); }
					image.Validate( validation );

				}
				validation.Start( "DefaultForPrinting" );
				// The value is read under its own Start, so an exception while reading it is
				// reported against this element.
				bool? bool1 = EntryDefaultForPrinting;
				validation.Start( "OC" );
				OptionalContentGroupElement gelement = EntryOC;
				if ( gelement != null ) { gelement.Validate( validation ); }
			}
			catch ( Exception e )
			{
				validation.ReportException( this, e );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region Public Properties

		public ImageXObjectElement EntryImage
		{
			get
			{
				// Built on first read and kept until ClearCache or the setter runs.
				if ( mEntryImage == null ) { mEntryImage = GetElement< ImageXObjectElement >( "Image", true, null ); }
				return mEntryImage;
			}
			set { mEntryImage = SetElement( "Image", true, null, value ); }
		}
		public bool? EntryDefaultForPrinting
		{
			get { return GetBool( "DefaultForPrinting" ); }
			set { SetBool( "DefaultForPrinting", value ); }
		}
		public OptionalContentGroupElement EntryOC
		{
			get
			{
				if ( mEntryOC == null ) { mEntryOC = GetElement< OptionalContentGroupElement >( "OC", false, null ); }
				return mEntryOC;
			}
			set { mEntryOC = SetElement( "OC", false, null, value ); }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Drops both cached wrappers so later reads rebuild them from the dictionary.
		/// </summary>
		public override void ClearCache( )
		{
			base.ClearCache( );
			mEntryImage = null;
			mEntryOC = null;
		}
		#endregion

		#region Private Fields

		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ImageXObjectElement mEntryImage;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected OptionalContentGroupElement mEntryOC;
		#endregion
	}
}
