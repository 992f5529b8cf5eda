/*
 * Wraps a dictionary with a Type name and three array entries (MU, A, NU), each exposed as an
 * ArrayElement of MediaPlayerInfoElement. Each array wrapper is cached in a field until ClearCache
 * resets it. Validate checks Type, then for each array that is present walks it by index and
 * validates every non-null item. During that walk the array carries this element's
 * ValidationContext, which is cleared again in a finally block. MediaPlayParametersElement reaches
 * this class through its PL entry.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
namespace WebAlvetor.ABCpdf14.Elements
{

public class MediaPlayersElement : Element
{
    /// <summary>
    /// Cached MU array wrapper. The Validate loop relies on EntryMU having filled it before the
    /// field is used.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<MediaPlayerInfoElement> mEntryMU;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<MediaPlayerInfoElement> mEntryA;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<MediaPlayerInfoElement> mEntryNU;
    #region Constructors
    public MediaPlayersElement(): base()
    {
    }
    public MediaPlayersElement(Atom atom, IndirectObject host): this()
    {
      // A failed Assign becomes an ArgumentException, so a constructed instance always wraps a
      // dictionary atom.
      if (!Assign(atom,host))
        throw new ArgumentException(am.bkh(-420744256));
    }
    public MediaPlayersElement(IndirectObject obj): this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }
    public MediaPlayersElement(Element relation, CreationOptions options = CreationOptions.Default): this()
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
      // Succeeds only when the base assigns the atom and that atom is a dictionary.
      return base.Assign(atom,host) && Atom is DictAtom;
    }
    public override object Clone()
    {
      return Clone<MediaPlayersElement>(this,Indirect);
    }
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion result = base.GetEntryVersion(entry);
      // Base answers take precedence; Type, MU, A and NU otherwise map to PDF 1.0, and unknown
      // keys return zero.
      if (result != 0)
        return result;
      if (entry == am.bkh(-420760090)) // Type 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420798163)) // MU 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420750951)) // A 
        return PDFVersion.PDF10;
      if (entry == am.bkh(-420798182)) // NU 
        return PDFVersion.PDF10;
      return result;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // Returning here still runs the outer finally block, so Finish is called even when Start
        // declines.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420760090)); // Type 
        string valueType = EntryType;
        // A missing Type is accepted; only a present name that differs from the expected one is
        // reported.
        if (valueType != am.bkh(-420794196) && valueType != null)
          validation.ReportIncorrectEntryValue(valueType);
        validation.Start(am.bkh(-420798163)); // MU 
        {
          // Reading EntryMU stores a non-null result in mEntryMU, so when valueMU is non-null the
          // field used below refers to that same array.
          ArrayElement<MediaPlayerInfoElement> valueMU = EntryMU;
          if (valueMU != null)
          {
            // Count is read once before the loop. For example, an empty array gives count 0 and no
            // item is visited.
            int count = valueMU.Count;
            try
            {
              // The array holds this element's context only for the loop. The finally block resets
              // it to null even when an item's Validate throws, before the outer catch reports the
              // exception.
              mEntryMU.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i += 1)
              {
                MediaPlayerInfoElement entryAtI = valueMU[i];
                // Slots that yield null are skipped silently rather than reported.
                if (entryAtI != null)
                  entryAtI.Validate(validation);
              }
            }
            finally
            {
              mEntryMU.ValidationContext = null;
            }
          }
        }
        validation.Start(am.bkh(-420750951)); // A 
        {
          // Same pattern as MU: read once, set the array's context, validate non-null items,
          // restore null in finally.
          ArrayElement<MediaPlayerInfoElement> valueA = EntryA;
          if (valueA != null)
          {
            int count = valueA.Count;
            try
            {
              mEntryA.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i += 1)
              {
                MediaPlayerInfoElement entryAtI = valueA[i];
                if (entryAtI != null)
                  entryAtI.Validate(validation);
              }
            }
            finally
            {
              mEntryA.ValidationContext = null;
            }
          }
        }
        validation.Start(am.bkh(-420798182)); // NU 
        {
          // Same pattern again for NU, the last key checked.
          ArrayElement<MediaPlayerInfoElement> valueNU = EntryNU;
          if (valueNU != null)
          {
            int count = valueNU.Count;
            try
            {
              mEntryNU.ValidationContext = ValidationContext;
              for (int i = 0; i < count; i += 1)
              {
                MediaPlayerInfoElement entryAtI = valueNU[i];
                if (entryAtI != null)
                  entryAtI.Validate(validation);
              }
            }
            finally
            {
              mEntryNU.ValidationContext = null;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // An exception from any array item ends validation of the later keys. The inner finally
        // blocks have already cleared the arrays' contexts by the time this runs.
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
    public ArrayElement<MediaPlayerInfoElement> EntryMU
    {
      get
      {
        // All three arrays pass the same three false flags and a null factory; only a non-null
        // result is cached.
        return mEntryMU ??=  GetArrayElement<MediaPlayerInfoElement>(am.bkh(-420798163),false,false,false,null); // MU 
      }
      set
      {
        mEntryMU = SetArrayElement(am.bkh(-420798163),false,false,false,null,value); // MU 
      }
    }
    public ArrayElement<MediaPlayerInfoElement> EntryA
    {
      get
      {
        return mEntryA ??=  GetArrayElement<MediaPlayerInfoElement>(am.bkh(-420750951),false,false,false,null); // A 
      }
      set
      {
        // The cache holds the array SetArrayElement returns, so later reads and Validate use that
        // object.
        mEntryA = SetArrayElement(am.bkh(-420750951),false,false,false,null,value); // A 
      }
    }
    public ArrayElement<MediaPlayerInfoElement> EntryNU
    {
      get
      {
        return mEntryNU ??=  GetArrayElement<MediaPlayerInfoElement>(am.bkh(-420798182),false,false,false,null); // NU 
      }
      set
      {
        mEntryNU = SetArrayElement(am.bkh(-420798182),false,false,false,null,value); // NU 
      }
    }
    #endregion
    #region Overrides
    public override void ClearCache()
    {
      base.ClearCache();
      // Dropping the cached arrays forces fresh lookups, so Validate then sees the dictionary's
      // current arrays.
      mEntryMU = null;
      mEntryA = null;
      mEntryNU = null;
    }
    #endregion
}
}
