namespace WebAlvetor.ABCpdf14.Elements {
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !(GRAIL && JS)
#endif
 public class MetadataStreamElement : Element {
  public MetadataStreamElement() {
    Indirect = true;
  }
  public MetadataStreamElement(Atom atom, IndirectObject host)
  : this() {
    if (!Assign(atom, host)) {
      throw new ArgumentException(am.bkh(-420744256));
    }
  }
  public MetadataStreamElement(IndirectObject obj)
  : this() {
    if (!Assign(obj)) {
      throw new ArgumentException(am.bkh(-420744436));
    }
  }
  public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
  : this() {
    if (options == CreationOptions.Indirect) {
      Indirect = true;
    }
    if (options == CreationOptions.Direct) {
      Indirect = false;
    }
    Create(relation.Host);
  }
  protected override void Create(IndirectObject host) {
    Assign(new StreamObject(host.Soup));
  }
  public override bool Assign(Atom atom, IndirectObject host) {
    return (base.Assign(atom, host) && (Object is StreamObject));
  }
  public override object Clone() {
    return Clone<MetadataStreamElement>(this, Indirect);
  }
  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    entries.AddRange(new string[]{am.bkh(-420760090), am.bkh(-420772616)});
  }
  public override PDFVersion GetEntryVersion(string entry) {
    PDFVersion version = base.GetEntryVersion(entry);
    if (version != PDFVersion.None) {
      return version;
    }
    StreamElement stm = StreamElement;
    if (stm != null) {
      version = stm.GetEntryVersion(entry);
      if (version != PDFVersion.None) {
        return version;
      }
    }
    if (entry == am.bkh(-420760090)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420772616)) {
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
      StreamElement stm = StreamElement;
      if (stm != null) {
        stm.Validate(validation);
      }
      if (stm == null) {
        validation.ReportMissingRequiredEntry();
      }
      validation.Start(am.bkh(-420760090));
      string type = EntryType;
      if (type == null) {
        validation.ReportMissingRequiredEntry();
      }
      if (type != am.bkh(-420746297) && type != null) {
        validation.ReportIncorrectEntryValue(type);
      }
      validation.Start(am.bkh(-420772616));
      string subtype = EntrySubtype;
      if (subtype == null) {
        validation.ReportMissingRequiredEntry();
      }
      if (subtype != am.bkh(-420793372) && subtype != null) {
        validation.ReportIncorrectEntryValue(subtype);
      }
    } catch (Exception exception) {
      validation.ReportException(this, exception);
    } finally {
      ValidationContext = null;
      validation.Finish(this);
    }
  }
  public StreamElement StreamElement {
    get {
      return GetStreamElement();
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
  public string EntrySubtype {
    get {
      return GetName(am.bkh(-420772616));
    }
    set {
      SetName(am.bkh(-420772616), value);
    }
  }
  public override void ClearCache() {
    base.ClearCache();
  }
}
}
