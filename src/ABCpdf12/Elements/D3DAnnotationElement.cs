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
	/// A <see cref="D3DAnnotationElement">D3D annotation</see> provides interaction with a 3D artwork.
	/// </summary>
	public class D3DAnnotationElement : AnnotationElement
	{
		// Fields.
    
		/// <summary>
		/// The <c>3DD</c> entry of the D3D annotation dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		Element mEntry3DD;
    
		/// <summary>
		/// The <c>3DV</c> entry of the D3D annotation dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		Element mEntry3DV;
    
		/// <summary>
		/// The <c>3DA</c> entry of the D3D annotation dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		D3DActivationElement mEntry3DA;
    
		/// <summary>
		/// The <c>3DB</c> entry of the D3D annotation dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		RectangleElement mEntry3DB;
    
		/// <summary>
		/// The <c>3DU</c> entry of the D3D annotation dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		D3DUnitsElement mEntry3DU;
    
		/// <summary>
		/// The <c>GEO</c> entry of the D3D annotation dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		Element mEntryGEO;
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationElement"/> class.
		/// </summary>
		/// <remarks>The resulting object is indirect by default.</remarks>
		public
		D3DAnnotationElement()
		{
			// Every annotation built by any constructor starts indirect; the relation constructor
			// can switch this off afterwards with CreationOptions.Direct.
			Indirect=true;
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationElement"/> class, from an existing atom.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The assigned atom's host.</param>
		public
		D3DAnnotationElement( Atom atom,IndirectObject host ) : this()
		{
			// A failed Assign leaves the element unusable, so construction is aborted rather than
			// returning a half-built object.
			if( !Assign( atom,host ) ) throw new ArgumentException( XSettings.InvariantUsage("invalid atom/host") );
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationElement"/> class, from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to assign.</param>
		public
		D3DAnnotationElement( IndirectObject obj ) : this()
		{
			if( !Assign( obj ) ) throw new ArgumentException( XSettings.InvariantUsage("invalid object") );
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationElement"/> class, from an existing indirect object.
		/// </summary>
		/// <param name="relation">An <see cref="Element"/> whose host will own the created object.</param>
		/// <param name="options"><see cref="CreationOptions">Options</see> that determine whether the new object is direct or indirect.</param>
		/// <remarks>No copying takes place. The new object only takes on the indirect attribute of the options.</remarks>
		public
		D3DAnnotationElement( Element relation, CreationOptions options=CreationOptions.Default ) : this()
		{
			// Default leaves the indirect flag set by the parameterless constructor, so this
			// annotation is indirect unless Direct is passed explicitly.
			if( options == CreationOptions.Indirect ) Indirect=true;
			if( options == CreationOptions.Direct ) Indirect=false;
			// The new dictionary is created in the relation's host; the relation itself is not
			// modified or linked to it.
			Create(relation.Host);
		}
    
		/// <summary>
		/// Clone this object.
		/// </summary>
		/// <returns>A cloned object.</returns>
		public override
		object Clone()
		{
			return Clone<D3DAnnotationElement>(this,Indirect);
		}
    
		/// <summary>
		/// Get the list of required entries.
		/// </summary>
		/// <returns>The list of entries.</returns>
		internal override
		void GetRequiredEntries( List<String> entries )
		{
			base.GetRequiredEntries( entries );
			// The base class entries come first, then Subtype and 3DD, so a duplicate name is
			// possible if the base already lists Subtype.
			entries.AddRange( new String[] { XSettings.InvariantString("Subtype"),XSettings.InvariantString("3DD") } );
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
			// A later version reported by the base class wins; the local table is consulted only
			// when the base answers PDF10.
			if( result != PDFVersion.PDF10 ) return result;
			switch( entry )
			{
				case "Subtype": return PDFVersion.PDF10;
				case "3DD": return PDFVersion.PDF10;
				case "3DV": return PDFVersion.PDF10;
				case "3DA": return PDFVersion.PDF10;
				case "3DI": return PDFVersion.PDF10;
				case "3DB": return PDFVersion.PDF10;
				// Of the 3D entries only 3DU and GEO need a newer version; every other listed
				// name, and any unknown name, is accepted from PDF10.
				case "3DU": return PDFVersion.PDF17Extension3;
				case "GEO": return PDFVersion.PDF20;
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
				// Start returning false means this object is already being or has been validated,
				// so the method returns without reporting; the finally block still calls Finish.
				if( !validation.Start( this ) ) return;
				base.Validate( validation );
				// The context is set after base validation and cleared in finally, so child
				// getters can report into it only during this call.
				ValidationContext=validation;
            
				validation.Start( XSettings.InvariantString("Subtype") );
				{
					String Subtype=EntrySubtype; 
					if( Subtype == null ) validation.ReportMissingRequiredEntry();
					// A missing Subtype is reported once as missing, not also as an incorrect
					// value, because null is excluded here.
					if( Subtype != XSettings.InvariantString("3D") && Subtype != null ) validation.ReportIncorrectEntryValue(Subtype);
				}
            
				validation.Start( XSettings.InvariantString("3DD") );
				{
					Element item=Entry3DD;
					if( item != null )item.Validate( validation );
				}
            
				validation.Start( XSettings.InvariantString("3DV") );
				{
					Element @ref=Entry3DV;
					if( @ref!=null && @ref.Atom is NumAtom ) { NumAtom num=@ref.Atom as NumAtom; double dnum=num.Num; }
					if( @ref!=null && @ref.Atom is NameAtom ) {
						NameAtom name=@ref.Atom as NameAtom; String text=name.Text;
						if( text != XSettings.InvariantString("F") && text != XSettings.InvariantString("L") && text != XSettings.InvariantString("D") && text != null ) validation.ReportIncorrectEntryValue( text );
					}

					if( @ref!=null && @ref.Atom is StringAtom ) { StringAtom str=@ref.Atom as StringAtom; String text=str.Text; }
					if( @ref !=  null && @ref != null )@ref.Validate( validation );
				}            
				validation.Start( XSettings.InvariantString("3DA") );
				{
					D3DActivationElement item=Entry3DA;
					if( item != null )item.Validate( validation );
				}
            
				validation.Start( XSettings.InvariantString("3DI") );				
				// 3DI is read only so that a wrongly typed value surfaces through the getter; no
				// value is rejected here.
				Boolean?  _3DI=Entry3DI;
			
				validation.Start( XSettings.InvariantString("3DB") );
				{
					RectangleElement Rectangle=Entry3DB;
					if( Rectangle != null )Rectangle.Validate( validation );
				}
            
				validation.Start( XSettings.InvariantString("3DU") );
				{
					D3DUnitsElement units=Entry3DU;
					if( units != null )units.Validate( validation );
				}
			
				validation.Start( XSettings.InvariantString("GEO") );
				{
					Element geometry=EntryGEO;
					if( geometry != null )geometry.Validate( validation );
				}            
			}
			catch( Exception thrown )
			{
				// Any exception from a child getter or validator is recorded against this
				// annotation instead of propagating, so validation of other objects can continue.
				validation.ReportException( this,thrown );
			}
			finally
			{		
				ValidationContext=null;
				validation.Finish( this );
			}
		}
    
		/// <summary>
		/// 3D stream or external reference.
		/// </summary>
		public Element Entry3DD
		{
			get
			{			
				if( mEntry3DD == null ) 
				{
					Atom atom=DictAtom[XSettings.InvariantString("3DD")];
					Atom resolved=Host.Resolve(atom);
					if( resolved != null )
					{
						// A 3DD dictionary with no Length entry, that is not a stream, is treated as an
						// external reference; anything else, including a stream, is wrapped as a 3D stream.
						if(resolved is DictAtom && (resolved as DictAtom)[XSettings.InvariantString("Length")]==null ) mEntry3DD=GetElement<D3DReferenceElement>(XSettings.InvariantString("3DD"),false,null);
						else mEntry3DD=GetElement<D3DStreamElement>(XSettings.InvariantString("3DD"),false,null);
					}
				}
			
				return mEntry3DD;
			}
		
			set 
			{ 
				// The runtime type of the value picks the wrapper; an unrecognised element goes
				// through the autodetect factory and null removes the entry.
				if( value is D3DReferenceElement ) mEntry3DD=SetElement<D3DReferenceElement>(XSettings.InvariantString("3DD"),false,null,value as D3DReferenceElement );
				else if( value is D3DStreamElement ) mEntry3DD=SetElement<D3DStreamElement>(XSettings.InvariantString("3DD"),false,null,value as D3DStreamElement );
				else mEntry3DD = value!=null ? SetElement<Element>(XSettings.InvariantString("3DD"),false,ElementFactories.AutodetectFactory,value) : SetElement<Element>(XSettings.InvariantString("3DD"),false,null,null) ;			}
		}
    
		/// <summary>
		/// (Optional) View index or 3D stream of initial view or default view.
		/// </summary>
		public Element Entry3DV
		{
			get
			{			
				if( mEntry3DV == null ) 
				{
					Atom atom=DictAtom[XSettings.InvariantString("3DV")];
					Atom resolved=Host.Resolve(atom);
					if( resolved != null )
					{
						// Numbers, names and strings are kept as plain elements around the
						// unresolved atom, so an indirect reference is preserved; only other
						// values become a view.
						if(resolved is Atoms.NumAtom ) mEntry3DV=new Element(atom,Host);
						else if(resolved is Atoms.NameAtom ) mEntry3DV=new Element(atom,Host);
						else if(resolved is Atoms.StringAtom ) mEntry3DV=new Element(atom,Host);
						else mEntry3DV=GetElement<D3DViewElement>(XSettings.InvariantString("3DV"),false,null);
					}
				}
			
				return mEntry3DV;
			}
		
			set 
			{ 
				// Primitive atoms are tested before the D3DViewElement type, so a view element
				// wrapping a number, name or string is stored as a plain element.
				if( value != null && value.Atom is Atoms.NumAtom ) mEntry3DV=SetElement<Element>(XSettings.InvariantString("3DV"),false,ElementFactories.AutodetectFactory,value);
				else if( value != null && value.Atom is Atoms.NameAtom ) mEntry3DV=SetElement<Element>(XSettings.InvariantString("3DV"),false,ElementFactories.AutodetectFactory,value);
				else if( value != null && value.Atom is Atoms.StringAtom ) mEntry3DV=SetElement<Element>(XSettings.InvariantString("3DV"),false,ElementFactories.AutodetectFactory,value);
				else if( value is D3DViewElement ) mEntry3DV=SetElement<D3DViewElement>(XSettings.InvariantString("3DV"),false,null,value as D3DViewElement );
				else mEntry3DV = value!=null ? SetElement<Element>(XSettings.InvariantString("3DV"),false,ElementFactories.AutodetectFactory,value) : SetElement<Element>(XSettings.InvariantString("3DV"),false,null,null) ;			}
		}
    
		/// <summary>
		/// (Optional) The activation dictionary that shall specify the times at which the 3D artwork shall be activated and how it shall be presented when activated.
		/// </summary>
		public D3DActivationElement Entry3DA
		{
			get
			{			
				// The child is read once and cached; ClearCache must be called to pick up changes
				// made directly to the dictionary.
				if( mEntry3DA == null )mEntry3DA=GetElement<D3DActivationElement>(XSettings.InvariantString("3DA"),false,null);
				return mEntry3DA;
			}		
			set 
			{
				mEntry3DA=SetElement<D3DActivationElement>(XSettings.InvariantString("3DA"),false,null,value);
			}
		}
    
		/// <summary>
		/// (Optional) Whether the user may interact with the 3D artwork.
		/// </summary>
		public Boolean? Entry3DI
		{
			get{ return GetBool(XSettings.InvariantString("3DI")); }			
			set { SetBool(XSettings.InvariantString("3DI"),value); }
		}
    
		/// <summary>
		/// (Optional) The rectangle, in default user space units, that shall specify the position of the annotation on the page.
		/// </summary>
		public RectangleElement Entry3DB
		{
			get
			{			
				if( mEntry3DB == null )mEntry3DB=GetElement<RectangleElement>(XSettings.InvariantString("3DB"),false,null);
				return mEntry3DB;
			}		
			set 
			{
				mEntry3DB=SetElement<RectangleElement>(XSettings.InvariantString("3DB"),false,null,value);
			}
		}
    
		/// <summary>
		/// (Optional) Units adjustments for 3D artwork.
		/// </summary>
		public D3DUnitsElement Entry3DU
		{
			get
			{			
				if( mEntry3DU == null )mEntry3DU=GetElement<D3DUnitsElement>(XSettings.InvariantString("3DU"),false,null);
				return mEntry3DU;
			}		
			set 
			{
				mEntry3DU=SetElement<D3DUnitsElement>(XSettings.InvariantString("3DU"),false,null,value);
			}
		}
    
		/// <summary>
		/// (Optional) A geospatial vector geometry coordinate specification as defined by ISO 19114-1:2011 for all or part of the 3D artwork that shall uniquely identify Earth locations associated with the 3D artwork.
		/// </summary>
		public Element EntryGEO
		{
			get
			{			
				if( mEntryGEO == null )mEntryGEO=GetElement<Element>(XSettings.InvariantString("GEO"),false,null);
				return mEntryGEO;
			}		
			set 
			{
				mEntryGEO=SetElement<Element>(XSettings.InvariantString("GEO"),false,null,value);
			}
		}
    
		/// <summary>
		/// Clear all cached elements, retaining a copy on disk if changed.
		/// </summary>
		public override
		void ClearCache()
		{
			base.ClearCache();
			// Every cached child is dropped so the next getter rereads its entry; a new cached
			// field must also be cleared here.
			mEntry3DD=null;
			mEntry3DV=null;
			mEntry3DA=null;
			mEntry3DB=null;
			mEntry3DU=null;
			mEntryGEO=null;
		}    
	}
}
