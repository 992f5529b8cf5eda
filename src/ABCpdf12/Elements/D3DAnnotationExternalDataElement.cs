using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using static WebAlvetor.ABCpdf12.Atoms.Atom;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A <see cref="D3DAnnotationExternalDataElement">D3D Annotation external data</see> provides interaction with a 3D artwork.
	/// </summary>
	public class D3DAnnotationExternalDataElement : ExternalDataElement
	{
		// Fields.
    
		/// <summary>
		/// The <c>3DA</c> entry of the D3D annotation external data dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		Element mEntry3DA;
    
		/// <summary>
		/// The <c>3DV</c> entry of the D3D annotation external data dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected
		D3DViewElement mEntry3DV;
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationExternalDataElement"/> class.
		/// </summary>
		public
		D3DAnnotationExternalDataElement()
		{
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationExternalDataElement"/> class, from an existing atom.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The assigned atom's host.</param>
		public
		D3DAnnotationExternalDataElement( Atom atom,IndirectObject host ) : this()
		{
			// A failed Assign aborts construction instead of leaving an element with no
			// dictionary.
			if( !Assign( atom,host ) ) throw new ArgumentException( XSettings.InvariantUsage("invalid atom/host") );
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationExternalDataElement"/> class, from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to assign.</param>
		public
		D3DAnnotationExternalDataElement( IndirectObject obj ) : this()
		{
			if( !Assign( obj ) ) throw new ArgumentException( XSettings.InvariantUsage("invalid object") );
		}
    
		/// <summary>
		/// Constructs the <see cref="D3DAnnotationExternalDataElement"/> class, from an existing indirect object.
		/// </summary>
		/// <param name="relation">An <see cref="Element"/> whose host will own the created object.</param>
		/// <param name="options"><see cref="CreationOptions">Options</see> that determine whether the new object is direct or indirect.</param>
		/// <remarks>No copying takes place. The new object only takes on the indirect attribute of the options.</remarks>
		public
		D3DAnnotationExternalDataElement( Element relation, CreationOptions options=CreationOptions.Default ) : this()
		{
			// Unlike the annotation, the parameterless constructor sets no indirect flag, so
			// Default keeps whatever the base class chose.
			if( options == CreationOptions.Indirect ) Indirect=true;
			if( options == CreationOptions.Direct ) Indirect=false;
			Create(relation.Host);
		}
    
		/// <summary>
		/// Clone this object.
		/// </summary>
		/// <returns>A cloned object.</returns>
		public override
		object Clone()
		{
			return Clone<D3DAnnotationExternalDataElement>(this,Indirect);
		}
    
		/// <summary>
		/// Get the list of required entries.
		/// </summary>
		/// <returns>The list of entries.</returns>
		internal override
		void GetRequiredEntries( List<String> entries )
		{
			base.GetRequiredEntries( entries );
			// 3DA and 3DV are listed as required here even though their property summaries
			// describe 3DA as optional.
			entries.AddRange( new String[] { XSettings.InvariantString("Subtype"),XSettings.InvariantString("3DA"),XSettings.InvariantString("3DV") } );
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
			// The base class result takes priority; every entry listed here is legal from PDF10.
			if( result != PDFVersion.PDF10 ) return result;
			switch( entry )
			{
				case "Subtype": return PDFVersion.PDF10;
				case "3DA": return PDFVersion.PDF10;
				case "3DV": return PDFVersion.PDF10;
				case "MD5": return PDFVersion.PDF10;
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
            
				validation.Start( XSettings.InvariantString("Subtype") );
				{
					String Subtype=EntrySubtype; 
					if( Subtype == null ) validation.ReportMissingRequiredEntry();
					// Only the name 3DM is accepted as Subtype; a missing Subtype is reported as
					// missing rather than incorrect.
					if( Subtype != XSettings.InvariantString("3DM") && Subtype != null ) validation.ReportIncorrectEntryValue(Subtype);
				}
            
				validation.Start( XSettings.InvariantString("3DA") );
				{
					Element @ref=Entry3DA;
					// A string 3DA is read but its text is not checked; both strings and
					// annotation dictionaries are passed to Validate.
					if( @ref!=null && @ref.Atom is StringAtom ) { StringAtom str=@ref.Atom as StringAtom; String text=str.Text; }
					if( @ref !=  null && @ref != null )@ref.Validate( validation );
				}            
				validation.Start( XSettings.InvariantString("3DV") );
				{
					D3DViewElement item=Entry3DV;
					// 3DV is reported as missing only here; a missing 3DA produces no report.
					if( item == null ) validation.ReportMissingRequiredEntry();
					if( item != null )item.Validate( validation );
				}
            
				validation.Start( XSettings.InvariantString("MD5") );
            
				// MD5 is read only so that a wrongly typed entry surfaces through the getter; its
				// length and content are not checked.
				String MD5=EntryMD5;			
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
		/// (Optional) Content identifier or 3D stream of initial activation state.
		/// </summary>
		public Element Entry3DA
		{
			get
			{			
				if( mEntry3DA == null ) 
				{
					Atom atom=DictAtom[XSettings.InvariantString("3DA")];
					Atom resolved=Host.Resolve(atom);
					if( resolved != null )
					{
						// A string 3DA stays a plain element around the unresolved atom; any other
						// value is wrapped as a 3D annotation.
						if(resolved is Atoms.StringAtom ) mEntry3DA=new Element(atom,Host);
						else mEntry3DA=GetElement<D3DAnnotationElement>(XSettings.InvariantString("3DA"),false,null);
					}
				}
			
				return mEntry3DA;
			}
		
			set 
			{ 
				// The string check comes first, so the annotation branch applies only to values
				// whose atom is not a string.
				if( value != null && value.Atom is Atoms.StringAtom ) mEntry3DA=SetElement<Element>(XSettings.InvariantString("3DA"),false,ElementFactories.AutodetectFactory,value);
				else if( value is D3DAnnotationElement ) mEntry3DA=SetElement<D3DAnnotationElement>(XSettings.InvariantString("3DA"),false,null,value as D3DAnnotationElement );
				else mEntry3DA = value!=null ? SetElement<Element>(XSettings.InvariantString("3DA"),false,ElementFactories.AutodetectFactory,value) : SetElement<Element>(XSettings.InvariantString("3DA"),false,null,null) ;			}
		}
    
		/// <summary>
		/// View index or stream specifying initial 3D view.
		/// </summary>
		public D3DViewElement Entry3DV
		{
			get
			{			
				if( mEntry3DV == null )mEntry3DV=GetElement<D3DViewElement>(XSettings.InvariantString("3DV"),false,null);
				return mEntry3DV;
			}		
			set 
			{
				mEntry3DV=SetElement<D3DViewElement>(XSettings.InvariantString("3DV"),false,null,value);
			}
		}
    
		/// <summary>
		/// MD5 digest that shall represent the 3D artwork to which this annotation refers.
		/// </summary>
		public String EntryMD5
		{
			get{ return GetString(XSettings.InvariantString("MD5")); }			
			set { SetString(XSettings.InvariantString("MD5"),value); }
		}
    
		/// <summary>
		/// Clear all cached elements, retaining a copy on disk if changed.
		/// </summary>
		public override
		void ClearCache()
		{
			base.ClearCache();
			// Both cached children are dropped so that the next getter rereads the dictionary.
			mEntry3DA=null;
			mEntry3DV=null;
		}    
	}
}
