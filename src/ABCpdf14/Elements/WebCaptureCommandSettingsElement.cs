namespace WebAlvetor.ABCpdf14.Elements {
  using System;
  using System.Diagnostics;
  using WebAlvetor.ABCpdf14.Atoms;
  using WebAlvetor.ABCpdf14.Objects;

  #region wcm
  /// <summary>Use the WebCaptureCommandSettingsElement class to create or read a Command Settings dictionary (PDF 2.0). Command settings dictionaries apply to an individual command.</summary>
  public class WebCaptureCommandSettingsElement : Element {
    /// <summary>
    /// Cached wrapper for the G entry, filled lazily by EntryG and reset to null by ClearCache so
    /// it is re-read from the dictionary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryG;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryC;
  #endregion

    #region ctors
    /// <summary>Initializes a new instance of a WebCaptureCommandSettingsElement.</summary>
    public WebCaptureCommandSettingsElement() {}
    /// <summary>Initializes a new instance of a WebCaptureCommandSettingsElement from an Atom.</summary>
    /// <param name="atom">An Atom to use.</param>
    /// <param name="host">A document to use to resolve resources.</param>
    public WebCaptureCommandSettingsElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    /// <summary>Initializes a new instance of a WebCaptureCommandSettingsElement from an IndirectObject.</summary>
    /// <param name="obj">An IndirectObject to use.</param>
    public WebCaptureCommandSettingsElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>Initializes a new instance of a WebCaptureCommandSettingsElement as a related object to a parent element.</summary>
    /// <param name="relation">A parent element to use.</param>
    /// <param name="options">Options for initialization.</param>
    public WebCaptureCommandSettingsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Default leaves Indirect as the base class set it; only the explicit Indirect or Direct
      // options override it.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // The new dictionary is created in the parent's host document, so the parent must already
      // belong to one or this throws on a null Host.
      Create(relation.Host);
    }
    #endregion
    #region misc
    /// <summary>Uses an Atom and its associated document to assign values to this element.</summary>
    /// <returns>True if the assignment was successful.</returns>
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
    /// <summary>Creates an independent copy of this element, which may then be added to any document.</summary>
    /// <returns>A copy of this object.</returns>
    public override object Clone() { return Element.Clone<WebCaptureCommandSettingsElement>(this, Indirect); }
    /// <summary>Provides information about element entry versions.</summary>
    /// <param name="entry">An entry name.</param>
    /// <returns>The version of the specification in which the entry was introduced.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
      // The base class answers first for entries it knows; only an Unknown result falls through to
      // the entries of this dictionary.
      PDFVersion rt = base.GetEntryVersion(entry);
      if (rt != PDFVersion.Unknown) return rt;
      if (entry == am.bkh(-420764192)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420743548)) return PDFVersion.PDF10;
      return rt;
    }
    /// <summary>Used to check content validity.</summary>
    /// <param name="validation">Validation options.</param>
    public override void Validate(Validation validation) {
      try {
        // A false Start means this element should not be checked now, so the method returns; the
        // finally block still calls Finish.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // Set after base.Validate so the child entries below are checked with this element as
        // their context, and cleared again in finally.
        ValidationContext = validation;
        validation.Start(am.bkh(-420764192));
        // G and C are optional, so a missing entry is not reported; only present values are
        // validated.
        Element g = EntryG; if (g != null) g.Validate(validation);
        validation.Start(am.bkh(-420743548));
        Element c = EntryC; if (c != null) c.Validate(validation);
      }
      catch (Exception ex) { validation.ReportException(this, ex); }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion
    #region entries
    #region G accessors
    /// <summary>Gets or sets an indirect reference object.It contains a reference to a graphics state object containing additional parameters for processing the command.</summary>
    public Element EntryG {
      // The wrapper is cached after the first read, and AnyEntryOK is set on each get so the
      // referenced object accepts entries this class does not list.
      get { if (mEntryG == null) mEntryG = base.GetElement<Element>(am.bkh(-420764192), false, null); Element rt = mEntryG; if (rt != null) rt.AnyEntryOK = true; return rt; }
      // The setter replaces the cached wrapper with whatever SetElement returns, keeping the cache
      // and the dictionary in step.
      set { mEntryG = base.SetElement<Element>(am.bkh(-420764192), false, null, value); }
    }
    #endregion
    #region C accessors

    /// <summary>Gets or sets a reference object.It contains a reference to a color space to be used instead of the color space specified by the ExtGState object referenced by entry G when processing the command.</summary>
    public Element EntryC {
      get { if (mEntryC == null) mEntryC = base.GetElement<Element>(am.bkh(-420743548), false, null); Element rt = mEntryC; if (rt != null) rt.AnyEntryOK = true; return rt; }
      set { mEntryC = base.SetElement<Element>(am.bkh(-420743548), false, null, value); }
    }
    #endregion
    #endregion
    /// <summary>Clears element cache.</summary>
    public override void ClearCache() {
      // Both cached wrappers are dropped so the next get reads the current dictionary rather than
      // a stale copy.
      base.ClearCache();
      mEntryG = null;
      mEntryC = null;
    }
  }
}
