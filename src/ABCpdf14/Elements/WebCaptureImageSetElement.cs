namespace WebAlvetor.ABCpdf14.Elements {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using WebAlvetor.ABCpdf14.Atoms;
  using WebAlvetor.ABCpdf14.Objects;
  #region wcm
  /// <summary>Use the WebCaptureImageSetElement class to create or read a Content Set (wcm) with Images (or pages) (pdf-2.0).</summary>
  public class WebCaptureImageSetElement : WebCaptureContentSetElement {
    /// <summary>
    /// Cached R number array, loaded lazily by EntryR and reset to null by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryR;
  #endregion

    #region ctors
    /// <summary>Initializes a new instance of a WebCaptureImageSetElement.</summary>
    public WebCaptureImageSetElement() {}
    /// <summary>Initializes a new instance of a WebCaptureImageSetElement from an Atom.</summary>
    /// <param name="atom">An Atom to use.</param>
    /// <param name="host">A document to use to resolve resources.</param>
    public WebCaptureImageSetElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    /// <summary>Initializes a new instance of a WebCaptureImageSetElement from an IndirectObject.</summary>
    /// <param name="obj">An IndirectObject to use.</param>
    public WebCaptureImageSetElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>Initializes a new instance of a WebCaptureImageSetElement as a related object to a parent element.</summary>
    /// <param name="relation">A parent element to use.</param>
    /// <param name="options">Options for initialization.</param>
    public WebCaptureImageSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Default keeps the base class's choice of Indirect; only explicit options change it.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    #endregion
    #region misc
    /// <summary>Creates an independent copy of this element, which may then be added to any document.</summary>
    /// <returns>A copy of this object.</returns>
    public override object Clone() { return Element.Clone<WebCaptureImageSetElement>(this, Indirect); }
    /// <summary>
    /// The base class adds S as well, so S can appear twice in the list.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420750981) }); }
    /// <summary>Provides information about element entry versions.</summary>
    /// <param name="entry">An entry name.</param>
    /// <returns>The version of the specification in which the entry was introduced.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
      // Names handled by the base chain return first; only Unknown reaches the checks below.
      PDFVersion rt = base.GetEntryVersion(entry);
      if (rt != PDFVersion.Unknown) return rt;
      if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420750981)) return PDFVersion.PDF10;
      return rt;
    }
    /// <summary>Used to check content validity.</summary>
    /// <param name="validation">Validation options.</param>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        // The base validation already checks S against two names, so S is checked again here with
        // a narrower rule of one allowed name.
        base.Validate(validation);
        ValidationContext = validation;
        // S
        validation.Start(am.bkh(-420750033));
        string s = EntryS;
        if (s == null) validation.ReportMissingRequiredEntry();
        // Only one S name is accepted for an image set; null was reported above as missing.
        if (s != am.bkh(-420793478) && s != null) validation.ReportIncorrectEntryValue(s);
        // R
        validation.Start(am.bkh(-420750981));
        IList<int> r = EntryR;
        if (r == null) validation.ReportMissingRequiredEntry();
        if (r != null) {
          // Items are read but not checked, so only a failure to read an item is reported, through
          // the catch.
          int rc = r.Count;
          try {
            // mEntryR is the object EntryR returned, so it is non-null inside this block.
            mEntryR.ValidationContext = ValidationContext;
            for (int i0 = 0; i0 < rc; ++i0) {
              int ri = r[i0];
            }
          } finally { mEntryR.ValidationContext = null; }
        }
      }
      catch (Exception ex) { validation.ReportException(this, ex); }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion
    #region entries
    #region R accessors
    /// <summary>Gets or sets the Width/Resolution in units of pixels per inch of images within this CSet .Depending on the value of S it may only have one R value, or a tuple, but other values are reserved for future use.</summary>
    public IList<int> EntryR {
      // The true flag passed to this getter differs from the setter path; values are read as
      // numbers into int.
      get { if (mEntryR == null) mEntryR = GetAtomicArrayElement<int>(am.bkh(-420750981), true, AtomicTypes.Numbers); return mEntryR; }
      // The current cached wrapper is passed in so the setter can reuse or replace it.
      set { mEntryR = SetAtomicArrayElement<int>(am.bkh(-420750981), AtomicTypes.Numbers, mEntryR, value); }
    }
    #endregion
    #endregion
    /// <summary>Clears element cache.</summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryR = null;
    }
  }
}
