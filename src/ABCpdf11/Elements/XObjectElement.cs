namespace WebAlvetor.ABCpdf11.Elements
{
  using WebAlvetor.ABCpdf11;
  using WebAlvetor.ABCpdf11.Atoms;
  using WebAlvetor.ABCpdf11.Objects;
  using System;
  using System.Diagnostics;

  /// <summary>
  /// A class to represent an XObject.
  /// </summary>
  public class XObjectElement : Element
  {
    /// <summary>
    /// The AF array for this xobject.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FileSpecificationElement> mEntryAF;
    /// <summary>
    /// Constructs a new instance of the XObjectElement class.
    /// </summary>
    public XObjectElement() : base()
    {
      // XObjects are streams and default to indirect objects.
      Indirect = true;
    }
    /// <summary>
    /// Constructs a new instance of the XObjectElement class with the specified atom and host.
    /// </summary>
    /// <param name="atom"></param>
    /// <param name="host"></param>
    public XObjectElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
    }
    /// <summary>
    /// Constructs a new instance of the XObjectElement class with the specified indirect object.
    /// </summary>
    /// <param name="obj"></param>
    public XObjectElement(IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
    }
    /// <summary>
    /// Constructs a new instance of the XObjectElement class with the specified relation and creation options.
    /// </summary>
    /// <param name="relation"></param>
    /// <param name="options"></param>
    public XObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // careful not to dirty unnecessarily
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // Calls the override below, so the new element is always backed by a new stream object.
      Create(relation.Host);
    }
    /// <summary>
    /// Creates a new instance of the element in the specified document, with indirection depending on setting.
    /// </summary>
    /// <param name="host"></param>
    protected override void Create(IndirectObject host)
    {
      // A new StreamObject in the host's document, whatever the atom type of the relation.
      Assign(new StreamObject(host.Soup));
    }
    /// <summary>
    /// Attempts to assign atom and host to this element.
    /// </summary>
    /// <param name="atom"></param>
    /// <param name="host"></param>
    /// <returns></returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Rejects anything not held in a stream object, which the constructors turn into an
      // ArgumentException.
      return base.Assign(atom, host) && Object is StreamObject;
    }
    /// <summary>
    /// Creates a new instance of the element in the same document, with indirection depending on setting.
    /// </summary>
    /// <returns></returns>
	  public override object Clone() { return Element.Clone<XObjectElement>(this, Indirect); }
    /// <summary>
    /// Returns the PDF version where the specified entry was introduced.
    /// </summary>
    /// <param name="entry"></param>
    /// <returns></returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Base entries first, then stream dictionary entries such as Length, then this type's own
      // table.
      PDFVersion v = base.GetEntryVersion(entry); if (v != default(PDFVersion)) return v;
      StreamElement stream = StreamElement;
      if (stream != null)
      {
        v = stream.GetEntryVersion(entry);
        if (v != default(PDFVersion)) return v;
      }
      if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10; /* Type */
      else if (entry == am.bkh(-420743499)) v = PDFVersion.PDF20; /* AF */
      return v;
    }
    /// <summary>
    /// Validates this element against the PDF standard.
    /// </summary>
    /// <param name="validation"></param>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        StreamElement stream = StreamElement;
        // A missing stream is reported as a missing required entry.
        if (stream != null) stream.Validate(validation);
        else validation.ReportMissingRequiredEntry();
        validation.Start(am.bkh(-420760090));
        string v = EntryType;
        // Type is optional, but when present it must equal the one accepted name.
        if (v != am.bkh(-420770560) && v != null) validation.ReportIncorrectEntryValue(v);
        validation.Start(am.bkh(-420743499));
        ArrayElement<FileSpecificationElement> v2 = EntryAF;
        if (v2 != null)
        {
          int n = v2.Count;
          try
          {
            // EntryAF has just filled mEntryAF, so the array shares this element's context while
            // its items validate.
            mEntryAF.ValidationContext = ValidationContext;
            for (int i = 0; i < n; i++)
            {
              FileSpecificationElement v3 = v2[i];
              // Null array items are skipped rather than reported.
              if (v3 != null) v3.Validate(validation);
            }
          }
          finally
          {
            // Reset even when an item throws, so the cached array does not keep the context.
            mEntryAF.ValidationContext = null;
          }
        }
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    /// <summary>
    /// Provides access to the Stream element for this xobject.
    /// </summary>
    public StreamElement StreamElement { get { return GetStreamElement(); } }
    /// <summary>
    /// Provides access to the Type entry of the dictionary as a string.
    /// </summary>
    public string EntryType
    {
      get { return GetName(am.bkh(-420760090)); }
      set { SetName(am.bkh(-420760090), value); }
    }
    /// <summary>
    /// Provides access to the AF entry of the dictionary as an ArrayElement&lt;FileSpecificationElement&gt; .
    /// </summary>
    public ArrayElement<FileSpecificationElement> EntryAF
    {
      // Cached after the first read; ClearCache drops it along with the base cache.
      get { if (mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory); return mEntryAF; }
      set { mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory, value); }
    }
    /// <summary>
    /// Clears information cached to improve performance.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryAF = null;
    }
  }
}
