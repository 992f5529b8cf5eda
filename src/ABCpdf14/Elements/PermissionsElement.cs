/*
 * Wraps a PDF dictionary that holds signature-related permission entries, and exposes DocMDP,
 * Reference and UR3 as lazily cached SignatureElement wrappers. Constructors bind the wrapper to
 * an existing atom or indirect object, or create a new dictionary in a related element's host.
 * Binding only succeeds on a dictionary atom. GetEntryVersion gives the PDF version for each key,
 * and Validate walks the entries and reports problems to a Validation object instead of throwing.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
#pragma warning disable 1591

	#region PermissionsElement

	public class PermissionsElement : Element
	{
		#region Protected

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected SignatureElement mEntryDocMDP;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected SignatureElement mEntryUR;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected SignatureElement mEntryUR3;

		#endregion

		#region Object

		public PermissionsElement() 
			: base()
		{
		}

		public PermissionsElement( Atom atom, IndirectObject host ) 
			: this()
		{
			// Assign rejects anything that is not a dictionary atom, so a non-dictionary reference
			// fails here with ArgumentException.
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( "invalid reference" );
			}
		}
		public PermissionsElement( IndirectObject obj ) 
			: this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( "invalid reference" );
			}
		}
		public PermissionsElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			// With Default neither branch runs, so Indirect keeps whatever the base constructor
			// set.
			if ( options == CreationOptions.Indirect )
			{
				Indirect = true;
			}
			else if ( options == CreationOptions.Direct )
			{
				Indirect = false;
			}
			Create( relation.Host );
		}

		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		
		public override object Clone()
		{
			return Element.Clone<PermissionsElement>( this, Indirect );
		}

		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion entryVersion = base.GetEntryVersion( entry );
			// A nonzero version from the base class wins. Only otherwise are this dictionary's own
			// keys checked, and an unknown key falls through and returns 0.
			if ( entryVersion != 0 )
			{
				return entryVersion;
			}
			if ( entry == "DocMDP" )
			{
				entryVersion = PDFVersion.PDF10;
			}
			else if ( entry != "Reference" )
			{
				if ( entry == "UR3" )
				{
					// The flags are OR-combined, so UR3 reports both the version that introduced
					// it and the deprecation marker.
					entryVersion = PDFVersion.PDF16 | PDFVersion.PDF20Deprecated;
				}
			}
			else
			{
				entryVersion = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
			}
			return entryVersion;
		}
		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) )
				{
					// The finally block still runs on this early return, so Finish is called for
					// every Start(this).
					return;
				}
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "DocMDP" );
				SignatureElement entryDocMDP = EntryDocMDP;
				if ( entryDocMDP != null )
				{
					// DocMDP is expected to be an indirect reference. A direct dictionary is
					// reported but is still validated below.
					if ( entryDocMDP.Ref == null && ValidationContext != null )
					{
						validation.ReportNotIndirectObject();
					}
					entryDocMDP.Validate( validation );
				}
				validation.Start( "UR3" );
				SignatureElement entryUR = EntryUR3;
				if ( entryUR != null )
				{
					entryUR.Validate( validation );
				}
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

		#region Dict Entries

		public SignatureElement EntryDocMDP
		{
			get
			{
				// The wrapper is cached once it is found. While the entry is absent the field
				// stays null, so every read looks it up again.
				if ( mEntryDocMDP == null )
				{
					mEntryDocMDP = GetElement<SignatureElement>( "DocMDP", true );
				}
				return mEntryDocMDP;
			}
			set
			{
				mEntryDocMDP = SetElement<SignatureElement>( "DocMDP", true, null, value );
			}
		}
		public SignatureElement EntryUR
		{
			get
			{
				if ( mEntryUR == null )
				{
					mEntryUR = GetElement<SignatureElement>( "Reference", false );
				}
				return mEntryUR;
			}
			set
			{
				mEntryUR = SetElement<SignatureElement>( "Reference", false, null, value );
			}
		}
		public SignatureElement EntryUR3
		{
			get
			{
				if ( mEntryUR3 == null )
				{
					mEntryUR3 = GetElement<SignatureElement>( "UR3", false );
				}
				return mEntryUR3;
			}
			set
			{
				mEntryUR3 = SetElement<SignatureElement>( "UR3", false, null, value );
			}
		}

		#endregion

		#region ClearCache
		
		public override void ClearCache()
		{
			// Dropping the cached wrappers makes the next property read rebuild them from the
			// current dictionary.
			base.ClearCache();
			mEntryDocMDP = null;
			mEntryUR3 = null;
		}

		#endregion
	}

	#endregion

#pragma warning restore 1591
}
