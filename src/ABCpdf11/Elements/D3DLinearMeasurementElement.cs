/*
 * Wraps a PDF dictionary that describes a linear 3D measurement, building on D3DMeasurementElement
 * for the Type, Subtype and TRL entries. Each entry is exposed as a typed property that reads or
 * writes the underlying dictionary. The array and sub-dictionary entries are fetched lazily and
 * cached in protected fields, and ClearCache drops those fields so the next read fetches them
 * again. Validate walks the entries in a fixed order, opening a named section for each before
 * checking presence, value or array length. GetRequiredEntries and GetEntryVersion extend the base
 * answers with this subtype's keys.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Objects;

#endregion

namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// Does not override Assign, so it inherits D3DMeasurementElement.Assign and binds only to
  /// dictionary atoms.
  /// </summary>
  public class D3DLinearMeasurementElement : D3DMeasurementElement
  {
    #region Properties

    /// <summary>
    /// Cache for the AP array wrapper; it stays null until EntryAP is first read or set, and
    /// ClearCache resets it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryAP;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryA1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryA2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryTP;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryTY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryC;
    /// <summary>
    /// Cache for the S sub-dictionary, filled on the first read of EntryS and reset by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ProjectionAnnotationElement mEntryS;

    #endregion

    #region Inits

    public
      D3DLinearMeasurementElement()
    {
    }

    /// <summary>
    /// Throws when Assign rejects the atom, for example when it is not a dictionary, so no
    /// half-bound element is returned.
    /// </summary>
    public
      D3DLinearMeasurementElement(
      Atom atom
      , IndirectObject host
    )
      : this()
    {
      if (Assign(atom, host) == false) { throw new ArgumentException("Specified Atom is not valid for this element."); }
    }
    public
      D3DLinearMeasurementElement(
      IndirectObject obj
    )
      : this()
    {
      if (Assign(obj) == false) { throw new ArgumentException("Specified IndirectObject is not valid for this element."); }
    }
    /// <summary>
    /// Creates the new dictionary in the same host as relation; with CreationOptions.Default the
    /// Indirect setting is not changed here.
    /// </summary>
    public
      D3DLinearMeasurementElement(
      Element relation
      , CreationOptions options = CreationOptions.Default
    )
      : this()
    {
      if (options == CreationOptions.Indirect) { Indirect = true; }
      if (options == CreationOptions.Direct) { Indirect = false; }
      Create(relation.Host);
    }

    #endregion

    #region Operations

    public override object
      Clone()
    {
      return Element.Clone<D3DLinearMeasurementElement>(this, Indirect);
    }

    internal override void
      GetRequiredEntries(
      List<string> entries
    )
    {
      // Base keys come first and this subtype's required keys are appended after them, so callers
      // get one combined list.
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {"Subtype", "AP", "A1", "A2", "TP", "TY", "V", "U"});
    }

    /// <summary>
    /// Gets the minimum version of PDF required for an entry in this element type.
    /// </summary>
    /// <param name="entry">The name of the entry.</param>
    /// <returns>The minimum version of PDF required for the entry.</returns>
    public override PDFVersion
      GetEntryVersion(
      string entry
    )
    {
      // The base class is asked first, so any key it knows wins. Only when it answers PDFUnknown
      // does the switch below decide, and a key known to neither, such as "Foo", yields
      // PDFUnknown.
      var version = base.GetEntryVersion(entry);
      if (version != PDFVersion.PDFUnknown) { return version; }

      switch (entry)
      {
        case "Type": return PDFVersion.PDF17Extension3;
        case "Subtype": return PDFVersion.PDF17Extension3;
        case "AP": return PDFVersion.PDF17Extension3;
        case "A1": return PDFVersion.PDF17Extension3;
        case "N1": return PDFVersion.PDF17Extension3;
        case "A2": return PDFVersion.PDF17Extension3;
        case "N2": return PDFVersion.PDF17Extension3;
        case "TP": return PDFVersion.PDF17Extension3;
        case "TY": return PDFVersion.PDF17Extension3;
        case "TS": return PDFVersion.PDF17Extension3;
        case "C": return PDFVersion.PDF17Extension3;
        case "V": return PDFVersion.PDF17Extension3;
        case "U": return PDFVersion.PDF17Extension3;
        case "P": return PDFVersion.PDF17Extension3;
        case "UT": return PDFVersion.PDF17Extension3;
        case "S": return PDFVersion.PDF17Extension3;
      }
      return PDFVersion.PDFUnknown;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        // When Start declines this element, the early return still passes through finally, so
        // ValidationContext is cleared and Finish is called.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // Kept for the rest of the run so the array caches and the S check can report against it;
        // finally clears it.
        ValidationContext = validation;



        validation.Start("Type");
  
        var Type = this.EntryType;
        if(Type != null) {
        // Type is optional, but when present it must be 3DMeasure.
        if (Type != "3DMeasure") validation.ReportIncorrectEntryValue(Type);
        }
  
        validation.Start("Subtype");
  
        var Subtype = this.EntrySubtype;
        if(Subtype==null) validation.ReportMissingRequiredEntry();
        // Subtype must be exactly LINEAR. A missing Subtype is reported only as missing, not also
        // as incorrect.
        if (Subtype != null && Subtype != "LINEAR") validation.ReportIncorrectEntryValue(Subtype);
  
        validation.Start("AP");
  
          var AP = this.EntryAP;
          if (AP == null) validation.ReportMissingRequiredEntry();
  
          if (AP != null) {
  var count=AP.Count;
          try
          {
                // Each item is read while the cached array's ValidationContext points at this run,
                // and finally detaches it even if a read throws. The EntryAP read above is what
                // fills mEntryAP.
                mEntryAP.ValidationContext = ValidationContext;
                  
                for (int i = 0; i < count; i++)
        {
        var _ = AP[i];

          
          
        }
            } finally { mEntryAP.ValidationContext = null; }
          }
  
        validation.Start("A1");
  
          var A1 = this.EntryA1;
          if (A1 == null) validation.ReportMissingRequiredEntry();
  
          if (A1 != null) {
  var count=A1.Count;
          try
          {
                mEntryA1.ValidationContext = ValidationContext;
                  
                for (int i = 0; i < count; i++)
        {
        var _ = A1[i];

          
          
        }
            } finally { mEntryA1.ValidationContext = null; }
          }
  
        validation.Start("N1");
  
  // N1 is optional and only read here; if the getter throws, the catch below reports it through
  // ReportException.
  var _1 = this.EntryN1;
          
        validation.Start("A2");
  
          var A2 = this.EntryA2;
          if (A2 == null) validation.ReportMissingRequiredEntry();
  
          if (A2 != null) {
  var count=A2.Count;
          try
          {
                mEntryA2.ValidationContext = ValidationContext;
                  
                for (int i = 0; i < count; i++)
        {
        var _ = A2[i];

          
          
        }
            } finally { mEntryA2.ValidationContext = null; }
          }
  
        validation.Start("N2");
  
  var _2 = this.EntryN2;
          
        validation.Start("TP");
  
          var TP = this.EntryTP;
          if (TP == null) validation.ReportMissingRequiredEntry();
  
          if (TP != null) {
  var count=TP.Count;
          try
          {
                mEntryTP.ValidationContext = ValidationContext;
                  
                for (int i = 0; i < count; i++)
        {
        var _ = TP[i];

          
          
        }
            } finally { mEntryTP.ValidationContext = null; }
          }
  
        validation.Start("TY");
  
          var TY = this.EntryTY;
          if (TY == null) validation.ReportMissingRequiredEntry();
  
          if (TY != null) {
  var count=TY.Count;
          try
          {
                mEntryTY.ValidationContext = ValidationContext;
                  
                for (int i = 0; i < count; i++)
        {
        var _ = TY[i];

          
          
        }
            } finally { mEntryTY.ValidationContext = null; }
          }
  
        validation.Start("TS");
  
  // TS is optional and gets no range check.
  var _6 = this.EntryTS;
          
        validation.Start("C");
  
          var C = this.EntryC;
          
          
          
        if (C != null) {
          var count = C.Count;
          // C needs exactly three numbers, each in 0..1. For example, C = [0.5, 1.2, 0] reports
          // 1.2 as incorrect, and a two-item C reports the wrong count but still checks both
          // items.
          if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
          try
          {
            mEntryC.ValidationContext = ValidationContext;
            for (int i = 0; i < count; i++)
          {
          var value = C[i];
          
          
        if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
        if (value > 1) validation.ReportIncorrectEntryValue(value.ToString());

          }
          } finally { mEntryC.ValidationContext = null; }
        }
  
        validation.Start("V");
  
        // V and U are both required, but their values are not checked.
        if (this.EntryV == null) validation.ReportMissingRequiredEntry();

        validation.Start("U");
  
        if (this.EntryU == null) validation.ReportMissingRequiredEntry();

        validation.Start("P");
  
  var _12 = this.EntryP;
          
        validation.Start("UT");
  
  var _13 = this.EntryUT;
          

        validation.Start("S");
  
        var S = this.EntryS;
        if (S != null)
        {
          // S must be stored as an indirect reference. A direct dictionary is reported, and its
          // contents are still validated.
          if (S.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          S.Validate(validation);
        }
        
        
      }
      catch (Exception ex)
      {
        // Any exception stops the checks on this element's remaining entries and is reported
        // instead of thrown.
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    public IList<double> EntryAP
    {
      get {
        // Wraps the AP array on the first read and caches it; Validate treats a null result as a
        // missing entry.
        if (mEntryAP == null) { mEntryAP = GetAtomicArrayElement<double>("AP", false, AtomicTypes.Numbers); }
        return mEntryAP;
      }
      // The old cached wrapper is passed in together with the new list, and whatever
      // SetAtomicArrayElement returns becomes the cache.
      set { mEntryAP = SetAtomicArrayElement<double>("AP", AtomicTypes.Numbers, mEntryAP, value); }
    }

    public IList<double> EntryA1
    {
      get {
        if (mEntryA1 == null) { mEntryA1 = GetAtomicArrayElement<double>("A1", false, AtomicTypes.Numbers); }
        return mEntryA1;
      }
      set { mEntryA1 = SetAtomicArrayElement<double>("A1", AtomicTypes.Numbers, mEntryA1, value); }
    }

    /// <summary>
    /// Scalar entries such as N1 are read from the dictionary on each access and are not cached.
    /// </summary>
    public string EntryN1
    {
      get { return GetString("N1"); }
      set { SetString("N1", value); }
    }

    public IList<double> EntryA2
    {
      get {
        if (mEntryA2 == null) { mEntryA2 = GetAtomicArrayElement<double>("A2", false, AtomicTypes.Numbers); }
        return mEntryA2;
      }
      set { mEntryA2 = SetAtomicArrayElement<double>("A2", AtomicTypes.Numbers, mEntryA2, value); }
    }

    public string EntryN2
    {
      get { return GetString("N2"); }
      set { SetString("N2", value); }
    }

    public IList<double> EntryTP
    {
      get {
        if (mEntryTP == null) { mEntryTP = GetAtomicArrayElement<double>("TP", false, AtomicTypes.Numbers); }
        return mEntryTP;
      }
      set { mEntryTP = SetAtomicArrayElement<double>("TP", AtomicTypes.Numbers, mEntryTP, value); }
    }

    public IList<double> EntryTY
    {
      get {
        if (mEntryTY == null) { mEntryTY = GetAtomicArrayElement<double>("TY", false, AtomicTypes.Numbers); }
        return mEntryTY;
      }
      set { mEntryTY = SetAtomicArrayElement<double>("TY", AtomicTypes.Numbers, mEntryTY, value); }
    }

    public double? EntryTS
    {
      get { return GetReal("TS"); }
      set { SetReal("TS", value); }
    }

    public IList<double> EntryC
    {
      get {
        if (mEntryC == null) { mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers); }
        return mEntryC;
      }
      set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
    }

    public double? EntryV
    {
      get { return GetReal("V"); }
      set { SetReal("V", value); }
    }

    public string EntryU
    {
      get { return GetString("U"); }
      set { SetString("U", value); }
    }

    /// <summary>
    /// P is read as an integer, unlike V and TS, which are reals.
    /// </summary>
    public int? EntryP
    {
      get { return GetNum("P"); }
      set { SetNum("P", value); }
    }

    public string EntryUT
    {
      get { return GetString("UT"); }
      set { SetString("UT", value); }
    }

    public ProjectionAnnotationElement EntryS
    {
      get {
        // Fetched once and cached until ClearCache or the setter replaces it.
        if (mEntryS == null) { mEntryS = GetElement<ProjectionAnnotationElement>("S", true, null); }
        return mEntryS;
      }
      set { mEntryS = SetElement<ProjectionAnnotationElement>("S", true, null, value); }
    }

    /// <summary>
    /// Drops every cached wrapper so the next property read fetches from the dictionary again.
    /// Without this, a reused element would keep returning the old wrappers.
    /// </summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryAP = null;
      mEntryA1 = null;
      mEntryA2 = null;
      mEntryTP = null;
      mEntryTY = null;
      mEntryC = null;
      mEntryS = null;
    }

    #endregion
  }
}
