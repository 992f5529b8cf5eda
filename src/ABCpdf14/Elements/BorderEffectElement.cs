/*
 * Wraps a dictionary with two optional entries: a name read through EntryS and a number read
 * through EntryI. Validate checks both entries when a Validation pass reaches this element. The
 * element is built from an existing atom or indirect object, or is newly created in a related
 * element's host.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class BorderEffectElement : Element
  {
    public BorderEffectElement() : base() { }
    /// <summary>
    /// Throws when Assign rejects the atom. Because of the override below, that includes any atom
    /// that is not a DictAtom.
    /// </summary>
    public BorderEffectElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    public BorderEffectElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>
    /// Default leaves Indirect as the base sets it, while Indirect and Direct force it. Because
    /// relation.Host is read, a null relation throws a NullReferenceException.
    /// </summary>
    public BorderEffectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
    public override object Clone() { return Clone(this, Indirect); }
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A nonzero version from the base wins. Otherwise the keys read by EntryS and EntryI map to
      // PDF10, and any other key yields 0.
      PDFVersion version = base.GetEntryVersion(entry); if (version != 0) return version;
      if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420743416)) return PDFVersion.PDF10;
      return version;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // When Start returns false the method returns at once, but the finally block still clears
        // ValidationContext and calls Finish.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420750033));
        string effect = EntryS;
        // A missing entry reads as null and passes. Any name other than the two accepted ones is
        // reported, and the string used as the EntryS key is itself one of them.
        if (effect != am.bkh(-420750033) && effect != am.bkh(-420743548) && effect != null) validation.ReportIncorrectEntryValue(effect);
        validation.Start(am.bkh(-420743416));
        Nullable<double> intensity = EntryI;
        // Lifted comparisons are false for null, so only a present value outside 0 to 2 is
        // reported. For example, 2.5 fails the second check, and -1 fails the first.
        if (intensity < 0) validation.ReportIncorrectEntryValue(intensity.ToString());
        if (intensity > 2) validation.ReportIncorrectEntryValue(intensity.ToString());
      }
      catch (Exception e) { validation.ReportException(this, e); }
      finally { ValidationContext = null; validation.Finish(this); }
    }
    /// <summary>
    /// (optional) The border effect to be used
    /// </summary>
    public string EntryS { get { return GetName(am.bkh(-420750033)); } set { SetName(am.bkh(-420750033), value); } }
    /// <summary>
    /// (optional) The border effect intensity to be used, A number in the range 0 to 2
    /// </summary>
    public Nullable<double> EntryI { get { return GetReal(am.bkh(-420743416)); } set { SetReal(am.bkh(-420743416), value); } }
    public override void ClearCache() { base.ClearCache(); }
  }
}
