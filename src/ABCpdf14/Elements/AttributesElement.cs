using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Attribute object.
  /// </summary>
  public class AttributesElement : Element
  {
    #region ** fields

    /// <summary>
    /// This caches the NS element after its first read. ClearCache resets it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NamespaceElement mEntryNS;

    #endregion

    #region ** constructors

    /// <summary>
    /// Creates an attribute object.
    /// </summary>
    public AttributesElement()
    {
    }

    /// <summary>
    /// Creates an attribute object from an atom.
    /// </summary>
    /// <param name="atom">Underlying atom.</param>
    /// <param name="host">Host</param>
    public AttributesElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Atom is not a dictionary.");
      }
    }

    /// <summary>
    /// Creates an attribute object from an indirect object.
    /// </summary>
    /// <param name="obj">Indirect object.</param>
    public AttributesElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Indirect object does not contain a dictionary.");
      }
    }

    /// <summary>
    /// Creates an attribute object.
    /// </summary>
    /// <param name="relation">A related element.</param>
    /// <param name="options">Indirect or Direct creation.</param>
    public AttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default leaves Indirect as the base class sets it. Only an explicit option overrides it.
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
      return Element.Clone<AttributesElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] { "O", "NS" });
    }

    /// <summary>
    /// Gets minimum PDF version required for an entry.
    /// </summary>
    /// <param name="entry">Entry name. Should be defined in Entries.cs.</param>
    /// <returns>Minimum PDF version.</returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version above PDF 1.0 from the base class or from the stream takes precedence. Only
      // entries that still report PDF 1.0 fall through to this class's own table.
      PDFVersion pdfVersion = base.GetEntryVersion(entry);
      if (pdfVersion != PDFVersion.PDF10)
      {
        return pdfVersion;
      }
      StreamElement stream = StreamElement;
      if (stream != null)
      {
        pdfVersion = stream.GetEntryVersion(entry);
        if (pdfVersion != PDFVersion.PDF10)
        {
          return pdfVersion;
        }
      }
      if (entry == "O")
      {
        pdfVersion = PDFVersion.PDF10;
      }
      else if (entry == "NS")
      {
        // The NS entry needs PDF 2.0. O stays at PDF 1.0.
        pdfVersion = PDFVersion.PDF20;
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

        // This is set only after base validation. It lets NS report a non-indirect reference, and
        // the finally block clears it.
        ValidationContext = validation;

        StreamElement stream = StreamElement;
        if (stream != null)
        {
          stream.Validate(validation);
        }

        validation.Start("O");
        string entryO = EntryO;
        // A missing O is reported here. The null case in the switch then stops it from also being
        // reported as an incorrect value.
        if (entryO == null) validation.ReportMissingRequiredEntry();
        switch (entryO)
        {
          default:
            if (entryO != null)
            {
              validation.ReportIncorrectEntryValue(entryO);
            }
            break;
          // Only these owner names are accepted. Any other non-null value is reported as
          // incorrect.
          case "UserProperties":
          case "Article":
          case "Table":
          case "List":
          case "Layout":
          case "PrintField":
          case "XML-1.00":
          case "HTML-3.20":
          case "HTML-4.01":
          case "OEB-1.00":
          case "RTF-1.05":
          case "CSS-1.00":
          case "CSS-2.00":
          case "NSO":
          case null:
            break;
        }

        validation.Start("NS");
        NamespaceElement entryNS = EntryNS;
        if (entryNS != null)
        {
          // NS must be indirect. A direct dictionary has no Ref.
          if (entryNS.Ref == null && ValidationContext != null)
          {
            ValidationContext.ReportNotIndirectObject();
          }
          entryNS.Validate(validation);
        }
      }
      catch (Exception ex)
      {
        // An exception is recorded against this element instead of ending the whole validation.
        // The finally block still runs.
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
    /// Stream.
    /// </summary>
    public StreamElement StreamElement
    {
      get { return GetStreamElement(); }
    }

    /// <summary>
    /// (Required) The name of the attribute owner.
    /// </summary>
    public string EntryO
    {
      get { return GetName("O"); }
      set { SetName("O", value); }
    }

    /// <summary>
    /// (Optional; must be an indirect reference) The namespace of the attributes.
    /// </summary>
    public NamespaceElement EntryNS
    {
      get
      {
        if (mEntryNS == null)
        {
          // The true argument matches the indirect requirement for NS. The same flag is passed on
          // set.
          mEntryNS = GetElement<NamespaceElement>("NS", true);
        }
        return mEntryNS;
      }
      set
      {
        mEntryNS = SetElement<NamespaceElement>("NS", true, null, value);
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
      mEntryNS = null;
    }

    #endregion
  }

}
