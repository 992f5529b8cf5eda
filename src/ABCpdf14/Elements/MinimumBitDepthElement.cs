namespace WebAlvetor.ABCpdf14.Elements {
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !(GRAIL && JS)
#endif
 public class MinimumBitDepthElement : Element {
  public MinimumBitDepthElement() {
  }
  public MinimumBitDepthElement(Atom atom, IndirectObject host)
  : this() {
    if (!Assign(atom, host)) {
      throw new ArgumentException(am.bkh(-420744256));
    }
  }
  public MinimumBitDepthElement(IndirectObject obj)
  : this() {
    if (!Assign(obj)) {
      throw new ArgumentException(am.bkh(-420744436));
    }
  }
  public MinimumBitDepthElement(Element relation, CreationOptions options = CreationOptions.Default)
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
    return Clone<MinimumBitDepthElement>(this, Indirect);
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
      if (type != am.bkh(-420790289) && type != null) {
        validation.ReportIncorrectEntryValue(type);
      }
      validation.Start(am.bkh(-420746856));
      int? v = EntryV;
      if (!v.HasValue) {
        validation.ReportMissingRequiredEntry();
      }
      if (v < 1 && v.HasValue) {
        validation.ReportIncorrectEntryValue(v.ToString());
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
  public int? EntryV {
    get {
      return GetNum(am.bkh(-420746856));
    }
    set {
      SetNum(am.bkh(-420746856), value);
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
  }
}
}
