/*
 * Wraps a PDF function dictionary and exposes FunctionType, Domain and Range as typed properties.
 * Assign accepts only dictionary atoms. Validate reports a missing FunctionType or Domain, leaves
 * Range optional, and reads every number of both arrays so that bad items are reported. Domain and
 * Range are cached on first read until ClearCache resets them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
  public class FunctionElement : Element
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryDomain;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryRange;

    // ---- CONSTRUCTORS ------------------------------------------------------------------
    public FunctionElement()
    {
    }
    public FunctionElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(@"Atom and host belong to different documents.");
    }
    public FunctionElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(@"Object is detached.");
    }
    /// <summary>
    /// Indirect is left at its default unless Indirect or Direct is requested; relation must be
    /// non-null.
    /// </summary>
    public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Even when the base accepts the pair, a non-dictionary atom is refused, so the
      // atom-and-host constructor throws ArgumentException for it.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone()
    {
      return Clone(this, Indirect);
    }

    // ---- PDF VERSION  --------------------------------------------------
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new[]{@"FunctionType",@"Domain",@"Range"});
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      // Keys the base leaves Undefined fall to the switch; all three listed keys map to PDF10.
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != PDFVersion.Undefined)
        return version;

      switch (entry)
      {
        case @"FunctionType":
          version = PDFVersion.PDF10;
          break;
        case @"Domain":
          version = PDFVersion.PDF10;
          break;
        case @"Range":
          version = PDFVersion.PDF10;
          break;
      }
      return version;
    }

    // ---- VALIDATE  --------------------------------------------------
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;

        validation.Start(@"FunctionType");
        int? n_FunctionType = EntryFunctionType;
        // A missing FunctionType is reported and validation goes on to the next entry.
        if (n_FunctionType == null)
          validation.ReportMissingRequiredEntry();

        validation.Start(@"Domain");
        IList<double> a_Domain = EntryDomain;
        if (a_Domain == null)
          validation.ReportMissingRequiredEntry();
        // Checked again after the missing report so that the item loop runs only when the array
        // exists.
        if (a_Domain != null)
        {
          int n = a_Domain.Count;
          try
          {
            // No length is enforced on Domain or Range. With the context attached, each item is
            // read and the hash code discarded; the call only forces the read.
            mEntryDomain.ValidationContext = ValidationContext;
            for (int i = 0; i < n; ++i)
              a_Domain[i].GetHashCode();
          }
          finally
          {
            mEntryDomain.ValidationContext = null;
          }
        }

        validation.Start(@"Range");
        IList<double> a_Range = EntryRange;
        // Range is optional, so its absence is not reported.
        if (a_Range != null)
        {
          int n = a_Range.Count;
          try
          {
            mEntryRange.ValidationContext = ValidationContext;
            for (int i = 0; i < n; ++i)
              a_Range[i].GetHashCode();
          }
          finally
          {
            mEntryRange.ValidationContext = null;
          }
        }
      }
      catch (Exception e)
      {
        // Exceptions are reported rather than thrown, and any later entries are skipped.
        validation.ReportException(this, e);
      }
      finally
      {
        // Always clears the context and closes the Start(this) made above, including after an
        // early return.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    // ---- METADATA  --------------------------------------------------
    public int? EntryFunctionType
    {
      get { return GetNum(@"FunctionType"); }
      set { SetNum(@"FunctionType", value); }
    }
    public IList<double> EntryDomain
    {
      // A null result is not cached, so later reads retry while Domain is absent.
      get { if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<double>(@"Domain", false, AtomicTypes.Numbers); return mEntryDomain; }
      set { mEntryDomain = SetAtomicArrayElement(@"Domain", AtomicTypes.Numbers, mEntryDomain, value); }
    }
    public IList<double> EntryRange
    {
      get { if (mEntryRange == null) mEntryRange = GetAtomicArrayElement<double>(@"Range", false, AtomicTypes.Numbers); return mEntryRange; }
      set { mEntryRange = SetAtomicArrayElement(@"Range", AtomicTypes.Numbers, mEntryRange, value); }
    }

    // ---- HELPERS  --------------------------------------------------
    public override void ClearCache()
    {
      base.ClearCache();
      // Resets both array caches so the next read goes back to the atom.
      mEntryDomain = null;
      mEntryRange = null;
    }

  } // FunctionElement
}
