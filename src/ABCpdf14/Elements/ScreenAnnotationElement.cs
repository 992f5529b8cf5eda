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
  /// Represents a screen annotation element
  /// </summary>
  public class ScreenAnnotationElement : AnnotationElement
  {
    /// <summary>
    /// Creates a default screen annotation element belonging to the host of this element
    /// </summary>
    public ScreenAnnotationElement() : base() { Indirect = true; }
    
    /// <summary>
    /// Creates a screen annotation element over an existing typed atom belonging to a given indirect object host
    /// </summary>
    /// <param name="atom">atom</param>
    /// <param name="host">host object</param>
    public ScreenAnnotationElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails for atoms that do not fit a screen annotation, and the constructor throws in
      // that case.
      if (!Assign(atom, host))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, atom.Type, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a screen annotation element over an existing indirect object
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public ScreenAnnotationElement(IndirectObject obj) : this()
    {
      // The error message names the source as a non-object because there is no atom type to report
      // when an indirect object is rejected.
      if (!Assign(obj))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, ElementException.sNotObject, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a screen annotation element with an explicit parent element
    /// </summary>
    /// <param name="relation">Parent that can be used for inheritance lookups</param>
    /// <param name="options">Creation options</param>
    public ScreenAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Screen annotations are indirect by default, so only the Direct option overrides that.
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
      // Indirect is passed through so the clone keeps this annotation's object form.
      return Clone<ScreenAnnotationElement>(this, Indirect);
    }
    #endregion
    #region Entry Required -------------------------------------------------

    // return a list of entries required by PDF1.1
    internal override void GetRequiredEntries(List<string> entries)
    {
      // Subtype is appended after the inherited required entries.
      base.GetRequiredEntries(entries);
      entries.AddRange( new string[] { "Subtype" });
    }
    #endregion
    #region Entry Version --------------------------------------------------

    // return PDF version of entry value for features introduced after PDF 1.1
    public override PDFVersion GetEntryVersion(string entry)
    {
      // The base version wins, and PDF10 means that no newer requirement has been found yet.
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.PDF10)
        return result;
      if (entry == "Subtype")
        return PDFVersion.PDF10;
      if (entry == "T")
        return PDFVersion.PDF10;
      if (entry == "MK")
        return PDFVersion.PDF10;
      // The action entry needs PDF 1.1 and the additional-actions entry needs PDF 1.2, so a
      // document using them must declare at least that version.
      if (entry == "A")
        return PDFVersion.PDF11;
      if (entry == "AA")
        return PDFVersion.PDF12;
      return result;
    }
    #endregion
    #region Validation -----------------------------------------------------

    // report implementation level problems with the element content
    public override void Validate(Validation validation)
    {
      // Exceptions are reported against this annotation; the finally block always restores the
      // context.
      try
      {
        // check macro conditions and tag result
        if (!validation.Start(this))
          return;

        // base
        base.Validate(validation);

        // initiate context
        ValidationContext = validation;

        // Subtype
        validation.Start("Subtype");
        // A missing Subtype is reported once, and only a non-null value other than Screen counts
        // as incorrect.
        string entrySubtype = EntrySubtype;
        if (entrySubtype == null)
          validation.ReportMissingRequiredEntry();
        switch (entrySubtype)
        {
          case "Screen":
            break;
          default:
            if (entrySubtype != null)
              validation.ReportIncorrectEntryValue(entrySubtype);
            break;
        }

        // T
        validation.Start("T");
        string entryT = EntryT;

        // MK
        validation.Start("MK");
        // MK, A and AA are optional, so only entries that are present are validated.
        AppearanceCharacteristicsElement entryMK = EntryMK;
        if (entryMK != null)
          entryMK.Validate(validation);

        // A
        validation.Start("A");
        ActionElement entryA = EntryA;
        if (entryA != null)
          entryA.Validate(validation);

        // AA
        validation.Start("AA");
        AnnotationAdditionalActionsElement entryAA = EntryAA;
        if (entryAA != null)
          entryAA.Validate(validation);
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
    /// [text string] (optional): The annotation's title, to be used both as the title of the containing window and in the closed state as a tool tip.
    /// </summary>
    public string EntryT
    {
      // T is a text string, unlike the name-typed entries, so it is read with GetString.
      get { return GetString("T"); }
      set { SetString("T", value); }
    }

    /// <summary>
    /// [possible null] (optional): Appearance characteristics.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AppearanceCharacteristicsElement mEntryMK;
    /// <summary>
    /// The value is cached on first read; ClearCache resets it.
    /// </summary>
    public AppearanceCharacteristicsElement EntryMK
    {
      get
      {
        if (mEntryMK == null)
          mEntryMK = GetElement<AppearanceCharacteristicsElement>("MK", false, null);
        return mEntryMK;
      }
      set
      {
        mEntryMK = SetElement<AppearanceCharacteristicsElement>("MK", false, null, value);
      }
    }

    /// <summary>
    /// [possible null] (optional): Action executed when the annotation is activated
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ActionElement mEntryA;
    /// <summary>
    /// The autodetect factory picks the concrete action subclass from the stored dictionary, so
    /// EntryA may return a subtype of ActionElement.
    /// </summary>
    public ActionElement EntryA
    {
      get
      {
        if (mEntryA == null)
          mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory);
        return mEntryA;
      }
      set
      {
        mEntryA = SetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory, value);
      }
    }

    /// <summary>
    /// [possible null] (optional): Annotation's additional-actions dictionary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AnnotationAdditionalActionsElement mEntryAA;
    /// <summary>
    /// The additional-actions dictionary is cached on first read and rebuilt after ClearCache.
    /// </summary>
    public AnnotationAdditionalActionsElement EntryAA
    {
      get
      {
        if (mEntryAA == null)
          mEntryAA = GetElement<AnnotationAdditionalActionsElement>("AA", false, null);
        return mEntryAA;
      }
      set
      {
        mEntryAA = SetElement<AnnotationAdditionalActionsElement>("AA", false, null, value);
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
      mEntryMK = null;
      // All cached entries are cleared so the getters re-read the dictionary.
      mEntryA = null;
      mEntryAA = null;
    }
    #endregion
  }
}
