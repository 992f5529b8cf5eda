/*
 * Presents a dictionary as a typed object whose properties read and write a required name, a text
 * string, two entries that may be a number or a string, and a nested dictionary of the same type.
 * The two mixed entries are wrapped only when their resolved value is a number or a string. The
 * nested entry makes the structure recursive, and Validate follows it by validating the nested
 * object with the same Validation instance. Cached wrappers live in three protected fields that
 * ClearCache drops.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
  // dictionary
  public class TargetElement : Element {

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryP;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryA;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TargetElement mEntryT;
    public TargetElement() {
    }
    public TargetElement(Atom atom,IndirectObject host):this() { if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256)); }
    public TargetElement(IndirectObject obj):this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    public TargetElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
      if (options==CreationOptions.Indirect) Indirect=true;
      if (options==CreationOptions.Direct) Indirect=false;
      Create(relation.Host);
    }
    /// <summary>
    /// Only dictionary atoms are accepted; anything else makes the atom constructors throw
    /// ArgumentException.
    /// </summary>
    public override bool Assign(Atom atom,IndirectObject host) {
      return base.Assign(atom,host) && (Atom is DictAtom);
    }
    public override object Clone() {
      return Element.Clone<TargetElement>(this,Indirect);
    }

    // requirement annotation
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      // Four keys are appended after the base list.
      entries.AddRange(new string[]{am.bkh(-420750981),am.bkh(-420743424),am.bkh(-420773322),am.bkh(-420750951)});
    }

    // version annotation
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion v=base.GetEntryVersion(entry);
      if (v!=PDFVersion.None) return v;
      // Every key this class knows maps to PDF 1.0, provided the base returned None for it.
      if (entry==am.bkh(-420750981) || entry==am.bkh(-420743424) || entry==am.bkh(-420773322) || entry==am.bkh(-420750951)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420746848)) return PDFVersion.PDF10;
      return v;
    }

    // validation
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext=validation;
        validation.Start(am.bkh(-420750981));
        { // R name
          string value=EntryR;
          if (value==null) validation.ReportMissingRequiredEntry();
          // The value must be one of two fixed names. One of them is the same string that the P
          // entry uses as its key.
          if (value!=am.bkh(-420773322) && value!=am.bkh(-420743548) && value!=null) validation.ReportIncorrectEntryValue(value);
        }
        validation.Start(am.bkh(-420743424));
        { // N -  text string
          string value=EntryN;
        }
        validation.Start(am.bkh(-420773322));
        { // P -  num or text string 
          Element value=EntryP;
          // The discarded reads take the number or text from the atom; an exception here is caught
          // below and reported against this element. A value of any other atom kind passes without
          // a report.
          if (value!=null && value.Atom is NumAtom) {_=((NumAtom)value.Atom).Num;}
          if (value!=null && value.Atom is StringAtom) {_=((StringAtom)value.Atom).Text;}
        }
        validation.Start(am.bkh(-420750951));
        { // A -  num or text string 
          Element value=EntryA;
          if (value!=null && value.Atom is NumAtom) {_=((NumAtom)value.Atom).Num;}
          if (value!=null && value.Atom is StringAtom) {_=((StringAtom)value.Atom).Text;}
        }
        validation.Start(am.bkh(-420746848));
        { // T -  dict
          TargetElement value=EntryT;
          // The nested object goes through the full Validate with the same Validation, so each
          // level of the chain is checked in turn.
          if (value!=null) value.Validate(validation);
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

    // R - required
    public string EntryR {
      get { return GetName(am.bkh(-420750981)); }
      set { SetName(am.bkh(-420750981),value); }
    }

    // N - text string
    public string EntryN {
      get { return GetString(am.bkh(-420743424)); }
      set { SetString(am.bkh(-420743424),value); }
    }

    // P - num or text string
    public Element EntryP {
      // The entry is resolved only to test its kind, but the wrapper holds the unresolved atom, so
      // a reference to a number stays a reference. Any other kind returns null and is not cached,
      // so the lookup repeats on every read.
      get {
        if (mEntryP==null) {
          Atom atom=DictAtom[am.bkh(-420773322)];
          Atom val=Host.Resolve(atom);
          if (val!=null) {
            if (val is NumAtom) {
              mEntryP=new Element(atom,Host);
            }
            else if (val is StringAtom) {
              mEntryP=new Element(atom,Host);
            }
          }
        }
        return mEntryP;
      }
      // Every non-null value, whatever its atom kind, goes through the same SetElement call with
      // AutodetectFactory. A null value calls SetElement with no factory and no value.
      set {
        if (value!=null && value.Atom is NumAtom) {
          mEntryP=SetElement<Element>(am.bkh(-420773322),false,ElementFactories.AutodetectFactory,value);
        }
        else if (value!=null && value.Atom is StringAtom) {
          mEntryP=SetElement<Element>(am.bkh(-420773322),false,ElementFactories.AutodetectFactory,value);
        }
        else if (value!=null) mEntryP=SetElement<Element>(am.bkh(-420773322),false,ElementFactories.AutodetectFactory,value);
        else mEntryP=SetElement<Element>(am.bkh(-420773322),false,null,null);
      }
    }

    // A - num or text string
    public Element EntryA {
      // Same lookup as EntryP for its own key: only a number or string value is wrapped and
      // cached.
      get {
        if (mEntryA==null) {
          Atom atom=DictAtom[am.bkh(-420750951)];
          Atom val=Host.Resolve(atom);
          if (val!=null) {
            if (val is NumAtom) {
              mEntryA=new Element(atom,Host);
            }
            else if (val is StringAtom) {
              mEntryA=new Element(atom,Host);
            }
          }
        }
        return mEntryA;
      }
      // Mirrors the EntryP setter, with AutodetectFactory for any non-null value.
      set {
        if (value!=null && value.Atom is NumAtom) {
          mEntryA=SetElement<Element>(am.bkh(-420750951),false,ElementFactories.AutodetectFactory,value);
        }
        else if (value!=null && value.Atom is StringAtom) {
          mEntryA=SetElement<Element>(am.bkh(-420750951),false,ElementFactories.AutodetectFactory,value);
        }
        else if (value!=null) mEntryA=SetElement<Element>(am.bkh(-420750951),false,ElementFactories.AutodetectFactory,value);
        else mEntryA=SetElement<Element>(am.bkh(-420750951),false,null,null);
      }
    }

    // T - dict
    public TargetElement EntryT {
      // The nested object is built as a TargetElement, so its own Assign requires a dictionary. A
      // missing entry is not cached.
      get { if (mEntryT==null) mEntryT=GetElement<TargetElement>(am.bkh(-420746848),false,null); return mEntryT; }
      set { mEntryT=SetElement<TargetElement>(am.bkh(-420746848),false,null,value); }
    }

    // cache control
    public override void ClearCache() {
      // After base.ClearCache, the wrappers for the two mixed entries and the nested object are
      // dropped; the name and text entries are never cached.
      base.ClearCache();
      mEntryP=null;
      mEntryA=null;
      mEntryT=null;
    }
  }
}
