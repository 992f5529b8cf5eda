using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Drawing;
using System.Drawing.Imaging;
using static WebAlvetor.ABCpdf12.Atoms.Atom;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A <see cref="D3DBackgroundElement">D3D View Background</see> provides a background color for a 3D view.
	/// </summary>
	public class D3DBackgroundElement : Element
	{
		// Fields.
    
		/// <summary>
		/// The <c>C</c> entry of the D3D view background dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		AtomicArrayElement<Double> mEntryC;
    
		/// <summary>
		/// Constructs the <see cref="D3DBackgroundElement"/> class.
		/// </summary>
		public
		D3DBackgroundElement()
		{
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DBackgroundElement"/> class, from an existing atom.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The assigned atom's host.</param>
		public
		D3DBackgroundElement( Atom atom,IndirectObject host ) : this()
		{
			if( !Assign( atom,host ) ) throw new ArgumentException( XSettings.InvariantUsage("invalid atom/host") );
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DBackgroundElement"/> class, from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to assign.</param>
		public
		D3DBackgroundElement( IndirectObject obj ) : this()
		{
			if( !Assign( obj ) ) throw new ArgumentException( XSettings.InvariantUsage("invalid object") );
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DBackgroundElement"/> class, from an existing indirect object.
		/// </summary>
		/// <param name="relation">An <see cref="Element"/> whose host will own the created object.</param>
		/// <param name="options"><see cref="CreationOptions">Options</see> that determine whether the new object is direct or indirect.</param>
		/// <remarks>No copying takes place. The new object only takes on the indirect attribute of the options.</remarks>
		public
		D3DBackgroundElement( Element relation, CreationOptions options=CreationOptions.Default ) : this()
		{
			// Default leaves the indirect flag as the base class constructor set it.
			if( options == CreationOptions.Indirect ) Indirect=true;
			if( options == CreationOptions.Direct ) Indirect=false;
			Create(relation.Host);
		}
    
		/// <summary>
		/// Assign to the object from an existing <see cref="Atom"/> and host document.
		/// </summary>
		/// <param name="atom">The base document's <see cref="Atom"/>.</param>
		/// <param name="host">The supporting <see cref="ABCpdf12.Atoms.Atom"/> host.</param>
		/// <returns>True if successful, false otherwise.</returns>
		/// <seealso cref="Atom"/>
		public override
		Boolean Assign( Atom atom, IndirectObject host )
		{
			// Assign also fails when the atom is not a dictionary, so the atom constructor throws
			// for arrays, numbers and other values.
			return base.Assign( atom,host ) && Atom is DictAtom;
		}
    
		/// <summary>
		/// Clone this object.
		/// </summary>
		/// <returns>A cloned object.</returns>
		public override
		object Clone()
		{
			return Clone<D3DBackgroundElement>(this,Indirect);
		}
    
		/// <summary>
		/// Get the PDF version where an entry became legal.
		/// </summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public override
		PDFVersion GetEntryVersion( String entry )
		{
			PDFVersion result=base.GetEntryVersion( entry );
			// A later version from the base class wins; every entry in this table is legal from
			// PDF10.
			if( result != PDFVersion.PDF10 ) return result;
			switch( entry )
			{
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "CS": return PDFVersion.PDF10;
				case "C": return PDFVersion.PDF10;
				case "EA": return PDFVersion.PDF10;
				default : return PDFVersion.PDF10;
			}
		}
    
    
		/// <summary>
		/// Validate this object.
		/// </summary>
		/// <param name="validation">Validation results and options.</param>
		/// <remarks>Can be extended to validate properties that require special support.</remarks>
		public override
		void Validate( Validation validation )
		{
			try
			{
				if( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext=validation;
            
				validation.Start( XSettings.InvariantString("Type") );
				{
					String Type=EntryType; 
					// Type and Subtype are optional here: null passes, and any other value than
					// 3DBG or SC is reported.
					if( Type != XSettings.InvariantString("3DBG") && Type != null ) validation.ReportIncorrectEntryValue(Type);
				}
            
				validation.Start( XSettings.InvariantString("Subtype") );
				{
					String Subtype=EntrySubtype; 
					if( Subtype != XSettings.InvariantString("SC") && Subtype != null ) validation.ReportIncorrectEntryValue(Subtype);
				}
            
				validation.Start( XSettings.InvariantString("CS") );
				{
					String CS=EntryCS; 
					// CS is optional; any name other than Linear is reported.
					if( CS != XSettings.InvariantString("Linear") && CS != null ) validation.ReportIncorrectEntryValue(CS);
				}
            
				validation.Start( XSettings.InvariantString("C") );
            
				{			
					// Reading EntryC creates mEntryC, so the field is non-null inside the block
					// only because data is non-null.
					IList<Double> data=EntryC;
					if( data!=null )
					{
						Int32 count=data.Count;
						try
						{
							// The array gets the validation context only for this loop, so
							// problems found while reading items go into this report; the finally
							// clears it again.
							mEntryC.ValidationContext=ValidationContext;
							// Each item is only read, so a non-numeric member can surface through
							// the array; neither the count of three nor the 0 to 1 range is
							// checked.
							for( int Cid=0; Cid < count; Cid++ )
							{
								Double C=data[Cid];
							}
						}
						finally
						{
							mEntryC.ValidationContext=null;
						}
					}
				}            
				validation.Start( XSettings.InvariantString("EA") );
				
				// EA is read only to expose a wrongly typed value; absence means the documented
				// default of false.
				Boolean?  EA=EntryEA;			
			}
			catch( Exception thrown )
			{
				validation.ReportException( this,thrown );
			}
			finally
			{		
				ValidationContext=null;
				validation.Finish( this );
			}
		}
    
		/// <summary>
		/// (Optional) The type of the dictionary. Shall be 3DBG, if present.
		/// </summary>
		public String EntryType
		{
			get{ return GetName(XSettings.InvariantString("Type")); }			
			set { SetName(XSettings.InvariantString("Type"),value); }
		}
    
		/// <summary>
		/// Shall be SC.
		/// </summary>
		public String EntrySubtype
		{
			get{ return GetName(XSettings.InvariantString("Subtype")); }			
			set { SetName(XSettings.InvariantString("Subtype"),value); }
		}
    
		/// <summary>
		/// Value shall be Linear.
		/// </summary>
		public String EntryCS
		{
			get{ return GetName(XSettings.InvariantString("CS")); }			
			set { SetName(XSettings.InvariantString("CS"),value); }
		}
    
		/// <summary>
		/// Color array of exactly three elements, with range is 0.0–1.0.
		/// </summary>
		public IList<Double> EntryC
		{
			get
			{			
				// The array is created once from the C entry with numeric atoms and then cached
				// until ClearCache.
				if( mEntryC == null )mEntryC=GetAtomicArrayElement<Double>(XSettings.InvariantString("C"),false,AtomicTypes.Numbers);
				return mEntryC;
			}	
			// The setter gets the current cached array so it can be reused or replaced, and the
			// returned element becomes the new cache.
			set { mEntryC=SetAtomicArrayElement(XSettings.InvariantString("C"),AtomicTypes.Numbers,mEntryC,value); }
		}
    
		/// <summary>
		/// (Optional) Specifies whether the artwork shall be rendered against this background (that is, color) or not, when an area heap is present. Default value: false.
		/// </summary>
		public Boolean? EntryEA
		{
			get{ return GetBool(XSettings.InvariantString("EA")); }			
			set { SetBool(XSettings.InvariantString("EA"),value); }
		}
    
		/// <summary>
		/// Clear all cached elements, retaining a copy on disk if changed.
		/// </summary>
		public override
		void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached array makes the next EntryC read rebuild it from the dictionary.
			mEntryC=null;
		}    
	}
}
