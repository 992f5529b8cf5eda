/*
 * Models a dictionary of five optional JavaScript action entries, each exposed as a lazily cached
 * JavaScriptActionElement property. A getter wraps its entry on first read and keeps the wrapper
 * in its field until the setter replaces it or ClearCache resets all five. If the underlying
 * dictionary is changed by other means, ClearCache must be called before the properties show the
 * new values. Validate visits the entries in a fixed order and announces each key to validation
 * before validating the action found there.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DocumentCatalogAdditionalActionsElement : Element
	{
		public DocumentCatalogAdditionalActionsElement() :
			base()
		{
		}

		public DocumentCatalogAdditionalActionsElement( Atom atom, IndirectObject host ) :
			this()
		{
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkh( -420744256 ) );
			}
		}

		public DocumentCatalogAdditionalActionsElement( IndirectObject obj ) :
			this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( am.bkh( -420744436 ) );
			}
		}

		public DocumentCatalogAdditionalActionsElement( Element relation, CreationOptions options = CreationOptions.Default ) :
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

		/// <summary>
		/// Assignment succeeds only when the atom is a dictionary; anything else makes the
		/// atom-taking constructors throw.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<DocumentCatalogAdditionalActionsElement>( this, Indirect );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			// All five keys of this type need PDF 1.4, but keys the base class knows take
			// priority.
			PDFVersion pDFVersion = base.GetEntryVersion( entry );
			if ( pDFVersion != PDFVersion.PDFNone )
			{
				return pDFVersion;
			}
			if ( entry == am.bkh( -420791065 ) )
			{
				return PDFVersion.PDF14;
			}
			if ( entry == am.bkh( -420791076 ) )
			{
				return PDFVersion.PDF14;
			}
			if ( entry == am.bkh( -420791083 ) )
			{
				return PDFVersion.PDF14;
			}
			if ( entry == am.bkh( -420791102 ) )
			{
				return PDFVersion.PDF14;
			}
			if ( entry == am.bkh( -420771006 ) )
			{
				return PDFVersion.PDF14;
			}
			return pDFVersion;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				// When Start returns false, validation ends here; the finally block still clears
				// the context and calls Finish.
				if ( !validation.Start( this ) )
				{
					return;
				}
				base.Validate( validation );
				// Set after the base validation so the nested validations below run with this
				// element's context.
				ValidationContext = validation;
				validation.Start( am.bkh( -420791065 ) );
				JavaScriptActionElement entryWC = EntryWC;
				// The actions are optional, so an absent one produces no report.
				if ( entryWC != null )
				{
					entryWC.Validate( validation );
				}
				validation.Start( am.bkh( -420791076 ) );
				JavaScriptActionElement entryWS = EntryWS;
				if ( entryWS != null )
				{
					entryWS.Validate( validation );
				}
				validation.Start( am.bkh( -420791083 ) );
				JavaScriptActionElement entryDS = EntryDS;
				if ( entryDS != null )
				{
					entryDS.Validate( validation );
				}
				validation.Start( am.bkh( -420791102 ) );
				JavaScriptActionElement entryWP = EntryWP;
				if ( entryWP != null )
				{
					entryWP.Validate( validation );
				}
				validation.Start( am.bkh( -420771006 ) );
				JavaScriptActionElement entryDP = EntryDP;
				if ( entryDP != null )
				{
					entryDP.Validate( validation );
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

		public JavaScriptActionElement EntryWC
		{
			get
			{
				// A null field means not yet read; if the lookup yields null, the field stays null
				// and the next access looks again.
				if ( mEntryWC == null )
				{
					mEntryWC = GetElement<JavaScriptActionElement>( am.bkh( -420791065 ), false, null );
				}
				return mEntryWC;
			}
			set
			{
				// Stores whatever SetElement returns, so the cache matches what was written to the
				// dictionary.
				mEntryWC = SetElement<JavaScriptActionElement>( am.bkh( -420791065 ), false, null, value );
			}
		}

		public JavaScriptActionElement EntryWS
		{
			get
			{
				if ( mEntryWS == null )
				{
					mEntryWS = GetElement<JavaScriptActionElement>( am.bkh( -420791076 ), false, null );
				}
				return mEntryWS;
			}
			set
			{
				mEntryWS = SetElement<JavaScriptActionElement>( am.bkh( -420791076 ), false, null, value );
			}
		}

		public JavaScriptActionElement EntryDS
		{
			get
			{
				if ( mEntryDS == null )
				{
					mEntryDS = GetElement<JavaScriptActionElement>( am.bkh( -420791083 ), false, null );
				}
				return mEntryDS;
			}
			set
			{
				mEntryDS = SetElement<JavaScriptActionElement>( am.bkh( -420791083 ), false, null, value );
			}
		}

		public JavaScriptActionElement EntryWP
		{
			get
			{
				if ( mEntryWP == null )
				{
					mEntryWP = GetElement<JavaScriptActionElement>( am.bkh( -420791102 ), false, null );
				}
				return mEntryWP;
			}
			set
			{
				mEntryWP = SetElement<JavaScriptActionElement>( am.bkh( -420791102 ), false, null, value );
			}
		}

		public JavaScriptActionElement EntryDP
		{
			get
			{
				if ( mEntryDP == null )
				{
					mEntryDP = GetElement<JavaScriptActionElement>( am.bkh( -420771006 ), false, null );
				}
				return mEntryDP;
			}
			set
			{
				mEntryDP = SetElement<JavaScriptActionElement>( am.bkh( -420771006 ), false, null, value );
			}
		}

		public override void ClearCache()
		{
			// Drops all five cached wrappers after the base cache so the next getter reads afresh
			// from the dictionary.
			base.ClearCache();
			mEntryWC = null;
			mEntryWS = null;
			mEntryDS = null;
			mEntryWP = null;
			mEntryDP = null;
		}

		/// <summary>
		/// Backing caches for the getters; they are hidden from the debugger so only the properties
		/// show.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected JavaScriptActionElement mEntryWC;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected JavaScriptActionElement mEntryWS;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected JavaScriptActionElement mEntryDS;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected JavaScriptActionElement mEntryWP;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected JavaScriptActionElement mEntryDP;
	}
}
