namespace WebAlvetor.ABCpdf14.Elements {
  using System;
  using System.Collections.Generic;
  using WebAlvetor.ABCpdf14.Atoms;
  using WebAlvetor.ABCpdf14.Objects;
  #region wcm
  /// <summary>Use the WebCapturePageSetElement class to create or read a Content Set (wcm) with PDFs (pages) (pdf-2.0).</summary>
  public class WebCapturePageSetElement : WebCaptureContentSetElement {
  #endregion

    #region ctors
    /// <summary>Initializes a new instance of a WebCapturePageSetElement.</summary>
    public WebCapturePageSetElement() {}
    /// <summary>Initializes a new instance of a WebCapturePageSetElement from an Atom.</summary>
    /// <param name="atom">An Atom to use.</param>
    /// <param name="host">A document to use to resolve resources.</param>
    public WebCapturePageSetElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    /// <summary>Initializes a new instance of a WebCapturePageSetElement from an IndirectObject.</summary>
    /// <param name="obj">An IndirectObject to use.</param>
    public WebCapturePageSetElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>Initializes a new instance of a WebCapturePageSetElement as a related object to a parent element.</summary>
    /// <param name="relation">A parent element to use.</param>
    /// <param name="options">Options for initialization.</param>
    public WebCapturePageSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Only explicit options change Indirect; Default keeps the base class's setting.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    #endregion
    #region misc
    /// <summary>Creates an independent copy of this element, which may then be added to any document.</summary>
    /// <returns>A copy of this object.</returns>
    public override object Clone() { return Element.Clone<WebCapturePageSetElement>(this, Indirect); }
    /// <summary>
    /// S is also added by the base class, so it can appear twice in the list.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkh(-420750033) }); }
    /// <summary>Provides information about element entry versions.</summary>
    /// <param name="entry">An entry name.</param>
    /// <returns>The version of the specification in which the entry was introduced.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
      // Base class answers come first, so S returns the base result and its line below is not
      // reached.
      PDFVersion rt = base.GetEntryVersion(entry);
      if (rt != PDFVersion.Unknown) return rt;
      if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420746848)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420789989)) return PDFVersion.PDF10;
      return rt;
    }
    /// <summary>Used to check content validity.</summary>
    /// <param name="validation">Validation options.</param>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        // The base check allows two S names; this class narrows S to one, so a value the base
        // accepts may still be reported here.
        base.Validate(validation);
        ValidationContext = validation;
        // S
        validation.Start(am.bkh(-420750033));
        string s = EntryS;
        if (s == null) validation.ReportMissingRequiredEntry();
        // A null S was already reported as missing, so only a non-null wrong name is reported
        // here.
        if (s != am.bkh(-420793588) && s != null) validation.ReportIncorrectEntryValue(s);
        // T
        validation.Start(am.bkh(-420746848));
        // T and TID are optional and only read; an exception while reading them is reported by the
        // catch.
        s = EntryT;
        // TID
        validation.Start(am.bkh(-420789989));
        s = EntryTID;
      }
      catch (Exception ex) { validation.ReportException(this, ex); }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion
    #region entries
    #region T accessors
    /// <summary>Gets or sets a text string denoting the title of source the PX objects are captured from, for example the HTML page title.</summary>
    public string EntryT {
      get { return GetString(am.bkh(-420746848)); }
      set { SetString(am.bkh(-420746848), value); }
    }
    #endregion
    #region TID accessors

    /// <summary>Gets or sets a text string denoting the unique Target ID associated with the PX objects.</summary>
    public string EntryTID {
      get { return GetString(am.bkh(-420789989)); }
      set { SetString(am.bkh(-420789989), value); }
    }
    #endregion
    #endregion
    /// <summary>Clears element cache.</summary>
    public override void ClearCache() {
      // This class caches no entries of its own, so only the base cache is cleared.
      base.ClearCache();
    }
  }
}
