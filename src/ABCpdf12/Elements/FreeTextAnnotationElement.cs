using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  #region FreeTextAnnotationElement

  /// <summary>
  /// Represents an annotation element of type FreeText as defined in the PDF specification. Free text annotations [pdfref17 12.5.6.6] display text
  /// directly on the page. They are similar to markup annotations (see "Markup Annotations" on page 585), but
  /// unlike most other annotations, they have no pop-up window or open or closed state.
  /// It is a <see cref="DictAtom"/> based object that shares
  /// the same underlying structure as an <see cref="IndirectObject"/> when assigned. The possible states of a <see cref="FreeTextAnnotationElement"/>
  /// are in <see cref="Element.Assigned"/> and <see cref="Element.Unassigned"/>.
  /// </summary>
  /// <remarks>
  /// <para>A <see cref="FreeTextAnnotationElement"/> is a <see cref="DictAtom"/> based object that shares
  /// the same underlying structure as an <see cref="IndirectObject"/> when assigned.</para>
  /// <para>
  /// <list type="ul">
  /// <listheader>Info</listheader>
  /// <item><description>Namespace: <see cref="WebAlvetor.ABCpdf12.Elements" /></description></item>
  /// <item><description>Isolation: In-Process</description></item>
  /// <item><description>Thread Safety: Unsafe</description></item>
  /// <item><description>Threading: It is important to only use a given ABCpdf object on a single thread.</description></item>
  /// </list>
  /// </para>
  /// <para>Properties in <see cref="FreeTextAnnotationElement"/> may be accessed without the need to call
  /// assign and [applicable] create. Accessing optional properties that
  /// are not currently present in the underlying PDF will not create a dictionary entry. Once the entry
  /// has been created by setting the corresponding property, it will persist in the underlying PDF.
  /// Two helper methods <see cref="object.Equals(object)"/> and <see cref="object.GetHashCode()" />,
  /// are also provided. Rather than overriding the standard comparison semantics which are based on identity,
  /// these methods can be used to alter the default behaviour.</para>
  /// <para>Additionally, <see cref="Element"/> exposes an event API that can be used to track changes to the object
  /// including changes made by its parent or any of its children. It also provides an expressive API that can be used
  /// to implement more advanced validation logic, it also forms the foundation of the current <see cref="Element.Validate(Validation)"/> implementation..</para>
  /// </remarks>
  /// <seealso cref="Element"/>
  /// <seealso cref="AnnotationElement"/>
  /// <seealso cref="MarkupAnnotationElement"/>
  /// <seealso cref="IndirectObject"/>
  public class FreeTextAnnotationElement : MarkupAnnotationElement
  {
    #region fields

    /// <summary>
    /// Cached wrappers for the array and dictionary entries; they stay null until first read and
    /// are reset by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryCL;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderEffectElement mEntryBE;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryRD;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderStyleElement mEntryBS;

    #endregion

    #region constructors

    /// <summary>
    /// An uninitialized instance.
    /// </summary>
    public FreeTextAnnotationElement()
    {
      // Free text annotations are built as indirect objects unless the relation constructor asks
      // for direct.
      Indirect = true;
    }

    /// <summary>
    /// Creates an element wrapper around an existing <see cref="Atom"/>.
    /// Alternatively, use <see cref="Element.Assign(Atoms.Atom, IWrapper)"/> or the properties such as
    /// <see cref="IndirectObject.Resources"/> where possible. A <see cref="FreeTextAnnotationElement"/> can also be created directly
    /// from an <see cref="IndirectObject"/>, see <see cref="Element.FreeTextAnnotationIndirectFactory"/>.
    /// </summary>
    /// <param name="atom">A valid <see cref="Atom"/>, see <see cref="Atom"/> and it's utility methods for
    /// help with determining whether this can be used sucessfully.</param>
    /// <param name="host">The <see cref="IndirectObject"/> to identify with. If provided, it is necessary for
    /// some operations on the wrapper.</param>
    /// <exception cref="System.ArgumentException">Thrown when the <see cref="Atom"/> cannot be successfully assigned.</exception>
    public FreeTextAnnotationElement(Atom atom, IndirectObject host)
      : this()
    {
      // A failed Assign throws instead of leaving an unassigned wrapper.
      if (!Assign(atom, host))
        throw new ArgumentException(InvalidAssignmentExceptionMessage);
    }

    /// <summary>
    /// Creates a <see cref="FreeTextAnnotationElement"/> from an existing <see cref="IndirectObject"/>.
    /// Alternatively, either use <see cref="Element.Assign(Atom, IWrapper)"/>,
    /// set the host property to assign the underlying atom to the parameter or the factory variant
    /// <see cref="Element.FreeTextAnnotationIndirectFactory"/> can also be used.
    /// </summary>
    /// <param name="obj">A valid <see cref="IndirectObject"/>, see <see cref="IndirectObject"/> and it's utility methods for
    /// help with determining whether this can be used sucessfully.</param>
    /// <exception cref="ArgumentException">Thrown when the <see cref="IndirectObject"/> cannot be successfully assigned.</exception>
    public FreeTextAnnotationElement(IndirectObject obj)
      : this()
    {
      // Same rule for an indirect object that cannot back this type.
      if (!Assign(obj))
        throw new ArgumentException(InvalidAssignmentExceptionMessage);
    }

    /// <summary>
    /// Creates an element wrapper around a <see cref="Atom"/> that is returned
    /// by referencing a key directly from the provided <see cref="Element"/>.
    /// </summary>
    /// <param name="relation">An <see cref="Element"/> from which the <see cref="Element.Host"/>
    /// and other values are retrived. For example, where this is an optional key, use
    /// <see cref="Element.Exists"/> to determine whether this key exists before use.</param>
    /// <param name="options">Control whether the created object is direct or indirect. The default
    /// is to implicity create indirect object's for any nested indirect object references.</param>
    /// <exception cref="InvalidOperationException">Thrown when a non-optional value that the method attempts to read, does not exist.</exception>
    public FreeTextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Only the explicit options change the flag; Default keeps it indirect.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      // Requires relation to have a Host, where the new dictionary is created.
      Create(relation.Host);
    }

    #endregion

    #region methods
    public override object Clone()
    {
      // The clone keeps the direct or indirect setting.
      return Clone<FreeTextAnnotationElement>(this, Indirect);
    }

    /// <inheritdoc />
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Base entries come first, followed by Subtype and DA as required for this subtype.
      entries.AddRange(new string[] { Keys2.Subtype, Keys2.DA });
    }

    /// <inheritdoc />
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion baseVersion = base.GetEntryVersion(entry);
      // A nonzero base version wins, so inherited keys keep the base's dating.
      if (baseVersion != 0)
        return baseVersion;
      switch (entry)
      {
        case Keys2.Subtype: return PDFVersion.PDF10;
        case Keys2.DA: return PDFVersion.PDF10;
        case Keys2.Q: return PDFVersion.PDF14;
        case Keys2.DS: return PDFVersion.PDF15;
        case Keys2.CL: return PDFVersion.PDF16;
        case Keys2.IT: return PDFVersion.PDF16;
        case Keys2.BE: return PDFVersion.PDF16;
        case Keys2.RD: return PDFVersion.PDF16;
        case Keys2.BS: return PDFVersion.PDF16;
        // The LE version depends on the current line ending value, with PDF 1.6 as the floor
        // passed in.
        case Keys2.LE: return GetLineEndingVersion(EntryLE, PDFVersion.PDF16);
      }
      return baseVersion;
    }

    /// <summary>
    /// Entries are checked in turn under their own keys; a thrown exception is reported, and the
    /// context is cleared and the element finished in any case.
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        // A false return from Start skips all checks, but the finally block still calls Finish.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        // Set after base validation and cleared in finally.
        ValidationContext = validation;

        validation.Start(Keys2.Subtype);
        string EntrySubtype = this.EntrySubtype;
        // A missing Subtype is reported once, not also as a wrong value.
        if (EntrySubtype == null)
          validation.ReportMissingRequiredEntry();
        switch (EntrySubtype)
        {
          case SubtypeValues.FreeText: break;
          default: if (EntrySubtype != null) validation.ReportIncorrectEntryValue(EntrySubtype); break;
        }

        validation.Start(Keys2.DA);
        string EntryDA = this.EntryDA;
        // DA is required; only absence is checked, not the content of the string.
        if (EntryDA == null)
          validation.ReportMissingRequiredEntry();

        validation.Start(Keys2.Q);
        int? EntryQ = this.EntryQ;
        // Q must be between 0 and 2; comparisons with a null int? are false, so an absent Q passes
        // both checks.
        if (EntryQ < 0)
          validation.ReportIncorrectEntryValue(EntryQ.ToString());
        if (EntryQ > 2)
          validation.ReportIncorrectEntryValue(EntryQ.ToString());

        validation.Start(Keys2.DS);
        string EntryDS = this.EntryDS;

        validation.Start(Keys2.CL);
        IList<double> EntryCL = this.EntryCL;
        if (EntryCL != null)
        {
          // Unlike Matrix, the item count is not checked here; only the items themselves are read
          // under the context.
          int countEntryCL = EntryCL.Count;
          try
          {
            // Attaching the context lets the array wrapper report non-numeric items while they are
            // read; finally detaches it.
            mEntryCL.ValidationContext = ValidationContext;
            for (int i = 0; i < countEntryCL; i++)
              _ = EntryCL[i];
          }
          finally
          {
            mEntryCL.ValidationContext = null;
          }
        }

        validation.Start(Keys2.IT);
        string EntryIT = this.EntryIT;
        // IT is optional; null passes and any name outside the three intents is reported.
        switch (EntryIT)
        {
          case ITValues.FreeText: break;
          case ITValues.FreeTextCallout: break;
          case ITValues.FreeTextTypeWriter: break;
          default: if (EntryIT != null) validation.ReportIncorrectEntryValue(EntryIT); break;
        }

        validation.Start(Keys2.BE);
        BorderEffectElement EntryBE = this.EntryBE;
        if (EntryBE != null)
          EntryBE.Validate(validation);

        validation.Start(Keys2.RD);
        RectangleElement EntryRD = this.EntryRD;
        if (EntryRD != null)
          EntryRD.Validate(validation);

        validation.Start(Keys2.BS);
        BorderStyleElement EntryBS = this.EntryBS;
        if (EntryBS != null)
          EntryBS.Validate(validation);

        validation.Start(Keys2.LE);
        string EntryLE = this.EntryLE;
        // LE accepts only the ten listed ending names; null passes since the entry is optional.
        switch (EntryLE)
        {
          case LEValues.Circle: break;
          case LEValues.ClosedArrow: break;
          case LEValues.Diamond: break;
          case LEValues.Butt: break;
          case LEValues.None: break;
          case LEValues.OpenArrow: break;
          case LEValues.ReverseClosedArrow: break;
          case LEValues.ReverseOpenArrow: break;
          case LEValues.Square: break;
          case LEValues.Slash: break;
          default: if (EntryLE != null) validation.ReportIncorrectEntryValue(EntryLE); break;
        }
      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion

    #region properties

    /// <summary>
    /// Document’s default appearance string content operators (for example, to set the font and
    /// text size and colour) to be used in formatting the text.
    /// </summary>
    public string EntryDA
    {
      get { return GetString(Keys2.DA); }
      set { SetString(Keys2.DA, value); }
    }

    /// <summary>
    /// A code specifying the form of quadding (justification) to be used in displaying the
    /// annotation’s text: 0 – Left-justified, 1 – Centered, 2 – Right-justified.
    /// </summary>
    public int? EntryQ
    {
      get { return GetNum(Keys2.Q); }
      set { SetNum(Keys2.Q, value); }
    }

    /// <summary>
    /// A default style string, as described in "Rich Text Strings." <para>PDF 1.5</para>
    /// </summary>
    public string EntryDS
    {
      get { return GetString(Keys2.DS); }
      set { SetString(Keys2.DS, value); }
    }

    /// <summary>
    /// A callout line attached to the free text annotation. Either 4 or 6 numbers, representing
    /// starting, ending, and one or two intermediate points. <para>PDF 1.6. Optional in PDF 2.0</para>
    /// </summary>
    public IList<double> EntryCL
    {
      get
      {
        if (mEntryCL == null)
          mEntryCL = GetAtomicArrayElement<double>(Keys2.CL, false, AtomicTypes.Numbers);
        return mEntryCL;
      }
      // The cached wrapper is handed to the setter, and its result becomes the cache.
      set { mEntryCL = SetAtomicArrayElement<double>(Keys2.CL, AtomicTypes.Numbers, mEntryCL, value); }
    }

    /// <summary>
    /// A name describing the intent of the free text annotation. <para>PDF 1.6</para>
    /// Values:
    /// <list type="bullet">
    /// <item><description><see cref="ITValues.FreeText"/></description></item>
    /// <item><description><see cref="ITValues.FreeTextCallout"/></description></item>
    /// <item><description><see cref="ITValues.FreeTextTypeWriter"/></description></item>
    /// </list>
    /// </summary>
    public override string EntryIT
    {
      // Overrides the base property so this subtype reads and writes IT as a name.
      get { return GetName(Keys2.IT); }
      set { SetName(Keys2.IT, value); }
    }

    /// <summary>
    /// A border effect dictionary used in conjunction with the border style dictionary
    /// (see Table 170) specifications to create a cloudy effect, which can be used to convey
    /// editing changes. <para>PDF 1.6. Optional in PDF 2.0</para>
    /// </summary>
    public BorderEffectElement EntryBE
    {
      get
      {
        if (mEntryBE == null)
          mEntryBE = GetElement<BorderEffectElement>(Keys2.BE, false, null);
        return mEntryBE;
      }
      set { mEntryBE = SetElement<BorderEffectElement>(Keys2.BE, false, null, value); }
    }

    /// <summary>
    /// Rectangle inside the annotation rectangle that is used to display the associated text.
    /// May be used to add margins to data on notes <para>PDF 1.6. Optional in PDF 2.0</para>
    /// </summary>
    public RectangleElement EntryRD
    {
      get
      {
        if (mEntryRD == null)
          mEntryRD = GetElement<RectangleElement>(Keys2.RD, false, null);
        return mEntryRD;
      }
      set { mEntryRD = SetElement<RectangleElement>(Keys2.RD, false, null, value); }
    }

    /// <summary>
    /// A border style dictionary specifying the line width and dash pattern that <strong>shall</strong> be used
    /// in drawing the annotation’s border. <para>PDF 1.6. Optional in PDF 2.0</para>
    /// </summary>
    public BorderStyleElement EntryBS
    {
      get
      {
        if (mEntryBS == null)
          mEntryBS = GetElement<BorderStyleElement>(Keys2.BS, false, null);
        return mEntryBS;
      }
      set { mEntryBS = SetElement<BorderStyleElement>(Keys2.BS, false, null, value); }
    }

    /// <summary>
    /// A name specifying the line ending style that is used at the starting
    /// point of the callout line, if the `EntryIT` property is <see cref="ITValues.FreeTextCallout"/>. See
    /// <see cref="AnnotationElement.EntryLE"/> for details. <para>PDF 1.6. Optional in PDF 2.0</para>
    /// </summary>
    public new string EntryLE
    {
      // Declared new, so the LE value read through a base-typed reference uses the base member,
      // not this one.
      get { return GetName(Keys2.LE); }
      set { SetName(Keys2.LE, value); }
    }

    #endregion

    /// <summary>
    /// Base state is cleared first; every cached field of this type is reset so reads rebuild from
    /// the dictionary.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();

      mEntryCL = null;
      mEntryBE = null;
      mEntryRD = null;
      mEntryBS = null;
    }
  }
  #endregion

}
