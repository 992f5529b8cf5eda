using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Represents a Rich Media window element
  /// </summary>
  public class RichMediaWindowElement : Element
  {
  /// <summary>
  /// Creates a default Rich Media window element belonging to the host of this element
  /// </summary>
    public RichMediaWindowElement() : base() { }
    
    /// <summary>
    /// Creates a Rich Media window element over an existing typed atom belonging to a given indirect object host
    /// </summary>
    /// <param name="atom">atom</param>
    /// <param name="host">host object</param>
    public RichMediaWindowElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails when the atom does not fit this element, for example when it is not a
      // dictionary, and the constructor then throws rather than leave a half-bound element.
      if (!Assign(atom, host))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, atom.Type, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a Rich Media window element over an existing indirect object
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public RichMediaWindowElement(IndirectObject obj) : this()
    {
      // The error message names the source as a non-object because there is no atom type to report
      // when an indirect object is rejected.
      if (!Assign(obj))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, ElementException.sNotObject, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a Rich Media window element with an explicit parent element
    /// </summary>
    /// <param name="relation">Parent that can be used for inheritance lookups</param>
    /// <param name="options">Creation options</param>
    public RichMediaWindowElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default leaves Indirect at whatever the parameterless constructor set, so only the
      // explicit Indirect and Direct options override it.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      // The new element is created in the parent's host, so it belongs to the same document as the
      // relation.
      Create(relation.Host);
    }
    
    #region Assign ---------------------------------------------------------

    // assign this element over an existing atom belonging to a given host
    // returns true if all required type and structure conditions are met
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // The base checks run first; the dictionary test reads Atom, which is only set once the base
      // assignment has succeeded.
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    #endregion
    #region Clone ----------------------------------------------------------

    // break connections, return a new instance based on an equivalent object
    public override object Clone()
    {
      // Indirect is passed through so the clone keeps the same direct or indirect form as this
      // element.
      return Clone<RichMediaWindowElement>(this, Indirect);
    }
    #endregion
    #region Entry Version --------------------------------------------------

    // return PDF version of entry value for features introduced after PDF 1.1
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version already raised by the base class wins, because PDF10 here means that no later
      // requirement was found.
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.PDF10)
        return result;
      // Every entry of this dictionary belongs to the rich media feature set, so each one needs
      // the extension level rather than a core version.
      if (entry == "Type")
        return PDFVersion.PDF17Extension3;
      if (entry == "Width")
        return PDFVersion.PDF17Extension3;
      if (entry == "Height")
        return PDFVersion.PDF17Extension3;
      if (entry == "Position")
        return PDFVersion.PDF17Extension3;
      // Unknown entries fall through with PDF10, which tells callers that no newer version is
      // needed.
      return result;
    }
    #endregion
    #region Validation -----------------------------------------------------

    // report implementation level problems with the element content
    public override void Validate(Validation validation)
    {
      // Any exception during checking is reported against this element instead of escaping, and
      // the finally block always restores the context.
      try
      {
        // check macro conditions and tag result
        if (!validation.Start(this))
          return;

        // base
        base.Validate(validation);

        // initiate context
        ValidationContext = validation;

        // Type
        validation.Start("Type");
        // Type is optional, so a missing value is accepted; only a value other than
        // RichMediaWindow is reported.
        string entryType = EntryType;
        switch (entryType)
        {
          case "RichMediaWindow":
            break;
          default:
            if (entryType != null)
              validation.ReportIncorrectEntryValue(entryType);
            break;
        }

        // Width
        validation.Start("Width");
        // Width, Height and Position are optional, so absence is not reported and only entries
        // that are present are validated.
        RichMediaDimensionsElement entryWidth = EntryWidth;
        if (entryWidth != null)
          entryWidth.Validate(validation);

        // Height
        validation.Start("Height");
        RichMediaDimensionsElement entryHeight = EntryHeight;
        if (entryHeight != null)
          entryHeight.Validate(validation);

        // Position
        validation.Start("Position");
        RichMediaPositionElement entryPosition = EntryPosition;
        if (entryPosition != null)
          entryPosition.Validate(validation);
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        // ValidationContext is cleared even on early return or exception, so a later validation
        // never sees a stale context.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion

    #region Entries --------------------------------------------------------

    /// <summary>
    /// [Sub-type requirement: must=RichMediaWindow] (optional) The type of PDF object that this dictionary describes.
    /// </summary>
    public string EntryType
    {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }

    /// <summary>
    /// [possible null] (optional): A RichMediaDimensions object indicating the width of the window. If absent, the window shall be as wide as necessary to fit its contents.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RichMediaDimensionsElement mEntryWidth;
    /// <summary>
    /// The element is read from the dictionary on first access and cached; ClearCache must reset
    /// the field when the underlying dictionary changes.
    /// </summary>
    public RichMediaDimensionsElement EntryWidth
    {
      get
      {
        if (mEntryWidth == null)
          mEntryWidth = GetElement<RichMediaDimensionsElement>("Width", false, null);
        return mEntryWidth;
      }
      set
      {
        // The setter stores the element that SetElement returns, which keeps the cache tied to
        // what is actually held in the dictionary.
        mEntryWidth = SetElement<RichMediaDimensionsElement>("Width", false, null, value);
      }
    }

    /// <summary>
    /// [possible null] (optional): A RichMediaDimensions object indicating the height of the window. If absent, the window shall be as high as necessary to fit its contents.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RichMediaDimensionsElement mEntryHeight;
    public RichMediaDimensionsElement EntryHeight
    {
      get
      {
        if (mEntryHeight == null)
          mEntryHeight = GetElement<RichMediaDimensionsElement>("Height", false, null);
        return mEntryHeight;
      }
      set
      {
        mEntryHeight = SetElement<RichMediaDimensionsElement>("Height", false, null, value);
      }
    }

    /// <summary>
    /// [possible null] (optional):A RichMediaPosition object indicating the position of the window. If P is absent, the window shall overlay the viewer application window.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RichMediaPositionElement mEntryPosition;
    public RichMediaPositionElement EntryPosition
    {
      get
      {
        if (mEntryPosition == null)
          mEntryPosition = GetElement<RichMediaPositionElement>("Position", false, null);
        return mEntryPosition;
      }
      set
      {
        mEntryPosition = SetElement<RichMediaPositionElement>("Position", false, null, value);
      }
    }
    #endregion

    #region Cache ----------------------------------------------------------

    // clear cache of all elements owned directly by this element
    public override void ClearCache()
    {
      // this element
      base.ClearCache();

      // entries
      mEntryWidth = null;
      // Each cached entry is dropped so the next getter access re-reads the dictionary.
      mEntryHeight = null;
      mEntryPosition = null;
    }
    #endregion
  }
}
