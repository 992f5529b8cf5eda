using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Targets;
using WebAlvetor.ABCpdf12.Text;
namespace WebAlvetor.ABCpdf12.Elements{
/// <summary>
/// Represents a UR entry dictionary.  
/// See <i>PDF 32000-1:2008, 12.8.4.3.2.3 Usage-Rights Signatures on page 507</i> for more details.
/// </summary>
public class UrTransformParametersElement : TransformParametersElement{
/// <summary>
/// Create an empty UrTransformParametersElement.  
/// See <i>PDF 32000-1:2008, 12.8.4.3.2.3 Usage-Rights Signatures on page 507</i> for more details.
/// </summary>
public UrTransformParametersElement() {
} // UrTransformParametersElement
/// <summary>
/// Wrap a UrTransformParametersElement around an atom.  
/// </summary>
/// <param name="atom">The atom.  It must be a dictionary.  Can be null if one is needed automatically.</param>
/// <param name="host">The owning soup.  Every atom belongs to soup.  This is specified at construction time, is used in all reference lookups, and can never be null.</param>
/// <exception cref="ArgumentException">If the atom isn't a dictionary, or if the atom is already associated with a different element type.</exception>
public UrTransformParametersElement(Atom atom,IndirectObject host):this() {
  // Assign returns false on failure, so the constructor throws ArgumentException instead.
  if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
} // UrTransformParametersElement
/// <summary>
/// Wrap a UrTransformParametersElement around a dictionary inside an indirect object.
/// See <i>PDF 32000-1:2008, 12.8.4.3.2.3 Usage-Rights Signatures on page 507</i> for more details.
/// </summary>
/// <param name="obj">An indirect object.  Its value should be a dictionary.</param>
/// <exception cref="ArgumentException">If the object's value isn't a dictionary, or if the value/atom is already associated with an another object.</exception>
public UrTransformParametersElement(IndirectObject obj):this() {
  // This is the same failure rule for wrapping an indirect object.
  if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
} // UrTransformParametersElement
/// <summary>
/// Create a new UrTransformParametersElement.  
/// new <see cref="UrTransformParametersElement.UrTransformParametersElement">UrTransformParametersElement</see>(relation, options) is the same as:
/// new <see cref="UrTransformParametersElement.UrTransformParametersElement()">UrTransformParametersElement</see>()
/// added to <paramref name="relation"/>, using <paramref name="options"/> to interpret the additional parameters.
/// </summary>
/// <param name="relation">The element to add to.</param>
/// <param name="options">A value to indicate if this object definition should be stored <see cref="CreationOptions.Indirect">indirectly</see> using a 'pointer' to an indirect object, or <see cref="CreationOptions.Direct">directly</see> where the new element's definition is placed directly within its parent.</param>
public UrTransformParametersElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
  // Only Indirect or Direct sets the flag here. Otherwise the flag keeps whatever the base
  // constructors set.
  if(options==CreationOptions.Indirect) Indirect=true;
  if(options==CreationOptions.Direct) Indirect=false;
  // Only relation.Host is used, so relation must not be null.
  Create(relation.Host);
} // UrTransformParametersElement
/// <summary>
/// Create a deep copy clone of this element.  
/// </summary>
/// <returns>An object containing a clone of this element.</returns>
public override object Clone() {
  // The clone keeps this element's Indirect setting.
  return Element.Clone<UrTransformParametersElement>(this,Indirect);
} // Clone
/// <summary>
/// Get the required version of a specific entry.  
/// </summary>
/// <returns>The required version, or PDFVersion.Unknown if the entry is not known.</returns>
public override PDFVersion GetEntryVersion(string entry) {
  // The base answer wins whenever it is known. Only keys the base does not know are looked up
  // here.
  PDFVersion ver=base.GetEntryVersion(entry);
  if(ver!=PDFVersion.Unknown) return ver;
  // A null key has nothing to switch on, so it returns the Unknown version from the base.
  if(entry==null) return ver;
  // Keys are dispatched by length and then by first character, so each key needs at most one full
  // string comparison.
  switch(entry.Length) {
  case 4:
    switch(entry[0]) {
    case 'T':
      if(am.bkh(-420760090)==entry) ver=PDFVersion.PDF10;
    break;
    case 'F':
      // The Form key's version depends on the current array contents. It needs 1.5 normally, and
      // 1.6 as soon as either of the two listed names appears. The answer can change when the
      // array is edited.
      if(am.bkh(-420751282)==entry) {
        ver=PDFVersion.PDF15;
        IList<string> entryForm=EntryForm;
        if(entryForm!=null) {
          int count_7=entryForm.Count;
          for(int i=0;i<count_7;++i) {
            string entry2=entryForm[i];
            // The loop stops at the first match, because one match is enough to raise the version
            // to 1.6.
            if(am.bkh(-420786670)==entry2 || am.bkh(-420786455)==entry2) {
              ver=PDFVersion.PDF16; break;
            }
          }
        }
      }
    break;
  }
  break;
  // One-character keys are matched on the character alone. Any key of length one starting with V
  // gets 1.0, and any starting with P gets 1.6.
  case 1:
    switch(entry[0]) {
    case 'V':
      ver=PDFVersion.PDF10;
    break;
    case 'P':
      ver=PDFVersion.PDF16;
    break;
  }
  break;
  case 8:
    if(am.bkh(-420786827)==entry) ver=PDFVersion.PDF10;
  break;
  case 3:
    if(am.bkh(-420786844)==entry) ver=PDFVersion.PDF10;
  break;
  case 6:
    // The Annots key works like Form. It needs 1.5, raised to 1.6 if the array holds either of the
    // two listed names.
    if(am.bkh(-420773179)==entry) {
      ver=PDFVersion.PDF15;
      IList<string> entryAnnots=EntryAnnots;
      if(entryAnnots!=null) {
        int count_4=entryAnnots.Count;
        for(int i=0;i<count_4;++i) {
          string entry2=entryAnnots[i];
          if(am.bkh(-420786455)==entry2 || am.bkh(-420786470)==entry2) {
            ver=PDFVersion.PDF16; break;
          }
        }
      }
    }
  break;
  case 9:
    if(am.bkh(-420758167)==entry) ver=PDFVersion.PDF10;
  break;
  case 2:
    if(am.bkh(-420757975)==entry) ver=PDFVersion.PDF16;
  break;
  }
  return ver;
} // GetEntryVersion
/// <summary>
/// Validate this element according to the rules specified in the PDF 32000-1:2008 specification.  
/// </summary>
public override void Validate(Validation validation) {
  try {
    if(!validation.Start(this)) return;
    base.Validate(validation);
    // The context is set after base.Validate and is cleared in the finally, so the array accessors
    // report into this validation only while it runs.
    ValidationContext=validation;
    validation.Start(am.bkh(-420760090));
    // A missing Type is accepted. When present, it must equal the single allowed name.
    string entryType=EntryType; if(entryType!=am.bkh(-420791161) && entryType!=null) validation.ReportIncorrectEntryValue(entryType);
    validation.Start(am.bkh(-420786827));
    IList<string> entryDocument=EntryDocument; if(entryDocument!=null) {
      int count=entryDocument.Count;
      try {
        mEntryDocument.ValidationContext=ValidationContext;
        // Every Document item must be the one allowed name. Null items are skipped rather than
        // reported.
        for(int i=0;i<count;++i) { string entry=entryDocument[i]; if(am.bkh(-420786862)!=entry && entry!=null) validation.ReportIncorrectEntryValue(entry); }
      }
      finally { mEntryDocument.ValidationContext=null; }
    }
    validation.Start(am.bkh(-420786844));
    string entryMsg=EntryMsg;
    validation.Start(am.bkh(-420746856));
    // V is optional. When present, it must match the one allowed name.
    string entryV=EntryV; if(am.bkh(-420786867)!=entryV && entryV!=null) validation.ReportIncorrectEntryValue(entryV);
    validation.Start(am.bkh(-420773179));
    IList<string> entryAnnots=EntryAnnots; if(entryAnnots!=null) {
      int count=entryAnnots.Count;
      try {
        mEntryAnnots.ValidationContext=ValidationContext;
        // A recognised name leaves the item with continue. Any non-null name that falls out of the
        // switch, whether by unknown length, first letter or text, is reported as incorrect.
        for(int i=0;i<count;++i) { string entry=entryAnnots[i]; if(entry!=null) { switch(entry.Length) {
        case 6:
          switch(entry[0]) {
          case 'C':
            if(am.bkh(-420786523)==entry) continue;
          break;
          case 'D':
            if(am.bkh(-420786538)==entry) continue;
          break;
          case 'I':
            if(am.bkh(-420786436)==entry) continue;
          break;
          case 'M':
            if(am.bkh(-420786557)==entry) continue;
          break;
          case 'E':
            if(am.bkh(-420796602)==entry) continue;
          break;
          case 'O':
            if(am.bkh(-420786455)==entry) continue;
          break;
        }
        break;
        case 11:
          if(am.bkh(-420786470)==entry) continue;
        break;
        case 4:
          if(am.bkh(-420786514)==entry) continue;
        break;
      } } if(entry!=null) validation.ReportIncorrectEntryValue(entry);
      }
      } finally { mEntryAnnots.ValidationContext=null; }
    }
    validation.Start(am.bkh(-420751282));
    IList<string> entryForm=EntryForm; if(entryForm!=null) {
      int count=entryForm.Count;
      try {
        mEntryForm.ValidationContext=ValidationContext;
        // Form names are checked the same way as Annots: a match continues, and anything else that
        // is not null is reported.
        for(int i=0;i<count;++i) { string entry=entryForm[i]; if(entry!=null) { switch(entry.Length) {
        case 3:
          switch(entry[0]) {
          case 'A':
            if(am.bkh(-420786489)==entry) continue;
          break;
          case 'T':
            if(am.bkh(-420786627)==entry) continue;
          break;
        }
        break;
        case 6:
          switch(entry[0]) {
          case 'D':
            if(am.bkh(-420786538)==entry) continue;
          break;
          case 'F':
            if(am.bkh(-420779541)==entry) continue;
          break;
          case 'I':
            if(am.bkh(-420786436)==entry) continue;
          break;
          case 'E':
            if(am.bkh(-420796602)==entry) continue;
          break;
          case 'O':
            if(am.bkh(-420786455)==entry) continue;
          break;
        }
        break;
        // Two accepted names share length 16, so the first character picks which one is compared.
        case 16:
          switch(entry[0]) {
          case 'S':
            if(am.bkh(-420786645)==entry) continue;
          break;
          case 'B':
            if(am.bkh(-420786670)==entry) continue;
          break;
        }
        break;
        case 13:
          if(am.bkh(-420786683)==entry) continue;
        break;
      } } if(entry!=null) validation.ReportIncorrectEntryValue(entry);
      }
      } finally { mEntryForm.ValidationContext=null; }
    }
    validation.Start(am.bkh(-420758167));
    IList<string> entrySignature=EntrySignature; if(entrySignature!=null) {
      int count=entrySignature.Count;
      try {
        mEntrySignature.ValidationContext=ValidationContext;
        // Signature items may only be the one allowed name. Null items are ignored.
        for(int i=0;i<count;++i) { string entry=entrySignature[i]; if(am.bkh(-420786557)!=entry && entry!=null) validation.ReportIncorrectEntryValue(entry); }
      }
      finally { mEntrySignature.ValidationContext=null; }
    }
    validation.Start(am.bkh(-420757975));
    IList<string> entryEF=EntryEF; if(entryEF!=null) {
      int count=entryEF.Count;
      try {
        mEntryEF.ValidationContext=ValidationContext;
        // EF items may only be the one allowed name. Null items are ignored.
        for(int i=0;i<count;++i) { string entry=entryEF[i]; if(am.bkh(-420786583)!=entry && entry!=null) validation.ReportIncorrectEntryValue(entry); }
      }
      finally { mEntryEF.ValidationContext=null; }
    }
    validation.Start(am.bkh(-420773322));
    bool? entryP=EntryP;
  } catch(Exception ex) { validation.ReportException(this,ex); } finally { ValidationContext=null; validation.Finish(this); }
} // Validate
/// <summary>
/// Entry containing an array of names specifying additional document-wide usage rights. 
/// </summary>
public IList<string> EntryDocument{get{ if(mEntryDocument==null) mEntryDocument=GetAtomicArrayElement<string>(am.bkh(-420786827),false,AtomicTypes.Names); return mEntryDocument; } set{ mEntryDocument=SetAtomicArrayElement<string>(am.bkh(-420786827),AtomicTypes.Names,mEntryDocument,value); }}
/// <summary>
/// Entry containing an optional message regarding this transform. 
/// </summary>
public string EntryMsg{get{return GetString(am.bkh(-420786844));} set{SetString(am.bkh(-420786844),value);}}
/// <summary>
/// Entry containing a version field. 
/// </summary>
public string EntryV{get{return GetName(am.bkh(-420746856));} set{SetName(am.bkh(-420746856),value);}}
/// <summary>
/// Entry containing the operations to which this rights reference applies. 
/// </summary>
public IList<string> EntryAnnots{get{ if(mEntryAnnots==null) mEntryAnnots=GetAtomicArrayElement<string>(am.bkh(-420773179),false,AtomicTypes.Names); return mEntryAnnots; } set{ mEntryAnnots=SetAtomicArrayElement<string>(am.bkh(-420773179),AtomicTypes.Names,mEntryAnnots,value); }}
/// <summary>
/// Entry containing the operations to which this rights reference applies. 
/// </summary>
public IList<string> EntryForm{get{ if(mEntryForm==null) mEntryForm=GetAtomicArrayElement<string>(am.bkh(-420751282),false,AtomicTypes.Names); return mEntryForm; } set{ mEntryForm=SetAtomicArrayElement<string>(am.bkh(-420751282),AtomicTypes.Names,mEntryForm,value); }}
/// <summary>
/// Entry containing the operations to which this rights reference applies. 
/// </summary>
public IList<string> EntrySignature{get{ if(mEntrySignature==null) mEntrySignature=GetAtomicArrayElement<string>(am.bkh(-420758167),false,AtomicTypes.Names); return mEntrySignature; } set{ mEntrySignature=SetAtomicArrayElement<string>(am.bkh(-420758167),AtomicTypes.Names,mEntrySignature,value); }}
/// <summary>
/// Entry containing the operations to which this rights reference applies. 
/// </summary>
public IList<string> EntryEF{get{ if(mEntryEF==null) mEntryEF=GetAtomicArrayElement<string>(am.bkh(-420757975),false,AtomicTypes.Names); return mEntryEF; } set{ mEntryEF=SetAtomicArrayElement<string>(am.bkh(-420757975),AtomicTypes.Names,mEntryEF,value); }}
/// <summary>
/// Entry containing a flag specifying whether the granted permissions are restrictive.  
/// </summary>
public bool? EntryP{get{return GetBool(am.bkh(-420773322));} set{SetBool(am.bkh(-420773322),value);}}
/// <summary>
/// Clear any locally cached values.  
/// </summary>
public override void ClearCache() {
  // All five cached name arrays are dropped so later reads reflect the current dictionary.
  base.ClearCache();
  mEntryDocument=null;
  mEntryAnnots=null;
  mEntryForm=null;
  mEntrySignature=null;
  mEntryEF=null;
} // ClearCache
  /// <summary>
  /// These are lazy caches behind the matching Entry properties. Null means not yet read, or
  /// cleared.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> mEntryDocument;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> mEntryAnnots;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> mEntryForm;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> mEntrySignature;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> mEntryEF;
} // UrTransformParametersElement
} // WebAlvetor.ABCpdf12.Elements
