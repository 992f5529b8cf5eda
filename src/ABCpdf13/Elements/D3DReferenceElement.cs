using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements {

/// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="T:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement"]/*' />
public class D3DReferenceElement : Element {

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected D3DStreamElement mEntry3DD;

  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.#ctor"]/*' />
  public D3DReferenceElement() : base() {}
  ///<summary>
  ///Initializes a new instance of the <see cref="D3DReferenceElement" /> class.
  ///</summary>
  ///<param name="atom">Atom.</param>
  ///<param name="host">Host.</param>
  ///<exception cref="ArgumentException">atom is null or host is null or host is not part of a Document.</exception>
  public D3DReferenceElement(Atom atom, IndirectObject host) : this() {
    // Assign fails, and this throws, when the atom is not a dictionary. See the Assign override
    // below.
    if (!Assign(atom, host))
      throw new ArgumentException("CreateFromAtomError");
  }
  ///<summary>
  ///Initializes a new instance of the <see cref="D3DReferenceElement" /> class.
  ///</summary>
  ///<param name="obj">Object.</param>
  ///<exception cref="ArgumentException">obj is null or obj does not have a host or obj is not part of a Document.</exception>
  public D3DReferenceElement(IndirectObject obj) : this() {
    if (!Assign(obj))
      throw new ArgumentException("CreateFromObjectError");
  }
  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="F:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.#ctor(WebAlvetor.ABCpdf13.Elements.Element,WebAlvetor.ABCpdf13.Elements.CreationOptions)"]/*' />
  public D3DReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    // The Default option leaves Indirect as the base constructor set it.
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    Create(relation.Host);
  }

  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.Assign(WebAlvetor.ABCpdf13.Atoms.Atom,WebAlvetor.ABCpdf13.Objects.IndirectObject)"]/*' />
  public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && (Atom is DictAtom);

  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.Clone"]/*' />
  public override object Clone() {
    return Element.Clone<D3DReferenceElement>(this, Indirect);
  }

  /*+ Part of Element Internals - Don't use externally. */
  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    entries.AddRange(new[] { "3DD" });
  }

  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.GetEntryVersion(System.String)"]/*' />
  public override PDFVersion GetEntryVersion(string entry) {
    PDFVersion ver = base.GetEntryVersion(entry);
    // Both known entries map to PDF10, so the switch never raises the version. Whatever the base
    // returns always passes through unchanged.
    if (ver != PDFVersion.PDF10) return ver;
    switch(entry) {
      case        "Type":
      case         "3DD":
        ver = PDFVersion.PDF10;
        break;
    }
    return ver;
  }
  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.Validate(WebAlvetor.ABCpdf13.Elements.Validation,System.Action{System.String}[])"]/*' />
  public override void Validate(Validation validation) {
    try {
      if (!validation.Start(this)) return;
      base.Validate(validation);
      ValidationContext = validation;
      validation.Start(        "Type");
      var a0 = EntryType;
      // Type is optional. A value is reported only when it is present and not "D3D".
      if (a0 != "D3D" && a0 != null) validation.ReportIncorrectEntryValue(a0);
      validation.Start(         "3DD");
      var a1 = Entry3DD;
      if (a1 == null) validation.ReportMissingRequiredEntry();
      if (a1 != null) {
        // 3DD must be an indirect reference to a stream. A direct value is reported but its
        // content is still validated.
        if (a1.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
        a1.Validate(validation);
      }
    }
    catch(Exception e) { validation.ReportException(this, e); }
    finally { ValidationContext = null; validation.Finish(this); }
  }

  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.EntryType"]/*' />
  public string EntryType {
    get => GetName("Type");
    set => SetName("Type", value);
  } 
  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.Entry3DD"]/*' />
  public D3DStreamElement Entry3DD {
    get {
      // The result is cached once it is found. When 3DD is absent the lookup repeats on each read.
      if (mEntry3DD==null) mEntry3DD = GetElement<D3DStreamElement>("3DD", true);
      return mEntry3DD;
    }
    set
    { mEntry3DD = SetElement("3DD", true, null, value); }
  } 

  /// <include file='CodeDoc/D3DReferenceElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DReferenceElement.ClearCache"]/*' />
  public override void ClearCache() {
    base.ClearCache();
    // The cache is dropped so the next read of Entry3DD looks up the current 3DD value again.
    mEntry3DD = null;
  }

} // D3DReferenceElement 
} // WebAlvetor.ABCpdf13.Elements 
