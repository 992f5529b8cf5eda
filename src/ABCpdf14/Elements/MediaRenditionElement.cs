/*
 * Extends RenditionElement with three child entries, C, P and SP, held as MediaClipElement,
 * MediaPlayParametersElement and MediaScreenParametersElement. Each child is cached in a field
 * until ClearCache resets it. EntryType and EntryS come from the base class, and since Assign is
 * not overridden, atom acceptance is whatever RenditionElement decides. GetRequiredEntries adds S
 * and P. Validate checks the Type and S names, then recurses into each child that is present.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
namespace WebAlvetor.ABCpdf14.Elements
{

public class MediaRenditionElement : RenditionElement
{
    /// <summary>
    /// Cached C wrapper, built through the autodetecting factory by EntryC's getter.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MediaClipElement mEntryC;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MediaPlayParametersElement mEntryP;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MediaScreenParametersElement mEntrySP;
    #region Constructors
    public MediaRenditionElement(): base()
    {
    }
    public MediaRenditionElement(Atom atom, IndirectObject host): this()
    {
      // A failed Assign becomes an ArgumentException; here Assign is the inherited one.
      if (!Assign(atom,host))
        throw new ArgumentException(am.bkh(-420744256));
    }
    public MediaRenditionElement(IndirectObject obj): this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }
    public MediaRenditionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      // Dereferences relation, so a null relation throws NullReferenceException; with Default
      // options Indirect keeps the base constructor's value.
      Create(relation.Host);
    }
    #endregion
    #region Methods
    public override object Clone()
    {
      // Passes this class as the type argument and the current Indirect flag to the shared cloning
      // helper.
      return Clone<MediaRenditionElement>(this,Indirect);
    }
    internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // S and P are appended after the base's required keys.
      entries.AddRange(new[] {am.bkh(-420750033), am.bkh(-420773322)});
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion result = base.GetEntryVersion(entry);
      // A non-zero base result wins; otherwise Type, S, C, P and SP map to PDF 1.0 and other keys
      // give zero.
      if (result != 0)
        return result;
      if (entry == am.bkh(-420760090)) // Type 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420750033)) // S 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420743548)) // C 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420773322)) // P 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420798189)) // SP 
        return PDFVersion.PDF10;
      return result;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // An early return still runs the finally block, so Finish is called either way.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420760090)); // Type 
        string valueType = EntryType;
        // A null Type passes; only a present, differing name is reported.
        if (valueType != am.bkh(-420744114) && valueType != null)
          validation.ReportIncorrectEntryValue(valueType);
        validation.Start(am.bkh(-420750033)); // S 
        string valueS = EntryS;
        // A missing S is reported here. The next test excludes null, so an absent S is reported
        // once, and a present S is checked against the expected name.
        if (valueS == null)
          validation.ReportMissingRequiredEntry();
        if (valueS != am.bkh(-420793160) && valueS != null)
          validation.ReportIncorrectEntryValue(valueS);
        validation.Start(am.bkh(-420743548)); // C 
        MediaClipElement valueC = EntryC;
        if (valueC != null)
          valueC.Validate(validation);
        validation.Start(am.bkh(-420773322)); // P 
        MediaPlayParametersElement valueP = EntryP;
        // P is validated only when present; this method reports no separate missing-entry error
        // for it.
        if (valueP != null)
          valueP.Validate(validation);
        validation.Start(am.bkh(-420798189)); // SP 
        MediaScreenParametersElement valueSP = EntrySP;
        if (valueSP != null)
          valueSP.Validate(validation);
      }
      catch (Exception ex)
      {
        // Exceptions are reported against this element, and the later keys are skipped.
        validation.ReportException(this,ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion
    #region Properties
    public MediaClipElement EntryC
    {
      get
      {
        // Unlike the other child getters, which pass null as the factory, C is read through
        // ElementFactories.AutodetectFactory, and the setter passes the same factory.
        return mEntryC ??= GetElement<MediaClipElement>(am.bkh(-420743548),false,ElementFactories.AutodetectFactory); // C 
      }
      set
      {
        mEntryC = SetElement(am.bkh(-420743548),false,ElementFactories.AutodetectFactory,value); // C 
      }
    }
    public MediaPlayParametersElement EntryP
    {
      get
      {
        return mEntryP ??=  GetElement<MediaPlayParametersElement>(am.bkh(-420773322),false,null); // P 
      }
      set
      {
        mEntryP = SetElement(am.bkh(-420773322),false,null,value); // P 
      }
    }
    public MediaScreenParametersElement EntrySP
    {
      get
      {
        return mEntrySP ??=  GetElement<MediaScreenParametersElement>(am.bkh(-420798189),false,null); // SP 
      }
      set
      {
        mEntrySP = SetElement(am.bkh(-420798189),false,null,value); // SP 
      }
    }
    #endregion
    #region Overrides
    public override void ClearCache()
    {
      base.ClearCache();
      // The three caches are cleared after the base clears its own, so every child is looked up
      // again on the next read.
      mEntryC = null;
      mEntryP = null;
      mEntrySP = null;
    }
    #endregion
}
}
