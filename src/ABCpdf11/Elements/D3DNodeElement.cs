/*
 * Wraps a 3D node dictionary: a named node that can carry an instance, data, a render mode, an
 * opacity, a visibility flag and a 12-number matrix. It binds only to dictionary atoms. Instance,
 * Data, RM and M are fetched lazily and cached until ClearCache, while Type, N, O and V are read
 * from the dictionary each time. Data may hold either a text string or a stream, and both its
 * getter and its setter branch on that form. Validate checks each entry in turn inside its own
 * named section and reports problems instead of throwing.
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
  public class D3DNodeElement : Element
  {


    #region Properties

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RichMediaInstanceElement mEntryInstance;
    /// <summary>
    /// Typed as a plain Element because Data may be either a string wrapper or a StreamElement.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RenderModeElement mEntryRM;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryM;

    #endregion

    #region Inits

    public
      D3DNodeElement()
    {
    }

    public
      D3DNodeElement(
      Atom atom
      , IndirectObject host
    )
      : this()
    {
      if (Assign(atom, host) == false) { throw new ArgumentException("Specified Atom is not valid for this element."); }
    }
    public
      D3DNodeElement(
      IndirectObject obj
    )
      : this()
    {
      if (Assign(obj) == false) { throw new ArgumentException("Specified IndirectObject is not valid for this element."); }
    }
    public
      D3DNodeElement(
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

    public override bool
      Assign(
      Atom atom
      , IndirectObject host
    )
    {
        // Same rule as the base measurement element: base acceptance plus a dictionary atom.
        return base.Assign(atom, host) && (Atom as DictAtom) != null;
      
    }

    public override object
      Clone()
    {
      return Element.Clone<D3DNodeElement>(this, Indirect);
    }

    internal override void
      GetRequiredEntries(
      List<string> entries
    )
    {
      base.GetRequiredEntries(entries);
      // N and Instance are listed as required. Validate reports only a missing N, and it validates
      // Instance only when Instance is present.
      entries.AddRange(new string[] {"N", "Instance"});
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
      var version = base.GetEntryVersion(entry);
      if (version != PDFVersion.PDFUnknown) { return version; }

      // Type, N, O, V and M return PDF10, while Instance, Data and RM return PDF17Extension3.
      switch (entry)
      {
        case "Type": return PDFVersion.PDF10;
        case "N": return PDFVersion.PDF10;
        case "Instance": return PDFVersion.PDF17Extension3;
        case "Data": return PDFVersion.PDF17Extension3;
        case "RM": return PDFVersion.PDF17Extension3;
        case "O": return PDFVersion.PDF10;
        case "V": return PDFVersion.PDF10;
        case "M": return PDFVersion.PDF10;
      }
      return PDFVersion.PDFUnknown;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;



        validation.Start("Type");
  
        var Type = this.EntryType;
        if(Type != null) {
        if (Type != "3DNode") validation.ReportIncorrectEntryValue(Type);
        }
  
        validation.Start("N");
  
  var _1 = this.EntryN;
          if (_1 == null) validation.ReportMissingRequiredEntry();
            
        validation.Start("Instance");
  
        var Instance = this.EntryInstance;
        if (Instance != null)
        {
          // Instance must be an indirect reference. A direct one is reported and is still
          // validated.
          if (Instance.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          Instance.Validate(validation);
        }
        
        
        validation.Start("Data");
  
        var Data = this.EntryData;

        if(Data!=null) {
          // For string Data, reading Text is the only string-specific check. Every non-null Data
          // is then validated as an element.
          var DataAtom = Data.Atom as StringAtom;
          if (DataAtom != null) { var _ = DataAtom.Text; }
          
        }

        if(Data!=null) {Data.Validate(validation);}
        

        validation.Start("RM");
  
        var RM = this.EntryRM;
        if (RM != null) RM.Validate(validation);
        
  
        validation.Start("O");
  
        var O = this.EntryO;
        // When present, O must lie in 0..1. For example, O = 1.5 is reported, while O = 0 and O =
        // 1 pass.
        if(O.HasValue) {
        if (O < 0) validation.ReportIncorrectEntryValue(O.ToString());
        if (O > 1) validation.ReportIncorrectEntryValue(O.ToString());
        }
  
        validation.Start("V");
  
  var _5 = this.EntryV;
          
        validation.Start("M");
  
          var M = this.EntryM;
          
          
          
        if (M != null) {
          var count = M.Count;
          // M must hold exactly 12 numbers. A 16-item M reports the count and still reads all 16
          // items with the context of mEntryM set, which the EntryM read above has filled.
          if (count != 12) validation.ReportIncorrectNumberOfEntries(12, count);
          try
          {
            mEntryM.ValidationContext = ValidationContext;
            for (int i = 0; i < count; i++)
          {
            var _ = M[i];
          }
          } finally { mEntryM.ValidationContext = null; }
        }
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    public string EntryType
    {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }

    public string EntryN
    {
      get { return GetString("N"); }
      set { SetString("N", value); }
    }

    public RichMediaInstanceElement EntryInstance
    {
      get {
        if (mEntryInstance == null) { mEntryInstance = GetElement<RichMediaInstanceElement>("Instance", true, null); }
        return mEntryInstance;
      }
      set { mEntryInstance = SetElement<RichMediaInstanceElement>("Instance", true, null, value); }
    }

    public Element EntryData
    {
      get {
        if (mEntryData == null)
        {
          // Keeps the raw atom, which may be a reference, and resolves it only to inspect its
          // type. A string keeps the unresolved atom in a plain Element; anything else goes
          // through GetElement as a StreamElement. If the entry resolves to null, the cache stays
          // null and the next read tries again.
          var atom = this.DictAtom["Data"];
          var atomData = Host.Resolve(atom);
          if (atomData != null)
          {
            if (atomData as StringAtom != null) { mEntryData = new Element(atom, Host); }
            else { mEntryData = GetElement<StreamElement>("Data", true, null); }
          }
        }
        return mEntryData;
      }
      // Mirrors the getter. A string-backed value is stored with false and the autodetect factory,
      // a StreamElement with true and no factory, and any other element with true and the
      // autodetect factory. Null clears the entry.
      set { if (value != null && (value.Atom as StringAtom) != null)
        { mEntryData = SetElement<Element>("Data", false, ElementFactories.AutodetectFactory, value); }
        else { var value1 = value as StreamElement; if (value1 != null) { mEntryData = SetElement<StreamElement>("Data", true, null, value1); }
        else { if (value != null) { mEntryData = SetElement<Element>("Data", true, ElementFactories.AutodetectFactory, value); }
        else { mEntryData = SetElement<Element>("Data", false, null, null); } } } }
    }

    public RenderModeElement EntryRM
    {
      get {
        if (mEntryRM == null) { mEntryRM = GetElement<RenderModeElement>("RM", false, null); }
        return mEntryRM;
      }
      set { mEntryRM = SetElement<RenderModeElement>("RM", false, null, value); }
    }

    public double? EntryO
    {
      get { return GetReal("O"); }
      set { SetReal("O", value); }
    }

    public bool? EntryV
    {
      get { return GetBool("V"); }
      set { SetBool("V", value); }
    }

    public IList<double> EntryM
    {
      get {
        // Cached like Instance and RM; Validate relies on this read to fill mEntryM before it sets
        // the context.
        if (mEntryM == null) { mEntryM = GetAtomicArrayElement<double>("M", false, AtomicTypes.Numbers); }
        return mEntryM;
      }
      set { mEntryM = SetAtomicArrayElement<double>("M", AtomicTypes.Numbers, mEntryM, value); }
    }

    /// <summary>
    /// Resets the element's cache if it is being used. The <see cref="Element"/> will discard cached data where possible so that it can be used to manipulate a new object.
    /// </summary>
    public override void
      ClearCache()
    {
      // Drops all four caches so the next reads fetch again; otherwise EntryData and the others
      // would keep returning the old wrappers.
      base.ClearCache();
      mEntryInstance = null;
      mEntryData = null;
      mEntryRM = null;
      mEntryM = null;
    }

    #endregion
  }
}
