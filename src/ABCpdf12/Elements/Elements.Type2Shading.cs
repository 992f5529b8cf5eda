 /*
  * Wraps a PDF shading dictionary whose ShadingType must be 2, giving typed access to its Coords,
  * Domain, Function and Extend entries. Coords and Domain are number arrays, Extend is a boolean
  * array and Function is an array of function elements, each loaded lazily into a protected field.
  * Validate checks type and presence, then array lengths, reading every item while the array
  * carries the ValidationContext and recursing into each function with the same Validation object.
  * ClearCache clears all four cached arrays so later reads rebuild them from the dictionary.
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
  public class Type2ShadingElement : ShadingElement
  {
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected AtomicArrayElement<Double> mEntryCoords;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected AtomicArrayElement<Double> mEntryDomain;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected ArrayElement<FunctionElement> mEntryFunction;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected AtomicArrayElement<Boolean> mEntryExtend;
   public Type2ShadingElement() : base() {}
   public Type2ShadingElement(Atom atom, IndirectObject host) : this()
    {
    if (!Assign(atom, host)) throw new ArgumentException(Strings.AssignAtomFailed);
   }
   public Type2ShadingElement(IndirectObject obj) : this()
   {
    if (!Assign(obj)) throw new ArgumentException(Strings.AssignObjectFailed);
   }
   public Type2ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
    // ShadingType, Coords and Function are required; Domain and Extend are optional and checked
    // only when present.
    entries.AddRange(new String[]
    {
     /*?pdfkey=ShadingType?*/Strings.KeyShadingType,
     /*?pdfkey=Coords?*/Strings.KeyCoords,
     /*?pdfkey=Function?*/Strings.KeyFunction
    });
   }
   public override PDFVersion GetEntryVersion(String entry)
   {
    var version = base.GetEntryVersion(entry);
    if (version != PDFVersion.Unknown) return version;
    /*?pdfexvermap?*/
    if (entry == Strings.KeyShadingType) return PDFVersion.PDF10;
    if (entry == Strings.KeyCoords) return PDFVersion.PDF10;
    // Optional keys are mapped as well as required ones, so version lookups cover every entry this
    // class exposes.
    if (entry == Strings.KeyDomain) return PDFVersion.PDF10;
    if (entry == Strings.KeyFunction) return PDFVersion.PDF10;
    if (entry == Strings.KeyExtend) return PDFVersion.PDF10;
    return version;
   }
   public override void Validate(Validation validation)
   {
    try
    {
     if (!validation.Start(this)) return;
     base.Validate(validation);
     ValidationContext = validation;
     /*?cstyle?*/{
      /*?pdfkey=ShadingType?*/validation.Start(Strings.KeyShadingType);
      var val = EntryShadingType;
      if (val == null) validation.ReportMissingRequiredEntry();
      if (val != null && val.Value != 2) validation.ReportIncorrectEntryValue(val.ToString());
     }
     /*?cstyle?*/{
      /*?pdfkey=Coords?*/validation.Start(Strings.KeyCoords);
      var val = EntryCoords;
      // A missing Coords is reported, and the block below is skipped because there are no items to
      // read.
      if (val == null) validation.ReportMissingRequiredEntry();
      if (val != null)
      {
       var count = val.Count;
       // Four numbers are expected; a six-number Coords gives ReportIncorrectNumberOfEntries(4,
       // 6), after which all six items are still read.
       if (count != 4) validation.ReportIncorrectNumberOfEntries(4, count);
       try
       {
        mEntryCoords.ValidationContext = ValidationContext;
        for (var j=0; j<count; j++) _ = val[j];
       }
       finally
       {
        mEntryCoords.ValidationContext = null;
       }
      }
     }
     /*?cstyle?*/{
      /*?pdfkey=Domain?*/validation.Start(Strings.KeyDomain);
      var val = EntryDomain;
      if (val != null)
      {
       var count = val.Count;
       // Domain, when present, must hold exactly two numbers; a one-item array reports (2, 1) and
       // its single item is still read.
       if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
       try
       {
        mEntryDomain.ValidationContext = ValidationContext;
        for (var j=0; j<count; j++) _ = val[j];
       }
       finally
       {
        mEntryDomain.ValidationContext = null;
       }
      }
     }
     /*?cstyle?*/{
      /*?pdfkey=Function?*/validation.Start(Strings.KeyFunction);
      var val = EntryFunction;
      if (val == null) validation.ReportMissingRequiredEntry();
      if (val != null)
      {
       // Function has no length check here; any count, zero included, is accepted and each item is
       // handled in turn.
       var count = val.Count;
       try
       {
        mEntryFunction.ValidationContext = ValidationContext;
        for (var j=0; j<count; j++)
        {
         var obj = val[j];
         // Null items are skipped rather than reported; each non-null function validates itself
         // with the same Validation object while the array holds the context.
         if (obj != null) obj.Validate(validation);
        }
       }
       finally
       {
        mEntryFunction.ValidationContext = null;
       }
      }
     }
     /*?cstyle?*/{
      /*?pdfkey=Extend?*/validation.Start(Strings.KeyExtend);
      var val = EntryExtend;
      if (val != null)
      {
       var count = val.Count;
       // Extend uses the same two-item rule as Domain, but its items are booleans read through
       // AtomicTypes.Booleans.
       if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
       try
       {
        mEntryExtend.ValidationContext = ValidationContext;
        for (var j=0; j<count; j++) _ = val[j];
       }
       finally
       {
        mEntryExtend.ValidationContext = null;
       }
      }
     }
    }
    catch (Exception ex)
    {
     // An exception from any entry stops the remaining checks for this element, but it is reported
     // instead of escaping to the caller.
     validation.ReportException(this, ex);
    }
    finally
    {
     // Clearing the context and calling Finish here pairs with the Start at the top on every path,
     // the early return included.
     ValidationContext = null;
     validation.Finish(this);
    }
   }
   /*?pdfkey=Coords?*/
   public IList<Double> EntryCoords
   {
    get
    {
     if (mEntryCoords == null) mEntryCoords = GetAtomicArrayElement<Double>(Strings.KeyCoords, false, AtomicTypes.Numbers);
     return mEntryCoords;
    }
    set => mEntryCoords = SetAtomicArrayElement(Strings.KeyCoords, AtomicTypes.Numbers, mEntryCoords, value);
   }
   /*?pdfkey=Domain?*/
   public IList<Double> EntryDomain
   {
    get
    {
     if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<Double>(Strings.KeyDomain, false, AtomicTypes.Numbers);
     return mEntryDomain;
    }
    set => mEntryDomain = SetAtomicArrayElement(Strings.KeyDomain, AtomicTypes.Numbers, mEntryDomain, value);
   }
   /*?pdfkey=Function?*/
   public ArrayElement<FunctionElement> EntryFunction
   {
    get
    {
     // The function array is wrapped once with the autodetect factory and cached until ClearCache
     // or the setter replaces it.
     if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(Strings.KeyFunction, false, true, false, ElementFactories.AutodetectFactory);
     return mEntryFunction;
    }
    set => mEntryFunction = SetArrayElement(Strings.KeyFunction, false, true, false, ElementFactories.AutodetectFactory, value);
   }
   /*?pdfkey=Extend?*/
   public IList<Boolean> EntryExtend
   {
    get
    {
     // Extend is cached like the number arrays but typed as booleans, so its items read as Boolean
     // rather than Double.
     if (mEntryExtend == null) mEntryExtend = GetAtomicArrayElement<Boolean>(Strings.KeyExtend, false, AtomicTypes.Booleans);
     return mEntryExtend;
    }
    set => mEntryExtend = SetAtomicArrayElement(Strings.KeyExtend, AtomicTypes.Booleans, mEntryExtend, value);
   }
   public override void ClearCache()
   {
    base.ClearCache();
    mEntryCoords = null;
    mEntryDomain = null;
    // Nulling all four fields, Function included, makes each getter call back into the dictionary
    // on its next read.
    mEntryFunction = null;
    mEntryExtend = null;
   }
   /// <summary>
   /// Nested holder keeping one Factory in a static field shared across all instances of this
   /// class.
   /// </summary>
   private static class ShadingFactoryHolder
   {
    public static Factory Factory;
   }
  }
 }
