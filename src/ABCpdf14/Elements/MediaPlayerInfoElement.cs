/*
 * Wraps a dictionary with a Type name, a required PID entry held as a SoftwareIdentifierElement,
 * and MH and BE entries held as plain Element. Each child wrapper is cached in a field until
 * ClearCache resets it. GetRequiredEntries adds PID to whatever the base lists. Validate reports a
 * missing PID and recurses into each child that is present. MediaPlayersElement holds arrays of
 * this class.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
namespace WebAlvetor.ABCpdf14.Elements
{

public class MediaPlayerInfoElement : Element
{
    /// <summary>
    /// Cached PID wrapper; null until EntryPID is read or set, and again after ClearCache.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SoftwareIdentifierElement mEntryPID;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryMH;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryBE;
    #region Constructors
    public MediaPlayerInfoElement(): base()
    {
    }
    public MediaPlayerInfoElement(Atom atom, IndirectObject host): this()
    {
      // A failed Assign becomes an ArgumentException, so a constructed instance always wraps a
      // dictionary atom.
      if (!Assign(atom,host))
        throw new ArgumentException(am.bkh(-420744256));
    }
    public MediaPlayerInfoElement(IndirectObject obj): this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }
    public MediaPlayerInfoElement(Element relation, CreationOptions options = CreationOptions.Default): this()
    {
      // With CreationOptions.Default neither branch runs and Indirect keeps the base constructor's
      // value.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    #endregion
    #region Methods
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Requires both a successful base assignment and a dictionary atom; the type test is skipped
      // when the base fails.
      return base.Assign(atom,host) && Atom is DictAtom;
    }
    public override object Clone()
    {
      return Clone<MediaPlayerInfoElement>(this,Indirect);
    }
    internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // PID is appended after the base's entries, so the list collects required keys along the
      // whole class chain.
      entries.AddRange(new[] {am.bkh(-420798153)});
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion result = base.GetEntryVersion(entry);
      // A non-zero base result is returned unchanged; otherwise Type, PID, MH and BE give PDF 1.0
      // and other keys give zero.
      if (result != 0)
        return result;
      if (entry == am.bkh(-420760090)) // Type 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420798153)) // PID 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420798076)) // MH 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420745700)) // BE 
        return PDFVersion.PDF10;
      return result;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // A false Start still leads through the finally block, so Finish is paired with every
        // Start call.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420760090)); // Type 
        string valueType = EntryType;
        // A null Type passes; only a present, differing name is reported.
        if (valueType != am.bkh(-420794050) && valueType != null)
          validation.ReportIncorrectEntryValue(valueType);
        validation.Start(am.bkh(-420798153)); // PID 
        SoftwareIdentifierElement PID = EntryPID;
        // A missing PID is reported but validation continues to MH and BE. The separate test below
        // recurses into a present PID.
        if (PID == null)
          validation.ReportMissingRequiredEntry();
        if (PID != null)
          PID.Validate(validation);
        validation.Start(am.bkh(-420798076)); // MH 
        // MH and BE are typed as plain Element, so their checks are whatever Validate the object's
        // runtime type supplies.
        Element MH = EntryMH;
        if (MH != null)
          MH.Validate(validation);
        validation.Start(am.bkh(-420745700)); // BE 
        Element BE = EntryBE;
        if (BE != null)
          BE.Validate(validation);
      }
      catch (Exception ex)
      {
        // Any exception is reported against this element and stops the remaining keys, while the
        // finally block still runs.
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
    public string EntryType
    {
      get
      {
         return GetName(am.bkh(-420760090)); // Type 
      }
      set
      {
         SetName(am.bkh(-420760090),value); // Type 
      }
    }
    public SoftwareIdentifierElement EntryPID
    {
      get
      {
        return mEntryPID ??=  GetElement<SoftwareIdentifierElement>(am.bkh(-420798153),false,null); // PID 
      }
      set
      {
        mEntryPID = SetElement(am.bkh(-420798153),false,null,value); // PID 
      }
    }
    public Element EntryMH
    {
      get
      {
        // GetElement<Element> wraps the entry without a specific subtype; the result is cached
        // only when non-null.
        return mEntryMH ??=  GetElement<Element>(am.bkh(-420798076),false,null); // MH 
      }
      set
      {
        mEntryMH = SetElement(am.bkh(-420798076),false,null,value); // MH 
      }
    }
    public Element EntryBE
    {
      get
      {
        return mEntryBE ??=  GetElement<Element>(am.bkh(-420745700),false,null); // BE 
      }
      set
      {
        mEntryBE = SetElement(am.bkh(-420745700),false,null,value); // BE 
      }
    }
    #endregion
    #region Overrides
    public override void ClearCache()
    {
      base.ClearCache();
      // Resetting the three caches makes the next property read go back to the dictionary.
      mEntryPID = null;
      mEntryMH = null;
      mEntryBE = null;
    }
    #endregion
}
}
