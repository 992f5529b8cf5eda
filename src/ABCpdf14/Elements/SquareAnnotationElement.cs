using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	 /// Represents a PDF Square Annotation
	 /// </summary> 
	public class SquareAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the SquareAnnotationElement class.
		/// </summary>
		public SquareAnnotationElement() 
		{
			// Annotations default to indirect objects unless Direct is passed to the relation
			// constructor.
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of the SquareAnnotationElement class holding an existing object.
		/// </summary>
		/// <param name="atom">The atom that will form the nucelus of this new Element.</param>
		/// <param name="host">The indirect object that will host this new Element.</param>
		public SquareAnnotationElement(Atom atom, IndirectObject host)  : this()
		{
			if ( !Assign(atom, host) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.AtomCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SquareAnnotationElement class holding an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object that will be wrapped by this new Element.</param>
		public SquareAnnotationElement(IndirectObject obj)  : this()
		{
			if ( !Assign(obj) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.IndirectObjectCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SquareAnnotationElement class as an indirect object.
		/// </summary>
		/// <param name="relation">An element that will form the context of this new object.</param>
		/// <param name="options">Specifies how the Element is to be created. Clone the Element's context (default), apply it's indirect/direct status or create it directly. </param>
		public SquareAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {            
			if(options == CreationOptions.Indirect )
				Indirect = true; 			
			if(options == CreationOptions.Direct) 
				Indirect = false; 
			Create(relation.Host);
		}
		/// <summary>
		/// Clones the Element.
		/// </summary>
		/// <returns>A copy of the Element, which may then be independently modified without affecting the source.</returns>
		public override System.Object Clone() { return Clone<SquareAnnotationElement>(this,Indirect); }
		internal override void GetRequiredEntries(List<String> entries) 
		{
			base.GetRequiredEntries (entries);			
			// Subtype is the only required entry added to the markup annotation ones.
			entries.AddRange(new string[] {EntryNames.Subtype});
		}				
		/// <summary>
		/// The PDF version in which the specified entry was introduced.
		/// </summary>
		/// <param name="entry">The PDF key for the entry.</param>
		/// <returns>
		/// The minimum PDF version at which this entry became part of the specification.
		/// </returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base versions win; IC was added in PDF 1.4, BE and RD in 1.5 and IT in 1.6.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unversioned) return ver;
			if (entry == EntryNames.Subtype) return PDFVersion.PDF10;
			if (entry == EntryNames.BS) return PDFVersion.PDF10;
			if (entry == EntryNames.IC) return PDFVersion.PDF14;
			if (entry == EntryNames.BE) return PDFVersion.PDF15;
			if (entry == EntryNames.RD) return PDFVersion.PDF15;
			if (entry == EntryNames.IT) return PDFVersion.PDF16;
			return ver;
		}			
		/// <summary>
		/// Validate the content of an element.
		/// </summary>
		/// <param name="validation">A Validation for collecting validation errors.</param>
		public override void Validate(Validation validation)
		{
			try			
			{					
				if (!validation.Start(this)) return;
	            base.Validate(validation);
				ValidationContext = validation;
				validation.Start(EntryNames.Subtype);
				String vSubtype = EntrySubtype;
				if (vSubtype == null) validation.ReportMissingRequiredEntry();
				// The subtype must equal the Square name; null was already reported as missing.
				if ((vSubtype != EntryNames.Square) && (vSubtype != null))
					validation.ReportIncorrectEntryValue(vSubtype);
				validation.Start(EntryNames.BS); 
				BorderStyleElement vBS = EntryBS;
				if (vBS != null) vBS.Validate(validation);
				validation.Start(EntryNames.IC); 
				// Reading EntryIC fills mEntryIC, which the block below relies on when it sets the
				// context.
				IList<double> vIC = EntryIC; int vICc; double vICi;
				if (vIC != null)
				{
					int vICCount = vIC.Count;
					try
					{
						// The array takes this element's context while its items are checked and
						// loses it in the finally block, even if the loop throws.
						mEntryIC.ValidationContext = ValidationContext;
					for (vICc=0; vICc<vICCount; vICc++) 
					{
						vICi = vIC[vICc];
						// Each colour component must lie in 0 to 1; a value of 1.2 or -0.1 is
						// reported separately.
						if (vICi < 0) validation.ReportIncorrectEntryValue(vICi.ToString());
						if (vICi > 1) validation.ReportIncorrectEntryValue(vICi.ToString());
					}

				}
				finally
					{
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start(EntryNames.BE); 
				BorderEffectElement vBE = EntryBE;
				if (vBE != null) vBE.Validate(validation);
				validation.Start(EntryNames.RD); 
				RectangleElement vRD = EntryRD;
				if (vRD != null) vRD.Validate(validation);
				validation.Start(EntryNames.IT); 
				String nill_vIT = EntryIT;
			}
			catch (System.Exception exp)
			{
				validation.ReportException(this,exp);
			}
			finally
            {
                ValidationContext = null; 
				validation.Finish(this);
			}
		}
	/// <summary>
	/// A border style dictionary specifying the width and dash pattern that are used in drawing the annotation.
	/// </summary>
	 /// <para>May be null.</para>
	public BorderStyleElement EntryBS
	{
		get 
		{
			if (mEntryBS == null)
				mEntryBS = GetElement<BorderStyleElement>(EntryNames.BS,false);
			return mEntryBS;
		}
		set 
		{
			mEntryBS = SetElement<BorderStyleElement>(EntryNames.BS,false,null,value);
		}
	}
	/// <summary>
	/// The colour used to fill the interior of the annotation.
	/// </summary>
	 /// <para>All values from 0 to 1 are allowed.</para>
	 /// <para>May be null.</para>
	public IList<double> EntryIC
	{
		get 
		{
			if (mEntryIC == null)
				mEntryIC = GetAtomicArrayElement<double>(EntryNames.IC,false,AtomicTypes.Numbers);
			return mEntryIC;
		}
		set 
		{
			// The current array is passed so the setter can reuse or replace it, and the result
			// becomes the new cache.
			mEntryIC = SetAtomicArrayElement<double>(EntryNames.IC,AtomicTypes.Numbers,mEntryIC,value);
		}
	}
	/// <summary>
	/// A border effect dictionary for creating a cloudy appearance around the annotation.
	/// </summary>
	 /// <para>May be null.</para>
	public BorderEffectElement EntryBE
	{
		get 
		{
			if (mEntryBE == null)
				mEntryBE = GetElement<BorderEffectElement>(EntryNames.BE,false);
			return mEntryBE;
		}
		set 
		{
			mEntryBE = SetElement<BorderEffectElement>(EntryNames.BE,false,null,value);
		}
	}
	/// <summary>
	/// The differences between the annotation's rectangle and the rectangle within which the square is drawn.
	/// </summary>
	 /// <para>May be null.</para>
	public RectangleElement EntryRD
	{
		get 
		{
			if (mEntryRD == null)
				mEntryRD = GetElement<RectangleElement>(EntryNames.RD,false);
			return mEntryRD;
		}
		set 
		{
			mEntryRD = SetElement<RectangleElement>(EntryNames.RD,false,null,value);
		}
	}
	/// <summary>
	/// A name describing the intent of the markup annotation.
	/// </summary>
	 /// <para>May be null.</para>
	public override string EntryIT
	{
		get 
		{
			return GetName(EntryNames.IT);
		}
		set 
		{
			SetName(EntryNames.IT,value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected BorderStyleElement mEntryBS;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryIC;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected BorderEffectElement mEntryBE;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement mEntryRD;
	/// <summary> 
	/// Clear any cached field values.
	/// </summary> 
	public override void ClearCache() 
	{
		// All four cached entries are dropped so they are read again from the dictionary.
		base.ClearCache();
		mEntryBS = null;
		mEntryIC = null;
		mEntryBE = null;
		mEntryRD = null; 
	}   
	}	
}
