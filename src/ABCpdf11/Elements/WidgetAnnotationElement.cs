namespace WebAlvetor.ABCpdf11.Elements
{
  using WebAlvetor.ABCpdf11;
  using WebAlvetor.ABCpdf11.Atoms;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;

  /// <summary>
  /// A class to represent a widget annotation.
  /// </summary>
  public class WidgetAnnotationElement : AnnotationElement
  {
    /// <summary>
    /// The MK dictionary for this annotation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AppearanceCharacteristicsElement mEntryMK;
    /// <summary>
    /// The A entry for this annotation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ActionElement mEntryA;
    /// <summary>
    /// The AA dictionary for this annotation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AnnotationAdditionalActionsElement mEntryAA;
    /// <summary>
    /// The BS dictionary for this annotation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderStyleElement mEntryBS;
    /// <summary>
    /// The Parent entry for this annotation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FieldElement mEntryParent;
    /// <summary>
    /// The PMD dictionary for this annotation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PaperMetaDataGenerationParametersElement mEntryPMD;
    /// <summary>
    /// Constructs a new instance of the WidgetAnnotationElement class.
    /// </summary>
    public WidgetAnnotationElement() : base()
    {
      // Widgets default to indirect objects; the relation constructor below can still switch this
      // off with CreationOptions.Direct.
      Indirect = true;
    }
    /// <summary>
    /// Constructs a new instance of the WidgetAnnotationElement class with the specified atom and host.
    /// </summary>
    /// <param name="atom"></param>
    /// <param name="host"></param>
    public WidgetAnnotationElement(Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
    {
      // Assign returning false means the atom or host cannot back this element, so construction
      // fails rather than leaving an unbound element.
      if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
    }
    /// <summary>
    /// Constructs a new instance of the WidgetAnnotationElement class with the specified indirect object.
    /// </summary>
    /// <param name="obj"></param>
    public WidgetAnnotationElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
    }
    /// <summary>
    /// Constructs a new instance of the WidgetAnnotationElement class with the specified relation and creation options.
    /// </summary>
    /// <param name="relation"></param>
    /// <param name="options"></param>
    public WidgetAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // careful not to dirty unnecessarily
      if (options == CreationOptions.Indirect) Indirect = true;
      // With CreationOptions.Default neither branch runs, so the indirection set by the
      // parameterless constructor is kept and nothing is marked dirty.
      if (options == CreationOptions.Direct) Indirect = false;
      // The new element is created in the same document as the relation, via its host.
      Create(relation.Host);
    }
    /// <summary>
    /// Creates a new instance of the element in the same document, with indirection depending on setting.
    /// </summary>
    /// <returns></returns>
	  public override object Clone() { return Element.Clone<WidgetAnnotationElement>(this, Indirect); }
    /// <summary>
    /// Adds this type's required entry names after the base class's, so the list holds both
    /// inherited and widget-specific requirements.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {am.bkh(-420772616),am.bkh(-420760770),am.bkh(-420789999)});
    }
    /// <summary>
    /// Returns the PDF version where the specified entry was introduced.
    /// </summary>
    /// <param name="entry"></param>
    /// <returns></returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Entries known to the base annotation take precedence; default(PDFVersion) means the entry
      // is unknown at that level.
      PDFVersion v = base.GetEntryVersion(entry); if (v != default(PDFVersion)) return v;
      // A widget can share its dictionary with a field, so field entries are looked up next before
      // the widget's own table.
      FieldElement field = FieldElement;
      if (field != null)
      {
        v = field.GetEntryVersion(entry);
        if (v != default(PDFVersion)) return v;
      }
      if (entry == am.bkh(-420772616)) v = PDFVersion.PDF10; /* Subtype */
      else if (entry == am.bkh(-420745424)) v = PDFVersion.PDF10; /* H */
      else if (entry == am.bkh(-420785959)) v = PDFVersion.PDF10; /* MK */
      else if (entry == am.bkh(-420750951)) v = PDFVersion.PDF11; /* A */
      else if (entry == am.bkh(-420746463)) v = PDFVersion.PDF12; /* AA */
      else if (entry == am.bkh(-420745682)) v = PDFVersion.PDF12; /* BS */
      else if (entry == am.bkh(-420760770)) v = PDFVersion.PDF10; /* Parent */
      else if (entry == am.bkh(-420789999)) v = PDFVersion.PDF17Extension3; /* PMD */
      // Returns default(PDFVersion) when no level recognises the entry.
      return v;
    }
    /// <summary>
    /// Validates this element against the PDF standard.
    /// </summary>
    /// <param name="validation"></param>
    public override void Validate(Validation validation)
    {
      try
      {
        // Start returning false ends validation for this element; the finally block still calls
        // Finish.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // Set before the child checks so nested reports, such as the non-indirect Parent check, go
        // to this run; cleared in finally.
        ValidationContext = validation;
        FieldElement field = FieldElement;
        if (field != null) field.Validate(validation);
        validation.Start(am.bkh(-420772616));
        string v = EntrySubtype;
        if (v == null) validation.ReportMissingRequiredEntry();
        // A null Subtype is already reported as missing, so only a present but different value is
        // reported as incorrect.
        if (v != am.bkh(-420761948) && v != null) validation.ReportIncorrectEntryValue(v);
        validation.Start(am.bkh(-420745424));
        string v2 = EntryH;
        // H is optional: null passes, and any value outside the five accepted names is reported.
        if (v2 != am.bkh(-420743424) && v2 != am.bkh(-420743416) && v2 != am.bkh(-420747089) && v2 != am.bkh(-420773322) && v2 != am.bkh(-420746848) && v2 != null) validation.ReportIncorrectEntryValue(v2);
        validation.Start(am.bkh(-420785959));
        AppearanceCharacteristicsElement v3 = EntryMK;
        if (v3 != null) v3.Validate(validation);
        validation.Start(am.bkh(-420750951));
        ActionElement v4 = EntryA;
        if (v4 != null) v4.Validate(validation);
        validation.Start(am.bkh(-420746463));
        AnnotationAdditionalActionsElement v5 = EntryAA;
        if (v5 != null) v5.Validate(validation);
        validation.Start(am.bkh(-420745682));
        BorderStyleElement v6 = EntryBS;
        if (v6 != null) v6.Validate(validation);
        validation.Start(am.bkh(-420760770));
        FieldElement v7 = EntryParent;
        if (v7 != null)
        {
          // Parent must be an indirect reference; a direct dictionary has no Ref and is reported,
          // but is still validated.
          if (v7.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          v7.Validate(validation);
        }
        validation.Start(am.bkh(-420789999));
        PaperMetaDataGenerationParametersElement v8 = EntryPMD;
        if (v8 != null) v8.Validate(validation);
      }
      catch (Exception ex)
      {
        // Any exception from a child is recorded against this element instead of aborting the
        // whole validation.
        validation.ReportException(this, ex);
      }
      finally
      {
        // Cleared on every exit path so a stale context is not used by later reports.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    /// <summary>
    /// Provides access to the Field element for this annotation.
    /// </summary>
    public FieldElement FieldElement { get { return GetFieldElement(); } }
    /// <summary>
    /// Provides access to the H entry of the dictionary as a string.
    /// </summary>
    public string EntryH
    {
      get { return GetName(am.bkh(-420745424)); }
      set { SetName(am.bkh(-420745424), value); }
    }
    /// <summary>
    /// Provides access to the MK entry of the dictionary as an AppearanceCharacteristicsElement.
    /// </summary>
    public AppearanceCharacteristicsElement EntryMK
    {
      // The element is cached on first read; ClearCache must reset it if the underlying dictionary
      // changes.
      get { if (mEntryMK == null) mEntryMK = GetElement<AppearanceCharacteristicsElement>(am.bkh(-420785959), false, null); return mEntryMK; }
      set { mEntryMK = SetElement<AppearanceCharacteristicsElement>(am.bkh(-420785959), false, null, value); }
    }
    /// <summary>
    /// Provides access to the A entry of the dictionary as an ActionElement.
    /// </summary>
    public ActionElement EntryA
    {
      // The autodetect factory picks the concrete action type from the dictionary contents.
      get { if (mEntryA == null) mEntryA = GetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory); return mEntryA; }
      set { mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value); }
    }
    /// <summary>
    /// Provides access to the AA entry of the dictionary as an AnnotationAdditionalActionsElement.
    /// </summary>
    public AnnotationAdditionalActionsElement EntryAA
    {
      get
      {
        if (mEntryAA == null) mEntryAA = GetElement<AnnotationAdditionalActionsElement>(am.bkh(-420746463), false, null);
        AnnotationAdditionalActionsElement v = mEntryAA;
        // When the annotation is bound to a field or owner, only the listed trigger entries are
        // accepted in AA; a fresh set is assigned on every read.
        if (v != null && (FieldElement != null || Owner != null)) v.SomeEntriesOK = new HashSet<string>(new string[] { am.bkh(-420755886), am.bkh(-420757864), am.bkh(-420746856), am.bkh(-420743548) });
        return v;
      }
      set { mEntryAA = SetElement<AnnotationAdditionalActionsElement>(am.bkh(-420746463), false, null, value); }
    }
    /// <summary>
    /// Provides access to the BS entry of the dictionary as a BorderStyleElement.
    /// </summary>
    public BorderStyleElement EntryBS
    {
      get { if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null); return mEntryBS; }
      set { mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value); }
    }
    /// <summary>
    /// Provides access to the Parent entry of the dictionary as a FieldElement.
    /// </summary>
    public FieldElement EntryParent
    {
      // Parent is read and written with the indirect flag set, unlike the other element entries
      // here.
      get { if (mEntryParent == null) mEntryParent = GetElement<FieldElement>(am.bkh(-420760770), true, ElementFactories.FieldElementFromAtom); return mEntryParent; }
      set { mEntryParent = SetElement<FieldElement>(am.bkh(-420760770), true, ElementFactories.FieldElementFromAtom, value); }
    }
    /// <summary>
    /// Provides access to the PMD entry of the dictionary as a PaperMetaDataGenerationParametersElement.
    /// </summary>
    public PaperMetaDataGenerationParametersElement EntryPMD
    {
      get { if (mEntryPMD == null) mEntryPMD = GetElement<PaperMetaDataGenerationParametersElement>(am.bkh(-420789999), false, null); return mEntryPMD; }
      set { mEntryPMD = SetElement<PaperMetaDataGenerationParametersElement>(am.bkh(-420789999), false, null, value); }
    }
    /// <summary>
    /// Clears information cached to improve performance.
    /// </summary>
    public override void ClearCache()
    {
      // Every cached element field must be reset here, or stale objects survive a dictionary
      // change.
      base.ClearCache();
      mEntryMK = null;
      mEntryA = null;
      mEntryAA = null;
      mEntryBS = null;
      mEntryParent = null;
      mEntryPMD = null;
    }
  }
}
