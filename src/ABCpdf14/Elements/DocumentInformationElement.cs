/*
 * Wraps a document information dictionary in which every entry is a string except EntryTrapped,
 * which is a name. The default constructor makes the element indirect and sets AnyEntryOK. No
 * property is cached: each get and set goes straight to the dictionary, so ClearCache only defers
 * to the base. Validate reads every entry under its key but checks the value of EntryTrapped
 * alone.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DocumentInformationElement : Element
	{
		public DocumentInformationElement() :
			base()
		{
			// These defaults apply before the other constructors run; the relation constructor may
			// still override Indirect through its options.
			Indirect = true;
			AnyEntryOK = true;
		}

		public DocumentInformationElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkh( -420744256 ) );
			}
		}

		public DocumentInformationElement( IndirectObject obj ) :
			this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( am.bkh( -420744436 ) );
			}
		}

		public DocumentInformationElement( Element relation, CreationOptions options = CreationOptions.Default ) :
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

		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<DocumentInformationElement>( this, Indirect );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion pDFVersion = base.GetEntryVersion( entry );
			if ( pDFVersion != PDFVersion.PDFNone )
			{
				return pDFVersion;
			}
			// A null key skips the lookup and returns PDFNone from the base.
			if ( entry != null )
			{
				// Keys are sorted first by length, and for lengths 7 and 8 also by first
				// character, then confirmed by a full string comparison; a key that fits no bucket
				// keeps PDFNone.
				int length = entry.Length;
				if ( length != 5 )
				{
					if ( length != 6 )
					{
						switch ( length )
						{
							case 7:
								switch ( entry[ 0 ] )
								{
									case 'C':
										if ( entry == am.bkh( -420791264 ) )
										{
											// The result combines the version that introduced the
											// key with the PDF20Deprecated flag by bitwise OR, so
											// one value carries both facts.
											pDFVersion = ( PDFVersion.PDF10 | PDFVersion.PDF20Deprecated );
										}
										break;
									case 'M':
										if ( entry == am.bkh( -420745468 ) )
										{
											// The key read by EntryModDate, like the 12-character
											// key, returns a plain version without the deprecation
											// flag.
											pDFVersion = PDFVersion.PDF11;
										}
										break;
									case 'S':
										if ( entry == am.bkh( -420745583 ) )
										{
											pDFVersion = ( PDFVersion.PDF11 | PDFVersion.PDF20Deprecated );
										}
										break;
									case 'T':
										if ( entry == am.bkh( -420791278 ) )
										{
											pDFVersion = ( PDFVersion.PDF13 | PDFVersion.PDF20Deprecated );
										}
										break;
								}
								break;
							case 8:
								switch ( entry[ 0 ] )
								{
									case 'K':
										if ( entry == am.bkh( -420791284 ) )
										{
											pDFVersion = ( PDFVersion.PDF11 | PDFVersion.PDF20Deprecated );
										}
										break;
									case 'P':
										if ( entry == am.bkh( -420791169 ) )
										{
											pDFVersion = ( PDFVersion.PDF10 | PDFVersion.PDF20Deprecated );
										}
										break;
								}
								break;
							case 12:
								if ( entry == am.bkh( -420745354 ) )
								{
									pDFVersion = PDFVersion.PDF10;
								}
								break;
						}
					}
					else if ( entry == am.bkh( -420791241 ) )
					{
						pDFVersion = ( PDFVersion.PDF10 | PDFVersion.PDF20Deprecated );
					}
				}
				else if ( entry == am.bkh( -420791237 ) )
				{
					pDFVersion = ( PDFVersion.PDF11 | PDFVersion.PDF20Deprecated );
				}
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
				// Each getter is called right after Start so that a failure while reading is
				// reported under that key; these string values are not checked further.
				validation.Start( am.bkh( -420791237 ) );
				string entryTitle = EntryTitle;
				validation.Start( am.bkh( -420791241 ) );
				string entryAuthor = EntryAuthor;
				validation.Start( am.bkh( -420745583 ) );
				string entrySubject = EntrySubject;
				validation.Start( am.bkh( -420791284 ) );
				string entryKeywords = EntryKeywords;
				validation.Start( am.bkh( -420791264 ) );
				string entryCreator = EntryCreator;
				validation.Start( am.bkh( -420791169 ) );
				string entryProducer = EntryProducer;
				validation.Start( am.bkh( -420745354 ) );
				string entryCreationDate = EntryCreationDate;
				validation.Start( am.bkh( -420745468 ) );
				string entryModDate = EntryModDate;
				validation.Start( am.bkh( -420791278 ) );
				string entryTrapped = EntryTrapped;
				// A missing EntryTrapped passes; a present name other than the three accepted ones
				// is reported.
				if ( ( ( ( ( entryTrapped != am.bkh( -420791186 ) && entryTrapped != am.bkh( -420791195 ) ) && entryTrapped != am.bkh( -420768684 ) ) && entryTrapped != null ) ) )
				{
					validation.ReportIncorrectEntryValue( entryTrapped );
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

		public string EntryTitle
		{
			get
			{
				return GetString( am.bkh( -420791237 ) );
			}
			set
			{
				SetString( am.bkh( -420791237 ), value );
			}
		}

		public string EntryAuthor
		{
			get
			{
				return GetString( am.bkh( -420791241 ) );
			}
			set
			{
				SetString( am.bkh( -420791241 ), value );
			}
		}

		public string EntrySubject
		{
			get
			{
				return GetString( am.bkh( -420745583 ) );
			}
			set
			{
				SetString( am.bkh( -420745583 ), value );
			}
		}

		public string EntryKeywords
		{
			get
			{
				return GetString( am.bkh( -420791284 ) );
			}
			set
			{
				SetString( am.bkh( -420791284 ), value );
			}
		}

		public string EntryCreator
		{
			get
			{
				return GetString( am.bkh( -420791264 ) );
			}
			set
			{
				SetString( am.bkh( -420791264 ), value );
			}
		}

		public string EntryProducer
		{
			get
			{
				return GetString( am.bkh( -420791169 ) );
			}
			set
			{
				SetString( am.bkh( -420791169 ), value );
			}
		}

		public string EntryCreationDate
		{
			get
			{
				return GetString( am.bkh( -420745354 ) );
			}
			set
			{
				SetString( am.bkh( -420745354 ), value );
			}
		}

		public string EntryModDate
		{
			get
			{
				return GetString( am.bkh( -420745468 ) );
			}
			set
			{
				SetString( am.bkh( -420745468 ), value );
			}
		}

		public string EntryTrapped
		{
			get
			{
				return GetName( am.bkh( -420791278 ) );
			}
			set
			{
				SetName( am.bkh( -420791278 ), value );
			}
		}

		/// <summary>
		/// Nothing is cached at this level, so clearing defers to the base.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
