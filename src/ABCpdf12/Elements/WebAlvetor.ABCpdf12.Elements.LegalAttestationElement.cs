using System;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Xml;
using System.Security;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// LegalAttestation. Refers to PDF.12.6.3.5
	/// </summary>
	public class LegalAttestationElement : Element
	{
		/// <summary>
		/// Creates a new element.
		/// </summary>
		public LegalAttestationElement()
		{
		}

		/// <summary>
		/// Creates a new element, based on existing atom.
		/// </summary>
		public LegalAttestationElement( Atom atom, IndirectObject host ) : this()
		{
			// Assign also fails when the atom is not a dictionary, so a non-dictionary atom throws
			// here.
			if (!Assign( atom, host ))
				throw new ArgumentException( am.bkh((-420744256)));
		}

		/// <summary>
		/// Creates a new element, based on existing indirect object.
		/// </summary>
		public LegalAttestationElement( IndirectObject obj ) : this()
		{
			// This throws under the same conditions as the atom constructor.
			if (!Assign(obj))
				throw new ArgumentException( am.bkh((-420744436)));
		}

		/// <summary>
		/// Creates a new element, based on an existing element. Creation options can be supplied.
		/// </summary>
		public LegalAttestationElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			// Default leaves Indirect unchanged; only Indirect and Direct override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only relation.Host is taken from relation; none of its entries are copied.
			Create( relation.Host );
		}

        ///<inheritdoc/>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			// The base Assign runs first, so Atom is the newly assigned atom when its type is
			// tested. Any atom that is not a DictAtom is rejected even if the base accepts it.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

        ///<inheritdoc/>
		public override object Clone()
		{
			// The clone keeps the Indirect setting of this element.
			return Element.Clone<LegalAttestationElement>(this, Indirect);
		}

        /// <summary>
        /// Get the required PDF version for the implementation of an entry.
        /// </summary>
		public override PDFVersion GetEntryVersion( string entry )
		{
			var v = base.GetEntryVersion( entry );
			// A version known to the base class takes precedence over the table below.
			if (v != default(PDFVersion))
				return v;
			if (entry == am.bkh((-420794677)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794853)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794765)))
				return PDFVersion.PDF10;
			// MovieActions, SoundActions and ExternalOPIdicts are the only entries here flagged
			// deprecated in PDF 2.0; every other listed entry is plain PDF 1.0.
			if (entry == am.bkh((-420794784)))
				return (PDFVersion.PDF10|PDFVersion.PDF20Deprecated);
			if (entry == am.bkh((-420794793)))
				return (PDFVersion.PDF10|PDFVersion.PDF20Deprecated);
			if (entry == am.bkh((-420794455)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794829)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794475)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794369)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794865)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794421)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794575)))
				return (PDFVersion.PDF10|PDFVersion.PDF20Deprecated);
			if (entry == am.bkh((-420794600)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794621)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794511)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794521)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794438)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794539)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420798277)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420798295)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420794399)))
				return PDFVersion.PDF10;
			if (entry == am.bkh((-420798305)))
				return PDFVersion.PDF10;
			// Reaching here means the entry is unknown, so default(PDFVersion) is returned.
			return v;
		}

		/// <summary>
		/// Validate
		/// </summary>
		/// <param name="validation">Validation information and reporting interface.</param>
		public override void Validate( Validation validation )
		{try {if( !validation.Start( this ) )return;
			base.Validate( validation);

			ValidationContext = validation;

			// no required entries

			validation.Start( am.bkh((-420794677)));
			// validate entryJavaScriptActions : int
			_ = EntryJavaScriptActions;

			// Each entry follows the same pattern: Start names it, then its getter is read and the
			// value thrown away. No range or value check is made on any count.
			validation.Start( am.bkh((-420794853)));
			// validate entryLaunchActions : int
			_ = EntryLaunchActions;

			validation.Start( am.bkh((-420794765)));
			// validate entryURIActions : int
			_ = EntryURIActions;

			validation.Start( am.bkh((-420794784)));
			// validate entryMovieActions : int
			_ = EntryMovieActions;

			validation.Start( am.bkh((-420794793)));
			// validate entrySoundActions : int
			_ = EntrySoundActions;

			validation.Start( am.bkh((-420794455)));
			// validate entryHideAnnotationActions : int
			_ = EntryHideAnnotationActions;

			validation.Start( am.bkh((-420794829)));
			// validate entryGoToRemoteActions : int
			_ = EntryGoToRemoteActions;

			validation.Start( am.bkh((-420794475)));
			// validate entryAlternateImages : int
			_ = EntryAlternateImages;

			validation.Start( am.bkh((-420794369)));
			// validate entryExternalStreams : int
			_ = EntryExternalStreams;

			validation.Start( am.bkh((-420794865)));
			// validate entryTrueTypeFonts : int
			_ = EntryTrueTypeFonts;

			validation.Start( am.bkh((-420794421)));
			// validate entryExternalRefXobjects : int
			_ = EntryExternalRefXobjects;

			validation.Start( am.bkh((-420794575)));
			// validate entryExternalOPIdicts : int
			_ = EntryExternalOPIdicts;

			validation.Start( am.bkh((-420794600)));
			// validate entryNonEmbeddedFonts : int
			_ = EntryNonEmbeddedFonts;

			validation.Start( am.bkh((-420794621)));
			// validate entryDevDepGS_OP : int
			_ = EntryDevDepGS_OP;

			validation.Start( am.bkh((-420794511)));
			// validate entryDevDepGS_HT : int
			_ = EntryDevDepGS_HT;

			validation.Start( am.bkh((-420794521)));
			// validate entryDevDepGS_TR : int
			_ = EntryDevDepGS_TR;

			validation.Start( am.bkh((-420794438)));
			// validate entryDevDepGS_UCR : int
			_ = EntryDevDepGS_UCR;

			validation.Start( am.bkh((-420794539)));
			// validate entryDevDepGS_BG : int
			_ = EntryDevDepGS_BG;

			validation.Start( am.bkh((-420798277)));
			// validate entryDevDepGS_FL : int
			_ = EntryDevDepGS_FL;

			validation.Start( am.bkh((-420798295)));
			// validate entryAnnotations : int
			_ = EntryAnnotations;

			// OptionalContent is the one flag in this dictionary; it is read through GetBool, not
			// GetNum.
			validation.Start( am.bkh((-420794399)));
			// validate entryOptionalContent : bool
			_ = EntryOptionalContent;

			// Attestation is read as a string, and its text is not compared with anything.
			validation.Start( am.bkh((-420798305)));
			// validate EntryAttestation : string
			_ = EntryAttestation;

			}
catch ( Exception ex )
{
// Because every entry is checked inside one try, an exception from any getter skips all later
// entries. It is reported against this element.
validation.ReportException( this, ex );
}
finally
{
// The finally block runs even when Start(this) returned false, so Finish is always paired with the
// call and ValidationContext never outlives Validate.
ValidationContext = null;
validation.Finish( this );
			}}




		/// <summary>
		/// /JavaScriptActions
		/// </summary>
		public int? EntryJavaScriptActions
		{
			// None of these accessors cache; every read and write goes straight to the dictionary.
			get { return GetNum(am.bkh((-420794677))); }
			set { SetNum( am.bkh((-420794677))  ,  value  ); }
		}
		/// <summary>
		/// /LaunchActions
		/// </summary>
		public int? EntryLaunchActions
		{
			get { return GetNum(am.bkh((-420794853))); }
			set { SetNum( am.bkh((-420794853))  ,  value  ); }
		}
		/// <summary>
		/// /URIActions
		/// </summary>
		public int? EntryURIActions
		{
			get { return GetNum(am.bkh((-420794765))); }
			set { SetNum( am.bkh((-420794765))  ,  value  ); }
		}
		/// <summary>
		/// /MovieActions
		/// </summary>
		public int? EntryMovieActions
		{
			get { return GetNum(am.bkh((-420794784))); }
			set { SetNum( am.bkh((-420794784))  ,  value  ); }
		}
		/// <summary>
		/// /SoundActions
		/// </summary>
		public int? EntrySoundActions
		{
			get { return GetNum(am.bkh((-420794793))); }
			set { SetNum( am.bkh((-420794793))  ,  value  ); }
		}
		/// <summary>
		/// /HideAnnotationActions
		/// </summary>
		public int? EntryHideAnnotationActions
		{
			get { return GetNum(am.bkh((-420794455))); }
			set { SetNum( am.bkh((-420794455))  ,  value  ); }
		}
		/// <summary>
		/// /GoToRemoteActions
		/// </summary>
		public int? EntryGoToRemoteActions
		{
			get { return GetNum(am.bkh((-420794829))); }
			set { SetNum( am.bkh((-420794829))  ,  value  ); }
		}
		/// <summary>
		/// /AlternateImages
		/// </summary>
		public int? EntryAlternateImages
		{
			get { return GetNum(am.bkh((-420794475))); }
			set { SetNum( am.bkh((-420794475))  ,  value  ); }
		}
		/// <summary>
		/// /ExternalStreams
		/// </summary>
		public int? EntryExternalStreams
		{
			get { return GetNum(am.bkh((-420794369))); }
			set { SetNum( am.bkh((-420794369))  ,  value  ); }
		}
		/// <summary>
		/// /TrueTypeFonts
		/// </summary>
		public int? EntryTrueTypeFonts
		{
			get { return GetNum(am.bkh((-420794865))); }
			set { SetNum( am.bkh((-420794865))  ,  value  ); }
		}
		/// <summary>
		/// /ExternalRefXobjects
		/// </summary>
		public int? EntryExternalRefXobjects
		{
			get { return GetNum(am.bkh((-420794421))); }
			set { SetNum( am.bkh((-420794421))  ,  value  ); }
		}
		/// <summary>
		/// /ExternalOPIdicts
		/// </summary>
		public int? EntryExternalOPIdicts
		{
			get { return GetNum(am.bkh((-420794575))); }
			set { SetNum( am.bkh((-420794575))  ,  value  ); }
		}
		/// <summary>
		/// /NonEmbeddedFonts
		/// </summary>
		public int? EntryNonEmbeddedFonts
		{
			get { return GetNum(am.bkh((-420794600))); }
			set { SetNum( am.bkh((-420794600))  ,  value  ); }
		}
		/// <summary>
		/// /DeviceDependentGS_OP
		/// </summary>
		public int? EntryDevDepGS_OP
		{
			get { return GetNum(am.bkh((-420794621))); }
			set { SetNum( am.bkh((-420794621))  ,  value  ); }
		}
		/// <summary>
		/// /DeviceDependentGS_HT
		/// </summary>
		public int? EntryDevDepGS_HT
		{
			get { return GetNum(am.bkh((-420794511))); }
			set { SetNum( am.bkh((-420794511))  ,  value  ); }
		}
		/// <summary>
		/// /DeviceDependentGS_TR
		/// </summary>
		public int? EntryDevDepGS_TR
		{
			get { return GetNum(am.bkh((-420794521))); }
			set { SetNum( am.bkh((-420794521))  ,  value  ); }
		}
		/// <summary>
		/// /DeviceDependentGS_UCR
		/// </summary>
		public int? EntryDevDepGS_UCR
		{
			get { return GetNum(am.bkh((-420794438))); }
			set { SetNum( am.bkh((-420794438))  ,  value  ); }
		}
		/// <summary>
		/// /DeviceDependentGS_BG
		/// </summary>
		public int? EntryDevDepGS_BG
		{
			get { return GetNum(am.bkh((-420794539))); }
			set { SetNum( am.bkh((-420794539))  ,  value  ); }
		}
		/// <summary>
		/// /DeviceDependentGS_FL
		/// </summary>
		public int? EntryDevDepGS_FL
		{
			get { return GetNum(am.bkh((-420798277))); }
			set { SetNum( am.bkh((-420798277))  ,  value  ); }
		}
		/// <summary>
		/// /Annotations
		/// </summary>
		public int? EntryAnnotations
		{
			get { return GetNum(am.bkh((-420798295))); }
			set { SetNum( am.bkh((-420798295))  ,  value  ); }
		}
		/// <summary>
		/// /OptionalContent
		/// </summary>
		public bool? EntryOptionalContent
		{
			// bool? keeps an absent entry distinct from false.
			get { return GetBool(am.bkh((-420794399))); }
			set { SetBool( am.bkh((-420794399))  ,  value  ); }
		}
		/// <summary>
		/// /Attestation
		/// </summary>
		public string EntryAttestation
		{
			get { return GetString(am.bkh((-420798305))); }
			set { SetString( am.bkh((-420798305))  ,  value  ); }
		}

		/// <summary>
		/// Clear internal cache.
		/// </summary>
		public override void ClearCache()
		{
			// The class holds no cached fields of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
