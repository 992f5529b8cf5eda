namespace WebAlvetor.ABCpdf14.Elements {
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#if !(GRAIL && JS)
#endif
 public class MovieActionElement : ActionElement {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected MovieAnnotationElement mEntryAnnotation;
  public MovieActionElement() {
  }
  public MovieActionElement(Atom atom, IndirectObject host)
  : this() {
    if (!Assign(atom, host)) {
      throw new ArgumentException(am.bkh(-420744256));
    }
  }
  public MovieActionElement(IndirectObject obj)
  : this() {
    if (!Assign(obj)) {
      throw new ArgumentException(am.bkh(-420744436));
    }
  }
  public MovieActionElement(Element relation, CreationOptions options = CreationOptions.Default)
  : this() {
    if (options == CreationOptions.Indirect) {
      Indirect = true;
    }
    if (options == CreationOptions.Direct) {
      Indirect = false;
    }
    Create(relation.Host);
  }
  public override object Clone() {
    return Clone<MovieActionElement>(this, Indirect);
  }
  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    entries.AddRange(new string[]{am.bkh(-420750033)});
  }
  public override PDFVersion GetEntryVersion(string entry) {
    PDFVersion version = base.GetEntryVersion(entry);
    if (version != PDFVersion.None) {
      return version;
    }
    if (entry == am.bkh(-420750033)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420798200)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420746848)) {
      version = PDFVersion.PDF10;
    } else if (entry == am.bkh(-420798087)) {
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
      validation.Start(am.bkh(-420750033));
      string s = EntryS;
      if (s == null) {
        validation.ReportMissingRequiredEntry();
      }
      if (s != am.bkh(-420743951) && s != null) {
        validation.ReportIncorrectEntryValue(s);
      }
      validation.Start(am.bkh(-420798200));
      MovieAnnotationElement annotation = EntryAnnotation;
      if (annotation != null) {
        if (annotation.Ref == null && ValidationContext != null) {
          ValidationContext.ReportNotIndirectObject();
        }
        annotation.Validate(validation);
      }
      validation.Start(am.bkh(-420746848));
      string t = EntryT;
      validation.Start(am.bkh(-420798087));
      string operation = EntryOperation;
      if (operation != am.bkh(-420798103) && operation != am.bkh(-420798108) && operation != am.bkh(-420798125) && operation != am.bkh(-420798129) && operation != null) {
        validation.ReportIncorrectEntryValue(operation);
      }
    } catch (Exception exception) {
      validation.ReportException(this, exception);
    } finally {
      ValidationContext = null;
      validation.Finish(this);
    }
  }
  public MovieAnnotationElement EntryAnnotation {
    get {
      if (mEntryAnnotation == null) {
        mEntryAnnotation = GetElement<MovieAnnotationElement>(am.bkh(-420798200), true, null);
      }
      return mEntryAnnotation;
    }
    set {
      mEntryAnnotation = SetElement<MovieAnnotationElement>(am.bkh(-420798200), true, null, value);
    }
  }
  public string EntryT {
    get {
      return GetString(am.bkh(-420746848));
    }
    set {
      SetString(am.bkh(-420746848), value);
    }
  }
  public string EntryOperation {
    get {
      return GetName(am.bkh(-420798087));
    }
    set {
      SetName(am.bkh(-420798087), value);
    }
  }
  public override void ClearCache() {
    base.ClearCache();
    mEntryAnnotation = null;
  }
}
}
