using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	/// A SquareAnnotationElement wraps a PDF Square Annotation Dictionary.
	/// </summary>
	/// <remarks>
	/// A square annotation shall display a rectangle on the page. When opened, it shall display a pop-up window containing the text of the
	/// associated note.
	/// </remarks>	
	public class SquareAnnotationElement : MarkupAnnotationElement
	{
		#region ** fields
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected BorderEffectElement mEntryBE;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected RectangleElement mEntryRD;
		#endregion	
	
		#region ** ctor
		///<summary>
		/// Overloaded. Constructs a SquareAnnotationElement.
		/// </summary>
		public SquareAnnotationElement()
		{
			// The square annotation defaults to indirect. The relation constructor can change this
			// through CreationOptions.
			Indirect = true;
		}
		///<summary>
		/// Constructs a SquareAnnotationElement from an existing Atom.
		/// </summary>
		/// <param name="atom">An Atom containing a suitable dictionary.</param>
		/// <param name="host">An IndirectObject hosting the Atom.</param>
		public SquareAnnotationElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}
		///<summary>
		/// Constructs a SquareAnnotationElement from an existing IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject containing a suitable dictionary.</param>
		public SquareAnnotationElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}
		///<summary>
		/// SquareAnnotation constructor.
		/// </summary>
		/// <param name="relation">An element that exists in the target indirect object space.</param>
		/// <param name="options">Indicates whether the new element should be direct or indirect.</param>
		public SquareAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		
		///<summary>
		/// Deep copies a SquareAnnotationElement.
		/// </summary>
		///<return>A deep copy of the SquareAnnotationElement.</return>
		public override Object Clone()
		{
			return Clone<SquareAnnotationElement>( this, Indirect );
		}
		#endregion
		
		#region ** implementation
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Subtype is the only entry this class adds to the required list.
			entries.AddRange( new string[] { am.bkh( -420772616 ) } );
		}
		///<inheritdoc/>
		public override PDFVersion GetEntryVersion( string entry )
		{
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown )
				return version;

			// The border style is PDF 1.0 and the interior colour PDF 1.4. Border effect and RD
			// are PDF 1.5, and intent is PDF 1.6. A document using a later entry needs at least
			// that version.
			if      ( entry == am.bkh( -420772616 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420745682 ) )
				version = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420745689 ) )
				version = PDFVersion.PDF14;
			else if ( entry == am.bkh( -420745700 ) )
				version = PDFVersion.PDF15;
			else if ( entry == am.bkh( -420746514 ) )
				version = PDFVersion.PDF15;
			else if ( entry == am.bkh( -420746532 ) )
				version = PDFVersion.PDF16;

			return version;			
		}
		///<inheritdoc/>
		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) )
					return;
				
				base.Validate( validation );
				
				ValidationContext = validation;
				
				validation.Start( am.bkh( -420772616 ) );

				if ( EntrySubtype == null )
					validation.ReportMissingRequiredEntry();

				// Subtype must be the square annotation value. Null is skipped because it was
				// already reported as missing.
				if ( EntrySubtype != am.bkh( -420793436 ) && EntrySubtype != null )
					validation.ReportIncorrectEntryValue( EntrySubtype );

				validation.Start( am.bkh( -420745682 ) );
		
				var SubElement = EntryBS;

				if ( SubElement != null )
					SubElement.Validate( validation );

				validation.Start( am.bkh( -420745689 ) );
		
				// Reading EntryIC fills mEntryIC, which the context assignment below depends on.
				var ArrayElement = EntryIC;

				if ( ArrayElement != null )
				{
					var Count = ArrayElement.Count;
					try
					{
						// The array gets the validation context only for the loop. The finally
						// block always clears it, even if an element read throws.
						mEntryIC.ValidationContext = ValidationContext;
						for ( int i = 0; i < Count; i++ )
						{
							var SubElement2 = ArrayElement[ i ];
							// Each colour component must lie in 0.0 to 1.0 inclusive. For example,
							// [1, 0.5, 2] reports only the 2, and an empty array reports nothing.
							if ( SubElement2 < 0.0 )
								validation.ReportIncorrectEntryValue( SubElement2.ToString() );
							if ( SubElement2 > 1.0 )
								validation.ReportIncorrectEntryValue( SubElement2.ToString() );
						}
					}
					finally { mEntryIC.ValidationContext = null; }
				}

				validation.Start( am.bkh( -420745700 ) );
		
				var SubElement3 = EntryBE;

				if ( SubElement3 != null )
					SubElement3.Validate( validation );

				validation.Start( am.bkh( -420746514 ) );
		
				var SubElement4 = EntryRD;

				if ( SubElement4 != null )
					SubElement4.Validate( validation );

				validation.Start( am.bkh( -420746532 ) );
		
				// EntryIT is read only so that a malformed value throws and is reported through
				// the catch.
				var NameElement = EntryIT;
			}
			catch ( Exception exception )
			{
				validation.ReportException( this, exception );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion
		
		#region ** properties

		///<summary>
		/// A border style dictionary specifying the width and dash pattern that shall be used in drawing the annotation.
		/// Default value: a BorderStyleElement with default values
		/// </summary>
		public BorderStyleElement EntryBS { get { return mEntryBS ?? ( mEntryBS = GetElement<BorderStyleElement>( am.bkh( -420745682 ), false ) ); } set { mEntryBS = SetElement<BorderStyleElement>( am.bkh( -420745682 ), false, null, value ); } }
		///<summary>
		/// An array of numbers in the range 0.0 to 1.0, representing a colour used for the interior of the annotation’s square. The number of array elements shall determine the colour space in which the colour shall be defined: 0 - No colour; transparent
		/// 1 - DeviceGray; 3 - DeviceRGB; 4 - DeviceCMYK
		/// Type Array
		/// </summary>
		public IList<double> EntryIC { get { return mEntryIC ?? ( mEntryIC = GetAtomicArrayElement<double>( am.bkh( -420745689 ), false, AtomicTypes.Numbers ) ); } set { mEntryIC = SetAtomicArrayElement<double>( am.bkh( -420745689 ), AtomicTypes.Numbers, mEntryIC, value ); } }
		///<summary>
		/// A border effect dictionary that shall be used in conjunction with the border style dictionary
		/// Default value: a BorderEffectElement with default values
		/// </summary>
		public BorderEffectElement EntryBE { get { return mEntryBE ?? ( mEntryBE = GetElement<BorderEffectElement>( am.bkh( -420745700 ), false ) ); } set { mEntryBE = SetElement<BorderEffectElement>( am.bkh( -420745700 ), false, null, value ); } }
		///<summary>
		/// A set of four numbers describing the numerical differences between two rectangles: the rect entry of the annotation and the actual boundaries of the underlying square
		/// A RectangleElement
		/// </summary>
		public RectangleElement EntryRD { get { return mEntryRD ?? ( mEntryRD = GetElement<RectangleElement>( am.bkh( -420746514 ), false ) ); } set { mEntryRD = SetElement<RectangleElement>( am.bkh( -420746514 ), false, null, value ); } }
		///<summary>
		/// The intent of the annotation.
		/// Type Name
		/// </summary>
		public override string EntryIT { get { return GetName( am.bkh( -420746532 ) ); } set { SetName( am.bkh( -420746532 ), value ); } }
		#endregion

		#region ** ClearCache
		///<inheritdoc/>
		public override void ClearCache()
		{
			// All four cached sub-element wrappers are dropped, so they are rebuilt from the
			// current dictionary on their next access.
			base.ClearCache();
			
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}
		#endregion
	}
}
