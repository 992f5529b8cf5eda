 /*
  * Wraps a PDF pattern dictionary whose PatternType must be 2, giving typed access to its Shading,
  * Matrix and ExtGState entries. Shading and ExtGState are child elements, so Validate recurses
  * into them with the same Validation object, while Matrix is a number array checked for six items
  * and read item by item. Each property caches its wrapper in a protected field on first read, and
  * ClearCache empties those fields so later reads rebuild them from the dictionary.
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
  public class Type2PatternElement : PatternElement
  {
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected ShadingElement mEntryShading;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected AtomicArrayElement<Double> mEntryMatrix;
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   protected GraphicsStateParameterElement mEntryExtGState;
   public Type2PatternElement() : base() {}
   public Type2PatternElement(Atom atom, IndirectObject host) : this()
    {
    if (!Assign(atom, host)) throw new ArgumentException(Strings.AssignAtomFailed);
   }
   public Type2PatternElement(IndirectObject obj) : this()
   {
    if (!Assign(obj)) throw new ArgumentException(Strings.AssignObjectFailed);
   }
   /// <summary>
   /// Indirect is settled before Create runs, so the Indirect or Direct choice is in place when the
   /// dictionary is made in the relation's host.
   /// </summary>
   public Type2PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
    // Base entries come first; this adds PatternType and Shading, leaving Matrix and ExtGState
    // optional.
    entries.AddRange(new String[]
    {
     /*?pdfkey=PatternType?*/Strings.KeyPatternType,
     /*?pdfkey=Shading?*/Strings.KeyShading
    });
   }
   public override PDFVersion GetEntryVersion(String entry)
   {
    var version = base.GetEntryVersion(entry);
    if (version != PDFVersion.Unknown) return version;
    /*?pdfexvermap?*/
    if (entry == Strings.KeyPatternType) return PDFVersion.PDF10;
    if (entry == Strings.KeyShading) return PDFVersion.PDF10;
    if (entry == Strings.KeyMatrix) return PDFVersion.PDF10;
    if (entry == Strings.KeyExtGState) return PDFVersion.PDF10;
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
      /*?pdfkey=PatternType?*/validation.Start(Strings.KeyPatternType);
      var val = EntryPatternType;
      if (val == null) validation.ReportMissingRequiredEntry();
      // A null value was already reported as missing, so this only runs on a present value, and
      // anything but 2 is reported with its text.
      if (val != null && val.Value != 2) validation.ReportIncorrectEntryValue(val.ToString());
     }
     /*?cstyle?*/{
      /*?pdfkey=Shading?*/validation.Start(Strings.KeyShading);
      var val = EntryShading;
      if (val == null) validation.ReportMissingRequiredEntry();
      // The shading validates itself through the same Validation object, so its own Start and
      // Finish calls happen inside this pattern's pass.
      if (val != null) val.Validate(validation);
     }
     /*?cstyle?*/{
      /*?pdfkey=Matrix?*/validation.Start(Strings.KeyMatrix);
      var val = EntryMatrix;
      if (val != null)
      {
       var count = val.Count;
       // A wrong length is reported but does not stop the loop: a 4-item matrix gives
       // ReportIncorrectNumberOfEntries(6, 4), and its 4 items are still read.
       if (count != 6) validation.ReportIncorrectNumberOfEntries(6, count);
       try
       {
        // val came from EntryMatrix, which filled mEntryMatrix, so the context is set on the very
        // array being read; the finally clears it even if a read throws.
        mEntryMatrix.ValidationContext = ValidationContext;
        for (var j=0; j<count; j++) _ = val[j];
       }
       finally
       {
        mEntryMatrix.ValidationContext = null;
       }
      }
     }
     /*?cstyle?*/{
      /*?pdfkey=ExtGState?*/validation.Start(Strings.KeyExtGState);
      var val = EntryExtGState;
      // ExtGState is optional, so an absent entry is skipped silently and only a present one is
      // validated.
      if (val != null) val.Validate(validation);
     }
    }
    catch (Exception ex)
    {
     validation.ReportException(this, ex);
    }
    finally
    {
     // Runs on every exit path, including the early return and a caught exception, so no context
     // stays attached after validation.
     ValidationContext = null;
     validation.Finish(this);
    }
   }
   /*?pdfkey=PatternType?*/
   public Int32? EntryPatternType
   {
    get => GetNum(Strings.KeyPatternType);
    set => SetNum(Strings.KeyPatternType, value);
   }
   /*?pdfkey=Shading?*/
   public ShadingElement EntryShading
   {
    get
    {
     // The wrapper is built with the autodetect factory and kept in mEntryShading until ClearCache
     // or the setter replaces it.
     if (mEntryShading == null) mEntryShading = GetElement<ShadingElement>(Strings.KeyShading, false, ElementFactories.AutodetectFactory);
     return mEntryShading;
    }
    set => mEntryShading = SetElement(Strings.KeyShading, false, ElementFactories.AutodetectFactory, value);
   }
   /*?pdfkey=Matrix?*/
   public IList<Double> EntryMatrix
   {
    get
    {
     if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<Double>(Strings.KeyMatrix, false, AtomicTypes.Numbers);
     return mEntryMatrix;
    }
    set => mEntryMatrix = SetAtomicArrayElement(Strings.KeyMatrix, AtomicTypes.Numbers, mEntryMatrix, value);
   }
   /*?pdfkey=ExtGState?*/
   public GraphicsStateParameterElement EntryExtGState
   {
    get
    {
     // ExtGState passes a null factory where Shading passes the autodetect factory.
     if (mEntryExtGState == null) mEntryExtGState = GetElement<GraphicsStateParameterElement>(Strings.KeyExtGState, false, null);
     return mEntryExtGState;
    }
    set => mEntryExtGState = SetElement(Strings.KeyExtGState, false, null, value);
   }
   public override void ClearCache()
   {
    base.ClearCache();
    mEntryShading = null;
    mEntryMatrix = null;
    mEntryExtGState = null;
   }
   /// <summary>
   /// Nested holder keeping one Factory in a static field shared across all instances of this
   /// class.
   /// </summary>
   private static class PatternFactoryHolder
   {
    public static Factory Factory;
   }
  }
 }
