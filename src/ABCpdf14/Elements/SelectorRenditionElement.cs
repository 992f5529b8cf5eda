using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Represents a selector rendition element
  /// </summary>
  public class SelectorRenditionElement : RenditionElement
  {
  /// <summary>
  /// Creates a default selector rendition element belonging to the host of this element
  /// </summary>
    public SelectorRenditionElement() : base() { }
    
    /// <summary>
    /// Creates a selector rendition element over an existing typed atom belonging to a given indirect object host
    /// </summary>
    /// <param name="atom">atom</param>
    /// <param name="host">host object</param>
    public SelectorRenditionElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails for atoms that do not fit a selector rendition, and the constructor then
      // throws.
      if (!Assign(atom, host))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, atom.Type, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a selector rendition element over an existing indirect object
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public SelectorRenditionElement(IndirectObject obj) : this()
    {
      // The error message names the source as a non-object because there is no atom type to report
      // when an indirect object is rejected.
      if (!Assign(obj))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, ElementException.sNotObject, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a selector rendition element with an explicit parent element
    /// </summary>
    /// <param name="relation">Parent that can be used for inheritance lookups</param>
    /// <param name="options">Creation options</param>
    public SelectorRenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default keeps the Indirect value set by the base constructor.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    
    #region Clone ----------------------------------------------------------

    // break connections, return a new instance based on an equivalent object
    public override object Clone()
    {
      // Indirect is passed through so the clone keeps the same object form.
      return Clone<SelectorRenditionElement>(this, Indirect);
    }
    #endregion
    #region Entry Required -------------------------------------------------

    // return a list of entries required by PDF1.1
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // S and R are both required in addition to the inherited entries.
      entries.AddRange( new string[] { "S", "R" });
    }
    #endregion
    #region Entry Version --------------------------------------------------

    // return PDF version of entry value for features introduced after PDF 1.1
    public override PDFVersion GetEntryVersion(string entry)
    {
      // The base version takes precedence, and every local entry is at PDF10.
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.PDF10)
        return result;
      if (entry == "Type")
        return PDFVersion.PDF10;
      if (entry == "S")
        return PDFVersion.PDF10;
      if (entry == "R")
        return PDFVersion.PDF10;
      return result;
    }
    #endregion
    #region Validation -----------------------------------------------------

    // report implementation level problems with the element content
    public override void Validate(Validation validation)
    {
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
        // Type is optional; only a value other than Rendition is reported.
        string entryType = EntryType;
        switch (entryType)
        {
          case "Rendition":
            break;
          default:
            if (entryType != null)
              validation.ReportIncorrectEntryValue(entryType);
            break;
        }

        // S
        validation.Start("S");
        // S must be SR for a selector rendition; a missing S is reported as missing, not as
        // incorrect.
        string entryS = EntryS;
        if (entryS == null)
          validation.ReportMissingRequiredEntry();
        switch (entryS)
        {
          case "SR":
            break;
          default:
            if (entryS != null)
              validation.ReportIncorrectEntryValue(entryS);
            break;
        }

        // R
        validation.Start("R");
        // R is required; an array that is present but empty passes with nothing validated.
        ArrayElement<RenditionElement> entryR = EntryR;
        if (entryR == null)
          validation.ReportMissingRequiredEntry();
        if (entryR != null)
        {
          int i, ci = entryR.Count;
          try
          {
            // The getter call above has filled mEntryR, so the cached field can be used here; its
            // context is set only while the items are checked.
            mEntryR.ValidationContext = ValidationContext;
            for (i = 0; i < ci; i++)
            {
              // Null items are skipped rather than reported.
              RenditionElement item = entryR[i];
              if (item != null)
                item.Validate(validation);
            }
          }
          finally
          {
            // The array context is cleared even if an item throws.
            mEntryR.ValidationContext = null;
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
    #endregion

    #region Entries --------------------------------------------------------

    /// <summary>
    /// [array of Renditions] (required): An array of alternate media renditions one of which shall be selected for presentation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<RenditionElement> mEntryR;
    public ArrayElement<RenditionElement> EntryR
    {
      get
      {
        // The autodetect factory chooses each item's rendition subclass, so R can mix media
        // renditions and nested selectors.
        if (mEntryR == null)
          mEntryR = GetArrayElement<RenditionElement>("R", false, false, false, ElementFactories.AutodetectFactory);
        return mEntryR;
      }
      set
      {
        mEntryR = SetArrayElement<RenditionElement>("R", false, false, false, ElementFactories.AutodetectFactory, value);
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
      mEntryR = null;
    }
    #endregion
  }
}
