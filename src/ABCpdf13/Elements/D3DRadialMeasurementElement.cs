/*
 * Wraps a PDF dictionary that describes a radial 3D measurement, and exposes each dictionary key
 * as a typed property. Array and nested-element entries are fetched lazily and cached in protected
 * fields. Scalar entries are read straight from the stored dictionary on each access. ClearCache
 * drops the cached wrappers so that the next read goes back to the stored data. GetRequiredEntries
 * and GetEntryVersion extend the base class answers. Validate walks the keys in a fixed order and
 * reports missing required keys, wrong values and a non-indirect S entry to the supplied
 * Validation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements {

/// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="T:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement"]/*' />
public class D3DRadialMeasurementElement : D3DMeasurementElement {

  /// <summary>
  /// Cached wrappers for the array entries. Each one is filled on first read by its matching Entry
  /// property, replaced by its setter and reset to null by ClearCache, and it stays null until the
  /// property is read or set.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryAP;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryA1;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryA2;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryA3;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryA4;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryTP;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryTX;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryTY;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryC;
  /// <summary>
  /// Cached nested element for the S key, filled by EntryS and cleared by ClearCache.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ProjectionAnnotationElement mEntryS;

  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.#ctor"]/*' />
  public D3DRadialMeasurementElement() : base() {}
  ///<summary>
  ///Initializes a new instance of the <see cref="D3DRadialMeasurementElement" /> class.
  ///</summary>
  ///<param name="atom">Atom.</param>
  ///<param name="host">Host.</param>
  ///<exception cref="ArgumentException">atom is null or host is null or host is not part of a Document.</exception>
  public D3DRadialMeasurementElement(Atom atom, IndirectObject host) : this() {
    // Assign binds this element to the atom inside host; a false result, for example from a null
    // atom or host, becomes an ArgumentException instead of leaving an unbound element.
    if (!Assign(atom, host))
      throw new ArgumentException("CreateFromAtomError");
  }
  ///<summary>
  ///Initializes a new instance of the <see cref="D3DRadialMeasurementElement" /> class.
  ///</summary>
  ///<param name="obj">Object.</param>
  ///<exception cref="ArgumentException">obj is null or obj does not have a host or obj is not part of a Document.</exception>
  public D3DRadialMeasurementElement(IndirectObject obj) : this() {
    // Same rule as the atom constructor: a failed Assign on obj becomes an ArgumentException.
    if (!Assign(obj))
      throw new ArgumentException("CreateFromObjectError");
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="F:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.#ctor(WebAlvetor.ABCpdf13.Elements.Element,WebAlvetor.ABCpdf13.Elements.CreationOptions)"]/*' />
  public D3DRadialMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    // Only the Indirect and Direct options change Indirect; Default keeps whatever the
    // parameterless constructor left.
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    // Create builds the new dictionary in the relation's host, so relation must not be null; the
    // relation itself is used only for its Host.
    Create(relation.Host);
  }

  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.Clone"]/*' />
  public override object Clone() {
    // The copy keeps this element's current Indirect setting.
    return Element.Clone<D3DRadialMeasurementElement>(this, Indirect);
  }

  /*+ Part of Element Internals - Don't use externally. */
  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    // The base entries come first and these are appended. "T3P" and "V" are the stored keys
    // behind EntryTP and EntryV, so this list must use the stored keys and not the property names.
    entries.AddRange(new[] { "Subtype", "AP", "A1", "A2", "A3", "A4", "T3P", "TX", "TY", "V", "U" });
  }

  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.GetEntryVersion(System.String)"]/*' />
  public override PDFVersion GetEntryVersion(string entry) {
    // A base answer other than PDF10 wins. For a key the base leaves at PDF10, the switch raises
    // each listed key to PDF17Extension3, and any other key stays PDF10; for example, "TX" becomes
    // PDF17Extension3 while an unlisted "Foo" stays PDF10.
    PDFVersion ver = base.GetEntryVersion(entry);
    if (ver != PDFVersion.PDF10) return ver;
    switch(entry) {
      case      "Type":
      case   "Subtype":
      case        "AP":
      case        "A1":
      case        "A2":
      case        "N2":
      case        "A3":
      case        "A4":
      case       "T3P":
      case        "TX":
      case        "TY":
      case        "EL":
      case        "TS":
      case        "SC":
      case        "UT":
      case         "C":
      case         "P":
      case         "R":
      case         "S":
      case         "U":
      case         "V":
        ver = PDFVersion.PDF17Extension3;
        break;
    }
    return ver;
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.Validate(WebAlvetor.ABCpdf13.Elements.Validation,System.Action{System.String}[])"]/*' />
  public override void Validate(Validation validation) {
    try {
      // If Start(this) returns false the run ends early, but the return still passes through
      // finally, so Finish(this) is called either way.
      if (!validation.Start(this)) return;
      // The base class checks run before this element sets its own ValidationContext.
      base.Validate(validation);
      // Set here so that reports raised while reading entries, including the not-indirect check on
      // S, go to this run; the finally block clears it again.
      ValidationContext = validation;
      validation.Start(        "Type");
      var a0 = EntryType;
      // Type is optional: null passes, and any value other than D3DMeasure is reported.
      if (a0 != "D3DMeasure" && a0 != null) validation.ReportIncorrectEntryValue(a0);
      validation.Start(      "Subtype");
      var a1 = EntrySubtype;
      // Subtype is required and must be Radial; a missing value is reported only as missing,
      // because the next test skips null.
      if (a1 == null) validation.ReportMissingRequiredEntry();
      if (a1 != "Radial" && a1 != null) validation.ReportIncorrectEntryValue(a1);
      validation.Start(           "AP");
      var a2 = EntryAP;
      if (a2 == null) validation.ReportMissingRequiredEntry();
      // Reading EntryAP first fills mEntryAP, which is why the field is non-null inside this
      // block. Each item is then read with the array's ValidationContext set, so problems met
      // while reading items report into this run. The finally resets it even if a read throws, and
      // the same pattern repeats for the other arrays below.
      if (a2 != null) { var l = a2.Count; try { mEntryAP.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a2[i]; } } finally { mEntryAP.ValidationContext = null; } }
      validation.Start(          "A1");
      var a3 = EntryA1;
      if (a3 == null) validation.ReportMissingRequiredEntry();
      if (a3 != null) { var l = a3.Count; try { mEntryA1.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a3[i]; } } finally { mEntryA1.ValidationContext = null; } }
      validation.Start(          "A2");
      var a4 = EntryA2;
      if (a4 == null) validation.ReportMissingRequiredEntry();
      if (a4 != null) { var l = a4.Count; try { mEntryA2.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a4[i]; } } finally { mEntryA2.ValidationContext = null; } }
      validation.Start(           "N2");
      // N2 has no rule; reading it only runs its getter, so an exception there is caught and
      // reported by the catch at the end.
      var a5 = EntryN2;
      validation.Start(           "A3");
      var a6 = EntryA3;
      // A3 and A4 are optional, so a null array is not reported, but a present one gets the same
      // item read-through.
      if (a6 != null) { var l = a6.Count; try { mEntryA3.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a6[i]; } } finally { mEntryA3.ValidationContext = null; } }
      validation.Start(           "A4");
      var a7 = EntryA4;
      if (a7 != null) { var l = a7.Count; try { mEntryA4.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a7[i]; } } finally { mEntryA4.ValidationContext = null; } }
      validation.Start(         "T3P");
      var a8 = EntryTP;
      // T3P, TX and TY are required arrays, but their lengths are not checked.
      if (a8 == null) validation.ReportMissingRequiredEntry();
      if (a8 != null) { var l = a8.Count; try { mEntryTP.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a8[i]; } } finally { mEntryTP.ValidationContext = null; } }
      validation.Start(          "TX");
      var a9 = EntryTX;
      if (a9 == null) validation.ReportMissingRequiredEntry();
      if (a9 != null) { var l = a9.Count; try { mEntryTX.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a9[i]; } } finally { mEntryTX.ValidationContext = null; } }
      validation.Start(          "TY");
      var a10 = EntryTY;
      if (a10 == null) validation.ReportMissingRequiredEntry();
      if (a10 != null) { var l = a10.Count; try { mEntryTY.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a10[i]; } } finally { mEntryTY.ValidationContext = null; } }
      validation.Start(           "EL");
      // EL and TS are read but have no rule.
      var a11 = EntryEL;
      validation.Start(           "TS");
      var a12 = EntryTS;
      validation.Start(           "C");
      var a13 = EntryC;
      // C must hold exactly three numbers, each from 0 to 1. A wrong count is reported, but the
      // loop still reads every item: for [0.5, 1.2, 0, 2] the count is reported as (3,4), and 1.2
      // and 2 are each reported as incorrect values.
      if (a13 != null) { var l = a13.Count; if (l != 3) validation.ReportIncorrectNumberOfEntries(3,l); try { mEntryC.ValidationContext = ValidationContext; for(int i=0; i<l; i++) { var item = a13[i]; if(item<0) validation.ReportIncorrectEntryValue(item.ToString()); if(item>1) validation.ReportIncorrectEntryValue(item.ToString()); } } finally { mEntryC.ValidationContext = null; } }
      // The stored key is "V", matching EntryV's getter.
      validation.Start(           "V");
      var a14 = EntryV;
      // V is required, but its numeric value has no range check.
      if (a14 == null) validation.ReportMissingRequiredEntry();
      validation.Start(           "U");
      var a15 = EntryU;
      // U is required as a string, with no check on its content.
      if (a15 == null) validation.ReportMissingRequiredEntry();
      validation.Start(          "P");
      // P, UT, SC and R are optional and are only read.
      var a16 = EntryP;
      validation.Start(           "UT");
      var a17 = EntryUT;
      validation.Start(           "SC");
      var a18 = EntrySC;
      validation.Start(           "R");
      var a19 = EntryR;
      validation.Start(           "S");
      var a20 = EntryS;
      if (a20 != null) {
        // S must be stored as an indirect object. A null Ref is reported, but the nested element
        // is still validated with the same Validation.
        if (a20.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
        a20.Validate(validation);
      }
    }
    catch(Exception e) { validation.ReportException(this, e); }
    finally { ValidationContext = null; validation.Finish(this); }
  }

  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryAP"]/*' />
  public IList<double> EntryAP {
    get {
      // The first read wraps the stored AP array and caches it, so later reads return the same
      // wrapper until ClearCache or the setter replaces it. If nothing comes back, the field stays
      // null and the next read tries again.
      if (mEntryAP==null) mEntryAP = GetAtomicArrayElement<double>("AP", false, AtomicTypes.Numbers);
      return mEntryAP;
    }
    // The old cached wrapper is passed in, and the wrapper SetAtomicArrayElement returns becomes
    // the new cached value.
    set
    { mEntryAP = SetAtomicArrayElement("AP", AtomicTypes.Numbers, mEntryAP, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryA1"]/*' />
  public IList<double> EntryA1 {
    get {
      if (mEntryA1==null) mEntryA1 = GetAtomicArrayElement<double>("A1", false, AtomicTypes.Numbers);
      return mEntryA1;
    }
    set
    { mEntryA1 = SetAtomicArrayElement("A1", AtomicTypes.Numbers, mEntryA1, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryA2"]/*' />
  public IList<double> EntryA2 {
    get {
      if (mEntryA2==null) mEntryA2 = GetAtomicArrayElement<double>("A2", false, AtomicTypes.Numbers);
      return mEntryA2;
    }
    set
    { mEntryA2 = SetAtomicArrayElement("A2", AtomicTypes.Numbers, mEntryA2, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryN2"]/*' />
  public string EntryN2 {
    // Scalar entries such as this one are not cached; each get reads the dictionary again, so
    // ClearCache does not touch them.
    get => GetString("N2");
    set => SetString("N2", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryA3"]/*' />
  public IList<double> EntryA3 {
    get {
      if (mEntryA3==null) mEntryA3 = GetAtomicArrayElement<double>("A3", false, AtomicTypes.Numbers);
      return mEntryA3;
    }
    set
    { mEntryA3 = SetAtomicArrayElement("A3", AtomicTypes.Numbers, mEntryA3, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryA4"]/*' />
  public IList<double> EntryA4 {
    get {
      if (mEntryA4==null) mEntryA4 = GetAtomicArrayElement<double>("A4", false, AtomicTypes.Numbers);
      return mEntryA4;
    }
    set
    { mEntryA4 = SetAtomicArrayElement("A4", AtomicTypes.Numbers, mEntryA4, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryTP"]/*' />
  public IList<double> EntryTP {
    get {
      if (mEntryTP==null) mEntryTP = GetAtomicArrayElement<double>("T3P", false, AtomicTypes.Numbers);
      return mEntryTP;
    }
    set
    { mEntryTP = SetAtomicArrayElement("T3P", AtomicTypes.Numbers, mEntryTP, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryTX"]/*' />
  public IList<double> EntryTX {
    get {
      if (mEntryTX==null) mEntryTX = GetAtomicArrayElement<double>("TX", false, AtomicTypes.Numbers);
      return mEntryTX;
    }
    set
    { mEntryTX = SetAtomicArrayElement("TX", AtomicTypes.Numbers, mEntryTX, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryTY"]/*' />
  public IList<double> EntryTY {
    get {
      if (mEntryTY==null) mEntryTY = GetAtomicArrayElement<double>("TY", false, AtomicTypes.Numbers);
      return mEntryTY;
    }
    set
    { mEntryTY = SetAtomicArrayElement("TY", AtomicTypes.Numbers, mEntryTY, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryEL"]/*' />
  public double? EntryEL {
    get => GetReal("EL");
    set => SetReal("EL", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryTS"]/*' />
  public double? EntryTS {
    get => GetReal("TS");
    set => SetReal("TS", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryC"]/*' />
  public IList<double> EntryC {
    get {
      // Cached the same way as AP; its three-value, 0 to 1 rule is enforced only in Validate, not
      // by the setter.
      if (mEntryC==null) mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
      return mEntryC;
    }
    set
    { mEntryC = SetAtomicArrayElement("C", AtomicTypes.Numbers, mEntryC, value); }
  }
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryV"]/*' />
  public double? EntryV {
    // The stored key is "V".
    get => GetReal("V");
    set => SetReal("V", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryU"]/*' />
  public string EntryU {
    get => GetString("U");
    set => SetString("U", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryP"]/*' />
  public int? EntryP {
    get => GetNum("P");
    set => SetNum("P", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryUT"]/*' />
  public string EntryUT {
    get => GetString("UT");
    set => SetString("UT", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntrySC"]/*' />
  public bool? EntrySC {
    get => GetBool("SC");
    set => SetBool("SC", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryR"]/*' />
  public bool? EntryR {
    get => GetBool("R");
    set => SetBool("R", value);
  } 
  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="P:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.EntryS"]/*' />
  public ProjectionAnnotationElement EntryS {
    get {
      // Cached like the arrays, so repeated reads return the same nested element until ClearCache
      // or the setter replaces it.
      if (mEntryS==null) mEntryS = GetElement<ProjectionAnnotationElement>("S", true);
      return mEntryS;
    }
    set
    { mEntryS = SetElement("S", true, null, value); }
  } 

  /// <include file='CodeDoc/D3DRadialMeasurementElement.xml' path='CodeDoc/Member[@name="M:WebAlvetor.ABCpdf13.Elements.D3DRadialMeasurementElement.ClearCache"]/*' />
  public override void ClearCache() {
    // The base cache is cleared first, then all ten cached wrappers in this class are dropped so
    // that later reads rebuild them from the stored dictionary.
    base.ClearCache();
    mEntryAP = null;
    mEntryA1 = null;
    mEntryA2 = null;
    mEntryA3 = null;
    mEntryA4 = null;
    mEntryTP = null;
    mEntryTX = null;
    mEntryTY = null;
    mEntryC = null;
    mEntryS = null;
  }

} // D3DRadialMeasurementElement 
} // WebAlvetor.ABCpdf13.Elements 
