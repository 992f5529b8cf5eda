/*
 * Wraps a transform-parameters dictionary with typed access to two entries: EntryP as a number and
 * EntryV as a name. It reports the PDF version each known key needs and checks their values during
 * validation. Validate runs the base checks first, then calls validation.Start with each key
 * before reading it, so any report is filed under that key.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DocMDPTransformParametersElement : TransformParametersElement
	{
		public DocMDPTransformParametersElement() :
			base()
		{
		}

		/// <summary>
		/// Throws if Assign rejects the atom for this element type.
		/// </summary>
		public DocMDPTransformParametersElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkh( -420744256 ) );
			}
		}

		public DocMDPTransformParametersElement( IndirectObject obj ) :
			this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( am.bkh( -420744436 ) );
			}
		}

		/// <summary>
		/// Options other than Indirect or Direct leave the Indirect flag as the constructor chain
		/// set it; the new object is created in the relation's host.
		/// </summary>
		public DocMDPTransformParametersElement( Element relation, CreationOptions options = CreationOptions.Default ) :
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
			return Element.Clone<DocMDPTransformParametersElement>( this, Indirect );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			// The base class answers first; only keys it reports as PDFNone fall through to this
			// type's own keys, each of which needs PDF 1.0.
			PDFVersion pDFVersion = base.GetEntryVersion( entry );
			if ( pDFVersion != PDFVersion.PDFNone )
			{
				return pDFVersion;
			}
			if ( entry == am.bkh( -420760090 ) )
			{
				return PDFVersion.PDF10;
			}
			if ( entry == am.bkh( -420773322 ) )
			{
				return PDFVersion.PDF10;
			}
			if ( entry == am.bkh( -420746856 ) )
			{
				return PDFVersion.PDF10;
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
				validation.Start( am.bkh( -420760090 ) );
				string entryType = EntryType;
				// A missing type name (null) passes; only a present value other than the expected
				// one is reported.
				if ( entryType != am.bkh( -420791161 ) && entryType != null )
				{
					validation.ReportIncorrectEntryValue( entryType );
				}
				validation.Start( am.bkh( -420773322 ) );
				int? entryP = EntryP;
				// Lifted comparisons on int? are false for null, so a missing EntryP is not
				// reported; 1 to 3 pass, while 0 or 4 is reported.
				if ( entryP < 1 )
				{
					validation.ReportIncorrectEntryValue( entryP.ToString() );
				}
				if ( entryP > 3 )
				{
					validation.ReportIncorrectEntryValue( entryP.ToString() );
				}
				validation.Start( am.bkh( -420746856 ) );
				string entryV = EntryV;
				if ( ( ( entryV != am.bkh( -420791063 ) && entryV != am.bkh( -420757951 ) ) && entryV != null ) )
				{
					validation.ReportIncorrectEntryValue( entryV );
				}
			}
			catch ( Exception ex )
			{
				validation.ReportException( this, ex );
			}
			finally
			{
				// Always clears the context and finishes this element's validation, even after the
				// early return or an exception.
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		public int? EntryP
		{
			get
			{
				return GetNum( am.bkh( -420773322 ) );
			}
			set
			{
				SetNum( am.bkh( -420773322 ), value );
			}
		}

		public string EntryV
		{
			get
			{
				return GetName( am.bkh( -420746856 ) );
			}
			set
			{
				SetName( am.bkh( -420746856 ), value );
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
