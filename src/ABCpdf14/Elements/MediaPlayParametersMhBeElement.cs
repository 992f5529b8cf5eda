/*
 * Wraps a dictionary whose V, F and RC entries are numbers, whose C and A entries are booleans,
 * and whose D entry is a MediaDurationElement child. Scalar properties read and write the
 * dictionary on every access; only the D child is cached, in mEntryD, which ClearCache empties.
 * Validate visits the six keys in declaration order, reads each value and recurses only into D.
 * GetEntryVersion dates all six keys to PDF 1.0 when the base has no answer.
 * MediaPlayParametersElement uses this class for both its MH and BE entries.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
namespace WebAlvetor.ABCpdf14.Elements
{

public class MediaPlayParametersMhBeElement : Element
{
    /// <summary>
    /// Cached wrapper for the D entry, filled by EntryD's getter and reset by ClearCache; no other
    /// entry of this class is cached.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MediaDurationElement mEntryD;
    #region Constructors
    public MediaPlayParametersMhBeElement(): base()
    {
    }
    public MediaPlayParametersMhBeElement(Atom atom, IndirectObject host): this()
    {
      // A failed Assign becomes an ArgumentException, so a constructed instance always wraps a
      // dictionary atom.
      if (!Assign(atom,host))
        throw new ArgumentException(am.bkh(-420744256));
    }
    public MediaPlayParametersMhBeElement(IndirectObject obj): this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }
    public MediaPlayParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default): this()
    {
      // With CreationOptions.Default neither branch runs and Indirect stays as the base
      // constructor left it.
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
      // Fails when the base rejects the atom or when the assigned atom is not a dictionary.
      return base.Assign(atom,host) && Atom is DictAtom;
    }
    public override object Clone()
    {
      return Clone<MediaPlayParametersMhBeElement>(this,Indirect);
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion result = base.GetEntryVersion(entry);
      // Only keys the base leaves at zero reach the six checks below; an unknown key returns that
      // zero.
      if (result != 0)
        return result;
      if (entry == am.bkh(-420746856)) // V 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420743548)) // C 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420757864)) // F 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420743909)) // D 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420750951)) // A 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420743223)) // RC 
        return PDFVersion.PDF10;
      return result;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // Even on this early return the finally block runs, clearing ValidationContext and calling
        // Finish.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        // The scalar entries are only read at this level. An exception from any getter goes to the
        // catch below and ends the checks for the remaining keys.
        validation.Start(am.bkh(-420746856)); // V 
        int? valueV = EntryV;
        validation.Start(am.bkh(-420743548)); // C 
        bool? valueC = EntryC;
        validation.Start(am.bkh(-420757864)); // F 
        int? valueF = EntryF;
        validation.Start(am.bkh(-420743909)); // D 
        MediaDurationElement valueD = EntryD;
        // D is the only entry validated recursively, and only when present.
        if (valueD != null)
          valueD.Validate(validation);
        validation.Start(am.bkh(-420750951)); // A 
        bool? valueA = EntryA;
        validation.Start(am.bkh(-420743223)); // RC 
        double? valueRC = EntryRC;
      }
      catch (Exception ex)
      {
        // Exceptions are reported here rather than rethrown, so a caller validating a parent
        // continues with its own next key.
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
    public int? EntryV
    {
      get
      {
         return GetNum(am.bkh(-420746856)); // V 
      }
      set
      {
         SetNum(am.bkh(-420746856),value); // V 
      }
    }
    public bool? EntryC
    {
      get
      {
         return GetBool(am.bkh(-420743548)); // C 
      }
      set
      {
         SetBool(am.bkh(-420743548),value); // C 
      }
    }
    public int? EntryF
    {
      get
      {
         return GetNum(am.bkh(-420757864)); // F 
      }
      set
      {
         SetNum(am.bkh(-420757864),value); // F 
      }
    }
    public MediaDurationElement EntryD
    {
      get
      {
        // ??= leaves the field null while D is absent, so each read looks the entry up again.
        return mEntryD ??=  GetElement<MediaDurationElement>(am.bkh(-420743909),false,null); // D 
      }
      set
      {
        mEntryD = SetElement(am.bkh(-420743909),false,null,value); // D 
      }
    }
    public bool? EntryA
    {
      get
      {
         return GetBool(am.bkh(-420750951)); // A 
      }
      set
      {
         SetBool(am.bkh(-420750951),value); // A 
      }
    }
    public double? EntryRC
    {
      get
      {
         return GetReal(am.bkh(-420743223)); // RC 
      }
      set
      {
         SetReal(am.bkh(-420743223),value); // RC 
      }
    }
    #endregion
    #region Overrides
    public override void ClearCache()
    {
      base.ClearCache();
      // Only mEntryD needs resetting, because the scalar properties hold no cache.
      mEntryD = null;
    }
    #endregion
}
}
