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
 public class MinimumScreenSizeElement : Element {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<int> mEntryV;
  public MinimumScreenSizeElement() {
  }
  public MinimumScreenSizeElement(Atom atom, IndirectObject host)
  : this() {
    if (!Assign(atom, host)) {
      throw new ArgumentException(am.bkh(-420744256));
    }
  }
  public MinimumScreenSizeElement(IndirectObject obj)
  : this() {
    if (!Assign(obj)) {
      throw new ArgumentException(am.bkh(-420744436));
    }
  }
  public MinimumScreenSizeElement(Element relation, CreationOptions options = CreationOptions.Default)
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
    return Clone<MinimumScreenSizeElement>(this, Indirect);
  }
  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    entries.AddRange(new string[]{am.bkh(-420746856)});
  }
  public override PDFVersion GetEntryVersion(string entry) {
    PDFVersion version = base.GetEntryVersion(entry);
    if (version != PDFVersion.None) {
      return version;
    }
    if (entry == am.bkh(-420760090)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420746856)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420743540)) {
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
      validation.Start(am.bkh(-420760090));
      string type = EntryType;
      if (type != am.bkh(-420793706) && type != null) {
        validation.ReportIncorrectEntryValue(type);
      }
      validation.Start(am.bkh(-420746856));
      IList<int> v = EntryV;
      if (v == null) {
        validation.ReportMissingRequiredEntry();
      }
      if (v != null) {
        int count = v.Count;
        if (count != 2) {
          validation.ReportIncorrectNumberOfEntries(2, count);
        }
        try {
          mEntryV.ValidationContext = ValidationContext;
          for (int i = 0; i < count; ++i) {
            int item = v[i];
            if (item < 0) {
              validation.ReportIncorrectEntryValue(item.ToString());
            }
          }
        } finally {
          mEntryV.ValidationContext = null;
        }
      }
      validation.Start(am.bkh(-420743540));
      int? m = EntryM;
    } catch (Exception exception) {
      validation.ReportException(this, exception);
    } finally {
      ValidationContext = null;
      validation.Finish(this);
    }
  }
  public string EntryType {
    get {
      return GetName(am.bkh(-420760090));
    }
    set {
      SetName(am.bkh(-420760090), value);
    }
  }
  public IList<int> EntryV {
    get {
      if (mEntryV == null) {
        mEntryV = GetAtomicArrayElement<int>(am.bkh(-420746856), false, AtomicTypes.Numbers);
      }
      return mEntryV;
    }
    set {
      mEntryV = SetAtomicArrayElement<int>(am.bkh(-420746856), AtomicTypes.Numbers, mEntryV, value);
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
  public override void ClearCache() {
    base.ClearCache();
    mEntryV = null;
  }
}
}
