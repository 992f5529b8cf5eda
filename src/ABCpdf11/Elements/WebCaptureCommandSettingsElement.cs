/*
 * Wraps PDF dictionaries that describe web-capture data as typed elements: command settings,
 * content sets with their image-set and page-set subtypes, and the information dictionary. Each
 * class binds to a DictAtom through Assign and exposes dictionary entries as properties. Array and
 * element entries are cached in protected fields, and ClearCache empties those fields. Validate
 * checks the entries in a fixed order between validation.Start(this) and validation.Finish(this),
 * reporting missing required entries, wrong name values and exceptions. The two subclasses run the
 * content-set checks first and then narrow or add entry rules. GetEntryVersion maps an entry only
 * when the base class reports PDFVersion.Any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// Dictionary with two optional entries, G and C, both held as untyped Element values; nothing
  /// else about their contents is checked here.
  /// </summary>
  public class WebCaptureCommandSettingsElement : Element
  {
    /// <summary>
    /// Leaves the instance unbound; every other constructor chains here and then either binds
    /// through Assign or builds a new dictionary through Create.
    /// </summary>
    public WebCaptureCommandSettingsElement()
    {
    }

    /// <summary>
    /// Create a new instance, fitting the passed atom into it.
    /// </summary>
    public WebCaptureCommandSettingsElement(Atom atom, IndirectObject host)
      : this()
    {
      // Assign returns false when the base rejects the atom or the atom is not a dictionary; the
      // constructor turns that into ArgumentException, so no unbound instance is handed back.
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Could not Assign Atom passed to constructor.");
      }
    }

    public WebCaptureCommandSettingsElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Could not Assign IndirectObject passed to constructor.");
      }
    }

    /// <summary>
    /// Builds a new dictionary in the host of relation, which must not be null because
    /// relation.Host is read directly. Only Indirect and Direct change the Indirect flag; Default
    /// leaves it as it stands.
    /// </summary>
    public WebCaptureCommandSettingsElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
      {
        Indirect = true;
      }
      else if (options == CreationOptions.Direct)
      {
        Indirect = false;
      }
      // Indirect is set before this call, so Create runs with the value that options chose.
      Create(relation.Host);
    }

    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Base binding is attempted first, and the && short-circuits; an atom that binds but isn't a
      // DictAtom, such as an array, still makes Assign return false.
      return base.Assign(atom, host) && (Atom is DictAtom);
    }
    public override object Clone()
    {
      // Passes the concrete type and the current Indirect flag to the generic Clone helper.
      return Clone<WebCaptureCommandSettingsElement>(this, Indirect);
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version from the base class always wins. Only names the base leaves at Any are mapped
      // here: "G" gives PDF10, while an unlisted name such as "X" falls through the switch and
      // returns Any.
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.Any)
      {
        return entryVersion;
      }
      switch (entry)
      {
        case "G":
          entryVersion = PDFVersion.PDF10;
          break;
        case "C":
          entryVersion = PDFVersion.PDF10;
          break;
      }
      return entryVersion;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // An early return still runs the finally block, so Finish(this) is called and
        // ValidationContext is reset even when Start declines this element.
        if (!validation.Start(this))
        {
          return;
        }

        base.Validate(validation);
        // Set after base.Validate and cleared in finally, so the context lasts only while this
        // element's own entries are checked.
        ValidationContext = validation;

        // Start names the entry being checked. G and C are optional, so an absent value reports
        // nothing and only a present value is validated.
        validation.Start("G");
        Element e0 = EntryG;
        if (e0 != null)
        {
          e0.Validate(validation);
        }

        validation.Start("C");
        Element e1 = EntryC;
        if (e1 != null)
        {
          e1.Validate(validation);
        }

      }
      catch (Exception e)
      {
        // An exception from any getter or child validation is reported against this element
        // instead of escaping, and the entries after the failing one are not checked.
        validation.ReportException(this, e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #region Entries
    /// <summary>
    /// Cache for entry G; null means either not yet read or cleared.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryG;
    public Element EntryG
    {
      get
      {
        // Loads on first read. Because null means "not loaded", an absent G is looked up again on
        // every read. AnyEntryOK is set on each returned element, whether it came from the cache
        // or was just loaded.
        if (mEntryG == null) mEntryG = GetElement<Element>("G", false);
        var toReturn = mEntryG;
        if (toReturn != null) toReturn.AnyEntryOK = true;
        return toReturn;
      }
      set
      {
        // The setter caches what SetElement returns, so the next read uses that element without
        // going back to the dictionary.
        mEntryG = SetElement<Element>("G", false, null, value);
      }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryC;
    public Element EntryC
    {
      get
      {
        if (mEntryC == null) mEntryC = GetElement<Element>("C", false);
        var toReturn = mEntryC;
        if (toReturn != null) toReturn.AnyEntryOK = true;
        return toReturn;
      }
      set
      {
        mEntryC = SetElement<Element>("C", false, null, value);
      }
    }
    #endregion
    /// <summary>
    /// Dropping both caches makes the next EntryG or EntryC read go back to the dictionary.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryG = null;
      mEntryC = null;

    }
  }

  /// <summary>
  /// Content-set dictionary with Type, S, ID, O, SI, CT and TS; the image-set and page-set classes
  /// below extend it and run its checks first.
  /// </summary>
  public class WebCaptureContentSetElement : Element
  {
    public WebCaptureContentSetElement()
    {
    }

    /// <summary>
    /// Create a new instance, fitting the passed atom into it.
    /// </summary>
    public WebCaptureContentSetElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Could not Assign Atom passed to constructor.");
      }
    }

    public WebCaptureContentSetElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Could not Assign IndirectObject passed to constructor.");
      }
    }

    public WebCaptureContentSetElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
      {
        Indirect = true;
      }
      else if (options == CreationOptions.Direct)
      {
        Indirect = false;
      }
      Create(relation.Host);
    }

    public override bool Assign(Atom atom, IndirectObject host)
    {
      return base.Assign(atom, host) && (Atom is DictAtom);
    }
    public override object Clone()
    {
      return Clone<WebCaptureContentSetElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Appends to the base list without removing duplicates, so subclasses that also add "S"
      // produce it twice.
      entries.AddRange(new[] {
        "S",
        "ID",
        "O",
        "SI",
      });
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.Any)
      {
        return entryVersion;
      }
      switch (entry)
      {
        // All seven names map to PDF10, but only when the base class returns Any for them.
        case "Type":
        case "S":
        case "ID":
        case "O":
        case "SI":
        case "CT":
        case "TS":
          entryVersion = PDFVersion.PDF10;
          break;
      }
      return entryVersion;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
        {
          return;
        }

        base.Validate(validation);
        ValidationContext = validation;

        validation.Start("Type");
        {
          string value = EntryType;
          // Type is optional: an absent value passes, and any other name, such as
          // "WebCaptureImageSet", is reported as incorrect.
          if (value != null && value != "WebCaptureContentSet")
          {
            validation.ReportIncorrectEntryValue(value);
          }
        }

        validation.Start("S");
        {
          string value = EntryS;
          // A missing S is reported once, as missing; the null value then reaches default, where
          // the null guard stops a second, incorrect-value report.
          if (value == null)
          {
            validation.ReportMissingRequiredEntry();
          }

          // The two image values and the page value pass at this level.
          switch (value)
          {
            case "OriginalImages":
            case "ConvertedImages":
            case "OriginalPages":
              break;
            default:
              if (value != null) validation.ReportIncorrectEntryValue(value);
              break;
          }
        }
        validation.Start("ID");
        // ID is only checked for presence; its string content is not inspected.
        if (EntryID == null)
        {
          validation.ReportMissingRequiredEntry();
        }

        validation.Start("O");
        ArrayElement<Element> arrayO = EntryO;
        if (arrayO == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        // Each non-null item of O is validated, and null items are skipped. The array carries this
        // element's context while the loop runs. The finally block clears it even if an item
        // throws, and the outer catch then reports the exception.
        if (arrayO != null)
        {
          int n = arrayO.Count;
          try
          {
            // mEntryO is not null here, because the EntryO getter has just cached and returned it.
            mEntryO.ValidationContext = ValidationContext;
            for (int i = 0; i < n; ++i)
            {
              Element element = arrayO[i];
              if (element != null)
              {
                element.Validate(validation);
              }
            }
          }
          finally
          {
            mEntryO.ValidationContext = null;
          }

        }

        validation.Start("SI");
        // Unlike O, SI items are typed as SourceInformationElement and are read with a null
        // factory.
        ArrayElement<SourceInformationElement> arraySI = EntrySI;
        if (arraySI == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        if (arraySI != null)
        {
          int n = arraySI.Count;
          try
          {
            mEntrySI.ValidationContext = ValidationContext;
            for (int i = 0; i < n; ++i)
            {
              SourceInformationElement element = arraySI[i];
              if (element != null)
              {
                element.Validate(validation);
              }
            }
          }
          finally
          {
            mEntrySI.ValidationContext = null;
          }

        }

        validation.Start("CT");
        // CT and TS are read under their own Start calls, but no value rule applies to them.
        string EntryCT_value = EntryCT;

        validation.Start("TS");
        string EntryTS_value = EntryTS;

      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #region Entries
    /// <summary>
    /// Type and S are read as names and ID as a string; Validate treats a null result as an absent
    /// entry.
    /// </summary>
    public string EntryType
    {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }
    public string EntryS
    {
      get { return GetName("S"); }
      set { SetName("S", value); }
    }
    public string EntryID
    {
      get { return GetString("ID"); }
      set { SetString("ID", value); }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryO;
    public ArrayElement<Element> EntryO
    {
      get
      {
        // O items are built through AutodetectFactory, so each item's element type is chosen by
        // that factory, not fixed here.
        if (mEntryO == null) mEntryO = GetArrayElement<Element>("O", false, false, false, ElementFactories.AutodetectFactory);
        return mEntryO;
      }
      set { mEntryO = SetArrayElement<Element>("O", false, false, false, ElementFactories.AutodetectFactory, value); }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<SourceInformationElement> mEntrySI;
    public ArrayElement<SourceInformationElement> EntrySI
    {
      get
      {
        // SI passes true for the second flag where O passes false, and it passes no factory.
        if (mEntrySI == null) mEntrySI = GetArrayElement<SourceInformationElement>("SI", false, true, false, null);
        return mEntrySI;
      }
      set { mEntrySI = SetArrayElement<SourceInformationElement>("SI", false, true, false, null, value); }
    }
    public string EntryCT
    {
      get { return GetString("CT"); }
      set { SetString("CT", value); }
    }
    public string EntryTS
    {
      get { return GetString("TS"); }
      set { SetString("TS", value); }
    }
    #endregion
    /// <summary>
    /// Only O and SI are cached; the name and string entries are read from the dictionary on every
    /// access.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryO = null;
      mEntrySI = null;

    }
  }

  /// <summary>
  /// Image set: a content set whose S must be ConvertedImages and which also requires the R array.
  /// </summary>
  public class WebCaptureImageSetElement : WebCaptureContentSetElement
  {
    public WebCaptureImageSetElement()
    {
    }

    /// <summary>
    /// Create a new instance, fitting the passed atom into it.
    /// </summary>
    public WebCaptureImageSetElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Could not Assign Atom passed to constructor.");
      }
    }

    public WebCaptureImageSetElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Could not Assign IndirectObject passed to constructor.");
      }
    }

    public WebCaptureImageSetElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
      {
        Indirect = true;
      }
      else if (options == CreationOptions.Direct)
      {
        Indirect = false;
      }
      Create(relation.Host);
    }
    public override object Clone()
    {
      return Clone<WebCaptureImageSetElement>(this, Indirect);
    }
    /// <summary>
    /// Together with the base list this yields S, ID, O, SI, S, R after whatever Element itself
    /// adds, with S appearing twice.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new[] {
        "S",
        "R",
      });
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.Any)
      {
        return entryVersion;
      }
      switch (entry)
      {
        case "S":
        case "R":
          entryVersion = PDFVersion.PDF10;
          break;
      }
      return entryVersion;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
        {
          return;
        }

        base.Validate(validation);
        ValidationContext = validation;

        // The base Validate has already checked S against the content set values. This narrows the
        // accepted value to ConvertedImages only.
        validation.Start("S");
        {
          string value = EntryS;
          // Trace for S: "OriginalPages" passes the base check but is reported here as incorrect.
          // An absent S is reported as missing twice, once by the base Validate and once here.
          if (value == null)
          {
            validation.ReportMissingRequiredEntry();
          }

          switch (value)
          {
            case "ConvertedImages":
              break;
            default:
              if (value != null) validation.ReportIncorrectEntryValue(value);
              break;
          }
        }
        validation.Start("R");
        // R is read as an int array over number atoms and must be present.
        IList<int> arrayR = EntryR;
        if (arrayR == null)
        {
          validation.ReportMissingRequiredEntry();
        }
        if (arrayR != null)
        {
          int n = arrayR.Count;
          try
          {
            // mEntryR is non-null here because EntryR returned it. Each item is read inside the
            // loop, but its value is not checked, so 0 or a negative count is not reported.
            mEntryR.ValidationContext = ValidationContext;
            for (int i = 0; i < n; ++i)
            {
              int ignore = arrayR[i];
            }
          }
          finally
          {
            mEntryR.ValidationContext = null;
          }

        }

      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #region Entries
    /// <summary>
    /// Cache for R, exposed through EntryR as IList&lt;int&gt;.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryR;
    public IList<int> EntryR
    {
      get
      {
        // Loaded once and kept until ClearCache; the true flag and AtomicTypes.Numbers are passed
        // straight to the loader.
        if (mEntryR == null) mEntryR = GetAtomicArrayElement<int>("R", true, AtomicTypes.Numbers);
        return mEntryR;
      }
      // The setter hands the current cached array to SetAtomicArrayElement together with the new
      // values, and caches the result.
      set { mEntryR = SetAtomicArrayElement<int>("R", AtomicTypes.Numbers, mEntryR, value); }
    }
    #endregion
    /// <summary>
    /// Base clears O and SI; only R is added here.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryR = null;

    }
  }

  /// <summary>
  /// Information dictionary: V is a required real number, and C is an optional array of command
  /// elements.
  /// </summary>
  public class WebCaptureInformationElement : Element
  {
    public WebCaptureInformationElement()
    {
    }

    /// <summary>
    /// Create a new instance, fitting the passed atom into it.
    /// </summary>
    public WebCaptureInformationElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Could not Assign Atom passed to constructor.");
      }
    }

    public WebCaptureInformationElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Could not Assign IndirectObject passed to constructor.");
      }
    }

    public WebCaptureInformationElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
      {
        Indirect = true;
      }
      else if (options == CreationOptions.Direct)
      {
        Indirect = false;
      }
      Create(relation.Host);
    }

    public override bool Assign(Atom atom, IndirectObject host)
    {
      return base.Assign(atom, host) && (Atom is DictAtom);
    }
    public override object Clone()
    {
      return Clone<WebCaptureInformationElement>(this, Indirect);
    }
    /// <summary>
    /// Only V is added as required; C is optional and stays out of the list.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new[] {
        "V",
      });
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.Any)
      {
        return entryVersion;
      }
      switch (entry)
      {
        case "V":
        case "C":
          entryVersion = PDFVersion.PDF10;
          break;
      }
      return entryVersion;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
        {
          return;
        }

        base.Validate(validation);
        ValidationContext = validation;

        validation.Start("V");
        // V is checked only for presence, so any number, 0 included, passes.
        if (!EntryV.HasValue)
        {
          validation.ReportMissingRequiredEntry();
        }

        validation.Start("C");
        ArrayElement<WebCaptureCommandElement> arrayC = EntryC;
        // An absent C reports nothing; when present, each non-null command is validated under this
        // element's context.
        if (arrayC != null)
        {
          int n = arrayC.Count;
          try
          {
            // mEntryC is non-null here because EntryC just returned it, and the finally block
            // clears its context even if a command throws.
            mEntryC.ValidationContext = ValidationContext;
            for (int i = 0; i < n; ++i)
            {
              WebCaptureCommandElement element = arrayC[i];
              if (element != null)
              {
                element.Validate(validation);
              }
            }
          }
          finally
          {
            mEntryC.ValidationContext = null;
          }

        }

      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #region Entries
    /// <summary>
    /// Returns null when V is absent, and HasValue in Validate relies on that.
    /// </summary>
    public double? EntryV
    {
      get { return GetReal("V"); }
      set { SetReal("V", value); }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<WebCaptureCommandElement> mEntryC;
    public ArrayElement<WebCaptureCommandElement> EntryC
    {
      get
      {
        // C is read with its first flag true, unlike the content-set arrays, and with no factory.
        if (mEntryC == null) mEntryC = GetArrayElement<WebCaptureCommandElement>("C", true, false, false, null);
        return mEntryC;
      }
      set { mEntryC = SetArrayElement<WebCaptureCommandElement>("C", true, false, false, null, value); }
    }
    #endregion
    /// <summary>
    /// Only C is cached; V is read from the dictionary each time.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryC = null;

    }
  }

  /// <summary>
  /// Page set: a content set whose S must be OriginalPages, with optional T and TID strings.
  /// </summary>
  public class WebCapturePageSetElement : WebCaptureContentSetElement
  {
    public WebCapturePageSetElement()
    {
    }

    /// <summary>
    /// Create a new instance, fitting the passed atom into it.
    /// </summary>
    public WebCapturePageSetElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Could not Assign Atom passed to constructor.");
      }
    }

    public WebCapturePageSetElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Could not Assign IndirectObject passed to constructor.");
      }
    }

    public WebCapturePageSetElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
      {
        Indirect = true;
      }
      else if (options == CreationOptions.Direct)
      {
        Indirect = false;
      }
      Create(relation.Host);
    }
    public override object Clone()
    {
      return Clone<WebCapturePageSetElement>(this, Indirect);
    }
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Adds S again, so the combined list holds S twice, as in the image set.
      entries.AddRange(new[] {
        "S",
      });
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.Any)
      {
        return entryVersion;
      }
      switch (entry)
      {
        // S, T and TID map to PDF10 here; the content-set names are handled first by the base
        // override.
        case "S":
        case "T":
        case "TID":
          entryVersion = PDFVersion.PDF10;
          break;
      }
      return entryVersion;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
        {
          return;
        }

        base.Validate(validation);
        ValidationContext = validation;

        validation.Start("S");
        {
          string value = EntryS;
          if (value == null)
          {
            validation.ReportMissingRequiredEntry();
          }

          // Trace for S: "ConvertedImages" passes the base check but is reported here as
          // incorrect. An absent S is reported as missing by both the base Validate and this one.
          switch (value)
          {
            case "OriginalPages":
              break;
            default:
              if (value != null) validation.ReportIncorrectEntryValue(value);
              break;
          }
        }
        validation.Start("T");
        // T and TID are read under their own Start calls, with no presence or value rule.
        string EntryT_value = EntryT;

        validation.Start("TID");
        string EntryTID_value = EntryTID;

      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #region Entries
    /// <summary>
    /// T and TID are plain strings read straight from the dictionary, so there are no cache fields
    /// for them.
    /// </summary>
    public string EntryT
    {
      get { return GetString("T"); }
      set { SetString("T", value); }
    }
    public string EntryTID
    {
      get { return GetString("TID"); }
      set { SetString("TID", value); }
    }
    #endregion
    /// <summary>
    /// T and TID have no cache, so the only fields to clear are O and SI, which the base clears.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
    }

  }
}
