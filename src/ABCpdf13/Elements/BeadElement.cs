/*
 * Wraps a PDF bead dictionary linking a thread (T), the next and previous beads (N, V), a page (P)
 * and a rectangle (R). It supplies required entries, PDF versions and validation that walks each
 * linked element in turn. Beads default to indirect objects. Each link is cached in its field
 * after the first read until ClearCache resets all five.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
  public class BeadElement : Element {
    /// <summary>
    /// Every constructor chains here, so beads are indirect unless the relation constructor is
    /// given CreationOptions.Direct.
    /// </summary>
    public BeadElement() {
      Indirect=true;
    }
    public BeadElement(Atom atom,IndirectObject host) : this() {
      if(!Assign(atom,host)) {
        throw new ArgumentException(@"Invalid arguments to element.");
      }
    }
    public BeadElement(IndirectObject obj) : this() {
      if(!Assign(obj)) {
        throw new ArgumentException(@"Invalid argument to element.");
      }
    }
    public BeadElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
      if(options==CreationOptions.Indirect) {
        Indirect=true;
      }
      if(options==CreationOptions.Direct) {
        Indirect=false;
      }
      Create(relation.Host);
    }
    public override bool Assign(Atom atom, IndirectObject host) {
      return base.Assign(atom, host) && Atom as DictAtom != null;
    }
    public override object Clone() {
      return Clone(this,Indirect);
    }
    /// <summary>
    /// T, N, V, P and R are added to the base's required list. The trailing comma in the
    /// initializer is legal C#.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        @"T",
        @"N",
        @"V",
        @"P",
        @"R",
      });
    }
    /// <summary>
    /// Type and each of the five link entries map to PDF10. Any other entry gets the base's answer
    /// or default(PDFVersion).
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion version=base.GetEntryVersion(entry);
      if(version!=default(PDFVersion)) {
        return version;
      }
      if(entry==@"Type") {
        version=PDFVersion.PDF10;
      }
      if(entry==@"T") {
        version=PDFVersion.PDF10;
      }
      if(entry==@"N") {
        version=PDFVersion.PDF10;
      }
      if(entry==@"V") {
        version=PDFVersion.PDF10;
      }
      if(entry==@"P") {
        version=PDFVersion.PDF10;
      }
      if(entry==@"R") {
        version=PDFVersion.PDF10;
      }
      return version;
    }
    /// <summary>
    /// A false Start(this) returns early, yet finally still calls Finish and clears
    /// ValidationContext. Exceptions from any entry are reported and not rethrown.
    /// </summary>
    public override void Validate(Validation validation) {
      try {
        if(!validation.Start(this)) {
          return;
        }
        base.Validate(validation);
        ValidationContext=validation;
        
        validation.Start(@"Type");
        string val_type=EntryType;
        // Type may be absent, and only a value other than Bead is reported.
        if(val_type!=@"Bead" &&
          val_type!=null) {
          validation.ReportIncorrectEntryValue(val_type);
        }

        validation.Start(@"T");
        ThreadElement e_t=EntryT;
        // T is validated only when present, and no missing-entry report is made for it.
        if(e_t!=null) {
          if(e_t.Ref==null && ValidationContext!=null) {
            ValidationContext.ReportNotIndirectObject();
          }
          e_t.Validate(validation);
        }

        validation.Start(@"N");
        BeadElement e_n=EntryN;
        if(e_n==null) {
          validation.ReportMissingRequiredEntry();
        }
        if(e_n!=null) {
          // N, V and P must each be indirect, and a direct one is reported through
          // ValidationContext before it is validated itself.
          if(e_n.Ref==null && ValidationContext!=null) {
            ValidationContext.ReportNotIndirectObject();
          }
          e_n.Validate(validation);
        }

        validation.Start(@"V");
        BeadElement e_v=EntryV;
        if(e_v==null) {
          validation.ReportMissingRequiredEntry();
        }
        if(e_v!=null) {
          if(e_v.Ref==null && ValidationContext!=null) {
            ValidationContext.ReportNotIndirectObject();
          }
          e_v.Validate(validation);
        }

        validation.Start(@"P");
        PageObjectElement e_p=EntryP;
        if(e_p==null) {
          validation.ReportMissingRequiredEntry();
        }
        if(e_p!=null) {
          if(e_p.Ref==null && ValidationContext!=null) {
            ValidationContext.ReportNotIndirectObject();
          }
          e_p.Validate(validation);
        }

        validation.Start(@"R");
        RectangleElement e_r=EntryR;
        if(e_r==null) {
          validation.ReportMissingRequiredEntry();
        }
        // R is validated without an indirectness check, unlike the other links.
        if(e_r!=null) {
          e_r.Validate(validation);
        }
        
      } catch(Exception e) {
        validation.ReportException(this,e);
      } finally {
        ValidationContext=null;
        validation.Finish(this);
      }
    }

    public string EntryType {
      get { return GetName(@"Type"); }
      set { SetName(@"Type",value); }
    }
    /// <summary>
    /// Each cached link field is filled on first get and overwritten by the matching setter with
    /// the result of SetElement.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ThreadElement mEntryT;
    public ThreadElement EntryT {
      get {
        if(mEntryT==null) {
          mEntryT=GetElement<ThreadElement>(@"T",true);
        }
        return mEntryT;
      }
      set {
        mEntryT=SetElement<ThreadElement>(@"T",true,null,value);
      }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BeadElement mEntryN;
    public BeadElement EntryN {
      get {
        if(mEntryN==null) {
          mEntryN=GetElement<BeadElement>(@"N",true);
        }
        return mEntryN;
      }
      set {
        mEntryN=SetElement<BeadElement>(@"N",true,null,value);
      }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BeadElement mEntryV;
    public BeadElement EntryV {
      get {
        if(mEntryV==null) {
          mEntryV=GetElement<BeadElement>(@"V",true);
        }
        return mEntryV;
      }
      set {
        mEntryV=SetElement<BeadElement>(@"V",true,null,value);
      }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageObjectElement mEntryP;
    public PageObjectElement EntryP {
      get {
        if(mEntryP==null) {
          mEntryP=GetElement<PageObjectElement>(@"P",true);
        }
        return mEntryP;
      }
      set {
        mEntryP=SetElement<PageObjectElement>(@"P",true,null,value);
      }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryR;
    public RectangleElement EntryR {
      get {
        if(mEntryR==null) {
          mEntryR=GetElement<RectangleElement>(@"R",false);
        }
        return mEntryR;
      }
      set {
        mEntryR=SetElement<RectangleElement>(@"R",false,null,value);
      }
    }

    /// <summary>
    /// All five cached links are reset, so the next reads go back to the dictionary.
    /// </summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryT=null;
      mEntryN=null;
      mEntryV=null;
      mEntryP=null;
      mEntryR=null;
    }
  }
}
