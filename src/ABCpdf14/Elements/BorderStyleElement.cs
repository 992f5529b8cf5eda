/*
 * Wraps a border dictionary holding a type name, a width, a style name and a dash array. Validate
 * checks the two names and recurses into each item of the array. The type, width and style are
 * read through GetName and GetReal on every access. The dash array is fetched once and cached in
 * mEntryD until its setter or ClearCache replaces it. Validate sets ValidationContext for the pass
 * and clears it in finally, including when an exception is caught and reported.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class BorderStyleElement : Element
  {
    public BorderStyleElement() : base() { }
    /// <summary>
    /// Throws ArgumentException when Assign fails, for example when the atom is not a DictAtom.
    /// </summary>
    public BorderStyleElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    public BorderStyleElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    public BorderStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
    public override object Clone() { return Clone(this, Indirect); }
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Each of the four keys read by the entry properties maps to PDF10, but only when the base
      // reports 0 for it.
      PDFVersion version = base.GetEntryVersion(entry); if (version != 0) return version;
      if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420754843)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420743909)) return PDFVersion.PDF10;
      return version;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // Finish still runs through the finally block when Start returns false and the method
        // returns early.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        int iEntryD;
        validation.Start(am.bkh(-420760090));
        string type = EntryType;
        // A null type passes, as does the single accepted name; any other name is reported.
        if (type != am.bkh(-420773168) && type != null) validation.ReportIncorrectEntryValue(type);
        validation.Start(am.bkh(-420754843));
        // The width is only read, so an exception from its getter reaches the catch and is
        // reported, but its value is not compared.
        Nullable<double> width = EntryW;
        validation.Start(am.bkh(-420750033));
        string style = EntryS;
        // Besides null, five names are accepted. A name outside that set, or one spelled with
        // different case, is reported.
        if (style != am.bkh(-420750033) && style != am.bkh(-420743909) && style != am.bkh(-420754515) && style != am.bkh(-420743416) && style != am.bkh(-420743917) && style != null) validation.ReportIncorrectEntryValue(style);
        validation.Start(am.bkh(-420743909));
        ArrayElement<Element> valueD = EntryD;
        // valueD is the same object as mEntryD because the getter stores what it returns, so the
        // context is set on that array. The finally block clears the context even when an item's
        // Validate throws. Null items are skipped.
        if (valueD != null)
        { int count = valueD.Count; try { mEntryD.ValidationContext = ValidationContext; for (iEntryD = 0; iEntryD < count; iEntryD++) { Element value = valueD[iEntryD]; if (value != null) value.Validate(validation); } } finally { mEntryD.ValidationContext = null; } }
      }
      catch (Exception e) { validation.ReportException(this, e); }
      finally { ValidationContext = null; validation.Finish(this); }
    }
    /// <summary>
    /// (optional) The type of PDF Dictionary the element represents
    /// </summary>
    public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
    /// <summary>
    /// The border width in points. If this value is 0, no border is drawn.
    /// </summary>
    public Nullable<double> EntryW { get { return GetReal(am.bkh(-420754843)); } set { SetReal(am.bkh(-420754843), value); } }
    /// <summary>
    /// (optional) The border style
    /// </summary>
    public string EntryS { get { return GetName(am.bkh(-420750033)); } set { SetName(am.bkh(-420750033), value); } }
    /// <summary>
    /// (optional) A dash array defining a pattern of dashes and gaps to be used in drawing a dashed border.
    /// </summary>
    public ArrayElement<Element> EntryD { get { if (mEntryD == null) mEntryD = GetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory); return mEntryD; } set { mEntryD = SetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory, value); } }
    /// <summary>
    /// Dropping mEntryD makes the next EntryD read fetch the array from the dictionary again.
    /// </summary>
    public override void ClearCache() { base.ClearCache(); mEntryD = null; }

    // properties
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryD;
  }
}
