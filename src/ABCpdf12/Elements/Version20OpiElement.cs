/*
 * Presents an OPI dictionary as typed properties over its entries and checks those entries against
 * their rules; a Type entry, if present, must be OPI. Compound entries such as the file
 * specification, the arrays, the crop rectangle and the inks are wrapped on first read and kept in
 * protected fields. Scalar entries are read from the dictionary on every access. Setters store the
 * wrapper returned by the base Set helpers, and ClearCache drops every cached wrapper so later
 * reads rebuild them. Validate walks the entries in turn, naming each with validation.Start before
 * it reports missing, miscounted or out-of-range values.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// Adds the version 2.0 entries and their checks to the base OpiElement, making Version and F
  /// required.
  /// </summary>
  public class Version20OpiElement : OpiElement
  {
    #region Constructor
    public Version20OpiElement() 
      : base() 
    {

    }

    /// <summary>
    /// Wraps an existing atom within its host; if Assign rejects it, construction fails with an
    /// ArgumentException rather than leaving a half-built element.
    /// </summary>
    public Version20OpiElement(Atom atom, IndirectObject host) 
      : this() 
    {
      if (!Assign(atom, host))
        throw new ArgumentException(_rh("Exceptions_InvalidVersion")); 
    }

    /// <summary>
    /// Same rule as the atom constructor, applied to a whole indirect object.
    /// </summary>
    public Version20OpiElement(IndirectObject obj) 
      : this() 
    {
      if (!Assign(obj))
        throw new ArgumentException(_rh("Exceptions_InvalidVersion"));
    }

    /// <summary>
    /// Creates a new dictionary in the same host as relation, so a null relation throws on
    /// relation.Host. Indirect is forced only for the Indirect or Direct option, and Default keeps
    /// whatever the base constructor set.
    /// </summary>
    public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default) 
      : this()
    {
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }
    #endregion

    #region Data
    public override object Clone()
    {
      // The generic helper makes the copy a Version20OpiElement and passes along this element's
      // Indirect flag.
      return Clone<Version20OpiElement>(this, this.Indirect);
    }

    #region Members
    /// <summary>
    /// The fields below are cached wrappers filled lazily by the matching Entry properties and
    /// reset by ClearCache. A null field means the entry is unread or absent, so an absent entry is
    /// looked up again on each get. The fields are hidden from debugger views so the properties are
    /// inspected instead.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FileSpecificationElement mEntryF;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryTags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntrySize;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryCropRect;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryInks;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryIncludedImageDimensions;
    #endregion

    internal override void GetRequiredEntries(List<String> entries)
    {
      base.GetRequiredEntries(entries);
      // Appended after the base entries, so the base's required names stay first in the list.
      entries.AddRange(new String[] { "Version", "F" });
    }
    
    public override PDFVersion GetEntryVersion(string entry)
    {
      // This refines the base answer only when the base reports PDF10; any other base version is
      // returned unchanged.
      PDFVersion ver = base.GetEntryVersion(entry);
      if (ver != PDFVersion.PDF10)
        return ver;
      // The listed OPI entries map to PDF10, and unlisted names return the base value, which here
      // is also PDF10.
      switch (entry)
      {
        case "Type":
        case "F":
        case "Version":
        case "MainImage":
        case "Tags":
        case "Size":
        case "CropRect":
        case "Overprint":
        case "Inks":
        case "IncludedImageDimensions":
        case "IncludedImageQuality":
          return PDFVersion.PDF10;
      }
      return ver;
    }

    #region Validation
    public override void Validate(Validation validation)
    {
      // Problems are reported into validation instead of being thrown: any exception is reported
      // against this element. The finally block clears ValidationContext and calls Finish even on
      // the early return when Start(this) declines.
      try
      {
        if (!validation.Start(this)) 
          return;
        base.Validate(validation);

        // Set after the base check so the cached array wrappers below can be handed the same
        // context.
        ValidationContext = validation;
        validation.Start("Type");

        // A missing Type is accepted, and any value other than OPI is reported, e.g. a Type of
        // Foo.
        String type_name = this.EntryType;
        if (type_name != "OPI" && type_name != null)
          validation.ReportIncorrectEntryValue(type_name);

        validation.Start("Version");
        if (this.EntryVersion == null)
          validation.ReportMissingRequiredEntry();

        validation.Start("F");
        var entryF = this.EntryF;
        if (entryF == null)
          validation.ReportMissingRequiredEntry();
        if (entryF != null)
          entryF.Validate(validation);

        validation.Start("MainImage");
        var main_image = this.EntryMainImage;

        validation.Start("Tags");
        // Reading EntryTags fills mEntryTags, which the following lines rely on when they attach
        // the context.
        var tags = this.EntryTags;
        if (tags != null)
        {
          var len = tags.Count;
          // The context is detached in finally so that a failing item validation cannot leave it
          // on the shared cached wrapper.
          try
          {
            this.mEntryTags.ValidationContext = ValidationContext;
            for (int i = 0; i < len; i++)
            {
              var val = tags[i];
              if (val != null)
                val.Validate(validation);
            }
          } 
          finally 
          {
            this.mEntryTags.ValidationContext = null;
          }
        }

        validation.Start("Size");
        var size = this.EntrySize;
        if (size != null)
        {
          var len = size.Count;
          // Size must hold exactly two numbers. For example, three numbers are reported as
          // expected 2, found 3, yet all three are still read in the loop.
          if (len != 2)
            validation.ReportIncorrectNumberOfEntries(2, len);
          try
          {
            this.mEntrySize.ValidationContext = ValidationContext;
            for (int i = 0; i < len; i++)
            {
              double val = size[i];
            }
          }
          finally
          {
            this.mEntrySize.ValidationContext = null;
          }
        }
        validation.Start("CropRect");
        var crop_rect = this.EntryCropRect;
        if (crop_rect != null)
          crop_rect.Validate(validation);

        validation.Start("Overprint");
        bool? overprint = this.EntryOverprint;

        validation.Start("Inks");
        var inks_elm = this.EntryInks;
        // Inks may be a name or an array. The array test matches any constructed ArrayElement<>
        // type, and its items are walked only when the element converts to IList<Element>; any
        // other kind goes unchecked.
        if (inks_elm != null && inks_elm.Atom is NameAtom)
        {
          String inks = (inks_elm.Atom as NameAtom).Text;
        }
        else if (inks_elm != null && inks_elm.GetType().IsGenericType && inks_elm.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) 
        {
          IList<Element> inks_arr = inks_elm as IList<Element>;
          if (inks_arr != null)
          {						
            var len = inks_arr.Count;
            for (int i = 0; i < len; i++)
            {
              var val = inks_arr[i];
              if (val != null)
                val.Validate(validation);
            }
          }
        }

        validation.Start("IncludedImageDimensions");
        var incl_img_dims = this.EntryIncludedImageDimensions;
        if (incl_img_dims != null)
        {
          var len = incl_img_dims.Count;
          // Follows the same rule as Size: one integer is reported as expected 2, found 1.
          if (len != 2)
            validation.ReportIncorrectNumberOfEntries(2, len);
          try
          {
            this.mEntryIncludedImageDimensions.ValidationContext = ValidationContext;
            for (int i = 0; i < len; i++)
            {
              int val = incl_img_dims[i];
            }
          }
          finally
          {
            this.mEntryIncludedImageDimensions.ValidationContext = null;
          }
        }

        validation.Start("IncludedImageQuality");
        int? iiq = this.EntryIncludedImageQuality;
        // Lifted comparisons on int? are false for null, so a missing quality passes. A present
        // value must lie in 1 to 3: 0 is caught by the first test and 4 by the second.
        if (iiq < 1)
          validation.ReportIncorrectEntryValue(iiq.ToString());
        if (iiq > 3)
          validation.ReportIncorrectEntryValue(iiq.ToString());
      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        // Cleared here so the element does not keep a reference to this validation run after it
        // finishes.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion
    #endregion

    #region Version 2.0 
    #region F (standard)
    /// <summary>
    /// The file specification is built through its factory and cached, so later reads return the
    /// same wrapper without a fresh lookup.
    /// </summary>
    public FileSpecificationElement EntryF
    {
      get
      {
        if (this.mEntryF == null)
          mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
        return this.mEntryF;
      }
      set
      {
        this.mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
      }
    }
    #endregion

    #region MainImage (standard)
    /// <summary>
    /// Not cached; every get and set goes straight to the dictionary string.
    /// </summary>
    public String EntryMainImage
    {
      get
      {
        return GetString("MainImage");
      }
      set
      {
        SetString("MainImage", value);
      }
    }
    #endregion

    #region Tags (optional)
    /// <summary>
    /// Items are wrapped by the autodetect factory, so each item can come back as any element type.
    /// </summary>
    public ArrayElement<Element> EntryTags
    {
      get
      {
        if (this.mEntryTags == null)
          this.mEntryTags = GetArrayElement<Element>("Tags", false, false, false, ElementFactories.AutodetectFactory);
        return this.mEntryTags;
      }
      set
      {
        this.mEntryTags = SetArrayElement<Element>("Tags", false, false, false, ElementFactories.AutodetectFactory, value);
      }
    }
    #endregion

    #region Size (optional)
    /// <summary>
    /// Exposed as IList&lt;double&gt; but cached as the atomic array wrapper so that Validate can
    /// attach its context. The setter passes the current wrapper to the helper together with the
    /// new values.
    /// </summary>
    public IList<double> EntrySize
    {
      get
      {
        if (mEntrySize == null)
          mEntrySize = GetAtomicArrayElement<double>("Size", false, AtomicTypes.Numbers);
        return mEntrySize;

      }
      set
      {
        mEntrySize = SetAtomicArrayElement<double>("Size", AtomicTypes.Numbers, mEntrySize, value);
      }
    }
    #endregion

    #region CropRect (optional)
    public RectangleElement EntryCropRect
    {
      get
      {
        if (this.mEntryCropRect == null)
          this.mEntryCropRect = GetElement<RectangleElement>("CropRect", false);
        return this.mEntryCropRect;
      }
      set
      {
        this.mEntryCropRect = SetElement<RectangleElement>("CropRect", false, value);
      }
    }
    #endregion

    #region Overprint (optional)
    /// <summary>
    /// Read and written directly on every access, with no cached field.
    /// </summary>
    public bool? EntryOverprint
    {
      get
      {
        return GetBool("Overprint");
      }
      set
      {
        SetBool("Overprint", value);
      }
    }
    #endregion
     
    #region Inks (optional)
    /// <summary>
    /// Each get that finds no cached wrapper tries the dictionary again.
    /// </summary>
    public Element EntryInks
    {
      get
      {
        if (this.mEntryInks == null)
        {
          var entry = DictAtom["Inks"];
          // Resolving through Host lets an indirect reference be judged by its target. A name is
          // wrapped around the unresolved entry and an array goes through the array helper. Any
          // other kind leaves the cache null, so the getter returns null.
          var obj = Host.Resolve(entry);
          if (obj != null)
          {
            if (obj is NameAtom)
              this.mEntryInks = new Element(entry, Host);
            else if (obj is ArrayAtom)
              this.mEntryInks = GetArrayElement<Element>("Inks", false, false, false, ElementFactories.AutodetectFactory);
          }
        }
        return this.mEntryInks;
      }
      set
      {
        // Storage is chosen by the value's atom: a name is stored as a single element, and any
        // other non-null value goes through the array helper. Null is passed to SetElement with no
        // factory.
        if (value != null && value.Atom is NameAtom)
          this.mEntryInks = SetElement<Element>("Inks", false, ElementFactories.AutodetectFactory, value);
        else if (value != null)
          this.mEntryInks = SetArrayElement<Element>("Inks", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
        else 
          this.mEntryInks = SetElement<Element>("Inks", false, null, null);
      }
    }
    #endregion  

    #region IncludedImageDimensions (optional)
    /// <summary>
    /// Follows the same pattern as EntrySize, with integer items.
    /// </summary>
    public IList<int> EntryIncludedImageDimensions
    {
      get
      {
        if (mEntryIncludedImageDimensions == null)
          mEntryIncludedImageDimensions = GetAtomicArrayElement<int>("IncludedImageDimensions", false, AtomicTypes.Numbers);
        return mEntryIncludedImageDimensions;
      }
      set
      {
        mEntryIncludedImageDimensions = SetAtomicArrayElement<int>("IncludedImageDimensions", AtomicTypes.Numbers, mEntryIncludedImageDimensions, value);
      }
    }
    #endregion

    #region IncludedImageQuality (optional)
    /// <summary>
    /// Uncached; only Validate enforces the range of 1 to 3.
    /// </summary>
    public int? EntryIncludedImageQuality
    {
      get
      {
        return GetNum("IncludedImageQuality");
      }
      set
      {
        SetNum("IncludedImageQuality", value);
      }
    }
    #endregion 
    #endregion

    #region Element Maintenance
    /// <summary>
    /// Runs after the base cache reset and drops each cached wrapper, so the next property read
    /// rebuilds it from the dictionary.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();

      this.mEntryF = null;
      this.mEntryTags = null;
      this.mEntrySize = null;
      this.mEntryCropRect = null;
      this.mEntryInks = null;
      this.mEntryIncludedImageDimensions = null;
    }
    #endregion
  }
}
