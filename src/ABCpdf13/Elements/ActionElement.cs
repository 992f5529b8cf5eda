/*
 * Wraps a PDF action dictionary. It gives typed access to its Type, S and Next entries, reports
 * the PDF version each entry needs, and validates the dictionary. Validate checks that Type is
 * absent or "Action" and that S is present and one of a fixed set of action names. It then
 * validates every action in Next in turn, with each element's cached wrapper reused between calls
 * until ClearCache drops it.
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
	public class ActionElement : Element
	{
		#region Public Constructors

		public ActionElement( ) : base( )
		{
		}
		/// <summary>
		/// Throws ArgumentException when Assign fails, for example when the atom is not a
		/// dictionary.
		/// </summary>
		public ActionElement( Atom atom, IndirectObject host ) : this( )
		{
			if ( !Assign( atom, host ) ) { throw new ArgumentException( "AN5iBK" ); }
		}
		public ActionElement( IndirectObject obj ) : this( )
		{
			if ( !Assign( obj ) ) { throw new ArgumentException( "AN5mMM" ); }
		}
		/// <summary>
		/// Only the Indirect and Direct options change Indirect; Default leaves the base setting.
		/// The new dictionary is created in the host of relation.
		/// </summary>
		public ActionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this( ) 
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
			return Element.Clone< ActionElement >( this, Indirect );
		}
		/// <summary>
		/// Adds S to the entries the base already requires.
		/// </summary>
		internal override void GetRequiredEntries( List< string > entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{
				"S"
			} );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			// A version known to the base wins, and an entry not listed here stays Unspecified.
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unspecified ) { return version; }
			switch ( entry )
			{
				case "Type": { version = PDFVersion.PDF10; break; }
				case "S": { version = PDFVersion.PDF10; break; }
				case "Next": { version = PDFVersion.PDF12; break; }
			}
			return version;
		}
		public override void Validate( Validation validation )
		{
			try
			{
				// The return still runs the finally block, so Finish is called for every Start.
				if ( !validation.Start( this ) ) { return; }
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Type" );
				string val = EntryType;
				// A missing Type is allowed; any other value than "Action" is reported.
				if ( ( val != "Action" ) && ( val != null ) ) { validation.ReportIncorrectEntryValue( val ); }
				validation.Start( "S" );
				val = EntryS;
				if ( val == null )
				{
					validation.ReportMissingRequiredEntry( );
				}
				else
				{
					bool known = false;
					// Dispatches on length and then on one distinguishing character, so at most
					// two string compares run. Example: "GoToR" has length 5 and starts with 'G',
					// so it is compared with "GoToE" and "GoToR".
					switch ( val.Length ) 
					{
						case 3: { known = ( val == "URI" ); break; }
						case 4:
						{
							switch ( val[ 0 ] ) 
							{
								case 'G': { known = ( val == "GoTo" ); break; }
								case 'H': { known = ( val == "Hide" ); break; }
							}
							break;
						}
						case 5:
						{
							switch ( val[ 0 ] ) 
							{
								case 'G': { known = ( ( val == "GoToE" ) || ( val == "GoToR" ) ); break; }
								case 'M': { known = ( val == "Movie" ); break; }
								case 'N': { known = ( val == "Named" ); break; }
								case 'S': { known = ( val == "Sound" ); break; }
								case 'T': { known = ( val == "Trans" ); break; }
							}
							break;
						}
						case 6:
						{
							switch ( val[ 0 ] ) 
							{
								case 'G': { known = ( val == "GoToDp" ); break; }
								case 'L': { known = ( val == "Launch" ); break; }
								case 'T': { known = ( val == "Thread" ); break; }
							}
							break;
						}
						case 9:
						{
							// The third character is used because both names start with "Re".
							switch ( val[ 2 ] ) 
							{
								case 's': { known = ( val == "ResetForm" ); break; }
								case 'n': { known = ( val == "Rendition" ); break; }
							}
							break;
						}
						case 10:
						{
							switch ( val[ 0 ] ) 
							{
								case 'G': { known = ( val == "GoTo3DView" ); break; }
								case 'I': { known = ( val == "ImportData" ); break; }
								case 'J': { known = ( val == "JavaScript" ); break; }
								case 'S': { known = ( val == "SubmitForm" ); break; }
							}
							break;
						}
						case 11: { known = ( val == "SetOCGState" ); break; }
						case 16: { known = ( val == "RichMediaExecute" ); break; }
					}
					if ( !known ) { validation.ReportIncorrectEntryValue( val ); }
				}
				validation.Start( "Next" );
				ArrayElement< ActionElement > array = EntryNext;
				if ( array != null )
				{
					int cnt = array.Count;
					try
					{
						// Reading EntryNext has already filled mEntryNext, so it is set here for
						// the length of the loop and cleared in finally.
						mEntryNext.ValidationContext = ValidationContext;
						for ( int i = 0; i < cnt; i++ )
						{
							ActionElement dictionary = array[ i ];
							// Null items in Next are skipped rather than reported.
							if ( dictionary == null ) { continue; }
							dictionary.Validate( validation );

						}
							
					}
					finally 
					{
						mEntryNext.ValidationContext = null;
					}
				}
			}
			catch ( Exception e )
			{
				// An exception from any entry is reported against this element instead of leaving
				// Validate.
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

		public string EntryType
		{
			get { return GetName( "Type" ); }
			set { SetName( "Type", value ); }
		}
		public string EntryS
		{
			get { return GetName( "S" ); }
			set { SetName( "S", value ); }
		}
		public ArrayElement< ActionElement > EntryNext
		{
			get
			{
				// The wrapper is built on first read and cached until ClearCache or the setter
				// replaces it.
				if ( mEntryNext == null ) { mEntryNext = GetArrayElement< ActionElement >( "Next", false, true, false, ElementFactories.AutodetectFactory ); }
				return mEntryNext;
			}
			set { mEntryNext = SetArrayElement( "Next", false, true, false, ElementFactories.AutodetectFactory, value ); }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Drops the cached Next wrapper so the next read rebuilds it from the dictionary.
		/// </summary>
		public override void ClearCache( )
		{
			base.ClearCache( );
			mEntryNext = null;
		}
		#endregion

		#region Private Fields

		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		protected ArrayElement< ActionElement > mEntryNext;
		#endregion
	}
}
