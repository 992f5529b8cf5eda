/*
 * Wraps a PDF dictionary as a typed element whose entries are read and written through properties
 * built on the base class's Get and Set helpers, and checked in Validate. Constructors either bind
 * to an existing atom or indirect object, or create a fresh dictionary in the host of a related
 * element. Array and rectangle properties keep their wrapper in a protected field; Validate lends
 * the current validator to those fields, and ClearCache drops them so the next read rebuilds them
 * from the dictionary. GetRequiredEntries and GetEntryVersion extend the base class's answers
 * using the same encoded keys the accessors use.
 */
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements 
{
  public class Version13OpiElement : OpiElement
  {
    #region Constructors
    /// <summary>
    /// Leaves the element unbound; every other constructor chains here first and then binds or
    /// creates.
    /// </summary>
    public Version13OpiElement() {}
    /// <summary>
    /// A false result from Assign means the atom could not be bound as this element, so
    /// construction fails with an ArgumentException instead of returning an unbound instance.
    /// </summary>
    public Version13OpiElement(Atom atom, Objects.IndirectObject host) : this() {
      if(!Assign(atom,host))
        throw new ArgumentException(Helpers.DecodeString(-420744256));
    }
    /// <summary>
    /// Same pattern as the atom constructor, but binds directly to a whole indirect object.
    /// </summary>
    public Version13OpiElement(Objects.IndirectObject obj) : this() {
      if(!Assign(obj))
        throw new ArgumentException(Helpers.DecodeString(-420744436));
    }
    /// <summary>
    /// Only Indirect and Direct change the Indirect flag; Default and any other option keep the
    /// value left by the parameterless constructor. Create then builds the dictionary in the
    /// relation's host, so a null relation throws before anything is created.
    /// </summary>
    public Version13OpiElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
      if(options==CreationOptions.Indirect) Indirect=true;
      if(options==CreationOptions.Direct) Indirect=false;
      Create(relation.Host);
    }
    #endregion
    
    #region ICloneable
    /// <summary>
    /// Passes this element's current Indirect flag to the generic clone helper along with the
    /// concrete type.
    /// </summary>
    public override Object Clone() {
      return Element.Clone<Version13OpiElement>(this,Indirect);
    }
    #endregion
    
    #region Dictionary Handling
    /// <summary>
    /// Appends five keys after the inherited ones, so the caller's list holds base requirements
    /// first. Each of these five is one that Validate reports as missing when its accessor yields
    /// null or no value.
    /// </summary>
    internal override void GetRequiredEntries(List<String> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {Helpers.DecodeString(-420746712),Helpers.DecodeString(-420757864),Helpers.DecodeString(-420745463),Helpers.DecodeString(-420786241),Helpers.DecodeString(-420749057)});
    }
    
    /// <summary>
    /// The base class answers first, and only keys it maps to Undefined fall through. A null key
    /// returns that Undefined value before any comparison. Each listed key maps to PDF10, and any
    /// other key ends as Undefined.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion v=base.GetEntryVersion(entry);
      if(v!=PDFVersion.Undefined) return v;
      if(entry==null) return v;
      if(entry==Helpers.DecodeString(-420760090)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420746712)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420757864)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420805436)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786302)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420745463)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786241)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786179)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420749057)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420783498)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786195)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420743283)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786258)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786211)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786227)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786288)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420793547)) return PDFVersion.PDF10;
      if(entry==Helpers.DecodeString(-420786267)) return PDFVersion.PDF10;
      return v;
    }
    #endregion
    
    #region Validation
    /// <summary>
    /// Checks entries in a fixed order, calling validation.Start with each entry's key before its
    /// checks so that reports are tied to that key. A false Start(this) ends the method early and
    /// skips the base checks too. Any exception is reported against this element. The finally block
    /// clears ValidationContext and calls Finish on every path, including that early return.
    /// </summary>
    public override void Validate(Validation validation) {
      try {
        if(!validation.Start(this)) return;
        base.Validate(validation);
        // Set after base.Validate so that the cached arrays below can be handed this validator
        // while their items are read.
        ValidationContext=validation;
        validation.Start(Helpers.DecodeString(-420760090));
        String entry_type=EntryType;
        // A null type passes because the entry is optional; only a present value other than the
        // single allowed name is reported.
        if(entry_type!=Helpers.DecodeString(-420795699) && entry_type!=null)
          validation.ReportIncorrectEntryValue(entry_type);
        validation.Start(Helpers.DecodeString(-420746712));
        if(!EntryVersion.HasValue) validation.ReportMissingRequiredEntry();
        validation.Start(Helpers.DecodeString(-420757864));
        FileSpecificationElement e_f=EntryF;
        if(e_f==null) validation.ReportMissingRequiredEntry();
        // Recurses into the file specification with the same validator, but only when the entry
        // exists.
        if(e_f!=null) e_f.Validate(validation);
        validation.Start(Helpers.DecodeString(-420805436));
        String entry_id=EntryID;
        validation.Start(Helpers.DecodeString(-420786302));
        String entry_comments=EntryComments;
        validation.Start(Helpers.DecodeString(-420745463));
        IList<Int32> entry_size=EntrySize;
        if(entry_size==null) validation.ReportMissingRequiredEntry();
        // Reading EntrySize first filled mEntrySize, so inside this non-null branch the field is
        // the same object and can safely take the context.
        if(entry_size!=null) {
          Int32 c_entry_size=entry_size.Count;
          // Size must hold exactly two numbers. For a three-item array this reports expected 2 and
          // found 3, and the loop still reads all three items.
          if(c_entry_size!=2) validation.ReportIncorrectNumberOfEntries(2,c_entry_size);
          try {
            // The context is attached only for this read. The finally block resets it even if
            // reading an item throws, so later ordinary reads of the array carry no validator.
            mEntrySize.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_size;++j) {
              Int32 i_entry_size=entry_size[j];
            }
          }
          finally {
            mEntrySize.ValidationContext=null;
          }
        }
        validation.Start(Helpers.DecodeString(-420786241));
        RectangleElement e_crop_rect=EntryCropRect;
        if(e_crop_rect==null) validation.ReportMissingRequiredEntry();
        if(e_crop_rect!=null) e_crop_rect.Validate(validation);
        validation.Start(Helpers.DecodeString(-420786179));
        IList<Double> entry_crop_fixed=EntryCropFixed;
        // CropFixed is optional, so null passes silently; when present it must hold four numbers.
        if(entry_crop_fixed!=null) {
          Int32 c_entry_crop_fixed=entry_crop_fixed.Count;
          if(c_entry_crop_fixed!=4) validation.ReportIncorrectNumberOfEntries(4,c_entry_crop_fixed);
          try {
            mEntryCropFixed.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_crop_fixed;++j) {
              Double i_entry_crop_fixed=entry_crop_fixed[j];
            }
          }
          finally {
            mEntryCropFixed.ValidationContext=null;
          }
        }
        validation.Start(Helpers.DecodeString(-420749057));
        IList<Double> entry_position=EntryPosition;
        if(entry_position==null) validation.ReportMissingRequiredEntry();
        // Position is required, unlike CropFixed, and must hold eight numbers.
        if(entry_position!=null) {
          Int32 c_entry_position=entry_position.Count;
          if(c_entry_position!=8) validation.ReportIncorrectNumberOfEntries(8,c_entry_position);
          try {
            mEntryPosition.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_position;++j) {
              Double i_entry_position=entry_position[j];
            }
          }
          finally {
            mEntryPosition.ValidationContext=null;
          }
        }
        validation.Start(Helpers.DecodeString(-420783498));
        IList<Double> entry_resolution=EntryResolution;
        // Resolution is optional and, when present, must hold two numbers.
        if(entry_resolution!=null) {
          Int32 c_entry_resolution=entry_resolution.Count;
          if(c_entry_resolution!=2) validation.ReportIncorrectNumberOfEntries(2,c_entry_resolution);
          try {
            mEntryResolution.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_resolution;++j) {
              Double i_entry_resolution=entry_resolution[j];
            }
          }
          finally {
            mEntryResolution.ValidationContext=null;
          }
        }
        validation.Start(Helpers.DecodeString(-420786195));
        String entry_color_type=EntryColorType;
        // ColorType accepts null or one of three names; any other value is reported as it stands.
        if(entry_color_type!=Helpers.DecodeString(-420791612) && entry_color_type!=Helpers.DecodeString(-420786371) && entry_color_type!=Helpers.DecodeString(-420758846) && entry_color_type!=null)
          validation.ReportIncorrectEntryValue(entry_color_type);
        validation.Start(Helpers.DecodeString(-420743283));
        ArrayElement<Element> entry_color=EntryColor;
        // Color has no length rule. Each non-null item validates itself, and null items are
        // skipped.
        if(entry_color!=null) {
          Int32 c_entry_color=entry_color.Count;
          try {
            mEntryColor.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_color;++j) {
              Element i_entry_color=entry_color[j];
              if(i_entry_color!=null) i_entry_color.Validate(validation);
            }
          }
          finally {
            mEntryColor.ValidationContext=null;
          }
        }
        validation.Start(Helpers.DecodeString(-420786258));
        Double? entry_tint=EntryTint;
        // Comparisons against a null double? are false, so an absent Tint passes. A present value
        // must lie in 0..1. For example, 1.5 fails only the second check and is reported using its
        // ToString text.
        if(entry_tint<0) validation.ReportIncorrectEntryValue(entry_tint.ToString());
        if(entry_tint>1) validation.ReportIncorrectEntryValue(entry_tint.ToString());
        validation.Start(Helpers.DecodeString(-420786211));
        Boolean? entry_overprint=EntryOverprint;
        validation.Start(Helpers.DecodeString(-420786227));
        IList<Int32> entry_image_type=EntryImageType;
        if(entry_image_type!=null) {
          Int32 c_entry_image_type=entry_image_type.Count;
          // ImageType is optional and, when present, must hold two numbers.
          if(c_entry_image_type!=2) validation.ReportIncorrectNumberOfEntries(2,c_entry_image_type);
          try {
            mEntryImageType.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_image_type;++j) {
              Int32 i_entry_image_type=entry_image_type[j];
            }
          }
          finally {
            mEntryImageType.ValidationContext=null;
          }
        }
        validation.Start(Helpers.DecodeString(-420786288));
        IList<Int32> entry_gray_map=EntryGrayMap;
        // GrayMap has no length rule; its items are only read under the attached context.
        if(entry_gray_map!=null) {
          Int32 c_entry_gray_map=entry_gray_map.Count;
          try {
            mEntryGrayMap.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_gray_map;++j) {
              Int32 i_entry_gray_map=entry_gray_map[j];
            }
          }
          finally {
            mEntryGrayMap.ValidationContext=null;
          }
        }
        validation.Start(Helpers.DecodeString(-420793547));
        Boolean? entry_transparency=EntryTransparency;
        validation.Start(Helpers.DecodeString(-420786267));
        ArrayElement<Element> entry_tags=EntryTags;
        // Tags follows the same rule as Color: any length, and each non-null item validates
        // itself.
        if(entry_tags!=null) {
          Int32 c_entry_tags=entry_tags.Count;
          try {
            mEntryTags.ValidationContext=ValidationContext;
            for(Int32 j=0;j<c_entry_tags;++j) {
              Element i_entry_tags=entry_tags[j];
              if(i_entry_tags!=null) i_entry_tags.Validate(validation);
            }
          }
          finally {
            mEntryTags.ValidationContext=null;
          }
        }
      }
      catch(Exception x) { validation.ReportException(this,x); }
      finally { ValidationContext=null; validation.Finish(this); }
    }
    #endregion

    #region External Accessors
    #region EntryF
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FileSpecificationElement mEntryF=null;
    /// <summary>
    /// Unlike the lazily cached arrays, this getter reads the dictionary on every call and
    /// overwrites the field with the result. The field therefore holds whatever the most recent get
    /// or set returned.
    /// </summary>
    public FileSpecificationElement EntryF {
      get { return mEntryF=GetElement<FileSpecificationElement>(Helpers.DecodeString(-420757864),false,ElementFactories.FileSpecificationFactory); }
      set { mEntryF=SetElement<FileSpecificationElement>(Helpers.DecodeString(-420757864),false,ElementFactories.FileSpecificationFactory,value); }
    }
    #endregion
    #region EntryID
    /// <summary>
    /// A plain string entry with no cached wrapper; each get and set goes straight to the
    /// dictionary.
    /// </summary>
    public String EntryID {
      get { return GetString(Helpers.DecodeString(-420805436)); }
      set { SetString(Helpers.DecodeString(-420805436),value); }
    }
    #endregion
    #region EntryComments
    public String EntryComments {
      get { return GetString(Helpers.DecodeString(-420786302)); }
      set { SetString(Helpers.DecodeString(-420786302),value); }
    }
    #endregion
    #region EntrySize
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Int32> mEntrySize=null;
    /// <summary>
    /// Built on the first read and reused until a set replaces it or ClearCache nulls it. Validate
    /// depends on this: it reads the property first, so the field is filled whenever the array
    /// exists.
    /// </summary>
    public IList<Int32> EntrySize {
      get {
        if(mEntrySize==null) mEntrySize=GetAtomicArrayElement<Int32>(Helpers.DecodeString(-420745463),false,AtomicTypes.Numbers);
        return mEntrySize;
      }
      // The helper receives the current cached wrapper together with the new values, and whatever
      // it returns becomes the cache.
      set { mEntrySize=SetAtomicArrayElement<Int32>(Helpers.DecodeString(-420745463),AtomicTypes.Numbers,mEntrySize,value); }
    }
    #endregion
    #region EntryCropRect
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryCropRect=null;
    public RectangleElement EntryCropRect {
      get {
        // No factory is passed, unlike EntryF, so the rectangle is built from the generic type
        // argument alone.
        if(mEntryCropRect==null) mEntryCropRect=GetElement<RectangleElement>(Helpers.DecodeString(-420786241),false,null);
        return mEntryCropRect;
      }
      set { mEntryCropRect=SetElement<RectangleElement>(Helpers.DecodeString(-420786241),false,null,value); }
    }
    #endregion
    #region EntryCropFixed
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryCropFixed=null;
    public IList<Double> EntryCropFixed {
      get {
        // Same lazy pattern as EntrySize, reading the value as doubles rather than integers.
        if(mEntryCropFixed==null) mEntryCropFixed=GetAtomicArrayElement<Double>(Helpers.DecodeString(-420786179),false,AtomicTypes.Numbers);
        return mEntryCropFixed;
      }
      set { mEntryCropFixed=SetAtomicArrayElement<Double>(Helpers.DecodeString(-420786179),AtomicTypes.Numbers,mEntryCropFixed,value); }
    }
    #endregion
    #region EntryPosition
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryPosition=null;
    public IList<Double> EntryPosition {
      get {
        // Same lazy caching; the eight-item length rule lives only in Validate, not here.
        if(mEntryPosition==null) mEntryPosition=GetAtomicArrayElement<Double>(Helpers.DecodeString(-420749057),false,AtomicTypes.Numbers);
        return mEntryPosition;
      }
      set { mEntryPosition=SetAtomicArrayElement<Double>(Helpers.DecodeString(-420749057),AtomicTypes.Numbers,mEntryPosition,value); }
    }
    #endregion
    #region EntryResolution
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryResolution=null;
    public IList<Double> EntryResolution {
      get {
        // Same lazy caching as the other numeric arrays; the two-item rule is enforced only in
        // Validate.
        if(mEntryResolution==null) mEntryResolution=GetAtomicArrayElement<Double>(Helpers.DecodeString(-420783498),false,AtomicTypes.Numbers);
        return mEntryResolution;
      }
      set { mEntryResolution=SetAtomicArrayElement<Double>(Helpers.DecodeString(-420783498),AtomicTypes.Numbers,mEntryResolution,value); }
    }
    #endregion
    #region EntryColorType
    /// <summary>
    /// Read and written through GetName and SetName rather than the string helpers; Validate
    /// compares this value against its three allowed names.
    /// </summary>
    public String EntryColorType {
      get { return GetName(Helpers.DecodeString(-420786195)); }
      set { SetName(Helpers.DecodeString(-420786195),value); }
    }
    #endregion
    #region EntryColor
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryColor=null;
    public ArrayElement<Element> EntryColor {
      // Like EntryF, this getter re-reads the dictionary and refreshes the field on every call.
      // Items are built through AutodetectFactory, which is why Validate handles them only as
      // Element.
      get { return mEntryColor=GetArrayElement<Element>(Helpers.DecodeString(-420743283),false,false,false,ElementFactories.AutodetectFactory); }
      set { mEntryColor=SetArrayElement<Element>(Helpers.DecodeString(-420743283),false,false,false,ElementFactories.AutodetectFactory,value); }
    }
    #endregion
    #region EntryTint
    /// <summary>
    /// Null means the entry is absent; the 0..1 range is checked only in Validate, not on set.
    /// </summary>
    public Double? EntryTint {
      get { return GetReal(Helpers.DecodeString(-420786258)); }
      set { SetReal(Helpers.DecodeString(-420786258),value); }
    }
    #endregion
    #region EntryOverprint
    public Boolean? EntryOverprint {
      // A nullable flag where null stands for an absent entry; Validate only reads it.
      get { return GetBool(Helpers.DecodeString(-420786211)); }
      set { SetBool(Helpers.DecodeString(-420786211),value); }
    }
    #endregion
    #region EntryImageType
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Int32> mEntryImageType=null;
    public IList<Int32> EntryImageType {
      get {
        // Lazily cached like EntrySize; the two-item rule is applied only during validation.
        if(mEntryImageType==null) mEntryImageType=GetAtomicArrayElement<Int32>(Helpers.DecodeString(-420786227),false,AtomicTypes.Numbers);
        return mEntryImageType;
      }
      set { mEntryImageType=SetAtomicArrayElement<Int32>(Helpers.DecodeString(-420786227),AtomicTypes.Numbers,mEntryImageType,value); }
    }
    #endregion
    #region EntryGrayMap
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Int32> mEntryGrayMap=null;
    public IList<Int32> EntryGrayMap {
      get {
        // Lazily cached; no length rule applies anywhere in this class.
        if(mEntryGrayMap==null) mEntryGrayMap=GetAtomicArrayElement<Int32>(Helpers.DecodeString(-420786288),false,AtomicTypes.Numbers);
        return mEntryGrayMap;
      }
      set { mEntryGrayMap=SetAtomicArrayElement<Int32>(Helpers.DecodeString(-420786288),AtomicTypes.Numbers,mEntryGrayMap,value); }
    }
    #endregion
    #region EntryTransparency
    public Boolean? EntryTransparency {
      // A nullable flag with no cache; Validate reads it without any check.
      get { return GetBool(Helpers.DecodeString(-420793547)); }
      set { SetBool(Helpers.DecodeString(-420793547),value); }
    }
    #endregion
    #region EntryTags
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryTags=null;
    public ArrayElement<Element> EntryTags {
      // Same re-read-on-every-get pattern as EntryColor, with the same autodetecting factory.
      get { return mEntryTags=GetArrayElement<Element>(Helpers.DecodeString(-420786267),false,false,false,ElementFactories.AutodetectFactory); }
      set { mEntryTags=SetArrayElement<Element>(Helpers.DecodeString(-420786267),false,false,false,ElementFactories.AutodetectFactory,value); }
    }
    #endregion
    
    // reset cache-based references
    public override void  ClearCache()
    {
      // The base cache is reset first. Then each cached wrapper field is nulled so the next read
      // rebuilds it from the dictionary. String, name, real and bool accessors keep no field, so
      // they need no reset. Any new cached field must be added here too, or it would keep serving
      // stale data.
      base.ClearCache();
      mEntryF=null;
      mEntrySize=null;
      mEntryCropRect=null;
      mEntryCropFixed=null;
      mEntryPosition=null;
      mEntryResolution=null;
      mEntryColor=null;
      mEntryImageType=null;
      mEntryGrayMap=null;
      mEntryTags=null;
    }
    
    #endregion
  }
}
