/*
 * An action that targets a document part. It requires two keys, the action subtype read through
 * EntryS and the target part in EntryDp, and both need PDF 2.0. EntryDp is cached like other
 * linked elements; it is validated by recursing into the target part, which must be an indirect
 * object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DocumentPartGoToActionElement : ActionElement
	{
		public DocumentPartGoToActionElement() :
			base()
		{
		}

		public DocumentPartGoToActionElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkh( -420744256 ) );
			}
		}

		public DocumentPartGoToActionElement( IndirectObject obj ) :
			this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( am.bkh( -420744436 ) );
			}
		}

		public DocumentPartGoToActionElement( Element relation, CreationOptions options = CreationOptions.Default ) :
			this()
		{
			switch ( options )
			{
				case CreationOptions.Indirect:
					Indirect = true;
					break;
				case CreationOptions.Direct:
					Indirect = false;
					break;
			}
			Create( relation.Host );
		}

		public override object Clone()
		{
			return Element.Clone<DocumentPartGoToActionElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Appends this action's two keys to the keys the base action already requires.
			entries.AddRange( new string[] { am.bkh( -420750033 ), am.bkh( -420790882 ) } );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion pDFVersion = base.GetEntryVersion( entry );
			if ( pDFVersion != PDFVersion.PDFNone )
			{
				return pDFVersion;
			}
			// Keys unknown to the base are matched here; any other key keeps PDFNone.
			if ( entry == am.bkh( -420750033 ) )
			{
				return PDFVersion.PDF20;
			}
			if ( entry == am.bkh( -420790882 ) )
			{
				return PDFVersion.PDF20;
			}
			return pDFVersion;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) )
				{
					return;
				}
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( am.bkh( -420750033 ) );
				string entryS = EntryS;
				// A missing subtype is reported as missing, and the value check below then skips
				// it because it also requires a non-null value; only one subtype value is
				// accepted.
				if ( entryS == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( entryS != am.bkh( -420744141 ) && entryS != null )
				{
					validation.ReportIncorrectEntryValue( entryS );
				}
				validation.Start( am.bkh( -420790882 ) );
				DocumentPartElement entryDp = EntryDp;
				// A missing target is reported; a present one must have a Ref, that is, be an
				// indirect object, and is then validated in turn.
				if ( entryDp == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( entryDp != null )
				{
					if ( entryDp.Ref == null && ValidationContext != null )
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryDp.Validate( validation );
				}
			}
			catch ( Exception ex )
			{
				validation.ReportException( this, ex );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		public DocumentPartElement EntryDp
		{
			get
			{
				if ( mEntryDp == null )
				{
					mEntryDp = GetElement<DocumentPartElement>( am.bkh( -420790882 ), true, null );
				}
				return mEntryDp;
			}
			set
			{
				mEntryDp = SetElement<DocumentPartElement>( am.bkh( -420790882 ), true, null, value );
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the cached target so the next EntryDp read goes back to the dictionary.
			mEntryDp = null;
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected DocumentPartElement mEntryDp;
	}
}
