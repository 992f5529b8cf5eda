/*
 * Wraps a timespan dictionary with an optional type name, a required name entry EntryS and a
 * required real value EntryV. Assign accepts only dictionary atoms. Validate checks EntryType and
 * EntryS against fixed names and reports EntryS or EntryV when absent.
 */
using System.Collections.Generic;
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class TimespanElement : Element
  {
    /// <summary>
    /// This constructor does not set Indirect, so a new timespan keeps whatever the base
    /// constructor chose.
    /// </summary>
    public TimespanElement()
    {
    }

    public TimespanElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public TimespanElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public TimespanElement(
      Element relation,
      CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }

    /// <summary>
    /// Anything but a DictAtom is rejected even when the base accepts it, which makes the atom
    /// constructor throw ArgumentException.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && this.Atom is DictAtom;

    public override object Clone() => (object) Element.Clone<TimespanElement>(this, this.Indirect);

    /// <summary>
    /// The keys behind EntryS and EntryV are added to the base's required keys.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[2]
      {
        am.bkh(-420750033),
        am.bkh(-420746856)
      });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      // The keys behind EntryType, EntryS and EntryV give PDF10; other keys stay None.
      if (entry == am.bkh(-420760090) || entry == am.bkh(-420750033) || entry == am.bkh(-420746856))
        entryVersion = PDFVersion.PDF10;
      return entryVersion;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        this.ValidationContext = validation;
        validation.Start(am.bkh(-420760090));
        string entryType = this.EntryType;
        if (!(entryType == am.bkh(-420790437)) && entryType != null)
          validation.ReportIncorrectEntryValue(entryType);
        validation.Start(am.bkh(-420750033));
        string entryS = this.EntryS;
        if (entryS == null)
          validation.ReportMissingRequiredEntry();
        // The only accepted value for EntryS is the same string that names its key.
        if (!(entryS == am.bkh(-420750033)) && entryS != null)
          validation.ReportIncorrectEntryValue(entryS);
        validation.Start(am.bkh(-420746856));
        // EntryV counts as missing whenever GetReal yields no value.
        if (!this.EntryV.HasValue)
          validation.ReportMissingRequiredEntry();
      }
      catch (Exception ex)
      {
        validation.ReportException((object) this, ex);
      }
      finally
      {
        this.ValidationContext = (Validation) null;
        validation.Finish((object) this);
      }
    }

    public string EntryType
    {
      get => this.GetName(am.bkh(-420760090));
      set => this.SetName(am.bkh(-420760090), value);
    }

    public string EntryS
    {
      get => this.GetName(am.bkh(-420750033));
      set => this.SetName(am.bkh(-420750033), value);
    }

    public double? EntryV
    {
      get => this.GetReal(am.bkh(-420746856));
      set => this.SetReal(am.bkh(-420746856), value);
    }

    public override void ClearCache() => base.ClearCache();
  }
}
