/*
 * Wraps a dictionary with a Type name and MH and BE entries held as plain Element, caching both
 * child wrappers until ClearCache resets them. Validate checks that any Type present has the
 * expected name and recurses into whichever of MH and BE exists. GetEntryVersion dates the three
 * keys to PDF 1.0 when the base has no answer. MediaRenditionElement reaches this class through
 * its SP entry.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
namespace WebAlvetor.ABCpdf14.Elements
{

public class MediaScreenParametersElement : Element
{
    /// <summary>
    /// Cached MH wrapper; stays null while the entry is absent, so every read repeats the lookup.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryMH;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryBE;
    #region Constructors
    public MediaScreenParametersElement(): base()
    {
    }
    public MediaScreenParametersElement(Atom atom, IndirectObject host): this()
    {
      // A failed Assign becomes an ArgumentException, so a constructed instance always wraps a
      // dictionary atom.
      if (!Assign(atom,host))
        throw new ArgumentException(am.bkh(-420744256));
    }
    public MediaScreenParametersElement(IndirectObject obj): this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }
    public MediaScreenParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this()
    {
      // With CreationOptions.Default neither branch runs and Indirect is left unchanged.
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
      // Fails when the base rejects the atom or when the atom is not a dictionary.
      return base.Assign(atom,host) && Atom is DictAtom;
    }
    public override object Clone()
    {
      return Clone<MediaScreenParametersElement>(this,Indirect);
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion result = base.GetEntryVersion(entry);
      // A non-zero base result is returned as is; Type, MH and BE otherwise map to PDF 1.0.
      if (result != 0)
        return result;
      if (entry == am.bkh(-420760090)) // Type 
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
        // A false Start still leads through the finally block, so ValidationContext is cleared and
        // Finish is called.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420760090)); // Type 
        string valueType = EntryType;
        // Only a present Type that differs from the expected name is reported.
        if (valueType != am.bkh(-420794323) && valueType != null)
          validation.ReportIncorrectEntryValue(valueType);
        validation.Start(am.bkh(-420798076)); // MH 
        // MH and BE are plain Element, so their checks depend on the runtime type's Validate.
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
        // Any exception is reported here; the finally block then clears the context.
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
    public Element EntryMH
    {
      get
      {
        // Only a non-null lookup result is cached.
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
      // Resetting both caches makes the next reads reflect the dictionary's current MH and BE
      // entries.
      mEntryMH = null;
      mEntryBE = null;
    }
    #endregion
}
}
