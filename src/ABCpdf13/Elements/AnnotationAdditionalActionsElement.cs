/*
 * Wraps an annotation's additional-actions dictionary, whose ten entries each map a trigger name
 * to an action dictionary. Each entry is read through its own cached ActionElement, built on first
 * access with the autodetecting factory and dropped by ClearCache. Validate walks the ten entries
 * in a fixed order and validates each action that is present. GetEntryVersion gives each entry the
 * PDF version that introduced it.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Interface;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class AnnotationAdditionalActionsElement : Element
	{
		#region Public Constructors

		public AnnotationAdditionalActionsElement( ) : base( )
		{
		}
		/// <summary>
		/// Throws ArgumentException when Assign fails, for example when the atom is not a
		/// dictionary.
		/// </summary>
		public AnnotationAdditionalActionsElement( Atom atom, IndirectObject host ) : this( )
		{
			if ( !Assign( atom, host ) ) { throw new ArgumentException( "AN5iBK" ); }
		}
		public AnnotationAdditionalActionsElement( IndirectObject obj ) : this( )
		{
			if ( !Assign( obj ) ) { throw new ArgumentException( "AN5mMM" ); }
		}
		/// <summary>
		/// Only the Indirect and Direct options change Indirect; Default keeps the base setting,
		/// and the dictionary is created in the host of relation.
		/// </summary>
		public AnnotationAdditionalActionsElement( Element relation, CreationOptions options = CreationOptions.Default ) : this( ) 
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
			return Element.Clone< AnnotationAdditionalActionsElement >( this, Indirect );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			// A version known to the base wins. Otherwise E, X, D, U, Fo and Bl need PDF 1.2, PO,
			// PC, PV and PI need PDF 1.5, and any other entry stays Unspecified.
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unspecified ) { return version; }
			switch ( entry )
			{
				case "E": { version = PDFVersion.PDF12; break; }
				case "X": { version = PDFVersion.PDF12; break; }
				case "D": { version = PDFVersion.PDF12; break; }
				case "U": { version = PDFVersion.PDF12; break; }
				case "Fo": { version = PDFVersion.PDF12; break; }
				case "Bl": { version = PDFVersion.PDF12; break; }
				case "PO": { version = PDFVersion.PDF15; break; }
				case "PC": { version = PDFVersion.PDF15; break; }
				case "PV": { version = PDFVersion.PDF15; break; }
				case "PI": { version = PDFVersion.PDF15; break; }
			}
			return version;
		}
		public override void Validate( Validation validation )
		{
			try
			{
				// Returning here still runs the finally block, so Finish matches every Start.
				if ( !validation.Start( this ) ) { return; }
				base.Validate( validation );
				ValidationContext = validation;
				// Every entry is optional: a missing one is skipped and not reported, and a
				// present one is validated as an action. Each Start names the entry for any report
				// made while it is checked.
				validation.Start( "E" );
				ActionElement action = EntryE;
				if ( action != null ) { action.Validate( validation ); }
				validation.Start( "X" );
				ActionElement action2 = EntryX;
				if ( action2 != null ) { action2.Validate( validation ); }
				validation.Start( "D" );
				ActionElement action3 = EntryD;
				if ( action3 != null ) { action3.Validate( validation ); }
				validation.Start( "U" );
				ActionElement action4 = EntryU;
				if ( action4 != null ) { action4.Validate( validation ); }
				validation.Start( "Fo" );
				ActionElement action5 = EntryFo;
				if ( action5 != null ) { action5.Validate( validation ); }
				validation.Start( "Bl" );
				ActionElement action6 = EntryBl;
				if ( action6 != null ) { action6.Validate( validation ); }
				validation.Start( "PO" );
				ActionElement action7 = EntryPO;
				if ( action7 != null ) { action7.Validate( validation ); }
				validation.Start( "PC" );
				ActionElement action8 = EntryPC;
				if ( action8 != null ) { action8.Validate( validation ); }
				validation.Start( "PV" );
				ActionElement action9 = EntryPV;
				if ( action9 != null ) { action9.Validate( validation ); }
				validation.Start( "PI" );
				ActionElement action10 = EntryPI;
				if ( action10 != null ) { action10.Validate( validation ); }
			}
			catch ( Exception e )
			{
				// An exception from any entry stops the remaining checks and is reported against
				// this element.
				validation.ReportException( this, e );
			}
			finally
			{
				// Cleared whether or not validation finished, so no context is left on the
				// element.
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region Public Properties

		public ActionElement EntryE
		{
			get
			{
				// The first read builds the wrapper with the autodetecting factory and caches it.
				// Later reads return the cached object until ClearCache runs.
				if ( mEntryE == null ) { mEntryE = GetElement< ActionElement >( "E", false, ElementFactories.AutodetectFactory ); }
				return mEntryE;
			}
			// The cache holds whatever SetElement returns for the new value, so a later read
			// returns it without rebuilding.
			set { mEntryE = SetElement( "E", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryX
		{
			get
			{
				// Cached on first read, like E, and rebuilt only after ClearCache.
				if ( mEntryX == null ) { mEntryX = GetElement< ActionElement >( "X", false, ElementFactories.AutodetectFactory ); }
				return mEntryX;
			}
			set { mEntryX = SetElement( "X", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryD
		{
			get
			{
				// Same lazy caching as the other entries, keyed by D.
				if ( mEntryD == null ) { mEntryD = GetElement< ActionElement >( "D", false, ElementFactories.AutodetectFactory ); }
				return mEntryD;
			}
			set { mEntryD = SetElement( "D", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryU
		{
			get
			{
				// Same lazy caching as the other entries, keyed by U.
				if ( mEntryU == null ) { mEntryU = GetElement< ActionElement >( "U", false, ElementFactories.AutodetectFactory ); }
				return mEntryU;
			}
			set { mEntryU = SetElement( "U", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryFo
		{
			get
			{
				// Same lazy caching as the other entries, keyed by Fo.
				if ( mEntryFo == null ) { mEntryFo = GetElement< ActionElement >( "Fo", false, ElementFactories.AutodetectFactory ); }
				return mEntryFo;
			}
			set { mEntryFo = SetElement( "Fo", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryBl
		{
			get
			{
				// Same lazy caching as the other entries, keyed by Bl.
				if ( mEntryBl == null ) { mEntryBl = GetElement< ActionElement >( "Bl", false, ElementFactories.AutodetectFactory ); }
				return mEntryBl;
			}
			set { mEntryBl = SetElement( "Bl", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryPO
		{
			get
			{
				// Same lazy caching, for an entry that GetEntryVersion marks as needing PDF 1.5.
				if ( mEntryPO == null ) { mEntryPO = GetElement< ActionElement >( "PO", false, ElementFactories.AutodetectFactory ); }
				return mEntryPO;
			}
			set { mEntryPO = SetElement( "PO", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryPC
		{
			get
			{
				// Same lazy caching, for an entry that GetEntryVersion marks as needing PDF 1.5.
				if ( mEntryPC == null ) { mEntryPC = GetElement< ActionElement >( "PC", false, ElementFactories.AutodetectFactory ); }
				return mEntryPC;
			}
			set { mEntryPC = SetElement( "PC", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryPV
		{
			get
			{
				// Same lazy caching, for an entry that GetEntryVersion marks as needing PDF 1.5.
				if ( mEntryPV == null ) { mEntryPV = GetElement< ActionElement >( "PV", false, ElementFactories.AutodetectFactory ); }
				return mEntryPV;
			}
			set { mEntryPV = SetElement( "PV", false, ElementFactories.AutodetectFactory, value ); }
		}
		public ActionElement EntryPI
		{
			get
			{
				// Same lazy caching, for an entry that GetEntryVersion marks as needing PDF 1.5.
				if ( mEntryPI == null ) { mEntryPI = GetElement< ActionElement >( "PI", false, ElementFactories.AutodetectFactory ); }
				return mEntryPI;
			}
			set { mEntryPI = SetElement( "PI", false, ElementFactories.AutodetectFactory, value ); }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Drops all ten cached wrappers along with the base cache, so each getter rebuilds its
		/// wrapper from the dictionary on next read.
		/// </summary>
		public override void ClearCache( )
		{
			base.ClearCache( );
			mEntryE = null;
			mEntryX = null;
			mEntryD = null;
			mEntryU = null;
			mEntryFo = null;
			mEntryBl = null;
			mEntryPO = null;
			mEntryPC = null;
			mEntryPV = null;
			mEntryPI = null;
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// One cache field per entry, each filled by its getter or setter and emptied by
		/// ClearCache.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryE;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryX;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryD;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryU;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryFo;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryBl;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryPO;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryPC;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryPV;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ActionElement mEntryPI;
		#endregion
	}
}
