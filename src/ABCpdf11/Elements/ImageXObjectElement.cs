using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An image <see cref="XObjectElement"/>.
  /// </summary>
  public class ImageXObjectElement : XObjectElement
  {
    /// <summary>
    /// Creates an indirect entry.
    /// </summary>
    public ImageXObjectElement ()
    {
      // Image objects are created as separate indirect objects by default; the relation
      // constructor can still override this through CreationOptions.
      Indirect = true; // default indirect
    }

    /// <summary>
    /// Creates an element from an atom and host object.
    /// </summary>
    public ImageXObjectElement (Atom atom, IndirectObject host) : this ()
    { 
      // Assign returns false when the atom cannot back this element, so construction fails rather
      // than leaving an unbound wrapper.
      if ( !Assign (atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
    }

    /// <summary>
    /// Creates an element from an indirect object.
    /// </summary>
    public ImageXObjectElement (IndirectObject obj) : this ()
    {
      if ( !Assign (obj) ) throw new System.ArgumentException (am.bkh(-420744436));
    }

    /// <summary>
    /// Creates an element from a relation.
    /// </summary>
    public ImageXObjectElement (Element relation, CreationOptions options = CreationOptions.Default) : this ()
    {
      // CreationOptions.Default leaves the indirect setting made by the parameterless constructor
      // in place, so the new object is indirect.
      if ( options == CreationOptions.Indirect ) Indirect = true;
      if ( options == CreationOptions.Direct ) Indirect = false;
      // The new object is created in the relation's host document, so both elements share one
      // document.
      Create (relation.Host);
    }

    /// <summary>
    /// <see cref="Element.Clone"/>
    /// </summary>
    public override object Clone()
    {
      // The clone keeps the same direct or indirect form as this element.
      return Clone (this, Indirect); 
    }


    /// <summary>
    /// Adds this type's required keys after the base class keys, so inherited keys are written
    /// first.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // These keys are written in the order given here; reordering the array changes output order.
      entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420763248), am.bkh(-420763252), am.bkh(-420759576), am.bkh(-420763143), am.bkh(-420762931), am.bkh(-420795098), am.bkh(-420805212), am.bkh(-420743809) }); // Order of these must be PDFA/PDFX order of entries, NOT alphabetical, so output is in correct order.
    }

    /// <summary>
    /// <see cref="Element.GetEntryVersion"/>
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version known to the base class takes precedence, so keys shared with the base are never
      // re-rated here.
      PDFVersion inherited = base.GetEntryVersion(entry);
      if (inherited != 0) return inherited;

      // Each key maps to the earliest format version that defines it; a key not listed here falls
      // through to zero, meaning unknown.
      if (entry == am.bkh(-420772616)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420763248)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420763252)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420759576)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420763143)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420795116)) return PDFVersion.PDF11;
      if (entry == am.bkh(-420762915)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420762931)) return PDFVersion.PDF13;
      if (entry == am.bkh(-420795135)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420795037)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420795022)) return PDFVersion.PDF13;
      if (entry == am.bkh(-420763084)) return PDFVersion.PDF14;
      if (entry == am.bkh(-420795098)) return PDFVersion.PDF15;
      // The deprecation flag is OR-ed into the version, so callers must test bits rather than
      // compare for equality.
      if (entry == am.bkh(-420805212)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
      if (entry == am.bkh(-420743809)) return PDFVersion.PDF13;
      if (entry == am.bkh(-420805436)) return PDFVersion.PDF13;
      if (entry == am.bkh(-420795699)) return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
      if (entry == am.bkh(-420746297)) return PDFVersion.PDF14;
      if (entry == am.bkh(-420743704)) return PDFVersion.PDF15;
      // These keys need an extension level of 1.7, not a plain version number.
      if (entry == am.bkh(-420795654)) return PDFVersion.PDF17Extension3;
      if (entry == am.bkh(-420790374)) return PDFVersion.PDF17Extension3;
      if (entry == am.bkh(-420763107)) return PDFVersion.PDF14;

      return 0;
    }
    
    /// <summary>
    /// <see cref="Element.Validate"/>
    /// </summary>
    public override void Validate(Validation validation)
    {
      // Any exception while reading entries is reported as a validation finding instead of
      // escaping to the caller.
      try
      {
        // Start returns false when this element should not be checked now, and the method then
        // returns early. The finally block still runs in that case.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // Child element arrays read this context while they are enumerated below, so it must be
        // set before any entry is read.
        ValidationContext = validation;

        validation.Start(am.bkh(-420772616)); // Subtype
        {
          var value = EntrySubtype;

          if (value == null)
          {
            validation.ReportMissingRequiredEntry ();
          }
          else if (value != am.bkh(-420743785))
          {
            validation.ReportIncorrectEntryValue (value);
          }
        }

        validation.Start (am.bkh(-420763248)); // Width
        {
          // int
          if (!EntryWidth.HasValue) validation.ReportMissingRequiredEntry();
        }
        
        validation.Start (am.bkh(-420763252)); // Height
        {
          // int
          if (!EntryHeight.HasValue) validation.ReportMissingRequiredEntry();
        }
        
        validation.Start (am.bkh(-420759576)); // ColorSpace
        {
          var value = EntryColorSpace;
          if (value != null) value.Validate(validation);
        } 

        // Several entries are only read, so that a malformed value throws inside the try and gets
        // reported.
        validation.Start (am.bkh(-420763143)); // BitsPerComponent
        {
          var value = EntryBitsPerComponent;
        } 

        validation.Start(am.bkh(-420795116)); //Intent 
        {
          var value = EntryIntent;

          // Intent is optional; it is reported only when it is present and is not one of the four
          // allowed names.
          if (value != null 
            && value != am.bkh(-420794967)
            && value != am.bkh(-420794988)
            && value != am.bkh(-420743654)
            && value != am.bkh(-420794893)
            )
          {
            validation.ReportIncorrectEntryValue (value);
          }
        }
        
        validation.Start (am.bkh(-420762915)); // ImageMask
        {
          var value = EntryImageMask;
        } 


        // Mask may be a number array or an image object; the getter picks the type from the
        // resolved atom.
        validation.Start (am.bkh(-420762931)); // Mask
        {
          var value = EntryMask; 

          // These can make problems with an enumerator size mismatch.
          if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
          {
            var list = (System.Collections.Generic.IList<double>)value;
            if (list != null)
              for (int n = list.Count, j = 0; j < n; j++)
              {
                var el = list[j];
              }
          }
          // Only the image form carries a Validate override of its own; the array form uses the
          // base element behaviour.
          if (value != null) value.Validate(validation); 
        }

        validation.Start (am.bkh(-420795135)); // Decode
        {
          var value = EntryDecode;
          if (value != null)
          {
            int n = value.Count;
            try
            {
              // The context is attached only while the elements are read, and it is always removed
              // in the finally block. An exception on one element therefore cannot leave a stale
              // context behind.
              mEntryDecode.ValidationContext = ValidationContext;
              for (int j = 0; j < n; j++)
              {
                var el = value[j];
              }
            }
            finally
            {
              mEntryDecode.ValidationContext = null;
            }
          }
        }

        validation.Start (am.bkh(-420795037)); // Interpolate
        {
          var value = EntryInterpolate; 
        }

        validation.Start (am.bkh(-420795022)); // Alternates
        {
          var value = EntryAlternates; 
          if (value != null)
          {
            int n = value.Count;
            try
            {
              mEntryAlternates.ValidationContext = ValidationContext;
              for (int j = 0; j < n; j++)
              {
                var el = value[j];
                if (el != null) el.Validate(validation);
              }
            }
            finally
            {
              mEntryAlternates.ValidationContext = null;
            }
          }
        } 


        // A soft mask must be an indirect reference; a direct dictionary is reported but is still
        // validated.
        validation.Start (am.bkh(-420763084)); // SMask
        {
          var value = EntrySMask; 
          if (value != null) 
          {
            if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); 
            value.Validate(validation); 
          }
        }

        validation.Start (am.bkh(-420795098)); // SMaskInData
        {
          var value = EntrySMaskInData; 
        } 


        validation.Start (am.bkh(-420805212)); // Name
        {
          var value = EntryName; 
        }

        validation.Start (am.bkh(-420743809)); // StructParent
        {
          var value = EntryStructParent; 
        }

        validation.Start (am.bkh(-420805436)); // ID
        {
          var value = EntryID; 
        } 

        validation.Start (am.bkh(-420795699)); // OPI
        {
          var value = EntryOPI; 
          if (value != null) value.Validate(validation);
        } 


        // Metadata follows the same rule: it is reported when it is not an indirect reference, and
        // it is still validated.
        validation.Start (am.bkh(-420746297)); // Metadata
        {
          var value = EntryMetadata; 
          if (value != null)
          {
            if (value.Ref== null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); 
            value.Validate(validation); 
          }
        } 

        validation.Start (am.bkh(-420743704)); // OC
        {
          var value = EntryOC; 
          if (value!= null && value != null) value.Validate(validation);
        } 


        validation.Start (am.bkh(-420795654)); // Measure
        {
          var value = EntryMeasure;
          if (value != null) value.Validate(validation); 
        } 


        validation.Start (am.bkh(-420790374)); // PtData
        {
          var value = EntryPtData;
          if (value != null) value.Validate(validation);
        } 


        validation.Start (am.bkh(-420763107)); // Matte
        {
          var value = EntryMatte;
          if (value != null)
          {
            int n = value.Count;
            try
            {
              mEntryMatte.ValidationContext = ValidationContext;
              for (int j = 0; j < n; j++)
              {
                var el = value[j];
              }
            }
            finally
            {
              mEntryMatte.ValidationContext = null;
            }
          }
        } 
        
                
      }
      catch (System.Exception exception)
      {
        // Exceptions are reported against this element, not the current entry, so later entries go
        // unchecked after a throw.
        validation.ReportException(this, exception);
      }
      finally
      {
        // The context is cleared before Finish, so no later read on this element is attributed to
        // this run.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    
    /// <summary>
    /// <see cref="XObjectElement.EntrySubtype"/>
    /// </summary>
    public new string EntrySubtype { get { return GetName(am.bkh(-420772616)); } set { SetName(am.bkh(-420772616), value); } }
    
    /// <summary>
    /// The width, in pixels, of the image.
    /// </summary>
    public int? EntryWidth { get { return GetNum(am.bkh(-420763248)); } set { SetNum(am.bkh(-420763248), value); } }
    
    /// <summary>
    /// The height, in pixels, of the image.
    /// </summary>
    public int? EntryHeight { get { return GetNum(am.bkh(-420763252)); } set { SetNum(am.bkh(-420763252), value); } }
    
    /// <summary>
    /// The color space in which image samples are specified; it can be any type of color space except Pattern. 
    /// </summary>
    public ColorSpaceElement EntryColorSpace { get { if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory); return mEntryColorSpace; } set { mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value); } }
    
    /// <summary>
    /// The number of bits used to represent each color component. 
    /// </summary>
    public int? EntryBitsPerComponent { get { return GetNum(am.bkh(-420763143)); } set { SetNum(am.bkh(-420763143), value); } }
    
    /// <summary>
    /// The name of a rendering intent.
    /// </summary>
    public string EntryIntent { get { return GetName(am.bkh(-420795116)); } set { SetName(am.bkh(-420795116), value); } }
    
    /// <summary>
    /// A flag indicating whether the image is to be used as an image mask. 
    /// </summary>
    public bool? EntryImageMask { get { return GetBool(am.bkh(-420762915)); } set { SetBool(am.bkh(-420762915), value); } }
    
    /// <summary>
    /// Specifies an explicit mask to be used in masking the image, or it may specify a range of colors to be used as a chroma key mask.
    /// </summary>
    public Element EntryMask
    {
      get
      {
        // The resolved value is cached, so after the underlying atom is replaced elsewhere, call
        // ClearCache to get the new value.
        if (mEntryMask == null)
        {
          var atom = DictAtom[am.bkh(-420762931)];
          // Resolve follows an indirect reference, so an array stored as a separate object is
          // still treated as a number array.
          var res =  Host.Resolve(atom);
          if (res != null)
          {
            if (res is ArrayAtom)
            {
              mEntryMask = GetAtomicArrayElement<double>(am.bkh(-420762931), false, AtomicTypes.Numbers);
            }
            else
            {
              // Any non-array value is read as an image, held by indirect reference.
              mEntryMask = GetElement<ImageXObjectElement>(am.bkh(-420762931), true, (Factory)null);
            }            
          }
        }
        return mEntryMask;
      }

      set
      {
        // The setter chooses storage from the runtime type of the value. Numeric arrays are stored
        // inline, images are stored indirectly, other elements are autodetected, and null removes
        // the key.
        if (value is AtomicArrayElement<double>)              
          mEntryMask = SetAtomicArrayElement<double>(am.bkh(-420762931), AtomicTypes.Numbers, value as AtomicArrayElement<double>, (IList<double>)value);
        else if (value is ImageXObjectElement)
          mEntryMask = SetElement<ImageXObjectElement>(am.bkh(-420762931), true, (Factory)null, value as ImageXObjectElement);
        else if (value != null)
          mEntryMask = SetElement<Element>(am.bkh(-420762931), true, ElementFactories.AutodetectFactory, value); 
        else
          mEntryMask = SetElement<Element>(am.bkh(-420762931), false, (Factory)null, null);
      }
    }
    
    /// <summary>
    /// An array of numbers describing how to map image samples into the range of values appropriate for the image’s color space.
    /// </summary>
    public IList<double> EntryDecode { get { if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>(am.bkh(-420795135), false, AtomicTypes.Numbers); return mEntryDecode; } set { mEntryDecode = SetAtomicArrayElement<double>(am.bkh(-420795135), AtomicTypes.Numbers, mEntryDecode, value); } }
    
    /// <summary>
    /// A flag indicating whether image interpolation is to be performed.
    /// </summary>
    public bool? EntryInterpolate { get { return GetBool(am.bkh(-420795037)); } set { SetBool(am.bkh(-420795037), value); } }

    /// <summary>
    /// An array of alternate image dictionaries for this image.
    /// </summary>
    public ArrayElement<AlternateImageElement> EntryAlternates { get { if (mEntryAlternates == null) mEntryAlternates = GetArrayElement<AlternateImageElement>(am.bkh(-420795022), false, false, false, null); return mEntryAlternates; } set { mEntryAlternates = SetArrayElement<AlternateImageElement>(am.bkh(-420795022), false, false, false, null, value); } }
    
    /// <summary>
    /// A subsidiary image XObject defining a soft-mask image to be used as a source of mask shape or mask opacity values in the transparent imaging model.
    /// </summary>
    public ImageXObjectElement EntrySMask { get { if (mEntrySMask == null) mEntrySMask = GetElement<ImageXObjectElement>(am.bkh(-420763084), true, null); return mEntrySMask; } set { mEntrySMask = SetElement<ImageXObjectElement>(am.bkh(-420763084), true, null, value); } }
    
    /// <summary>
    /// specifies which component of a JPXDecode or JBIG2Decode filter’s output is to be treated as the source of shape or opacity data when this image is used as a soft mask.
    /// </summary>
    public int? EntrySMaskInData { get { return GetNum(am.bkh(-420795098)); } set { SetNum(am.bkh(-420795098), value); } }
    
    /// <summary>
    /// The name by which this image XObject is referenced in the XObject subdictionary of the current resource dictionary. 
    /// </summary>
    public string EntryName { get { return GetName(am.bkh(-420805212)); } set { SetName(am.bkh(-420805212), value); } }
    
    /// <summary>
    /// The integer key of the image’s entry in the structural parent tree. 
    /// </summary>
    public int? EntryStructParent { get { return GetNum(am.bkh(-420743809)); } set { SetNum(am.bkh(-420743809), value); } }
    
    /// <summary>
    /// The digital identifier of the image’s source file.
    /// </summary>
    public string EntryID { get { return GetString(am.bkh(-420805436)); } set { SetString(am.bkh(-420805436), value); } }
    
    /// <summary>
    /// An image dictionary specifying OPI v.1.3 or v2.0 (PostScript XObject and form annotations only)
    /// WARNING: Deprecated in PDF 2.0
    /// </summary>
    public OpiVersionElement EntryOPI { get { if (mEntryOPI == null) mEntryOPI = GetElement<OpiVersionElement>(am.bkh(-420795699), false, null); return mEntryOPI; } set { mEntryOPI = SetElement<OpiVersionElement>(am.bkh(-420795699), false, null, value); } }
    
    /// <summary>
    /// An optional content group or optional content membership dictionary
    /// </summary>
    public Element EntryOC
    {
      get
      {
        // An OC value is cached once it is resolved, so call ClearCache to see a replaced value.
        if (mEntryOC == null)
        {
          var atom = DictAtom[am.bkh(-420743704)];
          var res = Host.Resolve(atom);
          if (res != null)
          {
            // A dictionary whose type key holds the group name is read as a group. Every other
            // dictionary, and any non-dictionary, is read as a membership dictionary.
            if (
              res is DictAtom
              && ((DictAtom)res)[am.bkh(-420760090)] is NameAtom
              && ((((DictAtom)res)[am.bkh(-420760090)] as NameAtom).Text == am.bkh(-420743206))
              )
            {
              mEntryOC = GetElement<OptionalContentGroupElement>(am.bkh(-420743704), false, null);
            }
            else
            {
              mEntryOC = GetElement<OptionalContentMembershipElement>(am.bkh(-420743704), false, null);
            }
          }
        }
        return mEntryOC;
      }

      set
      {
        // Null clears the key. Unknown element types go through the autodetect factory and are
        // stored directly.
        if (value is OptionalContentGroupElement)
          mEntryOC = SetElement<OptionalContentGroupElement>(am.bkh(-420743704), false, null, value as OptionalContentGroupElement);
        else if (value is OptionalContentMembershipElement)
          mEntryOC = SetElement<OptionalContentMembershipElement>(am.bkh(-420743704), false, null, value as OptionalContentMembershipElement);
        else if (value != null)
          mEntryOC = SetElement<Element>(am.bkh(-420743704), false, ElementFactories.AutodetectFactory, value);
        else
          mEntryOC = SetElement<Element>(am.bkh(-420743704), false, null, null);
      }
    }
    
    /// <summary>
    /// A measure dictionary that specifies the scale and units that apply to this image
    /// </summary>
    public MeasureElement EntryMeasure { get { if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory); return mEntryMeasure; } set { mEntryMeasure = SetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory, value); } }
    
    /// <summary>
    /// A point data dictionary containing additional information about the image
    /// </summary>
    public PointDataElement EntryPtData { get { if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>(am.bkh(-420790374), false, null); return mEntryPtData; } set { mEntryPtData = SetElement<PointDataElement>(am.bkh(-420790374), false, null, value); } }
    
    /// <summary>
    /// An array of component values specifying the matte color with which the image was pre-blended. 
    /// </summary>
    public IList<double> EntryMatte { get { if (mEntryMatte == null) mEntryMatte = GetAtomicArrayElement<double>(am.bkh(-420763107), false, AtomicTypes.Numbers); return mEntryMatte; } set { mEntryMatte = SetAtomicArrayElement<double>(am.bkh(-420763107), AtomicTypes.Numbers, mEntryMatte, value); } }


    /// <summary>
    /// <see cref="Element.ClearCache"/>
    /// </summary>
    public override void ClearCache()
    {
      // Clears every cached child wrapper so that the next read rebuilds it from the current
      // atoms. Scalar entries are read fresh on each access and need no clearing.
      base.ClearCache();

      mEntryColorSpace = null;
      mEntryMask = null;
      mEntryDecode = null;
      mEntryAlternates = null;
      mEntrySMask = null;
      mEntryOPI = null;
      mEntryOC = null;
      mEntryMeasure = null;
      mEntryPtData = null;
      mEntryMatte = null;
    }


    /// <summary>
    /// The color space in which image samples are specified; it can be any type of color space except Pattern. 
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ColorSpaceElement mEntryColorSpace;

    /// <summary>
    /// Specifies an explicit mask to be used in masking the image, or it may specify a range of colors to be used as a chroma key mask.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryMask;

    /// <summary>
    /// An array of numbers describing how to map image samples into the range of values appropriate for the image’s color space.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryDecode;

    /// <summary>
    /// An array of alternate image dictionaries for this image.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<AlternateImageElement> mEntryAlternates;

    /// <summary>
    /// A subsidiary image XObject defining a soft-mask image to be used as a source of mask shape or mask opacity values in the transparent imaging model.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ImageXObjectElement mEntrySMask;

    /// <summary>
    /// An image dictionary specifying OPI v.1.3 or v2.0 (PostScript XObject and form annotations only)
    /// WARNING: Deprecated in PDF 2.0
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OpiVersionElement mEntryOPI;

    /// <summary>
    /// An optional content group or optional content membership dictionary
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryOC;

    /// <summary>
    /// A measure dictionary that specifies the scale and units that apply to this image
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MeasureElement mEntryMeasure;

    /// <summary>
    /// A point data dictionary containing additional information about the image
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PointDataElement mEntryPtData;

    /// <summary>
    /// An array of component values specifying the matte color with which the image was pre-blended. 
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryMatte;

  }
}
