using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Dictionary representing an action.
	/// </summary>
	/// <remarks>
	/// Table 8.47 of PDF 1.7 spec.
	/// </remarks>
	public class ActionElement : Element
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public ActionElement()
		{
		}


		/// <summary>
		/// Initializes a new instance for an existing atom.
		/// </summary>
		/// <param name="atom">Existing atom.</param>
		/// <param name="host">The host this element will reside within.</param>
		/// <exception cref="System.ArgumentException"><paramref name="atom"/> is not of the right type.</exception>
		public ActionElement( Atom atom, Objects.IndirectObject host ) : this()
		{ 
			if( !Assign( atom, host ) )
				throw new System.ArgumentException( am.bkh( -420744256 ) ); 
		}


		/// <summary>
		/// Initializes a new instance for an existing PDF object.
		/// </summary>
		/// <param name="obj">An existing indirect object</param>
		/// <exception cref="System.ArgumentException">The supplied object is not of the right type.</exception>
		public ActionElement( Objects.IndirectObject obj ) : this()
		{ 
			if( !Assign( obj ) )
				throw new System.ArgumentException( am.bkh( -420744436 ) ); 
		}


		/// <summary>
		/// Initializes a new instance for a new PDF object, attached to a relation.
		/// </summary>
		/// <param name="relation">Any element that already belongs to the document in which the new element will be created.</param>
		/// <param name="options">Signifies whether the new element should be direct or indirect.</param>
		/// <remarks>
		/// This constructor allows new elements to be created without a direct reference to the document in which
		/// they will be used.  For instance, creating a new matrix element indirectly might look like this:
		/// <code>
		/// matrix = new MatrixElement( doc.Catalog.Root );
		/// </code>
		/// </remarks>
		public ActionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if( options == CreationOptions.Indirect )
				Indirect = true;
			if( options == CreationOptions.Direct )
				Indirect = false;

			Create( relation.Host );
		}




		/// <exclude/>
		public override bool Assign( Atom atom, Objects.IndirectObject host )
		{ 
			// Accept the atom only if it is a dictionary; the constructors throw ArgumentException
			// when this returns false.
			return base.Assign( atom, host ) && Atom is DictAtom; 
		}


		/// <exclude/>
		public override object Clone()
		{
			return Clone<ActionElement>( this, Indirect );
		}


		/// <exclude/>
		#region GetRequiredEntries
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// The action type entry is the one entry an action dictionary must always have.
			entries.AddRange( new string[] { 
				am.bkh( -420750033 ),
			} );
		}
		#endregion

		/// <exclude/>
		#region GetEntryVersion
		public override PDFVersion GetEntryVersion( string entry )
		{
			// Entries known to the base class take precedence; only entries it reports as Unknown
			// are looked up here.
			PDFVersion ver = base.GetEntryVersion( entry );
			if( ver != PDFVersion.Unknown )
				return ver;

			// table 8.47 pdf 1.7 spec
			// could optimize by grouping on ver here, but sequential is more maintainable

			if( entry == am.bkh( -420760090 ) )
				ver = PDFVersion.PDF10;

			else if( entry == am.bkh( -420750033 ) )
				ver = PDFVersion.PDF10;

			else if( entry == am.bkh( -420744381 ) )
				ver = PDFVersion.PDF12;

			return ver;
		}
		#endregion

		/// <exclude/>
		#region Validate
		public override void Validate( Validation validation )
		{ try
		{
			// make sure we should be here
			if( !validation.Start( this ) )
				return;

			// let base do its thing
			base.Validate( validation );

			// register context
			ValidationContext = validation;


			// Type
			validation.Start( am.bkh( -420760090 ) );
			{
				string sval = EntryType;
				if( sval != am.bkh( -420744002 ) && sval != null )
					validation.ReportIncorrectEntryValue( sval );
			}


			// S
			validation.Start( am.bkh( -420750033 ) );
			string S = EntryS;
			if( S == null )
				validation.ReportMissingRequiredEntry();
			if( S != null )
			{
				bool valid = false;
				// Dispatch on length, then on one character, so each name is compared against only
				// one or two candidates.
				switch( S.Length )
				{
					case 3: valid = am.bkh( -420744148 ) == S; break;
					case 4:
						switch( S[ 0 ] )
						{
							case 'G': valid = am.bkh( -420744021 ) == S; break;
							case 'H': valid = am.bkh( -420744026 ) == S; break;
						} break;
					case 5:
						switch( S[ 0 ] )
						{
							case 'G': valid = am.bkh( -420744035 ) == S || am.bkh( -420744055 ) == S; break;
							case 'M': valid = am.bkh( -420743951 ) == S; break;
							case 'N': valid = am.bkh( -420743955 ) == S; break;
							case 'S': valid = am.bkh( -420744059 ) == S; break;
							case 'T': valid = am.bkh( -420743975 ) == S; break;
						} break;
					case 6:
						switch( S[ 0 ] )
						{
							case 'G': valid = am.bkh( -420744141 ) == S; break;
							case 'L': valid = am.bkh( -420743979 ) == S; break;
							case 'T': valid = am.bkh( -420743994 ) == S; break;
						} break;
					case 9:
						// Names of length nine are told apart by their third character, not their
						// first.
						switch( S[ 2 ] )
						{
							case 'n': valid = am.bkh( -420744114 ) == S; break;
							case 's': valid = am.bkh( -420744098 ) == S; break;
						} break;
					case 10:
						switch( S[ 0 ] )
						{
							case 'G': valid = am.bkh( -420744087 ) == S; break;
							case 'I': valid = am.bkh( -420744181 ) == S; break;
							case 'J': valid = am.bkh( -420744072 ) == S; break;
							case 'S': valid = am.bkh( -420744166 ) == S; break;
						} break;
					case 11: valid = am.bkh( -420743746 ) == S; break;
					case 16: valid = am.bkh( -420743764 ) == S; break;
				}

				// the name wasn't recognised
				if( !valid )
					validation.ReportIncorrectEntryValue( S );
			}


			// Next
			validation.Start( am.bkh( -420744381 ) );

			ArrayElement<ActionElement> entry_Next = EntryNext;

			if( entry_Next != null )
			{
				ActionElement el;
				int ii, count = entry_Next.Count;
				try
				{ 
					// it might be indirect, so share the val context to ensure no direct resources found within
					mEntryNext.ValidationContext = this.ValidationContext;

					// run through array
					for( ii = 0; ii < count; ii++ )
					{
						el = entry_Next[ ii ];
						// Null items in the Next array are skipped, not reported.
						if( el != null )
							el.Validate( validation );
					}
				}
				finally { mEntryNext.ValidationContext = null; }
			}
		}
		catch( Exception e ) { validation.ReportException( this, e ); }
		finally
		{
			// Always detach the context and finish, even when validation threw, so the validation
			// start and finish calls stay paired.
			ValidationContext = null;
			validation.Finish( this );
		}
		}
		#endregion

		/// <exclude/>
		#region Entry_Type
		/// <exclude/>
		public string EntryType
		{
			get { return GetName( am.bkh( -420760090 ) ); }
			set { SetName( am.bkh( -420760090 ), value ); }
		}
		#endregion

		/// <exclude/>
		#region Entry_S
		/// <exclude/>
		public string EntryS
		{
			get { return GetName( am.bkh( -420750033 ) ); }
			set { SetName( am.bkh( -420750033 ), value ); }
		}
		#endregion

		/// <exclude/>
		#region Entry_Next
		/// <summary>
		/// Optional.
		/// The next action or sequence of actions that shall be performed after the action represented by this dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ArrayElement<ActionElement> mEntryNext;
		/// <summary>
		/// Optional.
		/// The next action or sequence of actions that shall be performed after the action represented by this dictionary.
		/// </summary>
		public ArrayElement<ActionElement> EntryNext
		{
			get
			{
				// Read and cached on first use; ClearCache resets the field so the next read
				// reloads it from the atom.
				if( mEntryNext == null )
					mEntryNext = GetArrayElement<ActionElement>( am.bkh( -420744381 ), false, true, false, ElementFactories.AutodetectFactory );
				return mEntryNext;
			}
			set
			{
				// The value returned by the setter is cached in place of the one passed in, so
				// later reads use it.
				mEntryNext = SetArrayElement<ActionElement>( am.bkh( -420744381 ), false, true, false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion


		/// <exclude/>
		#region ClearCache
		/// <exclude/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Drop the cached Next array so the next read rebuilds it from the current atom.
			mEntryNext = null;
		}
		#endregion
	}
}
