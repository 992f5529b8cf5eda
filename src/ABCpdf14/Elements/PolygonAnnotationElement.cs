/*
 * Wraps a polygon markup annotation dictionary. It adds the vertex list, line endings, border
 * style and effect, interior colour, intent, measure and path entries to what
 * MarkupAnnotationElement provides. Instances default to indirect objects. Each entry is read
 * through a lazily cached wrapper that ClearCache discards. GetEntryVersion maps keys to PDF
 * versions by dispatching on length and then on one character. Validate runs the base checks, then
 * checks each entry in a fixed order and hands nested dictionaries and array items to their own
 * Validate.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
#pragma warning disable 1591

	#region PolygonAnnotationElement

	public class PolygonAnnotationElement : MarkupAnnotationElement
	{
		#region Protected

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<Double> mEntryVertices;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntryLE;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<Double> mEntryIC;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected BorderEffectElement mEntryBE;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntryPath;

		#endregion

		#region Object

		public PolygonAnnotationElement() : base()
		{
			// Annotations default to indirect. Constructors given CreationOptions.Direct override
			// this afterwards.
			Indirect = true;
		}
		public PolygonAnnotationElement( Atom atom, IndirectObject host ) 
			: this()
		{
			// Assign is inherited here; a failed binding surfaces as ArgumentException.
			if ( !Assign( atom, host ) )
			{
				throw new ArgumentException( "invalid reference" );
			}
		}
		public PolygonAnnotationElement( IndirectObject obj ) 
			: this()
		{
			if ( !Assign( obj ) )
			{
				throw new ArgumentException( "invalid reference" );
			}
		}
		/// <summary>
		/// With Default, the indirect setting from the parameterless constructor is kept. The new
		/// dictionary is created in the relation's host.
		/// </summary>
		public PolygonAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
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
		public override object Clone()
		{
			return Element.Clone<PolygonAnnotationElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Subtype and Vertices are added on top of the markup annotation's required keys.
			entries.AddRange( new string[]{ "Subtype", "Vertices" } );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion entryVersion = base.GetEntryVersion( entry );
			if ( entryVersion != 0 )
			{
				return entryVersion;
			}
			// A null key skips the dispatch and returns the base result of 0.
			if ( entry != null )
			{
				// Branching on length and then on one character cuts down the string comparisons.
				// For example, "BE" has length 2 and second character 'E', so only "LE" and "BE"
				// are compared.
				switch ( entry.Length )
				{
					case 7:
						switch ( entry[0] )
						{
							case 'M':
								if ( entry == "Measure" )
								{
									entryVersion = PDFVersion.PDF17;
								}
								break;
							case 'S':
								if ( entry == "Subtype" )
								{
									entryVersion = PDFVersion.PDF10;
								}
								break;
						}
						break;
					case 2:
						// The two-letter keys IC and IT share a first letter, so the second
						// character is used to tell them apart.
						switch ( entry[1] )
						{
							case 'C':
								if ( entry == "IC" )
								{
									entryVersion = PDFVersion.PDF14;
								}
								break;
							case 'E':
								if ( entry == "LE" )
								{
									entryVersion = PDFVersion.PDF10;
								}
								else if ( entry == "BE" )
								{
									entryVersion = PDFVersion.PDF10;
								}
								break;
							case 'S':
								if ( entry == "BS" )
								{
									entryVersion = PDFVersion.PDF10;
								}
								break;
							case 'T':
								if ( entry == "IT" )
								{
									entryVersion = PDFVersion.PDF16;
								}
								break;
						}
						break;
					case 8:
						// Vertices is the only eight-character key, so one comparison decides it.
						if ( entry == "Vertices" )
						{
							entryVersion = PDFVersion.PDF10;
						}
						break;
					case 4:
						if ( entry == "Path" )
						{
							entryVersion = PDFVersion.PDF20;
						}
						break;
				}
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
				// The base markup checks run first, before this element's own context is set.
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Subtype" );
				string s;
				s = EntrySubtype;
				if ( s == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				// Only the name Polygon is accepted. A null Subtype has already been reported as
				// missing and is not reported twice.
				if ( s != "Polygon" && s != null )
				{
					validation.ReportIncorrectEntryValue( s );
				}
				validation.Start( "Vertices" );
				IList<double> vertices = EntryVertices;
				if ( vertices == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( vertices != null )
				{
					int count = vertices.Count;
					try
					{
						mEntryVertices.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; ++i )
						{
							double d = vertices[i];
						}
					}
					finally
					{
						mEntryVertices.ValidationContext = null;
					}
				}
				validation.Start( "LE" );
				// LE is optional, so a missing array is not reported. Each non-null item validates
				// itself.
				ArrayElement<Element> lineEndings = EntryLE;
				if ( lineEndings != null )
				{
					int count = lineEndings.Count;
					try
					{
						mEntryLE.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; ++i )
						{
							Element lineEnding = lineEndings[i];
							if ( lineEnding != null )
							{
								lineEnding.Validate( validation );
							}
						}
					}
					finally
					{
						mEntryLE.ValidationContext = null;
					}
				}
				validation.Start( "BS" );
				// BS and BE are optional nested dictionaries, so each is validated only when
				// present.
				BorderStyleElement borderStyle = EntryBS;
				if ( borderStyle != null )
				{
					borderStyle.Validate( validation );
				}
				validation.Start( "IC" );
				IList<double> interiorColor = EntryIC;
				if ( interiorColor != null )
				{
					int count = interiorColor.Count;
					try
					{
						// Each colour component must lie in 0..1. A component can fail at most one
						// of the two tests, so 1.5 is reported once as "1.5" and -0.2 once as
						// "-0.2".
						mEntryIC.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; ++i )
						{
							double d = interiorColor[i];
							if ( d < 0 )
							{
								validation.ReportIncorrectEntryValue( d.ToString() );
							}
							if ( d > 1 )
							{
								validation.ReportIncorrectEntryValue( d.ToString() );
							}
						}
					}
					finally
					{
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start( "BE" );
				BorderEffectElement borderEffect = EntryBE;
				if ( borderEffect != null )
				{
					borderEffect.Validate( validation );
				}
				validation.Start( "IT" );
				s = EntryIT;
				// The intent must be one of three names. Null means the entry is absent and is
				// accepted, because IT is not required.
				if ( s != "PolygonCloud" && s != "PolylineDimension" && s != "PolygonDimension" && s != null )
				{
					validation.ReportIncorrectEntryValue( s );
				}
				validation.Start( "Measure" );
				MeasureElement measure = EntryMeasure;
				if ( measure != null )
				{
					measure.Validate( validation );
				}
				validation.Start( "Path" );
				// Path items are validated like LE items. An empty array runs no checks.
				ArrayElement<Element> path = EntryPath;
				if ( path != null )
				{
					int count = path.Count;
					try
					{
						mEntryPath.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; ++i )
						{
							Element pathItem = path[i];
							if ( pathItem != null )
							{
								pathItem.Validate( validation );
							}
						}
					}
					finally
					{
						mEntryPath.ValidationContext = null;
					}
				}
			}
			catch ( Exception e )
			{
				// Exceptions are recorded against the element. The finally block then clears the
				// context and finishes validation.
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

		public IList<double> EntryVertices
		{
			get
			{
				// Read as numbers. As with the other getters, an absent entry leaves the field
				// null, so later reads retry the lookup.
				if ( mEntryVertices == null )
				{
					mEntryVertices = GetAtomicArrayElement<double>(
						"Vertices", false,
						AtomicTypes.Numbers );
				}
				return mEntryVertices;
			}
			set
			{
				mEntryVertices = SetAtomicArrayElement<double>(
					"Vertices", 
					AtomicTypes.Numbers,
					mEntryVertices, value );
			}
		}
		public ArrayElement<Element> EntryLE
		{
			get
			{
				if ( mEntryLE == null )
				{
					mEntryLE = GetArrayElement<Element>(
						"LE", false,
						false,
						false,
						ElementFactories.AutodetectFactory );
				}
				return mEntryLE;
			}
			set
			{
				mEntryLE = SetArrayElement<Element>(
					"LE",
					false,
					false, 
					false,
					ElementFactories.AutodetectFactory,
					value );
			}
		}
		public BorderStyleElement EntryBS
		{
			get
			{
				if ( mEntryBS == null )
				{
					mEntryBS = GetElement<BorderStyleElement>( "BS", false );
				}
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>( "BS", false, null, value );
			}
		}
		public IList<double> EntryIC
		{
			get
			{
				if ( mEntryIC == null )
				{
					mEntryIC = GetAtomicArrayElement<double>(
						"IC", false,
						AtomicTypes.Numbers );
				}
				return mEntryIC;
			}
			set
			{
				mEntryIC = SetAtomicArrayElement<double>(
					"IC", 
					AtomicTypes.Numbers,
					mEntryIC, value );
			}
		}
		public BorderEffectElement EntryBE
		{
			get
			{
				if ( mEntryBE == null )
				{
					mEntryBE = GetElement<BorderEffectElement>( "BE", false );
				}
				return mEntryBE;
			}
			set
			{
				mEntryBE = SetElement<BorderEffectElement>( "BE", false, null, value );
			}
		}
		/// <summary>
		/// Reads and writes IT directly as a name on this dictionary, overriding the inherited
		/// accessor.
		/// </summary>
		public override String EntryIT
		{
			get
			{
				return GetName( "IT" );
			}
			set
			{
				SetName( "IT", value );
			}
		}
		public MeasureElement EntryMeasure
		{
			get
			{
				if ( mEntryMeasure == null )
				{
					// Measure uses its own factory rather than autodetection, both when it is read
					// and when it is written.
					mEntryMeasure = GetElement<MeasureElement>( "Measure", false, ElementFactories.MeasureElementFactory );
				}
				return mEntryMeasure;
			}
			set
			{
				mEntryMeasure = SetElement<MeasureElement>( "Measure", false, ElementFactories.MeasureElementFactory, value );
			}
		}
		public ArrayElement<Element> EntryPath
		{
			get
			{
				if ( mEntryPath == null )
				{
					mEntryPath = GetArrayElement<Element>(
						"Path", false,
						false,
						false,
						ElementFactories.AutodetectFactory );
				}
				return mEntryPath;
			}
			set
			{
				mEntryPath = SetArrayElement<Element>(
					"Path",
					false,
					false, 
					false,
					ElementFactories.AutodetectFactory,
					value );
			}
		}

		#endregion

		#region ClearCache
		
		/// <summary>
		/// All seven entry wrappers cached by this class are reset, so the next read rebuilds each
		/// one from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryVertices = null;
			mEntryLE = null;
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryMeasure = null;
			mEntryPath = null;
		}

		#endregion
	}

	#endregion

#pragma warning restore 1591
}
