/*
 * Holds up to four optional BoxStyleElement children, one each for the crop, bleed, trim and art
 * boxes. Each child is fetched through GetElement on first access and cached in its own field.
 * Each setter stores whatever SetElement returns, and ClearCache drops all four caches. Validate
 * checks the base first and then each present child in the order crop, bleed, trim, art. Each
 * child is checked under its own Start key, so reports are attributed to that entry.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class BoxColorInformationElement : Element
  {
    public BoxColorInformationElement() : base() { }
    /// <summary>
    /// Throws ArgumentException when Assign fails, which includes any atom that is not a DictAtom.
    /// </summary>
    public BoxColorInformationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    public BoxColorInformationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>
    /// Indirect and Direct options override the base Indirect setting. The new dictionary is
    /// created in the host of the relation.
    /// </summary>
    public BoxColorInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    /// <summary>
    /// Because of the DictAtom test, an array or scalar atom is rejected even when the base would
    /// accept it.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
    public override object Clone() { return Clone(this, Indirect); }
    public override PDFVersion GetEntryVersion(string entry)
    {
      // When the base reports 0, each of the four box keys maps to PDF10. Any other key keeps the
      // 0 from the base.
      PDFVersion version = base.GetEntryVersion(entry); if (version != 0) return version;
      if (entry == am.bkh(-420746865)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420746759)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420746776)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420746790)) return PDFVersion.PDF10;
      return version;
    }
    public override void Validate(Validation validation)
    {
      try
      {
        // An early return here still runs the finally block, which clears ValidationContext and
        // calls Finish.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420746865));
        BoxStyleElement valueCropBox = EntryCropBox;
        // A missing entry reads as null and is skipped. A present child runs its own full
        // Validate, including its own Start and Finish, within this same pass.
        if (valueCropBox != null) valueCropBox.Validate(validation);
        validation.Start(am.bkh(-420746759));
        BoxStyleElement valueBleedBox = EntryBleedBox;
        // The bleed box is checked after the crop box, so its reports follow the crop box reports
        // in the pass.
        if (valueBleedBox != null) valueBleedBox.Validate(validation);
        validation.Start(am.bkh(-420746776));
        BoxStyleElement valueTrimBox = EntryTrimBox;
        if (valueTrimBox != null) valueTrimBox.Validate(validation);
        validation.Start(am.bkh(-420746790));
        BoxStyleElement valueArtBox = EntryArtBox;
        // An exception from any child getter or Validate that escapes to here skips the boxes
        // after it, but the catch still reports it.
        if (valueArtBox != null) valueArtBox.Validate(validation);
      }
      catch (Exception e) { validation.ReportException(this, e); }
      finally { ValidationContext = null; validation.Finish(this); }
    }
    /// <summary>
    /// (optional) A BoxStyle dictionary specifying the visual characteristics for displaying the crop box.
    /// </summary>
    public BoxStyleElement EntryCropBox { get { if (mEntryCropBox == null) mEntryCropBox = GetElement<BoxStyleElement>(am.bkh(-420746865), false, null); return mEntryCropBox; } set { mEntryCropBox = SetElement<BoxStyleElement>(am.bkh(-420746865), false, null, value); } }
    /// <summary>
    /// (optional) A BoxStyle dictionary specifying the visual characteristics for displaying the bleed box.
    /// </summary>
    public BoxStyleElement EntryBleedBox { get { if (mEntryBleedBox == null) mEntryBleedBox = GetElement<BoxStyleElement>(am.bkh(-420746759), false, null); return mEntryBleedBox; } set { mEntryBleedBox = SetElement<BoxStyleElement>(am.bkh(-420746759), false, null, value); } }
    /// <summary>
    /// (optional) A BoxStyle dictionary specifying the visual characteristics for displaying the trim box.
    /// </summary>
    public BoxStyleElement EntryTrimBox { get { if (mEntryTrimBox == null) mEntryTrimBox = GetElement<BoxStyleElement>(am.bkh(-420746776), false, null); return mEntryTrimBox; } set { mEntryTrimBox = SetElement<BoxStyleElement>(am.bkh(-420746776), false, null, value); } }
    /// <summary>
    /// (optional) A BoxStyle dictionary specifying the visual characteristics for displaying the art box.
    /// </summary>
    public BoxStyleElement EntryArtBox { get { if (mEntryArtBox == null) mEntryArtBox = GetElement<BoxStyleElement>(am.bkh(-420746790), false, null); return mEntryArtBox; } set { mEntryArtBox = SetElement<BoxStyleElement>(am.bkh(-420746790), false, null, value); } }
    /// <summary>
    /// All four caches are dropped. The next read of each box property fetches its child from the
    /// dictionary again.
    /// </summary>
    public override void ClearCache() { base.ClearCache(); mEntryCropBox = null; mEntryBleedBox = null; mEntryTrimBox = null; mEntryArtBox = null; }

    // properties
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BoxStyleElement mEntryCropBox;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BoxStyleElement mEntryBleedBox;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BoxStyleElement mEntryTrimBox;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BoxStyleElement mEntryArtBox;
  }
}
