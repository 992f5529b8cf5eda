using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Helpers;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// Represents a linearization parameter dictionary.
  /// </summary>
  public class LinearizationParameterElement : Element
  {
    #region Constructors

    /// <summary>
    /// Create a new linearization parameter
    /// </summary>
    public LinearizationParameterElement() : base()
    {
    }

    /// <summary>
    /// Create a new linearization parameter.
    /// </summary>
    /// <param name="atom">The atomic representation of the linearization parameter.</param>
    /// <param name="host">The object that hosts this linearization parameter.</param>
    public LinearizationParameterElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host)) throw new ArgumentException("Invalid atom.");
    }

    /// <summary>
    /// Create a new linearization parameter.
    /// </summary>
    /// <param name="obj">The object that represents the linearization parameter.</param>
    public LinearizationParameterElement(IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new ArgumentException("Invalid object.");
    }

    /// <summary>
    /// Create a new linearization parameter.
    /// </summary>
    /// <param name="relation">The relation of this element.</param>
    /// <param name="options">How, if at all, to create this document as an indirect object if Catalog is not already indirect.</param>
    public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }

    /// <summary>
    /// Assigns an atom and host to this element.
    /// </summary>
    /// <param name="atom">The dictionary atom.</param>
    /// <param name="host">The dictionary host.</param>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Only a dictionary atom is accepted; any other atom type makes Assign fail, and the
      // constructors then throw ArgumentException.
      return base.Assign(atom, host) && (Atom is DictAtom);
    }

    /// <summary>
    /// Clone this object.
    /// </summary>
    public override object Clone()
    {
      return Clone<LinearizationParameterElement>(this, Indirect);
    }
    #endregion // Constructors

    #region Validation
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] { "Linearized", "L", "H", "O", "E", "N", "T" });
    }

    /// <summary>
    /// Gets the version that corresponds to an entry (or descendant entries if applicable).
    /// </summary>
    /// <param name="entry">The entry being placed.</param>
    /// <returns>The version that corresponds to the entry, or zero if not applicable.</returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion retVal = base.GetEntryVersion(entry);
      // A non-PDF10 answer from the base class wins; otherwise every linearization key is a PDF
      // 1.2 feature.
      if (retVal != PDFVersion.PDF10) return retVal;

      switch (entry)
      {
      case "Linearized":
      case "L":
      case "H":/* array */
      case "O":
      case "E":
      case "N":
      case "T":
      case "P":
        return PDFVersion.PDF12;
      }
      // Unknown entries report PDF10, meaning not applicable.
      return PDFVersion.PDF10;
    }

    /// <summary>
    /// Asks the element to validate itself.
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        // Start returning false skips validation of this element; the finally block still calls
        // Finish so Start and Finish stay paired.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;

        // Linearized
        validation.Start("Linearized");
        // The required scalar entries are only checked for presence; their values are not compared
        // against the file.
        if (!EntryLinearized.HasValue) validation.ReportMissingRequiredEntry();

        // L
        validation.Start("L");
        if (!EntryL.HasValue) validation.ReportMissingRequiredEntry();

        // H
        validation.Start("H");
        {
          IList<int> val = EntryH;
          if (val == null) validation.ReportMissingRequiredEntry();
          else
          {
            // The item count of H is not checked; each item is still read so non-integer items are
            // reported through the context.
            int count = val.Count;
            try
            {
              // The context is set only around the item reads and cleared in finally so the array
              // does not report after validation ends.
              mEntryH.ValidationContext = ValidationContext;
              for (int i = 0; i < count; ++i)
              {
                _ = val[i];
              }
            }
            finally
            {
              mEntryH.ValidationContext = null;
            }
          }
        }

        // O
        validation.Start("O");
        if (!EntryO.HasValue) validation.ReportMissingRequiredEntry();

        // E
        validation.Start("E");
        if (!EntryE.HasValue) validation.ReportMissingRequiredEntry();

        // N
        validation.Start("N");
        if (!EntryN.HasValue) validation.ReportMissingRequiredEntry();

        // T
        validation.Start("T");
        if (!EntryT.HasValue) validation.ReportMissingRequiredEntry();

        // P
        validation.Start("P");
        {
          // P is optional, so reading it only reports a value of the wrong type; an absent P is
          // accepted.
          int? val = EntryP;
        }
      }
      catch (Exception x)
      {
        // An exception from any entry is reported against this dictionary and validation ends at
        // that point, with Finish still called.
        validation.ReportException(this, x);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }

    }
    #endregion Validation

    #region Entries

    /// <summary>
    /// A version number identifying this dictionary as a linearization parameter dictionary. 
    /// Required.
    /// </summary>
    public double? EntryLinearized
    {
      get { return GetReal("Linearized"); }
      set { SetReal("Linearized", value); }
    }

    /// <summary>
    /// An integer (fixed, required) specifying the file length in bytes.
    /// </summary>
    public int? EntryL
    {
      // L is read as an integer, so a file length above the int range cannot be represented by
      // this property.
      get { return GetNum("L"); }
      set { SetNum("L", value); }
    }

    /// <summary>
    /// An array of two integers (fixed, required) specifying the offset and length in bytes of
    /// the primary hint stream.
    /// </summary>
    public IList<int> EntryH
    {
      get
      {
        if (mEntryH == null) mEntryH = base.GetAtomicArrayElement<int>("H", false /*can't be null*/, AtomicTypes.Numbers);
        return mEntryH;
      }
      set
      {
        mEntryH = base.SetAtomicArrayElement<int>("H", AtomicTypes.Numbers, mEntryH, value);
      }
    }

    /// <summary>
    /// An integer (fixed, required) specifying the object number (in this file) of the first page's page object.
    /// </summary>
    public int? EntryO
    {
      get { return GetNum("O"); }
      set { SetNum("O", value); }
    }

    /// <summary>
    /// An integer (fixed, required) specifying the offset in bytes of the end of the first page
    /// (the endpage offset) from the beginning of the file.
    /// </summary>
    public int? EntryE
    {
      get { return GetNum("E"); }
      set { SetNum("E", value); }
    }

    /// <summary>
    /// An integer (fixed, required) specifying the number of pages in the document.
    /// </summary>
    public int? EntryN
    {
      get { return GetNum("N"); }
      set { SetNum("N", value); }
    }

    /// <summary>
    /// An integer (fixed, required) specifying the offset in bytes of the first entry in the
    /// main cross-reference table from the beginning of the file.
    /// </summary>
    public int? EntryT
    {
      get { return GetNum("T"); }
      set { SetNum("T", value); }
    }

    /// <summary>
    /// An integer (fixed, optional) specifying the page number of the first page when the
    /// pages are numbered from 0. If absent, the first page's page number is 0 (PDF 1.3).
    /// </summary>
    public int? EntryP
    {
      get { return GetNum("P"); }
      set { SetNum("P", value); }
    }

    #endregion // Entries

    #region Caching
    /// <summary>
    /// Clears the cached values, allowing the values to be refreshed the next time they are read.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      // H is the only cached wrapper in this class; the scalar entries are read from the
      // dictionary on each access.
      mEntryH = null;
    }
    #endregion

    #region Fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryH;
    #endregion // Fields
  }
}
