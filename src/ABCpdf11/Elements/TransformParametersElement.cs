/*
 * Wraps a transform parameters dictionary whose only typed entry is an optional name, EntryType,
 * checked against one accepted value. Assign accepts only dictionary atoms, and the constructors
 * throw ArgumentException when binding fails.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class TransformParametersElement : Element
  {
    public TransformParametersElement()
    {
    }

    public TransformParametersElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public TransformParametersElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public TransformParametersElement(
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
    /// The base must accept the atom and it must be a DictAtom, so any other atom makes Assign
    /// return false.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && this.Atom is DictAtom;

    public override object Clone() => (object) Element.Clone<TransformParametersElement>(this, this.Indirect);

    /// <summary>
    /// Only the key behind EntryType gets a version, PDF10, and only when the base returned None;
    /// any other key keeps None.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkh(-420760090))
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
        // EntryType may be absent, but a present value other than the one accepted name is
        // reported as incorrect.
        if (!(entryType == am.bkh(-420791161)) && entryType != null)
          validation.ReportIncorrectEntryValue(entryType);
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

    public override void ClearCache() => base.ClearCache();
  }
}
