/*
 * Wraps a PDF shading dictionary, exposing ShadingType, ColorSpace, Background, BBox and AntiAlias
 * as typed properties and validating them. Assign accepts only dictionary atoms, so the
 * atom-and-host constructor throws for anything else. The color space, background array and
 * bounding box are built on first read and cached in the protected fields until ClearCache resets
 * them, while the number and boolean entries are read fresh each time. Validate walks the entries
 * in a fixed order. It reports missing required entries and out-of-range shading types, and it
 * passes the color space and bounding box on to their own Validate.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class ShadingElement : Element
	{
		#region Fixed Part

		/// <summary>
		/// Cache for EntryColorSpace, built with the color space factory on first read and set back
		/// to null by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ColorSpaceElement mEntryColorSpace;

		/// <summary>
		/// Cached number list behind EntryBackground. Validate borrows it to carry the validation
		/// context while walking it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryBackground;

		/// <summary>
		/// Cached rectangle behind EntryBBox, built without a factory.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected RectangleElement mEntryBBox;

		/// <summary>
		/// Construct a Shading element.
		/// </summary>
		public ShadingElement()
			: base()
			{
			}

		/// <summary>
		/// Construct a Shading element.
		/// </summary>
		/// <param name="atom">Initializing atom.</param>
		/// <param name="host">Host object.</param>
		public ShadingElement( Atom atom, IndirectObject host )
			: this()
			{
			// Assign returns false for an atom that is not a DictAtom, which ends construction
			// here with ArgumentException.
			if ( !Assign( atom, host ) ) throw new ArgumentException( "Invalid Object Assignment" );
			}

		/// <summary>
		/// Construct a Shading element.
		/// </summary>
		/// <param name="obj">Indirect object that should contain a Shading element.</param>
		public ShadingElement( IndirectObject obj )
			: this()
			{
			if ( !Assign( obj ) ) throw new ArgumentException( "Invalid Object Type" );
			}

		/// <summary>
		/// Construct a Shading element.
		/// </summary>
		/// <param name="relation">Containing element.</param>
		/// <param name="options">Direct or indirect option.</param>
		public ShadingElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
			{
			// Only Indirect and Direct change the flag; Default leaves it as constructed. Create
			// reads relation.Host, so relation must not be null.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
			}

		public override bool Assign( Atom atom, IndirectObject host )
			{
			// Both conditions must hold. The type test on Atom runs only after base.Assign has
			// returned true, so it checks what the base call bound.
			return base.Assign( atom, host ) && Atom is DictAtom;
			}

		public override object Clone()
			{
			// The current Indirect setting is passed to the shared clone helper.
			return Element.Clone<ShadingElement>( this, Indirect );
			}
		#endregion

		internal override void GetRequiredEntries( List<String> entries )
			{
			// add for this element

			base.GetRequiredEntries( entries );
			// ShadingType and ColorSpace are appended after whatever the base element requires.
			entries.AddRange( new String[]
				{
				"ShadingType",
				"ColorSpace",
				} );
			}

		public override PDFVersion GetEntryVersion( string entry )
			{
			// The base answer is used whenever it is not None. Names not in the switch below also
			// return None.
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.None ) return version;

			switch ( entry )
				{
				case "ShadingType": version = PDFVersion.PDF10; break;
				case "ColorSpace": version = PDFVersion.PDF10; break;
				case "Background": version = PDFVersion.PDF10; break;
				case "BBox": version = PDFVersion.PDF10; break;
				case "AntiAlias": version = PDFVersion.PDF10; break;
				}
			return version;
			}

		public override void Validate( Validation validation )
			{
			try
				{
				// A refused Start returns early, but the finally block still clears
				// ValidationContext and calls Finish.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

			#region ShadingType

				// this entry is REQUIRED for a Shading annot
				validation.Start( "ShadingType" );
				var entryShadingTypeValue = EntryShadingType;
				if ( entryShadingTypeValue == null )
					{ validation.ReportMissingRequiredEntry(); }
				// Only a present value is range-checked: 1 through 7 pass. Any other value, such
				// as 0 or 8, is reported as its decimal text. A null was already reported as
				// missing above.
				if ( entryShadingTypeValue.HasValue )
					{
					int value = entryShadingTypeValue.GetValueOrDefault();
					switch ( value )
						{
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
						case 7:
							break;

						default:
							validation.ReportIncorrectEntryValue( entryShadingTypeValue.ToString() ); break;
						}
					}

			#endregion
			#region ColorSpace

				// this entry is REQUIRED for a Shading annot
				validation.Start( "ColorSpace" );
				var entryColorSpaceValue = EntryColorSpace;
				if ( entryColorSpaceValue == null )
					{ validation.ReportMissingRequiredEntry(); }
				if ( entryColorSpaceValue != null )
					{
					// The color space checks itself against the same Validation object.
					entryColorSpaceValue.Validate( validation );
					}

			#endregion
			#region Background

				// this entry is OPTIONAL for a Shading annot
				validation.Start( "Background" );
				var entryBackgroundValue = EntryBackground;
				if ( entryBackgroundValue != null )
					{
					try
						{
						// The context sits on the cached array only while it is walked. The
						// finally block clears it even if reading an item throws.
						mEntryBackground.ValidationContext = ValidationContext;
						int entryBackgroundValueCount = entryBackgroundValue.Count; for ( int entryBackgroundValueIndex = 0 ; entryBackgroundValueIndex < entryBackgroundValueCount ; ++entryBackgroundValueIndex )
							{
							var entryBackgroundValueValue = entryBackgroundValue[ entryBackgroundValueIndex ];
							}
						}
					finally { mEntryBackground.ValidationContext = null; }
					}

			#endregion
			#region BBox

				// this entry is OPTIONAL for a Shading annot
				validation.Start( "BBox" );
				var entryBBoxValue = EntryBBox;
				if ( entryBBoxValue != null )
					{
					// The rectangle validates itself only when BBox is present, since this entry
					// is optional.
					entryBBoxValue.Validate( validation );
					}

			#endregion
			#region AntiAlias

				// this entry is OPTIONAL for a Shading annot
				validation.Start( "AntiAlias" );
				var entryAntiAliasValue = EntryAntiAlias;

			#endregion
				}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally
				{
				ValidationContext = null;
				validation.Finish( this );
				}
			}

		#region ShadingType
		public int? EntryShadingType
			{
			get { return GetNum( "ShadingType" ); }
			set { SetNum( "ShadingType", value ); }
			}
		#endregion
		#region ColorSpace
		public ColorSpaceElement EntryColorSpace
			{
			// This lazy read uses the color space factory to build the child element; later gets
			// return the cache.
			get { if ( mEntryColorSpace == null ) mEntryColorSpace = GetElement<ColorSpaceElement>( "ColorSpace", false, ElementFactories.ColorSpaceFactory ); return mEntryColorSpace; }
			set { mEntryColorSpace = SetElement<ColorSpaceElement>( "ColorSpace", false, ElementFactories.ColorSpaceFactory, value ); }
			}
		#endregion
		#region Background
		public IList<double> EntryBackground
			{
			// The list is built from the Background entry restricted to numeric atoms, then
			// cached.
			get { if ( mEntryBackground == null ) mEntryBackground = GetAtomicArrayElement<double>( "Background", false, AtomicTypes.Numbers ); return mEntryBackground; }
			// The current cache is passed in with the new values, and the returned element becomes
			// the new cache.
			set { mEntryBackground = SetAtomicArrayElement<double>( "Background", AtomicTypes.Numbers, mEntryBackground, value ); }
			}
		#endregion
		#region BBox
		public RectangleElement EntryBBox
			{
			// BBox is read without a factory (null) and cached like the other element entries.
			get { if ( mEntryBBox == null ) mEntryBBox = GetElement<RectangleElement>( "BBox", false, null ); return mEntryBBox; }
			set { mEntryBBox = SetElement<RectangleElement>( "BBox", false, null, value ); }
			}
		#endregion
		#region AntiAlias
		public bool? EntryAntiAlias
			{
			// AntiAlias, like ShadingType, is read on every access and has no cache.
			get { return GetBool( "AntiAlias" ); }
			set { SetBool( "AntiAlias", value ); }
			}
		#endregion

		public override void ClearCache()
			{
			base.ClearCache();
			// All three element caches are reset; the next read of each rebuilds it from the atom.
			mEntryColorSpace = null;
			mEntryBackground = null;
			mEntryBBox = null;
			}
		}
	}
