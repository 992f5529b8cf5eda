/*
 * Gives typed access to a PDF dictionary with one name entry (Type) and three child-element
 * entries (PL, MH, BE). Each child wrapper is cached in a field until ClearCache resets it. The
 * constructors either wrap an existing atom or indirect object, throwing ArgumentException when
 * Assign rejects it, or create a new object in a relation's host. Validate checks the entries in a
 * fixed order: it tests the Type name, then recurses into the MediaPlayersElement child and the
 * two MediaPlayParametersMhBeElement children. GetEntryVersion dates each of the four keys to PDF
 * 1.0 when the base class has no answer.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
namespace WebAlvetor.ABCpdf14.Elements
{

public class MediaPlayParametersElement : Element
{
    /// <summary>
    /// Cached wrapper for the PL entry. EntryPL's getter fills it lazily, its setter replaces it,
    /// and ClearCache empties it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MediaPlayersElement mEntryPL;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MediaPlayParametersMhBeElement mEntryMH;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MediaPlayParametersMhBeElement mEntryBE;
    #region Constructors
    public MediaPlayParametersElement(): base()
    {
    }
    public MediaPlayParametersElement(Atom atom, IndirectObject host): this()
    {
      // Assign signals a misfit by returning false, not by throwing, so the constructor raises the
      // ArgumentException itself and no half-assigned element is returned.
      if (!Assign(atom,host))
        throw new ArgumentException(am.bkh(-420744256));
    }
    public MediaPlayParametersElement(IndirectObject obj): this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }
    public MediaPlayParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this()
    {
      // CreationOptions.Default matches neither test, so Indirect keeps whatever value the base
      // constructor gave it.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      // Dereferences relation, so a null relation throws NullReferenceException; the new object is
      // created in relation's host.
      Create(relation.Host);
    }
    #endregion
    #region Methods
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // The && short-circuits, so the DictAtom test runs only after the base accepts the atom, and
      // a non-dictionary atom makes the whole assignment fail.
      return base.Assign(atom,host) && Atom is DictAtom;
    }
    public override object Clone()
    {
      return Clone<MediaPlayParametersElement>(this,Indirect);
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion result = base.GetEntryVersion(entry);
      // A non-zero base answer wins. Otherwise the four keys below map to PDF 1.0, and any other
      // key falls through with the base's zero.
      if (result != 0)
        return result;
      if (entry == am.bkh(-420760090)) // Type 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420798065)) // PL 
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
        // When Start declines, the return still passes through the finally block, so
        // ValidationContext is cleared and Finish is called either way.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420760090)); // Type 
        string valueType = EntryType;
        // A missing Type is accepted; only a present name that differs from the expected one is
        // reported.
        if (valueType != am.bkh(-420793900) && valueType != null)
          validation.ReportIncorrectEntryValue(valueType);
        validation.Start(am.bkh(-420798065)); // PL 
        MediaPlayersElement PL = EntryPL;
        if (PL != null)
          PL.Validate(validation);
        validation.Start(am.bkh(-420798076)); // MH 
        MediaPlayParametersMhBeElement MH = EntryMH;
        if (MH != null)
          MH.Validate(validation);
        validation.Start(am.bkh(-420745700)); // BE 
        MediaPlayParametersMhBeElement BE = EntryBE;
        if (BE != null)
          BE.Validate(validation);
      }
      catch (Exception ex)
      {
        // An exception from any step is reported against this element instead of propagating, and
        // the keys after the failing one are not checked.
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
    public MediaPlayersElement EntryPL
    {
      get
      {
        // ??= caches only a non-null result, so while the entry is absent every read repeats the
        // lookup.
        return mEntryPL ??=  GetElement<MediaPlayersElement>(am.bkh(-420798065),false,null); // PL 
      }
      set
      {
        // The cache holds what SetElement returns, so the next get serves that object without a
        // lookup.
        mEntryPL = SetElement(am.bkh(-420798065),false,null,value); // PL 
      }
    }
    public MediaPlayParametersMhBeElement EntryMH
    {
      get
      {
        return mEntryMH ??=  GetElement<MediaPlayParametersMhBeElement>(am.bkh(-420798076),false,null); // MH 
      }
      set
      {
        mEntryMH = SetElement(am.bkh(-420798076),false,null,value); // MH 
      }
    }
    public MediaPlayParametersMhBeElement EntryBE
    {
      get
      {
        return mEntryBE ??=  GetElement<MediaPlayParametersMhBeElement>(am.bkh(-420745700),false,null); // BE 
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
      // Clearing the three cached wrappers forces the next property read to look each entry up
      // again in the dictionary.
      base.ClearCache();
      mEntryPL = null;
      mEntryMH = null;
      mEntryBE = null;
    }
    #endregion
}
}
