using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Article bead.
  /// </summary>
  public class BeadElement : Element
  {
    #region ** fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ThreadElement mEntryT;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BeadElement mEntryN;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BeadElement mEntryV;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PageObjectElement mEntryP;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryR;

    #endregion

    #region ** constructors

    /// <summary>
    /// Creates an Article bead object.
    /// </summary>
    public BeadElement()
    {
      // Beads default to indirect because neighbouring beads must refer to them by reference.
      Indirect = true;
    }

    /// <summary>
    /// Creates an Article bead object from an atom.
    /// </summary>
    /// <param name="atom">Underlying atom.</param>
    /// <param name="host">Host.</param>
    public BeadElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Atom is not a dictionary.");
      }
    }

    /// <summary>
    /// Creates an Article bead object from an indirect object.
    /// </summary>
    /// <param name="obj">Indirect object.</param>
    public BeadElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Indirect object does not contain a dictionary.");
      }
    }

    /// <summary>
    /// Creates an Article bead object.
    /// </summary>
    /// <param name="relation">A related element.</param>
    /// <param name="options">Indirect or Direct creation.</param>
    public BeadElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;

      Create(relation.Host);
    }
    #endregion

    #region ** object model

    /// <summary>
    /// Takes object contents from an Atom object.
    /// </summary>
    /// <param name="atom">Source Atom object.</param>
    /// <param name="host">Container.</param>
    /// <returns>True if assignment was successful.</returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Anything other than a dictionary is rejected after base assignment.
      return base.Assign(atom, host) && (Atom is DictAtom);
    }

    /// <summary>
    /// Returns a clone of the element.
    /// </summary>
    /// <returns>The cloned element. Indirect if Indirect is set, otherwise Direct.</returns>
    public override object Clone()
    {
      return Element.Clone<BeadElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // T is listed as required, but Validate does not report a missing T, because T is needed
      // only on a thread's first bead.
      entries.AddRange(new string[] { "T", "N", "V", "P", "R" });
    }

    /// <summary>
    /// Gets minimum PDF version required for an entry.
    /// </summary>
    /// <param name="entry">Entry name. Should be defined in Entries.cs.</param>
    /// <returns>Minimum PDF version.</returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // An entry reporting PDF 1.0 keeps that version. Every bead entry listed here is PDF 1.0, so
      // the result equals the base value.
      PDFVersion pdfVersion = base.GetEntryVersion(entry);
      if (pdfVersion != PDFVersion.PDF10)
      {
        return pdfVersion;
      }
      if (entry == "Type")
      {
        pdfVersion = PDFVersion.PDF10;
      }
      else if (entry == "T")
      {
        pdfVersion = PDFVersion.PDF10;
      }
      else if (entry == "N")
      {
        pdfVersion = PDFVersion.PDF10;
      }
      else if (entry == "V")
      {
        pdfVersion = PDFVersion.PDF10;
      }
      else if (entry == "P")
      {
        pdfVersion = PDFVersion.PDF10;
      }
      else if (entry == "R")
      {
        pdfVersion = PDFVersion.PDF10;
      }
      return pdfVersion;
    }

    /// <summary>
    /// Compares element with PDF version and extension specifications.
    /// Only standard entries are tested.
    /// </summary>
    /// <param name="validation">Tally of any failures.</param>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this)) return;
        base.Validate(validation);

        ValidationContext = validation;

        validation.Start("Type");
        string entryType = EntryType;
        // A missing Type is allowed. Only a present value other than Bead is reported.
        switch (entryType)
        {
          default:
            if (entryType != null)
            {
              validation.ReportIncorrectEntryValue(entryType);
            }
            break;
          case "Bead":
          case null:
            break;
        }

        validation.Start("T");
        ThreadElement entryT = EntryT;
        // T is optional when validating, but if present it must be indirect.
        if (entryT != null)
        {
          if (entryT.Ref == null && ValidationContext != null)
          {
            ValidationContext.ReportNotIndirectObject();
          }
          entryT.Validate(validation);
        }

        validation.Start("N");
        BeadElement entryN = EntryN;
        // N, V and P are required, and each must be an indirect reference.
        if (entryN == null) validation.ReportMissingRequiredEntry();
        if (entryN != null)
        {
          if (entryN.Ref == null && ValidationContext != null)
          {
            ValidationContext.ReportNotIndirectObject();
          }
          // N and V validate other beads. Cycles in the ring of beads rely on validation.Start
          // returning false for an element already started.
          entryN.Validate(validation);
        }

        validation.Start("V");
        BeadElement entryV = EntryV;
        if (entryV == null) validation.ReportMissingRequiredEntry();
        if (entryV != null)
        {
          if (entryV.Ref == null && ValidationContext != null)
          {
            ValidationContext.ReportNotIndirectObject();
          }
          entryV.Validate(validation);
        }

        validation.Start("P");
        PageObjectElement entryP = EntryP;
        if (entryP == null) validation.ReportMissingRequiredEntry();
        if (entryP != null)
        {
          if (entryP.Ref == null && ValidationContext != null)
          {
            ValidationContext.ReportNotIndirectObject();
          }
          entryP.Validate(validation);
        }

        validation.Start("R");
        RectangleElement entryR = EntryR;
        // R is required, but it is not checked for indirection because a rectangle may be direct.
        if (entryR == null) validation.ReportMissingRequiredEntry();
        if (entryR != null)
        {
          entryR.Validate(validation);
        }
      }
      catch (Exception ex)
      {
        // An exception is recorded against this element. The finally block still clears the
        // context and finishes.
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    #endregion

    #region ** properties

    /// <summary>
    /// (Required) The type of PDF object that this dictionary describes; must be Bead
    /// for an Article bead dictionary.
    /// </summary>
    public string EntryType
    {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }

    /// <summary>
    /// (Required for the first bead of a thread; must be an indirect reference) The thread
    /// object to which this bead belongs. Because of indirect references between beads, it
    /// may not be practical to embed the thread object itself within each bead dictionary.
    /// Instead, T may be an indirect reference to the thread object.
    /// </summary>
    public ThreadElement EntryT
    {
      get
      {
        if (mEntryT == null)
        {
          mEntryT = GetElement<ThreadElement>("T", true);
        }
        return mEntryT;
      }
      set
      {
        mEntryT = SetElement<ThreadElement>("T", true, null, value);
      }
    }

    /// <summary>
    /// (Required; must be an indirect reference) The next bead in reading order.
    /// </summary>
    public BeadElement EntryN
    {
      get
      {
        if (mEntryN == null)
        {
          mEntryN = GetElement<BeadElement>("N", true);
        }
        return mEntryN;
      }
      set
      {
        mEntryN = SetElement<BeadElement>("N", true, null, value);
      }
    }

    /// <summary>
    /// (Required; must be an indirect reference) The previous bead in reading order.
    /// </summary>
    public BeadElement EntryV
    {
      get
      {
        if (mEntryV == null)
        {
          mEntryV = GetElement<BeadElement>("V", true);
        }
        return mEntryV;
      }
      set
      {
        mEntryV = SetElement<BeadElement>("V", true, null, value);
      }
    }

    /// <summary>
    /// (Required; must be an indirect reference) The page object on which the bead lies.
    /// </summary>
    public PageObjectElement EntryP
    {
      get
      {
        if (mEntryP == null)
        {
          mEntryP = GetElement<PageObjectElement>("P", true);
        }
        return mEntryP;
      }
      set
      {
        mEntryP = SetElement<PageObjectElement>("P", true, null, value);
      }
    }

    /// <summary>
    /// (Required) A rectangle specifying the location of the bead on its page in default
    /// user space.
    /// </summary>
    public RectangleElement EntryR
    {
      get
      {
        if (mEntryR == null)
        {
          // False here, unlike the other entries, lets R be a direct array.
          mEntryR = GetElement<RectangleElement>("R", false);
        }
        return mEntryR;
      }
      set
      {
        mEntryR = SetElement<RectangleElement>("R", false, null, value);
      }
    }
    #endregion

    #region ** cloning

    /// <summary>
    /// Clears any cached content. Call if you've manipulated an element directly,
    /// such as GetInt, and the value no longer reflects content. You don't have
    /// to call this if you simply use an element, such as an IntElement.
    /// </summary>
    /// <remarks>
    /// Call on any element that you have created. Children elements will be cleared.
    /// Note that by calling ClearCache you also force a new communication with the
    /// underlying Doc, which will cause any deferred edits to be dealt with.
    /// </remarks>
    public override void ClearCache()
    {
      base.ClearCache();
      // Every cached child is dropped so that the next read goes back to the dictionary.
      mEntryT = null;
      mEntryN = null;
      mEntryV = null;
      mEntryP = null;
      mEntryR = null;
    }
    #endregion
  }
}
