using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
  ///<summary>
  ///<para>The FloatingWindowParametersElement class represents a FloatingWindowParametersElement object.</para>
  ///<para><i>PDF Reference version 1.7, Collections (p. 861)</i></para>
  ///</summary>
  public class FloatingWindowParametersElement : Element {
    /// <summary>
    /// Cached wrapper for the D array, created on first read of EntryD and dropped by ClearCache so
    /// the next read rebuilds it from the dictionary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryD;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryTT;

    /// <summary>
    /// Create a new FloatingWindowParametersElement from the supplied atom and host. 
    /// </summary>
    /// <param name="atom">ABCpdf Atom</param>
    /// <param name="host">ABCpdf Host</param>
    public FloatingWindowParametersElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(T._(@"Cannot Create FloatingWindowParametersElement for supplied atom and host.")); } }

    /// <summary>
    /// Create a new FloatingWindowParametersElement from the supplied indirect object.
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public FloatingWindowParametersElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(T._(@"Cannot Create FloatingWindowParametersElement for supplied indirect object.")); } }

    /// <summary>
    /// Create a new FloatingWindowParametersElement from the supplied element.
    /// </summary>
    /// <param name="relation">Element</param>
    /// <param name="options">Creation options</param>
    public FloatingWindowParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

    /// <summary>
    /// FloatingWindowParametersElement constructor, use this to create a new object. Call <see cref="Element.Assign"/> 
    /// </summary>
    public FloatingWindowParametersElement() {}

    /// <summary>
    /// Assign the element to the supplied atom and host.
    /// </summary>
    /// <param name="atom">ABCpdf Atom</param>
    /// <param name="host">ABCpdf Host</param>
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }

    /// <summary>
    /// Create a deep copy of the original <see cref="FloatingWindowParametersElement"/> element.
    /// </summary>
    /// <returns>A cloned <see cref="FloatingWindowParametersElement"/></returns>
    public override object Clone() { return Element.Clone<FloatingWindowParametersElement>(this, Indirect); }

    /// <summary>
    /// D is the only entry this class adds to the required list.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {"D"});
    }

    /// <summary>
    /// Returns zero when neither the base class nor this switch knows the entry; the base result
    /// takes priority, and a null entry name falls through to zero.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion v = base.GetEntryVersion(entry);
      if (v != 0) return v;
      // Switching on length and then the first character narrows the candidates before the full
      // string compare, so "RT" and "R" cannot be confused.
      if (entry != null) switch (entry.Length) {
        case 1:
          switch (entry[0]) {
            case 'D':
            case 'O':
            case 'P':
            case 'T':
            case 'R': v = PDFVersion.PDF10; break;
          }
          break;
        case 2:
          switch (entry[0]) {
            case 'R': if (entry == "RT") v = PDFVersion.PDF10; break;
            case 'T': if (entry == "TT") v = PDFVersion.PDF10; break;
            case 'U': if (entry == "UC") v = PDFVersion.PDF10; break;
          }
          break;
        case 4: if (entry == "Type") v = PDFVersion.PDF10; break;
      }
      return v;
    }

    /// <summary>
    /// Confirm that this <see cref="Element"/> fully complies with the PDF specification, and optionally fix errors.
    /// </summary>
    /// <param name="validation"><see cref="Validation"/></param>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start("Type");
        string t = EntryType;
        // An absent Type is accepted, since the entry is only recommended; a present value other
        // than "FWParams" is reported.
        if (t != "FWParams" && t != null) validation.ReportIncorrectEntryValue(t);
        validation.Start("D");
        IList<int> d = EntryD;
        // A missing D is reported once; no count or value checks follow, because d is null.
        if (d == null) validation.ReportMissingRequiredEntry();
        if (d != null) {
          int d_l = d.Count;
          // A count other than two is reported, but the loop still walks every item that is
          // present, so [100] yields a count report plus checks on its single item.
          if (d_l != 2) validation.ReportIncorrectNumberOfEntries(2, d_l);
          try {
            // The array wrapper gets the validation context only while its items are read, so
            // reports from the element reads land under the "D" entry; the finally block detaches
            // it even if a read throws.
            mEntryD.ValidationContext = ValidationContext;
            for (int i = 0; i < d_l; i++) {
              int x = d[i];
              // Each dimension is checked on its own, so an array such as [-5, 300] gets one
              // incorrect-value report for -5 in addition to any count report.
              if (x < 0) validation.ReportIncorrectEntryValue(x.ToString());
            }
          } finally {
            mEntryD.ValidationContext = null;
          }
        }
        validation.Start("RT");
        {int? dummy = EntryRT;}
        validation.Start("P");
        {int? dummy = EntryP;}
        validation.Start("O");
        {int? dummy = EntryO;}
        validation.Start("T");
        {bool? dummy = EntryT;}
        validation.Start("UC");
        {bool? dummy = EntryUC;}
        validation.Start("R");
        {int? dummy = EntryR;}
        validation.Start("TT");
        IList<string> tt = EntryTT;
        if (tt != null) {
          int tt_l = tt.Count;
          try {
            // Reading each item with the context attached lets a non-string item be reported under
            // "TT"; no other rule is applied to the titles.
            mEntryTT.ValidationContext = ValidationContext;
            for (int i = 0; i < tt_l; i++) {
              string x = tt[i];
            }
          } finally {
            mEntryTT.ValidationContext = null;
          }
        }
      } catch ( Exception exception ) {
        validation.ReportException(this, exception);
      } finally {
        // The context is cleared and Finish is called on every path, including the early return
        // when Start declines this element.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Type, must be “FWParams” (<b>Recommended</b>)
    /// </summary>
    public string EntryType {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }

    /// <summary>
    /// Dimensions in points of the floating window, specified as a two-element array containing width and height (<b>Required</b>)
    /// </summary>
    public IList<int> EntryD {
      get {
        if (mEntryD == null) mEntryD = GetAtomicArrayElement<int>("D", false, AtomicTypes.Numbers);
        return mEntryD;
      }
      set { mEntryD = SetAtomicArrayElement("D", AtomicTypes.Numbers, mEntryD, value); }
    }

    /// <summary>
    /// Integer RT value of the floating window. (<b>Optional</b>)
    /// </summary>
    public int? EntryRT {
      get { return GetNum("RT"); }
      set { SetNum("RT", value); }
    }

    /// <summary>
    /// Integer P value of the floating window. (<b>Optional</b>)
    /// </summary>
    public int? EntryP {
      get { return GetNum("P"); }
      set { SetNum("P", value); }
    }

    /// <summary>
    /// Integer O value of the floating window. (<b>Optional</b>)
    /// </summary>
    public int? EntryO {
      get { return GetNum("O"); }
      set { SetNum("O", value); }
    }

    /// <summary>
    /// Indicates whether the title bar of the floating window is displayed at the top of the window; otherwise, the window contains no decorations. Default value: true. (<b>Optional</b>)
    /// </summary>
    public bool? EntryT {
      get { return GetBool("T"); }
      set { SetBool("T", value); }
    }

    /// <summary>
    /// Indicates whether the floating window should include a close button. Default value: true. (<b>Optional</b>)
    /// </summary>
    public bool? EntryUC {
      get { return GetBool("UC"); }
      set { SetBool("UC", value); }
    }

    /// <summary>
    /// Integer R value of the floating window. (<b>Optional</b>)
    /// </summary>
    public int? EntryR {
      get { return GetNum("R"); }
      set { SetNum("R", value); }
    }

    /// <summary>
    /// Page title used for accessibility and viewer navigation purposes. (<b>Optional</b>)
    /// </summary>
    public IList<string> EntryTT {
      get {
        if (mEntryTT == null) mEntryTT = GetAtomicArrayElement<string>("TT", false, AtomicTypes.Strings);
        return mEntryTT;
      }
      set { mEntryTT = SetAtomicArrayElement("TT", AtomicTypes.Strings, mEntryTT, value); }
    }

    /// <inheritdoc/>
    public override void ClearCache() {
      base.ClearCache();
      // Both cached arrays are dropped so stale wrappers are not reused after the underlying
      // dictionary changes.
      mEntryD = null;
      mEntryTT = null;
    }
  }
}
