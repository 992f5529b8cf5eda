/*
 * Wraps a text form field dictionary and adds one optional real-valued entry, EntryDataPrep, on
 * top of FieldElement. Constructors bind to an existing atom or object, throwing ArgumentException
 * if Assign fails, or create a new object in another element's host.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class TextFieldElement : FieldElement
  {
    public TextFieldElement() => this.Indirect = true;

    public TextFieldElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public TextFieldElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public TextFieldElement(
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

    public override object Clone() => (object) Element.Clone<TextFieldElement>(this, this.Indirect);

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      // This branch is reached only when the base returned None; the key behind EntryDataPrep then
      // gets PDF17Extension3, and every other key stays None.
      if (entry == am.bkh(-420787929))
        entryVersion = PDFVersion.PDF17Extension3;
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
        // The entry is optional and is read only through GetReal, so it never produces a
        // missing-entry report; an exception while reading it goes to ReportException.
        validation.Start(am.bkh(-420787929));
        double? entryDataPrep = this.EntryDataPrep;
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

    public double? EntryDataPrep
    {
      get => this.GetReal(am.bkh(-420787929));
      set => this.SetReal(am.bkh(-420787929), value);
    }

    public override void ClearCache() => base.ClearCache();
  }
}
