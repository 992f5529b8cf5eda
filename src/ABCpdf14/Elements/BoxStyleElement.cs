/*
 * Wraps a dictionary describing how a box's edges are drawn: a colour array, a width, a style name
 * and a dash array. The colour and dash arrays are cached in mEntryC and mEntryD after the first
 * read. The width and style are read afresh on every access. Validate requires exactly three
 * colour components, each between 0 and 1. It accepts two style names and recurses into each
 * non-null dash item.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class BoxStyleElement : Element
  {
    public BoxStyleElement() : base() { }
    /// <summary>
    /// Throws ArgumentException when the atom is not accepted, including any atom that is not a
    /// DictAtom.
    /// </summary>
    public BoxStyleElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    public BoxStyleElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    public BoxStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
    public override object Clone() { return Clone(this, Indirect); }
    public override PDFVersion GetEntryVersion(string entry)
    {
      // The base decides first. Only when it returns 0 do the four keys read by the properties map
      // to PDF10.
      PDFVersion version = base.GetEntryVersion(entry); if (version != 0) return version;
      if (entry == am.bkh(-420743548)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420754843)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420743909)) return PDFVersion.PDF10;
      return version;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // When Start returns false the method returns early, yet the finally block still calls
        // Finish.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        int iC;
        int iEntryD;
        validation.Start(am.bkh(-420743548));
        IList<double> valueC = EntryC;
        if (valueC != null)
        { int count = valueC.Count; if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count); try { mEntryC.ValidationContext = ValidationContext; for (iC = 0; iC < count; iC++) { Double value = valueC[iC]; if (value < 0.0f) validation.ReportIncorrectEntryValue(value.ToString()); if (value > 1.0f) validation.ReportIncorrectEntryValue(value.ToString()); } } finally { mEntryC.ValidationContext = null; } }
        validation.Start(am.bkh(-420754843));
        Nullable<double> width = EntryW;
        validation.Start(am.bkh(-420750033));
        string style = EntryS;
        // Only two style names and null pass here, which is a narrower set than BorderStyleElement
        // accepts.
        if (style != am.bkh(-420750033) && style != am.bkh(-420743909) && style != null) validation.ReportIncorrectEntryValue(style);
        validation.Start(am.bkh(-420743909));
        ArrayElement<Element> valueD = EntryD;
        // Dash items are validated in order and null items are skipped. The finally block clears
        // mEntryD's context even if an item throws.
        if (valueD != null)
        { int count = valueD.Count; try { mEntryD.ValidationContext = ValidationContext; for (iEntryD = 0; iEntryD < count; iEntryD++) { Element value = valueD[iEntryD]; if (value != null) value.Validate(validation); } } finally { mEntryD.ValidationContext = null; } }
      }
      catch (Exception e) { validation.ReportException(this, e); }
      finally { ValidationContext = null; validation.Finish(this); }
    }
    /// <summary>
    /// (optional) The colour to be used in drawing the box edges
    /// </summary>
    public IList<double> EntryC { get { if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers); return mEntryC; } set { mEntryC = SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value); } }
    /// <summary>
    /// (optional) The width of the box’s edges, in units of points.
    /// </summary>
    public Nullable<double> EntryW { get { return GetReal(am.bkh(-420754843)); } set { SetReal(am.bkh(-420754843), value); } }
    /// <summary>
    /// (optional) The style to be used in drawing the box’s edges.
    /// </summary>
    public string EntryS { get { return GetName(am.bkh(-420750033)); } set { SetName(am.bkh(-420750033), value); } }
    /// <summary>
    /// (optional) A dash array defining a pattern of dashes and gaps to be used in drawing the box’s edges.
    /// </summary>
    public ArrayElement<Element> EntryD { get { if (mEntryD == null) mEntryD = GetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory); return mEntryD; } set { mEntryD = SetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory, value); } }
    /// <summary>
    /// Dropping both array caches makes the next EntryC or EntryD read fetch its array again.
    /// </summary>
    public override void ClearCache() { base.ClearCache(); mEntryC = null; mEntryD = null; }

    // properties
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryC;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryD;
  }
}
