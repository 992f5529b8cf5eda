/*
 * Wraps the generic 3D measurement dictionary and serves as the base class for specific kinds such
 * as D3DLinearMeasurementElement. It binds only to dictionary atoms, lists Subtype as required,
 * and reports PDF versions for Type, Subtype and TRL. Validate checks those three entries: Type
 * must be 3DMeasure when present, and Subtype must exist. Every entry is read straight from the
 * dictionary, so there is nothing of its own to clear from a cache.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Objects;

#endregion

namespace WebAlvetor.ABCpdf11.Elements
{
  public class D3DMeasurementElement : Element
  {


    #region Inits

    public
      D3DMeasurementElement()
    {
    }

    public
      D3DMeasurementElement(
      Atom atom
      , IndirectObject host
    )
      : this()
    {
      if (Assign(atom, host) == false) { throw new ArgumentException("Specified Atom is not valid for this element."); }
    }
    public
      D3DMeasurementElement(
      IndirectObject obj
    )
      : this()
    {
      if (Assign(obj) == false) { throw new ArgumentException("Specified IndirectObject is not valid for this element."); }
    }
    public
      D3DMeasurementElement(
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
        // Binding succeeds only when the base accepts the atom and the atom is a dictionary; the
        // constructors throw when this returns false.
        return base.Assign(atom, host) && (Atom as DictAtom) != null;
      
    }

    public override object
      Clone()
    {
      return Element.Clone<D3DMeasurementElement>(this, Indirect);
    }

    internal override void
      GetRequiredEntries(
      List<string> entries
    )
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {"Subtype"});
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
      // Base versions take priority; this switch answers only keys that the base leaves as
      // PDFUnknown.
      if (version != PDFVersion.PDFUnknown) { return version; }

      switch (entry)
      {
        case "Type": return PDFVersion.PDF17Extension3;
        case "Subtype": return PDFVersion.PDF17Extension3;
        case "TRL": return PDFVersion.PDF17Extension3;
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
        // Type is optional, but when present it must be 3DMeasure.
        if (Type != "3DMeasure") validation.ReportIncorrectEntryValue(Type);
        }
  
        validation.Start("Subtype");
  
          // Only presence is checked here; D3DLinearMeasurementElement also requires the value
          // LINEAR.
          if (this.EntrySubtype == null) validation.ReportMissingRequiredEntry();
  
        validation.Start("TRL");
  
  // TRL is optional and only read, so if the read fails, the catch reports it.
  var _2 = this.EntryTRL;
          
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        // Runs on every path, including when Start declines the element, so Finish is always
        // called for it.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Type and Subtype are stored as PDF names, while TRL is a text string.
    /// </summary>
    public string EntryType
    {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }

    public string EntrySubtype
    {
      get { return GetName("Subtype"); }
      set { SetName("Subtype", value); }
    }

    public string EntryTRL
    {
      get { return GetString("TRL"); }
      set { SetString("TRL", value); }
    }

    public override void ClearCache() {
      base.ClearCache();
    }

    #endregion
  }
}
