/*
 * Wraps a PDF redaction annotation dictionary on top of the markup annotation base, adding typed
 * access to its QuadPoints, IC, RO, OverlayText, Repeat, DA and Q entries. QuadPoints, IC and RO
 * are cached lazily in protected fields and dropped by ClearCache, and the other entries read and
 * write the dictionary on every access. Validate runs the inherited checks and then checks each
 * redaction key in turn, recursing into the RO form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RedactionAnnotationElement : MarkupAnnotationElement
	{
		#region Supporting classes...


		#endregion

		#region Constructors

		/// <summary>
		/// Redaction annotations start as indirect objects; the other constructors inherit this
		/// through this().
		/// </summary>
		public RedactionAnnotationElement() :
			base()
		{
			this.Indirect = true;
		}

		public RedactionAnnotationElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( Assign( atom, host ) == false )
				throw new ArgumentException( "atom" );
		}

		public RedactionAnnotationElement( IndirectObject obj ) :
			this()
		{
			if ( Assign( obj ) == false )
				throw new ArgumentException( "obj" );
		}

		/// <summary>
		/// Because this() has already set Indirect to true, the Indirect option changes nothing and
		/// only Direct alters the default.
		/// </summary>
		public RedactionAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			if ( options == CreationOptions.Indirect )
				this.Indirect = true;

			if ( options == CreationOptions.Direct )
				this.Indirect = false;

			this.Create( relation.Host );
		}


		public override object Clone()
		{
			return Element.Clone<RedactionAnnotationElement>( this, this.Indirect );
		}

		#endregion

		#region Other

		/// <summary>
		/// Subtype and DA are appended after the inherited required keys.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );

			entries.AddRange( new string[] {
				DictKeyRedactionAnnotationElement.Subtype,
				DictKeyRedactionAnnotationElement.DA,
			} );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			// As in the other elements, any base version other than PDF10 is returned unchanged.
			PDFVersion pdfv = base.GetEntryVersion( entry );
			if ( pdfv != PDFVersion.PDF10 )
				return pdfv;

			switch ( entry )
			{
				case DictKeyRedactionAnnotationElement.Subtype:
				case DictKeyRedactionAnnotationElement.QuadPoints:
				case DictKeyRedactionAnnotationElement.IC:
				case DictKeyRedactionAnnotationElement.RO:
				case DictKeyRedactionAnnotationElement.OverlayText:
				case DictKeyRedactionAnnotationElement.Repeat:
				case DictKeyRedactionAnnotationElement.DA:
				case DictKeyRedactionAnnotationElement.Q:
					pdfv = PDFVersion.PDF10;
					break;
			}

			return pdfv;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );

				this.ValidationContext = validation;

				#region Entries

				validation.Start( DictKeyRedactionAnnotationElement.Subtype );
				{
					// Unlike the measure element, Subtype is mandatory: null is reported only as
					// missing, and a non-null value other than the expected constant is reported
					// as incorrect.
					string type = this.EntrySubtype;
					if ( type == null )
						validation.ReportMissingRequiredEntry();
					if ( type != DictValueRedactionAnnotationElement.Subtype )
						if ( type != null )
							validation.ReportIncorrectEntryValue( type );
				}

				validation.Start( DictKeyRedactionAnnotationElement.QuadPoints );
				{
					IList<double> qpcol = this.EntryQuadPoints;
					if ( qpcol != null )
					{
						int qpcount = qpcol.Count;
						try
						{
							// Reading EntryQuadPoints above filled this field, and qpcol is that
							// same object, so it can be dereferenced here.
							this.mEntryQuadPoints.ValidationContext = this.ValidationContext;
							for ( int qp = 0; qp < qpcount; qp++ )
							{
								double entry = qpcol[qp];
							}
						}
						finally { this.mEntryQuadPoints.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRedactionAnnotationElement.IC );
				{
					IList<double> iccol = this.EntryIC;
					if ( iccol != null )
					{
						// IC must hold exactly three numbers, each from 0 to 1. A count mismatch
						// is reported, but each component is still range-checked, so [0.5, 1.2]
						// yields a count report and a value report for 1.2.
						int iccount = iccol.Count;
						if ( iccount != 3 )
							validation.ReportIncorrectNumberOfEntries( 3, iccount );
						try
						{
							this.mEntryIC.ValidationContext = this.ValidationContext;
							for ( int ic = 0; ic < iccount; ic++ )
							{
								double entry = iccol[ic];
								if ( entry < 0 ) validation.ReportIncorrectEntryValue( entry.ToString() );
								if ( entry > 1 ) validation.ReportIncorrectEntryValue( entry.ToString() );
							}
						}
						finally { this.mEntryIC.ValidationContext = null; }
					}
				}

				validation.Start( DictKeyRedactionAnnotationElement.RO );
				{
					FormXObjectElement entry = this.EntryRO;
					if ( entry != null )
					{
						// RO is expected as an indirect object, so a null Ref is reported;
						// ValidationContext is non-null here because it was set above, and the
						// form is validated in either case.
						if ( entry.Ref == null && this.ValidationContext != null ) this.ValidationContext.ReportNotIndirectObject();
						entry.Validate( validation );
					}
				}

				validation.Start( DictKeyRedactionAnnotationElement.OverlayText );
				{
					string entry = this.EntryOverlayText;
				}

				validation.Start( DictKeyRedactionAnnotationElement.Repeat );
				{
					bool? entry = this.EntryRepeat;
				}

				validation.Start( DictKeyRedactionAnnotationElement.DA );
				{
					string entry = this.EntryDA;
				}

				validation.Start( DictKeyRedactionAnnotationElement.Q );
				{
					// Lifted comparisons with a null int? are false, so an absent Q passes; a
					// value of -1 or 3 is reported, which leaves 0, 1 and 2 valid.
					int? entry = this.EntryQ;
					if ( entry < 0 ) validation.ReportIncorrectEntryValue( entry.ToString() );
					if ( entry > 2 ) validation.ReportIncorrectEntryValue( entry.ToString() );
				}
				#endregion
			}
			catch ( Exception ex )
			{
				validation.ReportException( this, ex );
			}
			finally
			{
				this.ValidationContext = null;

				validation.Finish( this );
			}
		}
		#endregion


		#region Entries

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryQuadPoints = null;
		public IList<double> EntryQuadPoints
		{
			get
			{
				if ( this.mEntryQuadPoints == null )
					this.mEntryQuadPoints = this.GetAtomicArrayElement<double>( DictKeyRedactionAnnotationElement.QuadPoints, false, AtomicTypes.Numbers );
				return this.mEntryQuadPoints;
			}
			set
			{
				this.mEntryQuadPoints = this.SetAtomicArrayElement<double>( DictKeyRedactionAnnotationElement.QuadPoints, AtomicTypes.Numbers, this.mEntryQuadPoints, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryIC = null;
		public IList<double> EntryIC
		{
			get
			{
				if ( this.mEntryIC == null )
					this.mEntryIC = this.GetAtomicArrayElement<double>( DictKeyRedactionAnnotationElement.IC, false, AtomicTypes.Numbers );
				return this.mEntryIC;
			}
			set
			{
				this.mEntryIC = this.SetAtomicArrayElement<double>( DictKeyRedactionAnnotationElement.IC, AtomicTypes.Numbers, this.mEntryIC, value );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FormXObjectElement mEntryRO = null;
		public FormXObjectElement EntryRO
		{
			get
			{
				// Lazy load of the RO form; the cache stays until ClearCache or the setter
				// replaces it.
				if ( this.mEntryRO == null )
					this.mEntryRO = this.GetElement<FormXObjectElement>( DictKeyRedactionAnnotationElement.RO, true, null );
				return this.mEntryRO;
			}
			set
			{
				this.mEntryRO = this.SetElement<FormXObjectElement>( DictKeyRedactionAnnotationElement.RO, true, null, value );
			}
		}

		public string EntryOverlayText
		{
			get { return this.GetString( DictKeyRedactionAnnotationElement.OverlayText ); }
			set { this.SetString( DictKeyRedactionAnnotationElement.OverlayText, value ); }
		}

		public bool? EntryRepeat
		{
			get { return this.GetBool( DictKeyRedactionAnnotationElement.Repeat ); }
			set { this.SetBool( DictKeyRedactionAnnotationElement.Repeat, value ); }
		}

		public string EntryDA
		{
			get { return this.GetString( DictKeyRedactionAnnotationElement.DA ); }
			// Stored and returned as a raw string; its contents are not parsed here.
			set { this.SetString( DictKeyRedactionAnnotationElement.DA, value ); }
		}

		public int? EntryQ
		{
			get { return this.GetNum( DictKeyRedactionAnnotationElement.Q ); }
			set { this.SetNum( DictKeyRedactionAnnotationElement.Q, value ); }
		}

		#endregion

		#region Other

		/// <summary>
		/// Only QuadPoints, IC and RO are cached, so only those three are reset.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			this.mEntryQuadPoints = null;
			this.mEntryIC = null;
			this.mEntryRO = null;
		}
		#endregion
	}
}
