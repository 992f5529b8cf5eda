using WebAlvetor.ABCpdf13.Annotations;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Helpers;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// Represents a line annotation.
  /// </summary>
  /// <remarks>
  /// Behaves in the same way as a general <see cref="AnnotationElement">annotation</see>,
  /// with extra entries specific to lines.
  /// </remarks>
  public class LineAnnotationElement : MarkupAnnotationElement
  {
    #region Constructors

    /// <summary>
    /// Create a new annotation.
    /// </summary>
    public LineAnnotationElement() : base()
    {
      Indirect = true;
    }

    /// <summary>
    /// Create a new annotation.
    /// </summary>
    /// <param name="atom">The atomic representation of the line annotation.</param>
    /// <param name="host">The object that hosts this line annotation.</param>
    public LineAnnotationElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host)) throw new ArgumentException("Invalid atom.");
    }

    /// <summary>
    /// Create a new annotation.
    /// </summary>
    /// <param name="obj">The object that represents the line annotation.</param>
    public LineAnnotationElement(IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new ArgumentException("Invalid object.");
    }

    /// <summary>
    /// Create a new annotation.
    /// </summary>
    /// <param name="relation">The relation of this element.</param>
    /// <param name="options">How, if at all, to create this document as an indirect object if Catalog is not already indirect.</param>
    public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }

    /// <summary>
    /// Clone this object.
    /// </summary>
    public override object Clone()
    {
      return Clone<LineAnnotationElement>(this, Indirect);
    }
    #endregion Constructors

    #region Validation
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] { "Subtype", "L" });
    }

    /// <summary>
    /// Gets the version that corresponds to an entry (or descendant entries if applicable).
    /// </summary>
    /// <param name="entry">The entry being placed.</param>
    /// <returns>The version that corresponds to the entry, or zero if not applicable.</returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion retVal = base.GetEntryVersion(entry);
      // A non-PDF10 answer from the base class wins, so a shared entry keeps the base class's
      // version; only entries the base class does not place fall through to the line-specific
      // table below.
      if (retVal != PDFVersion.PDF10) return retVal;

      switch (entry)
      {
      case "Subtype":
      case "L":
      case "BS":
        return PDFVersion.PDF10;
      // The version for LE depends on which ending names are present, with PDF 1.4 as the floor,
      // so adding a newer ending name can raise the result above 1.4.
      case "LE": return GetLineEndingVersion(EntryLE, PDFVersion.PDF14);
      case "IC":
        return PDFVersion.PDF14;
      case "LL":
      case "LLE":
      case "Cap":
      case "IT":
        return PDFVersion.PDF16;
      case "LLO":
      case "CP":
      case "Measure":
      case "CO":
        return PDFVersion.PDF17;
      }
      // Unknown entries report PDF10, which callers treat as the value for "not applicable".
      return PDFVersion.PDF10;
    }
    
    /// <summary>
    /// Asks the element to validate itself.
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        // Start returning false means this element is not to be validated now, and the finally
        // block still calls Finish to balance it.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // Set after the base class validates so that entry getters and array elements below report
        // against this element; cleared in finally so a later read outside validation reports
        // nothing.
        ValidationContext = validation;

        // Subtype
        validation.Start("Subtype");
        {
          string val;
          val = EntrySubtype;
          if (val == null) validation.ReportMissingRequiredEntry();
          else if (val != "Line") validation.ReportIncorrectEntryValue(val);
        }

        // L
        validation.Start("L");
        {
          IList<double> val = EntryL;
          if (val == null) validation.ReportMissingRequiredEntry();
          else
          {
            int count = val.Count;
            // A wrong count is reported but the loop still reads every element present, so each
            // bad item is also reported.
            if (count != 4) validation.ReportIncorrectNumberOfEntries(4, count);
            try
            {
              // Reading each item with the context set lets the array element report items that
              // are not numbers; the values themselves are not range checked here.
              mEntryL.ValidationContext = ValidationContext;
              for (int i = 0; i < count; ++i)
              {
                // The read is kept only for its side effect of reporting through the validation
                // context.
                _ = val[i];
              }
            }
            finally
            {
              // Cleared in finally so an exception while reading items cannot leave the array
              // reporting into a finished validation.
              mEntryL.ValidationContext = null;
            }
          }
        }

        // BS
        validation.Start("BS");
        {
          BorderStyleElement val = EntryBS;
          if (val != null) val.Validate(validation);
        }

        // LE
        validation.Start("LE");
        {
          IList<string> val = EntryLE;
          if (val != null)
          {
            int count = val.Count;
            if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
            try
            {
              mEntryLE.ValidationContext = ValidationContext;
              for (int i = 0; i < count; ++i)
              {
                string ff = val[i];
                switch (ff)
                {
                case "Square":
                case "Circle":
                case "Diamond":
                case "OpenArrow":
                case "ClosedArrow":
                case "None":
                case "Butt":
                case "ROpenArrow":
                case "RClosedArrow":
                case "Slash":
                  // A recognised name skips the report below; nulls reach it but are not reported,
                  // because the array element has already flagged non-name items.
                  continue; // valid
                }
                if (ff != null) validation.ReportIncorrectEntryValue(ff);
              }
            }
            finally
            {
              mEntryLE.ValidationContext = null;
            }
          }
        }

        // IC
        validation.Start("IC");
        // IC may have any number of items; each one is checked against the 0 to 1 range on its
        // own, so a value such as 1.5 reports once and -0.2 reports once.
        if (EntryIC is IList<double> ic)
        {
          int count = ic.Count;
          try
          {
            mEntryIC.ValidationContext = ValidationContext;
            for (int i = 0; i < count; ++i)
            {
              double cc = ic[i];
              if (cc < 0d) validation.ReportIncorrectEntryValue(cc.ToString());
              if (cc > 1d) validation.ReportIncorrectEntryValue(cc.ToString());
            }
          }
          finally
          {
            mEntryIC.ValidationContext = null;
          }
        }

        // LL
        validation.Start("LL");
        // Any LL value is acceptable, including zero and negative lengths; it is read only to
        // surface a type error, and absence is not reported.
        _ = EntryLL;

        // LLE
        validation.Start("LLE");
        // Zero is allowed for LLE; only negative extensions are reported.
        if (EntryLLE is double llf && llf < 0) validation.ReportIncorrectEntryValue(llf.ToString());

        // Cap
        validation.Start("Cap");
        // Cap is read only to surface any type error through the validation context; any boolean
        // value is acceptable.
        _ = EntryCap;

        // IT
        validation.Start("IT");
        {
          string val = EntryIT;
          switch (val)
          {
          // Any name other than the two listed intents is reported; an absent IT is accepted.
          default:
            if (val != null) validation.ReportIncorrectEntryValue(val);
            break;
          case "LineArrow":
          case "LineDimension":
            break;
          }
        }

        // LLO
        validation.Start("LLO");
        // Zero is allowed for LLO; only negative offsets are reported.
        if (EntryLLO is double lf && lf < 0) validation.ReportIncorrectEntryValue(lf.ToString());

        // CP
        validation.Start("CP");
        {
          string val = EntryCP;
          switch (val)
          {
          default:
            if (val != null) validation.ReportIncorrectEntryValue(val);
            break;
          case "Inline":
          case "Top":
            break;
          }
        }

        // Measure
        validation.Start("Measure");
        {
          MeasureElement val = EntryMeasure;
          if (val != null) val.Validate(validation);
        }

        // CO
        validation.Start("CO");
        // CO items may be zero or negative, so each is read only to surface type errors; the number
        // of items is not checked.
        if (EntryCO is IList<double> co)
        {
          int count = co.Count;
          try
          {
            mEntryCO.ValidationContext = ValidationContext;
            for (int i = 0; i < count; ++i)
            {
              _ = co[i];
            }
          }
          finally
          {
            mEntryCO.ValidationContext = null;
          }
        }

      }
      catch (System.Exception x)
      {
        // An exception thrown by any entry is recorded against this element instead of ending the
        // whole validation run.
        validation.ReportException(this, x);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion // Validation

    #region Entries

    /// <summary>
    /// An array of four numbers, [x1 y1 x2 y2], giving the starting and ending coordinates of the line
    /// in default user space. Required.
    /// </summary>
    public IList<double> EntryL
    {
      get
      {
        // The array wrapper is created once and cached; ClearCache drops it so the next read
        // rebuilds it from the dictionary.
        if (mEntryL == null)
          mEntryL = base.GetAtomicArrayElement<double>("L", false /*can't be null*/, AtomicTypes.Numbers);
        return mEntryL;
      }
      set
      {
        // The setter returns the wrapper for the new value, which replaces the cached one so reads
        // stay in step with the dictionary.
        mEntryL = base.SetAtomicArrayElement<double>("L", AtomicTypes.Numbers, mEntryL, value);
      }
    }

    /// <summary>
    /// A dictionary specifying the border style for the annotation.
    /// </summary>
    public new BorderStyleElement EntryBS
    {
      get
      {
        // BS is redeclared with new, so code that sees this object as a base annotation reads the
        // base property, not this cached one.
        if (mEntryBS == null) mEntryBS = base.GetElement<BorderStyleElement>("BS", false /*can't be null*/, null);
        return mEntryBS;
      }
      set
      {
        mEntryBS = base.SetElement<BorderStyleElement>("BS", false /*can't be null*/, null, value);
      }
    }

    /// <summary>
    /// An array of two names specifying the line ending styles that are to be used in drawing the line.
    /// The first and second elements of the array shall specify the line ending styles for the
    /// endpoints defined, respectively, by the first two pairs of coordinates, (x1, y1) and (x2, y2),
    /// in the L array. Default value: [/None /None].
    /// </summary>
    public IList<string> EntryLE
    {
      get
      {
        if (mEntryLE == null)
          mEntryLE = base.GetAtomicArrayElement<string>("LE", false /*can't be null*/, AtomicTypes.Names);
        return mEntryLE;
      }
      set
      {
        mEntryLE = base.SetAtomicArrayElement<string>("LE", AtomicTypes.Names, mEntryLE, value);
      }
    }

    /// <summary>
    /// An array of numbers in the range 0.0 to 1.0 specifying the interior color that shall 
    /// be used to fill the annotations line endings.
    /// </summary>
    public IList<double> EntryIC
    {
      get
      {
        if (mEntryIC == null) mEntryIC = base.GetAtomicArrayElement<double>("IC", false /*can't be null*/, AtomicTypes.Numbers);
        return mEntryIC;
      }
      set
      {
        mEntryIC = base.SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value);
      }
    }

    /// <summary>
    /// A number describing the leader line length. A positive value shall mean that the leader lines
    /// begin at the defining points and extend in the direction given by the leader line offset.
    /// A negative value shall mean that the leader lines begin at a point
    /// offset from the defining points and extend away from this line. (PDF 1.6)
    /// </summary>
    public double? EntryLL
    {
      // Scalar entries are read straight from the dictionary each time and have no cache to clear.
      get { return GetReal("LL"); }
      set { SetReal("LL", value); }
    }

    /// <summary>
    /// A number describing the length of leader line extensions. (PDF 1.6)
    /// </summary>
    public double? EntryLLE
    {
      get { return GetReal("LLE"); }
      set { SetReal("LLE", value); }
    }

    /// <summary>
    /// A flag specifying whether to replace the contents of the annotation with the measurement value.
    ///  (PDF 1.6)
    /// </summary>
    public bool? EntryCap
    {
      get { return GetBool("Cap"); }
      set { SetBool("Cap", value); }
    }

    /// <summary>
    /// A name describing the intent of the line annotation.
    /// </summary>
    /// <remarks>
    /// Valid names are LineArrow and LineDimension. (PDF 1.6)
    /// </remarks>
    public override string EntryIT
    {
      get { return GetName("IT"); }
      set { SetName("IT", value); }
    }

    /// <summary>
    /// A number describing the distance that the leader line offset from the annotation's defining line L.
    /// A positive value means that the leader lines appear in the direction that is clockwise when
    /// traversing the line from its starting point to its ending point (as specified by L); a negative
    /// value indicates the opposite direction. (PDF 1.7)
    /// </summary>
    public double? EntryLLO
    {
      get { return GetReal("LLO"); }
      set { SetReal("LLO", value); }
    }

    /// <summary>
    /// A name describing the annotation's caption positioning, when displayed in conjunction with
    /// leader lines which use the Cap entry.
    /// </summary>
    /// <remarks>
    /// Valid names are Inline and Top. (PDF 1.7)
    /// </remarks>
    public string EntryCP
    {
      get { return GetName("CP"); }
      set { SetName("CP", value); }
    }

    /// <summary>
    /// A measure dictionary that shall be used to specify the scale and unit that apply to the line
    /// annotation. (PDF 1.7)
    /// </summary>
    public MeasureElement EntryMeasure
    {
      get
      {
        if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>("Measure", false /*can't be null*/, ElementFactories.MeasureElementFactory);
        return mEntryMeasure;
      }
      set
      {
        mEntryMeasure = base.SetElement<MeasureElement>("Measure", false /*can't be null*/, ElementFactories.MeasureElementFactory, value);
      }
    }

    /// <summary>
    /// An array of numbers specifying horizontal and vertical 
    /// offsets.
    /// </summary>
    public IList<double> EntryCO
    {
      get
      {
        if (mEntryCO == null) mEntryCO = base.GetAtomicArrayElement<double>("CO", false /*can't be null*/, AtomicTypes.Numbers);
        return mEntryCO;
      }
      set
      {
        mEntryCO = base.SetAtomicArrayElement<double>("CO", AtomicTypes.Numbers, mEntryCO, value);
      }
    }

    #endregion // Entries

    #region Caching
    /// <summary>
    /// Clears the cached values, allowing the values to be refreshed the next time they are read.
    /// </summary>
    public override void ClearCache()
    {
      // Every cached wrapper field must be reset here, otherwise a getter would keep returning a
      // wrapper for stale dictionary content.
      base.ClearCache();
      mEntryL = null;
      mEntryBS = null;
      mEntryLE = null;
      mEntryIC = null;
      mEntryMeasure = null;
      mEntryCO = null;
    }
    #endregion

    #region Fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryL;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderStyleElement mEntryBS;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryLE;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryIC;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MeasureElement mEntryMeasure;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryCO;
    #endregion // Fields
  }

}
