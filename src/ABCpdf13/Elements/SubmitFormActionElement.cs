/*
 * Presents an action dictionary as a typed object on top of ActionElement, with properties for its
 * entries. The file-spec and field-array entries are wrapped in cached elements, while the number
 * and string entries are read from the atom on each access. Validate checks the action-type name
 * against one fixed value, requires the file specification and validates each non-null field in
 * the array. It sets and clears a shared context around these checks, and the class also reports
 * required keys and PDF versions per key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
  // dictionary
  public class SubmitFormActionElement : ActionElement {

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FileSpecificationElement mEntryF;
    /// <summary>
    /// Unlike the structure and target classes, this constructor leaves Indirect untouched, so
    /// Default keeps whatever the base sets. There is no Assign override either, so any atom the
    /// base accepts is allowed.
    /// </summary>
    public SubmitFormActionElement() {
    }
    public SubmitFormActionElement(Atom atom,IndirectObject host):this() { if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256)); }
    public SubmitFormActionElement(IndirectObject obj):this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    public SubmitFormActionElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
      if (options==CreationOptions.Indirect) Indirect=true;
      if (options==CreationOptions.Direct) Indirect=false;
      Create(relation.Host);
    }
    public override object Clone() {
      return Element.Clone<SubmitFormActionElement>(this,Indirect);
    }

    // requirement annotation
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      // Two required keys are appended after the base list.
      entries.AddRange(new string[]{am.bkh(-420750033),am.bkh(-420757864)});
    }

    // version annotation
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion v=base.GetEntryVersion(entry);
      if (v!=PDFVersion.None) return v;
      // As above, a non-None base answer takes priority; only the last key checked maps to PDF
      // 2.0.
      if (entry==am.bkh(-420750033) || entry==am.bkh(-420757864)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420792778)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420796212)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420772424)) return PDFVersion.PDF20;
      return v;
    }

    // validation
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext=validation;
        validation.Start(am.bkh(-420750033));
        { // S 
          string value=EntryS;
          if (value==null) validation.ReportMissingRequiredEntry();
          // A present value must equal one fixed name; null was already reported as missing on the
          // line above.
          if (value!=am.bkh(-420744166) && value!=null) validation.ReportIncorrectEntryValue(value);
        }
        validation.Start(am.bkh(-420757864));
        { // F file spec
          FileSpecificationElement spec=EntryF;
          // A missing file specification is reported, while a present one is validated
          // recursively. Exactly one of the two branches runs.
          if (spec==null) validation.ReportMissingRequiredEntry();
          if (spec!=null) spec.Validate(validation);
        }
        validation.Start(am.bkh(-420792778));
        { // Fields array
          ArrayElement<FieldElement> array=EntryFields;
          if (array!=null) {
            int cnt=array.Count;
            try {
              // mEntryFields was filled by the EntryFields read above. It holds the context only
              // during the loop, and the finally block resets it even on an exception.
              mEntryFields.ValidationContext=ValidationContext;
              for (int i=0;i<cnt;++i) {
                FieldElement element=array[i];
                if (element!=null) element.Validate(validation);
              }
            }
            finally {mEntryFields.ValidationContext=null;}
          }
        }
        validation.Start(am.bkh(-420796212));
        { // Flags num
          int? value=EntryFlags;
        }
        validation.Start(am.bkh(-420772424));
        { // CharSet text string
          string value=EntryCharSet;
        }
      }
      catch (Exception ex) {
        validation.ReportException(this,ex);
      } finally {
        ValidationContext=null;
        validation.Finish(this);
      }
    }
      
    // properties

    // F - file spec, required
    public FileSpecificationElement EntryF {
      // Caches the wrapper built by the file specification factory; a missing entry is not cached
      // and is looked up again on the next read.
      get { if (mEntryF==null) mEntryF=GetElement<FileSpecificationElement>(am.bkh(-420757864),false,ElementFactories.FileSpecificationFactory); return mEntryF; }
      set { mEntryF=SetElement<FileSpecificationElement>(am.bkh(-420757864),false,ElementFactories.FileSpecificationFactory,value); }
    }

    // Fields - array of fields
    public ArrayElement<FieldElement> EntryFields {
      // Each item is built by FieldElementFromAtom, so the array yields FieldElement objects for
      // the validation loop.
      get { if (mEntryFields==null) mEntryFields=GetArrayElement<FieldElement>(am.bkh(-420792778),true,false,false,ElementFactories.FieldElementFromAtom); return mEntryFields; }
      set { mEntryFields=SetArrayElement<FieldElement>(am.bkh(-420792778),true,false,false,ElementFactories.FieldElementFromAtom,value); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FieldElement> mEntryFields;

    // Flags - num
    public int? EntryFlags {
      get { return GetNum(am.bkh(-420796212)); }
      set { SetNum(am.bkh(-420796212),value); }
    }

    // CharSet - text string
    public string EntryCharSet {
      get { return GetString(am.bkh(-420772424)); }
      set { SetString(am.bkh(-420772424),value); }
    }

    // cache control
    public override void ClearCache() {
      // Only the two wrapped entries are cached. Flags and CharSet read straight from the atom, so
      // they need no reset.
      base.ClearCache();
      mEntryF=null;
      mEntryFields=null;
    }
  }
}
