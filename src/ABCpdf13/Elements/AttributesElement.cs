/*
 * Wraps a PDF dictionary that has an O name entry and an NS namespace entry, and supplies its
 * required entries, per-entry PDF versions and validation. Validate sets ValidationContext only
 * for the length of the call and clears it in finally, so LAtomToT-style reporting in nested
 * elements sees it only while validating. EntryNS is cached in mEntryNS after the first read until
 * ClearCache or the setter replaces it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
  public class AttributesElement : Element {
    public AttributesElement() {}
    public AttributesElement(Atom atom,IndirectObject host) : this() {
      if(!Assign(atom,host)) {
        throw new ArgumentException(@"Invalid arguments to element.");
      }
    }
    public AttributesElement(IndirectObject obj) : this() {
      if(!Assign(obj)) {
        throw new ArgumentException(@"Invalid argument to element.");
      }
    }
    public AttributesElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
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
    /// Adds O and NS to the base's required list.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        @"O",
        @"NS"
      });
    }
    /// <summary>
    /// Lookup order is the base version, then the stream element's version, then this type's own
    /// table. Entries not covered there return default(PDFVersion).
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion version=base.GetEntryVersion(entry);
      if(version!=default(PDFVersion)) {
        return version;
      }
      StreamElement stream=StreamElement;
      if(stream!=null) {
        version=stream.GetEntryVersion(entry);
        if(version!=default(PDFVersion)) {
          return version;
        }
      }
      if(entry==@"O") {
        version=PDFVersion.PDF10;
      }
      if(entry==@"NS") {
        version=PDFVersion.PDF20;
      }
      return version;
    }
    /// <summary>
    /// A false Start(this) returns early, but the finally block still runs, so Finish is called and
    /// ValidationContext is cleared on every path.
    /// </summary>
    public override void Validate(Validation validation) {
      try {
        if(!validation.Start(this)) {
          return;
        }
        base.Validate(validation);
        ValidationContext=validation;
        
        StreamElement e_stream=StreamElement;
        if(e_stream!=null) {
          e_stream.Validate(validation);  //Continue even if this object isn't a stream.
        }

        validation.Start(@"O");
        string val_type=EntryO;
        // A missing O is reported here. The value check below skips null so that it is not
        // reported twice.
        if(val_type==null) {
          validation.ReportMissingRequiredEntry();
        }
        if(val_type!=@"XML" &&
          val_type!=@"HTML" &&
          val_type!=@"CSS2" &&
          val_type!=@"RDFa" &&
          val_type!=@"Layout" &&
          val_type!=null) {
          validation.ReportIncorrectEntryValue(val_type);
        }

        validation.Start(@"NS");
        NamespaceElement e_ns=EntryNS;
        if(e_ns!=null) {
          // NS must be an indirect object, and a null Ref means it is direct.
          if(e_ns.Ref==null && ValidationContext!=null) {
            ValidationContext.ReportNotIndirectObject();
          }
          e_ns.Validate(validation);
        }
        
      } catch(Exception e) {
        validation.ReportException(this,e);
      } finally {
        ValidationContext=null;
        validation.Finish(this);
      }
    }


    public StreamElement StreamElement { get { return GetStreamElement(); } }

    public string EntryO {
      get { return GetName(@"O"); }
      set { SetName(@"O",value); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NamespaceElement mEntryNS;
    public NamespaceElement EntryNS {
      get {
        // The element is fetched once and reused until ClearCache resets the field.
        if(mEntryNS==null) {
          mEntryNS=GetElement<NamespaceElement>(@"NS",true);
        }
        return mEntryNS;
      }
      set {
        mEntryNS=SetElement<NamespaceElement>(@"NS",true,null,value);
      }
    }
    /// <summary>
    /// Dropping the cached namespace forces the next EntryNS read to go back to the dictionary.
    /// </summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryNS=null;
    }
  }
}
