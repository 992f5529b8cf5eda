/*
 * Wraps a geographic coordinate system dictionary with Type, EPSG and WKT properties. Assign
 * accepts only dictionary atoms. Validate requires Type to be present and equal to GEOGCS, and
 * reads EPSG and WKT only to catch failures. All three keys map to PDF17Extension3. There are no
 * cached fields, so ClearCache only delegates to the base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
  public class GeographicCoordinateSystemElement : Element
  {

    // ---- CONSTRUCTORS ------------------------------------------------------------------
    public GeographicCoordinateSystemElement()
    {
    }
    public GeographicCoordinateSystemElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(@"Atom and host belong to different documents.");
    }
    public GeographicCoordinateSystemElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(@"Object is detached.");
    }
    /// <summary>
    /// Indirect changes only for the explicit Indirect or Direct options; relation must be
    /// non-null.
    /// </summary>
    public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default)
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
      // A non-dictionary atom is refused even when the base would accept it, which makes the
      // atom-and-host constructor throw.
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
      // Only Type is listed as required here.
      entries.AddRange(new[]{@"Type"});
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != PDFVersion.Undefined)
        return version;

      // Unlisted keys stay Undefined.
      switch (entry)
      {
        case @"Type":
          version = PDFVersion.PDF17Extension3;
          break;
        case @"EPSG":
          version = PDFVersion.PDF17Extension3;
          break;
        case @"WKT":
          version = PDFVersion.PDF17Extension3;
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

        validation.Start(@"Type");
        string s_Type = EntryType;
        // The two checks split the cases: a missing Type gives only the missing-entry report, and
        // a present value other than GEOGCS, for example "PROJCS", gives only the incorrect-value
        // report.
        if (s_Type == null)
          validation.ReportMissingRequiredEntry();
        if (s_Type != "GEOGCS" && s_Type != null)
          validation.ReportIncorrectEntryValue(s_Type);

        validation.Start(@"EPSG");
        // EPSG and WKT are read without value checks; an exception from either getter is caught
        // and reported below.
        int? n_EPSG = EntryEPSG;

        validation.Start(@"WKT");
        string s_WKT = EntryWKT;
      }
      catch (Exception e)
      {
        // Reported against this element, so the caller's validation continues.
        validation.ReportException(this, e);
      }
      finally
      {
        // Runs on every path, clearing the context and matching Start(this) with Finish.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    // ---- METADATA  --------------------------------------------------
    public string EntryType
    {
      get { return GetName(@"Type"); }
      set { SetName(@"Type", value); }
    }
    public int? EntryEPSG
    {
      get { return GetNum(@"EPSG"); }
      set { SetNum(@"EPSG", value); }
    }
    public string EntryWKT
    {
      get { return GetString(@"WKT"); }
      set { SetString(@"WKT", value); }
    }

    // ---- HELPERS  --------------------------------------------------
    public override void ClearCache()
    {
      // No cached entries are held at this level.
      base.ClearCache();
    }

  } // GeographicCoordinateSystemElement
}
