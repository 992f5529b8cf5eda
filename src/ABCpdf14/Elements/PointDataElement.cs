/*
 * Wraps a point-data dictionary whose Type must be PtData and whose Subtype must be Cloud, with a
 * Names array of coordinate labels and an XPTS array of point elements. Both arrays are fetched
 * lazily and cached in fields that ClearCache resets. Validate checks each required key in turn
 * and reports missing or wrong values to the Validation object. While it iterates each cached
 * array, it lends that array its validation context.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
#pragma warning disable 1591

	#region PointDataElement

	public class PointDataElement : Element
	{
		#region Protected

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryNames;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntryXPTS;

		#endregion

		#region Object

		public PointDataElement() 
			: base()
		{
		}

		public PointDataElement( Atom atom, IndirectObject host ) 
			: this()
		{
			// Assign only accepts a dictionary atom, so any other reference throws here.
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( "invalid reference" );
			}
		}
		public PointDataElement( IndirectObject obj ) 
			: this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( "invalid reference" );
			}
		}
		public PointDataElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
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
			return Element.Clone<PointDataElement>( this, Indirect );
		}

		/// <summary>
		/// Appends this dictionary's four required keys after whatever the base class requires.
		/// AddRange does not filter duplicates.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{ "Type", "Subtype", "Names", "XPTS" } );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion entryVersion = base.GetEntryVersion( entry );
			if ( entryVersion != 0 )
			{
				return entryVersion;
			}
			// All four keys map to the same extension version. Any other key keeps the 0 from the
			// base lookup.
			if ( entry == "Type" )
			{
				entryVersion = PDFVersion.PDF17Extension3;
			}
			else if ( entry == "Subtype" )
			{
				entryVersion = PDFVersion.PDF17Extension3;
			}
			else if ( entry == "Names" )
			{
				entryVersion = PDFVersion.PDF17Extension3;
			}
			else if ( entry == "XPTS" )
			{
				entryVersion = PDFVersion.PDF17Extension3;
			}
			return entryVersion;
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
				validation.Start( "Type" );
				string s;
				s = EntryType;
				// Missing and wrong values are reported separately. A null name triggers only the
				// missing report, because the second test skips null.
				if ( s == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( s != "PtData" && s != null )
				{
					validation.ReportIncorrectEntryValue( s );
				}
				validation.Start( "Subtype" );
				s = EntrySubtype;
				if ( s == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( s != "Cloud" && s != null )
				{
					validation.ReportIncorrectEntryValue( s );
				}
				// Each name must be LAT, LON or ALT; the list's length and order are not checked here.
				validation.Start( "Names" );
				IList<string> names = EntryNames;
				if ( names == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( names != null )
				{
					int count = names.Count;
					try
					{
						// The getter above has already filled mEntryNames, so the field is used to
						// give the array the current context. The finally block clears it even if
						// reading an item throws.
						mEntryNames.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; ++i )
						{
							s = names[i];
							// Null items are skipped rather than reported. For example, a Names
							// array of LAT, LON, Z reports only Z.
							if ( s != "LAT" && s != "LON" && s != "ALT" && s != null )
							{
								validation.ReportIncorrectEntryValue( s );
							}
						}
					}
					finally
					{
						mEntryNames.ValidationContext = null;
					}
				}
				validation.Start( "XPTS" );
				ArrayElement<Element> points = EntryXPTS;
				if ( points == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( points != null )
				{
					int count = points.Count;
					try
					{
						mEntryXPTS.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; ++i )
						{
							Element point = points[i];
							// Each non-null point runs its own checks against the same Validation
							// object in this pass.
							if ( point != null )
							{
								point.Validate( validation );
							}
						}
					}
					finally
					{
						mEntryXPTS.ValidationContext = null;
					}
				}
			}
			catch ( Exception e )
			{
				// Any exception is recorded against this element instead of propagating, and the
				// finally block still finishes it.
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

		public String EntryType
		{
			get
			{
				return GetName( "Type" );
			}
			set
			{
				SetName( "Type", value );
			}
		}
		public String EntrySubtype
		{
			get
			{
				return GetName( "Subtype" );
			}
			set
			{
				SetName( "Subtype", value );
			}
		}
		public IList<string> EntryNames
		{
			get
			{
				// Cached after the first successful lookup. The items are read as PDF names.
				if ( mEntryNames == null )
				{
					mEntryNames = GetAtomicArrayElement<string>(
						"Names", false,
						AtomicTypes.Names );
				}
				return mEntryNames;
			}
			set
			{
				mEntryNames = SetAtomicArrayElement<string>(
					"Names", 
					AtomicTypes.Names,
					mEntryNames, value );
			}
		}
		public ArrayElement<Element> EntryXPTS
		{
			get
			{
				if ( mEntryXPTS == null )
				{
					// Items are built through the autodetect factory, so the factory chooses their
					// element types rather than this code fixing them.
					mEntryXPTS = GetArrayElement<Element>(
						"XPTS", false,
						false,
						false,
						ElementFactories.AutodetectFactory );
				}
				return mEntryXPTS;
			}
			set
			{
				mEntryXPTS = SetArrayElement<Element>(
					"XPTS",
					false,
					false, 
					false,
					ElementFactories.AutodetectFactory,
					value );
			}
		}

		#endregion

		#region ClearCache
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing both fields forces the arrays to be read again from the dictionary on next
			// access.
			mEntryNames = null;
			mEntryXPTS = null;
		}

		#endregion
	}

	#endregion

#pragma warning restore 1591
}
