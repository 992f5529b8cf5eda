namespace WebAlvetor.ABCpdf14.Elements {
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using WebAlvetor.ABCpdf14.Atoms;
  using WebAlvetor.ABCpdf14.Objects;
  #region wcm
  /// <summary>Use the WebCaptureInformationElement class to create or read a WebCapture Information dictionary (wcm) (pdf-2.0).</summary>
  public class WebCaptureInformationElement : Element {
    /// <summary>
    /// Cached C array of commands, loaded lazily and cleared by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<WebCaptureCommandElement> mEntryC;
  #endregion

    #region ctors
    /// <summary>Initializes a new instance of a WebCaptureInformationElement.</summary>
    public WebCaptureInformationElement() {}
    /// <summary>Initializes a new instance of a WebCaptureInformationElement from an Atom.</summary>
    /// <param name="atom">An Atom to use.</param>
    /// <param name="host">A document to use to resolve resources.</param>
    public WebCaptureInformationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    /// <summary>Initializes a new instance of a WebCaptureInformationElement from an IndirectObject.</summary>
    /// <param name="obj">An IndirectObject to use.</param>
    public WebCaptureInformationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>Initializes a new instance of a WebCaptureInformationElement as a related object to a parent element.</summary>
    /// <param name="relation">A parent element to use.</param>
    /// <param name="options">Options for initialization.</param>
    public WebCaptureInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Only explicit options change Indirect; Default keeps the base class's setting.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    #endregion
    #region misc
    /// <summary>Uses an Atom and its associated document to assign values to this element.</summary>
    /// <returns>True if the assignment was successful.</returns>
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
    /// <summary>Creates an independent copy of this element, which may then be added to any document.</summary>
    /// <returns>A copy of this object.</returns>
    public override object Clone() { return Element.Clone<WebCaptureInformationElement>(this, Indirect); }
    /// <summary>
    /// Only V is listed as required; C is optional here.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkh(-420746856) }); }
    /// <summary>Provides information about element entry versions.</summary>
    /// <param name="entry">An entry name.</param>
    /// <returns>The version of the specification in which the entry was introduced.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
      // Base class answers come first; only Unknown falls through to V and C.
      PDFVersion rt = base.GetEntryVersion(entry);
      if (rt != PDFVersion.Unknown) return rt;
      if (entry == am.bkh(-420746856)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420743548)) return PDFVersion.PDF10;
      return rt;
    }
    /// <summary>Used to check content validity.</summary>
    /// <param name="validation">Validation options.</param>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        // V
        validation.Start(am.bkh(-420746856));
        // V is nullable, so a missing or non-numeric entry shows up as no value and is reported as
        // missing.
        if (!EntryV.HasValue) validation.ReportMissingRequiredEntry();
        // C
        validation.Start(am.bkh(-420743548));
        ArrayElement<WebCaptureCommandElement> c = EntryC;
        // C is optional, so a null array is not reported; only present commands are validated.
        if (c != null) {
          int cc = c.Count;
          try {
            mEntryC.ValidationContext = ValidationContext;
            for (int i0 = 0; i0 < cc; ++i0) {
              WebCaptureCommandElement ci = c[i0];
              // Commands are validated in array order, and null items are skipped.
              if (ci != null) ci.Validate(validation);
            }
          } finally { mEntryC.ValidationContext = null; }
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
    #region V accessors
    /// <summary>Gets or sets a value denoting the version of the WCMD commands used in this PDF. For example, for WCMD v1.1, this value shall be 1.1.WCMD commands with the same whole number part, but a later version (i.e. greater number after the decimal point), shall be interpreted including any command values introduced in this version.</summary>
    public double? EntryV {
      get { return GetReal(am.bkh(-420746856)); }
      set { SetReal(am.bkh(-420746856), value); }
    }
    #endregion
    #region C accessors

    /// <summary>Gets or sets an array shall contain one or more WCMD (WebCaptureCommand) commands in order of playback.</summary>
    public ArrayElement<WebCaptureCommandElement> EntryC {
      // The true flag marks this array differently from the content set arrays, which pass false
      // here.
      get { if (mEntryC == null) mEntryC = base.GetArrayElement<WebCaptureCommandElement>(am.bkh(-420743548), true, false, false, null); return mEntryC; }
      set { mEntryC = base.SetArrayElement<WebCaptureCommandElement>(am.bkh(-420743548), true, false, false, null, value); }
    }
    #endregion
    #endregion
    /// <summary>Clears element cache.</summary>
    public override void ClearCache() {
      base.ClearCache();
      mEntryC = null;
    }
  }
}
