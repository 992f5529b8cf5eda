 /*
  * Wraps a PDF function dictionary whose FunctionType must be 2, giving typed access to its C0 and
  * C1 number arrays and its N number. The arrays load lazily into protected fields, and ClearCache
  * drops them so the next read rebuilds them from the dictionary. Validate walks the keys in a
  * fixed order and reports missing or wrong entries to the shared Validation object instead of
  * throwing.
  */
 using System;
 using System.Collections.Generic;
 using System.Diagnostics;
 using WebAlvetor.ABCpdf12.Atoms;
 using WebAlvetor.ABCpdf12.Objects;
 using WebAlvetor.ABCpdf12.Operations;
 using WebAlvetor.ABCpdf12.Graphics;
 namespace WebAlvetor.ABCpdf12.Elements
 {
  public class Type2FunctionElement : FunctionElement
  {
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected AtomicArrayElement<Double> mEntryC0;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected AtomicArrayElement<Double> mEntryC1;
   public Type2FunctionElement() : base() {}
   public Type2FunctionElement(Atom atom, IndirectObject host) : this()
    {
    if (!Assign(atom, host)) throw new ArgumentException(Strings.AssignAtomFailed);
   }
   public Type2FunctionElement(IndirectObject obj) : this()
   {
    if (!Assign(obj)) throw new ArgumentException(Strings.AssignObjectFailed);
   }
   /// <summary>
   /// Default leaves Indirect as the base constructor set it; only the explicit Indirect or Direct
   /// option overrides it, before the dictionary is created in the relation's host.
   /// </summary>
   public Type2FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
   {
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    Create(relation.Host);
   }
   public override Object Clone()
   => Clone(this, Indirect);
   internal override void GetRequiredEntries(List<String> entries)
   {
    base.GetRequiredEntries(entries);
    entries.AddRange(new String[]
    {
     /*?pdfkey=FunctionType?*/Strings.KeyFunctionType,
     /*?pdfkey=N?*/Strings.KeyN
    });
   }
   public override PDFVersion GetEntryVersion(String entry)
   {
    var version = base.GetEntryVersion(entry);
    // A key the base class knows keeps the base version; only keys it reports as Unknown reach
    // this map, and unmatched keys still come back as Unknown.
    if (version != PDFVersion.Unknown) return version;
    /*?pdfexvermap?*/
    if (entry == Strings.KeyFunctionType) return PDFVersion.PDF10;
    if (entry == Strings.KeyC0) return PDFVersion.PDF10;
    if (entry == Strings.KeyC1) return PDFVersion.PDF10;
    if (entry == Strings.KeyN) return PDFVersion.PDF10;
    return version;
   }
   public override void Validate(Validation validation)
   {
    try
    {
     // Returning here still runs the finally block, so ValidationContext is reset and Finish is
     // called even when Start declines the element.
     if (!validation.Start(this)) return;
     base.Validate(validation);
     ValidationContext = validation;
     /*?cstyle?*/{
      /*?pdfkey=FunctionType?*/validation.Start(Strings.KeyFunctionType);
      var val = EntryFunctionType;
      if (val == null) validation.ReportMissingRequiredEntry();
      // Only the exact value 2 passes; for example a stored 4 is reported as incorrect using its
      // string form.
      if (val != null && val.Value != 2) validation.ReportIncorrectEntryValue(val.ToString());
     }
     /*?cstyle?*/{
      /*?pdfkey=C0?*/validation.Start(Strings.KeyC0);
      var val = EntryC0;
      if (val != null)
      {
       var count = val.Count;
       try
       {
        // Reading EntryC0 just above filled mEntryC0, so this is the same array as val; the
        // finally clears the context even if a read throws.
        mEntryC0.ValidationContext = ValidationContext;
        for (var j=0; j<count; j++) _ = val[j];
       }
       finally
       {
        mEntryC0.ValidationContext = null;
       }
      }
     }
     /*?cstyle?*/{
      /*?pdfkey=C1?*/validation.Start(Strings.KeyC1);
      var val = EntryC1;
      if (val != null)
      {
       var count = val.Count;
       try
       {
        mEntryC1.ValidationContext = ValidationContext;
        for (var j=0; j<count; j++) _ = val[j];
       }
       finally
       {
        mEntryC1.ValidationContext = null;
       }
      }
     }
     /*?cstyle?*/{
      /*?pdfkey=N?*/validation.Start(Strings.KeyN);
      var val = EntryN;
      if (val == null) validation.ReportMissingRequiredEntry();
     }
    }
    catch (Exception ex)
    {
     // An exception from any check becomes a report, so it does not escape to the caller.
     validation.ReportException(this, ex);
    }
    finally
    {
     ValidationContext = null;
     validation.Finish(this);
    }
   }
   /*?pdfkey=C0?*/
   public IList<Double> EntryC0
   {
    get
    {
     if (mEntryC0 == null) mEntryC0 = GetAtomicArrayElement<Double>(Strings.KeyC0, false, AtomicTypes.Numbers);
     return mEntryC0;
    }
    set => mEntryC0 = SetAtomicArrayElement(Strings.KeyC0, AtomicTypes.Numbers, mEntryC0, value);
   }
   /*?pdfkey=C1?*/
   public IList<Double> EntryC1
   {
    get
    {
     if (mEntryC1 == null) mEntryC1 = GetAtomicArrayElement<Double>(Strings.KeyC1, false, AtomicTypes.Numbers);
     return mEntryC1;
    }
    set => mEntryC1 = SetAtomicArrayElement(Strings.KeyC1, AtomicTypes.Numbers, mEntryC1, value);
   }
   /*?pdfkey=N?*/
   public Double? EntryN
   {
    // Unlike C0 and C1, N has no cached field and is read from the dictionary on every access.
    get => GetReal(Strings.KeyN);
    set => SetReal(Strings.KeyN, value);
   }
   public override void ClearCache()
   {
    base.ClearCache();
    mEntryC0 = null;
    mEntryC1 = null;
   }
  }
 }
