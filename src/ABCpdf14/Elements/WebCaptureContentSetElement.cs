namespace WebAlvetor.ABCpdf14.Elements {
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using WebAlvetor.ABCpdf14.Atoms;
  using WebAlvetor.ABCpdf14.Objects;

  #region wcm
  /// <summary>Use the WebCaptureContentSetElement class to create or read a Content Set dictionary (PDF 2.0). The subclass WebCaptureImageSetElement and WebCapturePageSetElement contains images and pages.</summary>
  public class WebCaptureContentSetElement : Element {
    /// <summary>
    /// Cached O array, read lazily by EntryO; Validate sets its ValidationContext directly, so it
    /// must have been loaded by the getter first.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryO;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<SourceInformationElement> mEntrySI;
  #endregion

    #region ctors
    /// <summary>Initializes a new instance of a WebCaptureContentSetElement.</summary>
    public WebCaptureContentSetElement() {}
    /// <summary>Initializes a new instance of a WebCaptureContentSetElement from an Atom.</summary>
    /// <param name="atom">An Atom to use.</param>
    /// <param name="host">A document to use to resolve resources.</param>
    public WebCaptureContentSetElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    /// <summary>Initializes a new instance of a WebCaptureContentSetElement from an IndirectObject.</summary>
    /// <param name="obj">An IndirectObject to use.</param>
    public WebCaptureContentSetElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>Initializes a new instance of a WebCaptureContentSetElement as a related object to a parent element.</summary>
    /// <param name="relation">A parent element to use.</param>
    /// <param name="options">Options for initialization.</param>
    public WebCaptureContentSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
      // Only the explicit Indirect and Direct options change Indirect; Default keeps what the base
      // class chose.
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
    public override object Clone() { return Element.Clone<WebCaptureContentSetElement>(this, Indirect); }
    /// <summary>
    /// The names added here join those of the base class; subclasses append more names to this same
    /// list.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420805436), am.bkh(-420747089), am.bkh(-420789957) }); }
    /// <summary>Provides information about element entry versions.</summary>
    /// <param name="entry">An entry name.</param>
    /// <returns>The version of the specification in which the entry was introduced.</returns>
    public override PDFVersion GetEntryVersion(string entry) {
      // Entries known to the base class keep its answer; only Unknown falls through to the names
      // below.
      PDFVersion rt = base.GetEntryVersion(entry);
      if (rt != PDFVersion.Unknown) return rt;
      if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420805436)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420747089)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420789957)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420798058)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420804876)) return PDFVersion.PDF10;
      return rt;
    }
    /// <summary>Used to check content validity.</summary>
    /// <param name="validation">Validation options.</param>
    public override void Validate(Validation validation) {
      try {
        // When Start declines this element, nothing further is checked, but Finish still runs in
        // finally.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        // Type
        validation.Start(am.bkh(-420760090));
        string s;
        s = EntryType;
        // Type is optional, so a null value passes; any other value besides the one expected name
        // is reported.
        if (s != am.bkh(-420789968) && s != null) validation.ReportIncorrectEntryValue(s);
        // S
        validation.Start(am.bkh(-420750033));
        s = EntryS;
        if (s == null) validation.ReportMissingRequiredEntry();
        // S must be one of two names; a null S has already been reported as missing and is not
        // reported twice.
        if (s != am.bkh(-420793588) && s != am.bkh(-420793478) && s != null) validation.ReportIncorrectEntryValue(s);
        // ID
        validation.Start(am.bkh(-420805436));
        s = EntryID;
        if (s == null) validation.ReportMissingRequiredEntry();
        // O
        validation.Start(am.bkh(-420747089));
        ArrayElement<Element> o = EntryO;
        if (o == null) validation.ReportMissingRequiredEntry();
        if (o != null) {
          int oc = o.Count;
          // mEntryO is the same object that EntryO just returned, so it is non-null here; the
          // context is cleared in finally even if a child throws.
          try {
            mEntryO.ValidationContext = ValidationContext;
            for (int i0 = 0; i0 < oc; ++i0) {
              Element oi = o[i0];
              // Null items in the array are skipped rather than reported.
              if (oi != null) oi.Validate(validation);
            }
          } finally { mEntryO.ValidationContext = null; }
        }
        // SI
        validation.Start(am.bkh(-420789957));
        ArrayElement<SourceInformationElement> si = EntrySI;
        // SI is required like O, but its length is not compared with O here even though the two
        // are meant to be parallel.
        if (si == null) validation.ReportMissingRequiredEntry();
        if (si != null) {
          int sic = si.Count;
          try {
            mEntrySI.ValidationContext = ValidationContext;
            for (int i0 = 0; i0 < sic; ++i0) {
              SourceInformationElement sii = si[i0];
              if (sii != null) sii.Validate(validation);
            }
          } finally { mEntrySI.ValidationContext = null; }
        }
        // CT
        validation.Start(am.bkh(-420798058));
        // CT and TS are only read, so a value that cannot be read raises an exception that the
        // catch reports; their content is not checked.
        s = EntryCT;
        // TS
        validation.Start(am.bkh(-420804876));
        s = EntryTS;
      }
      catch (Exception ex) { validation.ReportException(this, ex); }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion
    #region entries
    #region Type accessors
    /// <summary>Gets or sets The dictionary type.For a Content Set dictionary, this value shall be CSet.</summary>
    public string EntryType {
      get { return GetName(am.bkh(-420760090)); }
      set { SetName(am.bkh(-420760090), value); }
    }
    #endregion
    #region S accessors

    /// <summary>Gets or sets The content set sub-type, as follows: [A3] Image—this content-set subtype is for sets of image, IM, fields or group .The value may be ImageSets for new sets, and GImage for legacy (ImageGroups) export.[A4] Page—this content-set subtype is for sets of page, PX, fields or group .The value may be PageSets for new sets, and GPage for legacy (PageGroups) export.</summary>
    public string EntryS {
      get { return GetName(am.bkh(-420750033)); }
      set { SetName(am.bkh(-420750033), value); }
    }
    #endregion
    #region ID accessors

    /// <summary>Gets or sets a label 1 to 32 in length associated with both the WCMD command and the WCS (PDF 2.0).</summary>
    public string EntryID {
      get { return GetString(am.bkh(-420805436)); }
      set { SetString(am.bkh(-420805436), value); }
    }
    #endregion
    #region O accessors

    /// <summary>Gets or sets an array element contains one or more AF (Associated File Specification), IM (Image Resource), or key-intent PX (Imported Page) dictionaries.</summary>
    public ArrayElement<Element> EntryO {
      // The autodetect factory picks the element type for each item, since O may hold several
      // kinds of dictionary.
      get { if (mEntryO == null) mEntryO = base.GetArrayElement<Element>(am.bkh(-420747089), false, false, false, ElementFactories.AutodetectFactory); return mEntryO; }
      set { mEntryO = base.SetArrayElement<Element>(am.bkh(-420747089), false, false, false, ElementFactories.AutodetectFactory, value); }
    }
    #endregion
    #region SI accessors
    /// <summary>Gets or sets an array shall contain one or more source information dictionaries (SourceInformation) parallel to the O entry, giving the source information for the object.</summary>
    public ArrayElement<SourceInformationElement> EntrySI {
      // Unlike O, the items here are always built as SourceInformationElement, with no factory.
      get { if (mEntrySI == null) mEntrySI = base.GetArrayElement<SourceInformationElement>(am.bkh(-420789957), false, true, false, null); return mEntrySI; }
      set { mEntrySI = base.SetArrayElement<SourceInformationElement>(am.bkh(-420789957), false, true, false, null, value); }
    }
    #endregion
    #region CT accessors
    /// <summary>Gets or sets the plain-text extraction of the source from which the objects in the O entry were procured.If the plain text is also available as a file, this is defined in the AF entry as AFRelationship Supplement and additionally AFRelationship Unspecified.</summary>
    public string EntryCT {
      get { return GetString(am.bkh(-420798058)); }
      set { SetString(am.bkh(-420798058), value); }
    }
    #endregion
    #region TS accessors
    /// <summary>Gets or sets the time stamp associated with the O Image or Page (key-intent PX) captured by the associated WCMD.</summary>
    public string EntryTS {
      get { return GetString(am.bkh(-420804876)); }
      set { SetString(am.bkh(-420804876), value); }
    }
    #endregion
    #endregion
    /// <summary>Clears element cache.</summary>
    public override void ClearCache() {
      base.ClearCache();
      // Both array wrappers are dropped so the next access re-reads the dictionary.
      mEntryO = null;
      mEntrySI = null;
    }
  }
}
