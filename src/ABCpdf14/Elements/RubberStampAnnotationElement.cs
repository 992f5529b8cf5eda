using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Represents a rubber stamp annotation element
  /// </summary>
  public class RubberStampAnnotationElement : MarkupAnnotationElement
  {
    /// <summary>
    /// Creates a default rubber stamp annotation element belonging to the host of this element
    /// </summary>
    public RubberStampAnnotationElement() : base() { Indirect = true; }
    
    /// <summary>
    /// Creates a rubber stamp annotation element over an existing typed atom belonging to a given indirect object host
    /// </summary>
    /// <param name="atom">atom</param>
    /// <param name="host">host object</param>
    public RubberStampAnnotationElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails when the atom does not fit an annotation of this kind, and the constructor
      // then throws rather than leave an unbound element.
      if (!Assign(atom, host))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, atom.Type, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a rubber stamp annotation element over an existing indirect object
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public RubberStampAnnotationElement(IndirectObject obj) : this()
    {
      // The error message names the source as a non-object because there is no atom type to report
      // when an indirect object is rejected.
      if (!Assign(obj))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, ElementException.sNotObject, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a rubber stamp annotation element with an explicit parent element
    /// </summary>
    /// <param name="relation">Parent that can be used for inheritance lookups</param>
    /// <param name="options">Creation options</param>
    public RubberStampAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // The parameterless constructor makes stamps indirect by default, so only the Direct option
      // changes that.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      // The new annotation is created in the parent's host document.
      Create(relation.Host);
    }
    
    #region Clone ----------------------------------------------------------

    // break connections, return a new instance based on an equivalent object
    public override object Clone()
    {
      // Indirect is passed through so the clone keeps the same object form as this annotation.
      return Clone<RubberStampAnnotationElement>(this, Indirect);
    }
    #endregion
    #region Entry Required -------------------------------------------------

    // return a list of entries required by PDF1.1
    internal override void GetRequiredEntries(List<string> entries)
    {
      // The base list is filled first and Subtype is appended, so callers get both the inherited
      // and the local required entries.
      base.GetRequiredEntries(entries);
      entries.AddRange( new string[] { "Subtype" });
    }
    #endregion
    #region Entry Version --------------------------------------------------

    // return PDF version of entry value for features introduced after PDF 1.1
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version already raised by the base class takes priority over the local table.
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.PDF10)
        return result;
      if (entry == "Subtype")
        return PDFVersion.PDF10;
      if (entry == "Name")
        return PDFVersion.PDF10;
      // IT is the only entry here that needs a newer version, PDF 2.0.
      if (entry == "IT")
        return PDFVersion.PDF20;
      return result;
    }
    #endregion
    #region Validation -----------------------------------------------------

    // report implementation level problems with the element content
    public override void Validate(Validation validation)
    {
      // Exceptions are reported against this annotation, and the finally block always clears the
      // context and closes the validation scope.
      try
      {
        // check macro conditions and tag result
        if (!validation.Start(this))
          return;

        // base
        base.Validate(validation);

        // initiate context
        ValidationContext = validation;

        // Subtype
        validation.Start("Subtype");
        // Subtype is required: when it is missing, that is reported and the value check below is
        // then skipped for null.
        string entrySubtype = EntrySubtype;
        if (entrySubtype == null)
          validation.ReportMissingRequiredEntry();
        switch (entrySubtype)
        {
          case "Stamp":
            break;
          default:
            if (entrySubtype != null)
              validation.ReportIncorrectEntryValue(entrySubtype);
            break;
        }

        // Name
        validation.Start("Name");
        string entryName = EntryName;

        // IT
        validation.Start("IT");
        string entryIT = EntryIT;
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion

    #region Entries --------------------------------------------------------

    /// <summary>
    /// [String] (optional): Text that shall be used when no appearance stream is present to compose the appearance stream and to position the text within the annotation's rectangle.
    /// </summary>
    public string EntryName
    {
      // Name is read and written as a PDF name object, not as a text string.
      get { return GetName("Name"); }
      set { SetName("Name", value); }
    }

    /// <summary>
    /// [String] (optional): Intent of the annotation and may affect interactive behavior.
    /// </summary>
    public override string EntryIT
    {
      // This overrides the inherited IT so that it is stored as a name.
      get { return GetName("IT"); }
      set { SetName("IT", value); }
    }
    #endregion

    #region Cache ----------------------------------------------------------

    // clear cache of all elements owned directly by this element
    public override void ClearCache()
    {
      // this element
      base.ClearCache();
    }
    #endregion
  }
}
