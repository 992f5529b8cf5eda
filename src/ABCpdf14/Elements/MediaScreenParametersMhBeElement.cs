namespace WebAlvetor.ABCpdf14.Elements {
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !(GRAIL && JS)
#endif
 public class MediaScreenParametersMhBeElement : Element {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryB;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected FloatingWindowParametersElement mEntryF;
  public MediaScreenParametersMhBeElement() {
  }
  public MediaScreenParametersMhBeElement(Atom atom, IndirectObject host)
  : this() {
    if (!Assign(atom, host)) {
      throw new ArgumentException(am.bkh(-420744256));
    }
  }
  public MediaScreenParametersMhBeElement(IndirectObject obj)
  : this() {
    if (!Assign(obj)) {
      throw new ArgumentException(am.bkh(-420744436));
    }
  }
  public MediaScreenParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
  : this() {
    if (options == CreationOptions.Indirect) {
      Indirect = true;
    }
    if (options == CreationOptions.Direct) {
      Indirect = false;
    }
    Create(relation.Host);
  }
  public override bool Assign(Atom atom, IndirectObject host) {
    return (base.Assign(atom, host) && (Atom is DictAtom));
  }
  public override object Clone() {
    return Clone<MediaScreenParametersMhBeElement>(this, Indirect);
  }
  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    entries.AddRange(new string[]{am.bkh(-420757864)});
  }
  public override PDFVersion GetEntryVersion(string entry) {
    PDFVersion version = base.GetEntryVersion(entry);
    if (version != PDFVersion.None) {
      return version;
    }
    if (entry == am.bkh(-420754843)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420754515)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420747089)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420743540)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420757864)) {
      version = PDFVersion.PDF10;
    }
    return version;
  }
  public override void Validate(Validation validation) {
    try {
      if (!(validation.Start(this))) {
        return;
      }
      base.Validate(validation);
      ValidationContext = validation;
      validation.Start(am.bkh(-420754843));
      int? w = EntryW;
      validation.Start(am.bkh(-420754515));
      IList<double> b = EntryB;
      if (b != null) {
        int count = b.Count;
        if (count != 3) {
          validation.ReportIncorrectNumberOfEntries(3, count);
        }
        try {
          mEntryB.ValidationContext = ValidationContext;
          for (int i = 0; i < count; ++i) {
            double item = b[i];
            if (item < 0) {
              validation.ReportIncorrectEntryValue(item.ToString());
            }
            if (item > 1) {
              validation.ReportIncorrectEntryValue(item.ToString());
            }
          }
        } finally {
          mEntryB.ValidationContext = null;
        }
      }
      validation.Start(am.bkh(-420747089));
      double? o = EntryO;
      if (o < 0 && o.HasValue) {
        validation.ReportIncorrectEntryValue(o.ToString());
      }
      if (o > 1 && o.HasValue) {
        validation.ReportIncorrectEntryValue(o.ToString());
      }
      validation.Start(am.bkh(-420743540));
      int? m = EntryM;
      validation.Start(am.bkh(-420757864));
      FloatingWindowParametersElement f = EntryF;
      if (f != null) {
        f.Validate(validation);
      }
    } catch (Exception exception) {
      validation.ReportException(this, exception);
    } finally {
      ValidationContext = null;
      validation.Finish(this);
    }
  }
  public int? EntryW {
    get {
      return GetNum(am.bkh(-420754843));
    }
    set {
      SetNum(am.bkh(-420754843), value);
    }
  }
  public IList<double> EntryB {
    get {
      if (mEntryB == null) {
        mEntryB = GetAtomicArrayElement<double>(am.bkh(-420754515), false, AtomicTypes.Numbers);
      }
      return mEntryB;
    }
    set {
      mEntryB = SetAtomicArrayElement<double>(am.bkh(-420754515), AtomicTypes.Numbers, mEntryB, value);
    }
  }
  public double? EntryO {
    get {
      return GetReal(am.bkh(-420747089));
    }
    set {
      SetReal(am.bkh(-420747089), value);
    }
  }
  public int? EntryM {
    get {
      return GetNum(am.bkh(-420743540));
    }
    set {
      SetNum(am.bkh(-420743540), value);
    }
  }
  public FloatingWindowParametersElement EntryF {
    get {
      if (mEntryF == null) {
        mEntryF = GetElement<FloatingWindowParametersElement>(am.bkh(-420757864), false, null);
      }
      return mEntryF;
    }
    set {
      mEntryF = SetElement<FloatingWindowParametersElement>(am.bkh(-420757864), false, null, value);
    }
  }
  public override void ClearCache() {
    base.ClearCache();
    mEntryB = null;
    mEntryF = null;
  }
}
}
