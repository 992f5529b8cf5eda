/*
 * Models a node in a tree of document parts. Each node links to a parent part, child parts, start
 * and end pages, an EntryDPM element and an array of file specifications. Linked objects are
 * wrapped lazily and cached in fields until a setter replaces them or ClearCache discards them.
 * Validate walks the entries in order: the parent must be present and indirect, the pages must be
 * indirect when present, and it recurses into the parent, children, pages and file specifications.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DocumentPartElement : Element
	{
		public DocumentPartElement() :
			base()
		{
			// New parts default to indirect objects; the relation constructor can still switch
			// this off with CreationOptions.Direct.
			Indirect = true;
		}

		public DocumentPartElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkh( -420744256 ) );
			}
		}

		public DocumentPartElement( IndirectObject obj ) :
			this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( am.bkh( -420744436 ) );
			}
		}

		public DocumentPartElement( Element relation, CreationOptions options = CreationOptions.Default ) :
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
			return Element.Clone<DocumentPartElement>( this, Indirect );
		}

		/// <summary>
		/// Appends the keys of EntryParent, EntryDParts, EntryStart and EntryEnd after the base's
		/// own required keys; the list is added to, never cleared.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] { am.bkh( -420760770 ), am.bkh( -420791215 ), am.bkh( -420791230 ), am.bkh( -420790850 ) } );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion pDFVersion = base.GetEntryVersion( entry );
			if ( pDFVersion != PDFVersion.PDFNone )
			{
				return pDFVersion;
			}
			// Keys are grouped by length, and for lengths 3 and 6 also by first character, before
			// a full comparison; every key recognised here needs PDF 2.0, and any other key keeps
			// PDFNone.
			if ( entry != null )
			{
				int length = entry.Length;
				if ( length != 2 )
				{
					if ( length != 3 )
					{
						if ( length != 4 )
						{
							if ( length != 5 )
							{
								if ( length == 6 )
								{
									switch ( entry[ 0 ] )
									{
										case 'D':
											if ( entry == am.bkh( -420791215 ) )
											{
												pDFVersion = PDFVersion.PDF20;
											}
											break;
										case 'P':
											if ( entry == am.bkh( -420760770 ) )
											{
												pDFVersion = PDFVersion.PDF20;
											}
											break;
									}
								}
							}
							else if ( entry == am.bkh( -420791230 ) )
							{
								pDFVersion = PDFVersion.PDF20;
							}
						}
						else if ( entry == am.bkh( -420760090 ) )
						{
							pDFVersion = PDFVersion.PDF20;
						}
					}
					else
					{
						switch ( entry[ 0 ] )
						{
							case 'D':
								if ( entry == am.bkh( -420790860 ) )
								{
									pDFVersion = PDFVersion.PDF20;
								}
								break;
							case 'E':
								if ( entry == am.bkh( -420790850 ) )
								{
									pDFVersion = PDFVersion.PDF20;
								}
								break;
						}
					}
				}
				else if ( entry == am.bkh( -420743499 ) )
				{
					pDFVersion = PDFVersion.PDF20;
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
				validation.Start( am.bkh( -420760090 ) );
				string entryType = EntryType;
				// An absent type name is accepted; only a different name is reported.
				if ( entryType != am.bkh( -420790878 ) && entryType != null )
				{
					validation.ReportIncorrectEntryValue( entryType );
				}
				validation.Start( am.bkh( -420760770 ) );
				DocumentPartElement entryParent = EntryParent;
				// The parent is the only entry whose absence Validate reports.
				if ( entryParent == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( entryParent != null )
				{
					// A wrapper without a Ref is not backed by an indirect object, and that is
					// reported through this element's validation context.
					if ( entryParent.Ref == null && ValidationContext != null )
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryParent.Validate( validation );
				}
				validation.Start( am.bkh( -420791215 ) );
				ArrayElement<Element> entryDParts = EntryDParts;
				if ( entryDParts != null )
				{
					int count = entryDParts.Count;
					try
					{
						// The getter has just cached the array in mEntryDParts, so this sets the
						// context on the same wrapper being iterated; the finally block resets it
						// even if an item throws.
						mEntryDParts.ValidationContext = ValidationContext;
						int i = 0;
						while ( i < count )
						{
							Element element = entryDParts[ i ];
							// Null items are skipped rather than reported.
							if ( element != null )
							{
								element.Validate( validation );
							}
							i++;
						}
					}
					finally
					{
						mEntryDParts.ValidationContext = null;
					}
				}
				validation.Start( am.bkh( -420791230 ) );
				PageObjectElement entryStart = EntryStart;
				if ( entryStart != null )
				{
					// Start and end pages are optional, but each must be indirect when present.
					if ( entryStart.Ref == null && ValidationContext != null )
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryStart.Validate( validation );
				}
				validation.Start( am.bkh( -420790850 ) );
				PageObjectElement entryEnd = EntryEnd;
				if ( entryEnd != null )
				{
					if ( entryEnd.Ref == null && ValidationContext != null )
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryEnd.Validate( validation );
				}
				validation.Start( am.bkh( -420790860 ) );
				// EntryDPM is validated as a generic Element, with no type or indirect check.
				Element entryDPM = EntryDPM;
				if ( entryDPM != null )
				{
					entryDPM.Validate( validation );
				}
				validation.Start( am.bkh( -420743499 ) );
				ArrayElement<FileSpecificationElement> entryAF = EntryAF;
				if ( entryAF != null )
				{
					int count = entryAF.Count;
					try
					{
						// Uses the same pattern as the child-part loop, applied to the file
						// specifications.
						mEntryAF.ValidationContext = ValidationContext;
						int j = 0;
						while ( j < count )
						{
							FileSpecificationElement fileSpecificationElement = entryAF[ j ];
							if ( fileSpecificationElement != null )
							{
								fileSpecificationElement.Validate( validation );
							}
							j++;
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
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

		public string EntryType
		{
			get
			{
				return GetName( am.bkh( -420760090 ) );
			}
			set
			{
				SetName( am.bkh( -420760090 ), value );
			}
		}

		public DocumentPartElement EntryParent
		{
			get
			{
				if ( mEntryParent == null )
				{
					// The result is cached after the first non-null read; a null result leaves the
					// field empty, so the next access reads the dictionary again.
					mEntryParent = GetElement<DocumentPartElement>( am.bkh( -420760770 ), true, null );
				}
				return mEntryParent;
			}
			set
			{
				mEntryParent = SetElement<DocumentPartElement>( am.bkh( -420760770 ), true, null, value );
			}
		}

		public ArrayElement<Element> EntryDParts
		{
			get
			{
				if ( mEntryDParts == null )
				{
					// Children may be of any element type, so the autodetect factory picks each
					// item's wrapper.
					mEntryDParts = GetArrayElement<Element>( am.bkh( -420791215 ), true, false, false, ElementFactories.AutodetectFactory );
				}
				return mEntryDParts;
			}
			set
			{
				mEntryDParts = SetArrayElement<Element>( am.bkh( -420791215 ), true, false, false, ElementFactories.AutodetectFactory, value );
			}
		}

		public PageObjectElement EntryStart
		{
			get
			{
				if ( mEntryStart == null )
				{
					mEntryStart = GetElement<PageObjectElement>( am.bkh( -420791230 ), true, null );
				}
				return mEntryStart;
			}
			set
			{
				mEntryStart = SetElement<PageObjectElement>( am.bkh( -420791230 ), true, null, value );
			}
		}

		public PageObjectElement EntryEnd
		{
			get
			{
				if ( mEntryEnd == null )
				{
					mEntryEnd = GetElement<PageObjectElement>( am.bkh( -420790850 ), true, null );
				}
				return mEntryEnd;
			}
			set
			{
				mEntryEnd = SetElement<PageObjectElement>( am.bkh( -420790850 ), true, null, value );
			}
		}

		public Element EntryDPM
		{
			get
			{
				if ( mEntryDPM == null )
				{
					mEntryDPM = GetElement<Element>( am.bkh( -420790860 ), false, null );
				}
				return mEntryDPM;
			}
			set
			{
				mEntryDPM = SetElement<Element>( am.bkh( -420790860 ), false, null, value );
			}
		}

		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if ( mEntryAF == null )
				{
					// Items are wrapped through the file-specification factory to match the
					// array's element type.
					mEntryAF = GetArrayElement<FileSpecificationElement>( am.bkh( -420743499 ), false, false, false, ElementFactories.FileSpecificationFactory );
				}
				return mEntryAF;
			}
			set
			{
				mEntryAF = SetArrayElement<FileSpecificationElement>( am.bkh( -420743499 ), false, false, false, ElementFactories.FileSpecificationFactory, value );
			}
		}

		public override void ClearCache()
		{
			// Resets all six cached wrappers so later getters rebuild them from the dictionary.
			base.ClearCache();
			mEntryParent = null;
			mEntryDParts = null;
			mEntryStart = null;
			mEntryEnd = null;
			mEntryDPM = null;
			mEntryAF = null;
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected DocumentPartElement mEntryParent;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntryDParts;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected PageObjectElement mEntryStart;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected PageObjectElement mEntryEnd;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryDPM;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
	}
}
