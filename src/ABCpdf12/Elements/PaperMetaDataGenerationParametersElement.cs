using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// <see cref="PaperMetaDataGenerationParametersElement"/> represents a <c>MetaData generation parameter</c>.
  /// </summary>
  public class PaperMetaDataGenerationParametersElement : Element
  {
    /// <summary>
    /// Create an element.
    /// </summary>
    public PaperMetaDataGenerationParametersElement()
      : base()
    {
    }

    /// <summary>
    /// Create an element backed by something.
    /// </summary>
    /// <param name="atom">
    /// The atom to adopt.
    /// </param>
    /// <param name="host">
    /// The host.
    /// </param>
    /// <exception cref="ArgumentException">
    /// The atom was not the correct type.
    /// </exception>
    public PaperMetaDataGenerationParametersElement(Atom atom, IndirectObject host)
      : this()
    {
      // Construction fails rather than wrapping an atom that is not a dictionary.
      if (!Assign(atom, host)) {
        throw new ArgumentException("Error_AtomHostError");
      }
    }

    /// <summary>
    /// Create an element backed by something.
    /// </summary>
    /// <param name="obj">
    /// The object to adopt.
    /// </param>
    /// <exception cref="ArgumentException">
    /// The object was not the correct type.
    /// </exception>
    public PaperMetaDataGenerationParametersElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj)) {
        throw new ArgumentException("Error_AtomHostError");
      }
    }

    /// <summary>
    /// Make an element which is empty but has certain properties.
    /// </summary>
    /// <param name="relation">
    /// An element we would like to inherit properties from such as indirectness.
    /// </param>
    /// <param name="options">
    /// Further creation options.
    /// </param>
    public PaperMetaDataGenerationParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Default keeps the indirectness from the parameterless constructor; only an explicit option
      // overrides it.
      if (options == CreationOptions.Indirect) {
        Indirect = true;
      }
      if (options == CreationOptions.Direct) {
        Indirect = false;
      }
      Create(relation.Host);
    }

    /// <summary>
    /// Assign to an existing atom.
    /// </summary>
    /// <param name="atom">The atom to assume.</param>
    /// <param name="host">The host.</param>
    /// <returns>True if successful.</returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // The metadata parameters live in a dictionary, so any other atom type is rejected.
      return (base.Assign(atom, host) && Atom is DictAtom);
    }

    /// <summary>
    /// This method overrides <see cref="Element.Clone"/>.
    /// </summary>
    public override object Clone()
    {
      return Clone<PaperMetaDataGenerationParametersElement>(this, Indirect);
    }

    /// <summary>
    /// We override the GetRequiredEntries method to add list of required entries to be used by Validate().
    /// As it is Internal we call base implementation first and then AddRange.
    /// </summary>
    /// 
    /// <param name="entries">
    /// A list of required entries to be used by Validate().
    /// </param>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        "Type",
        "Version",
        "Symbology",
        "Width",
        "Height",
        "XSymWidth",
        "XSymHeight",
        "ECC",
        "NCodeWordRow",
        "NCodeWordCol",
      });
    }

    /// <summary>
    /// This method overrides <see cref="Element.GetEntryVersion"/>.
    /// </summary>
    /// <param name="entry">
    /// An entry name.
    /// </param>
    /// <returns>
    /// The PDF version in which the entry was introduced.
    /// </returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A base answer other than PDF10 takes precedence over the table below.
      var version = base.GetEntryVersion(entry);
      if (version != PDFVersion.PDF10) return version;
      switch (entry) {
        case "Type": return PDFVersion.PDF17Extension3;
        case "Version": return PDFVersion.PDF17Extension3;
        case "Resolution": return PDFVersion.PDF17Extension3;
        case "Caption": return PDFVersion.PDF17Extension3;
        case "Symbology": return PDFVersion.PDF17Extension3;
        case "Width": return PDFVersion.PDF17Extension3;
        case "Height": return PDFVersion.PDF17Extension3;
        case "XSymWidth": return PDFVersion.PDF17Extension3;
        case "XSymHeight": return PDFVersion.PDF17Extension3;
        case "ECC": return PDFVersion.PDF17Extension3; 
        // The two codeword entries report PDF10, unlike the other barcode entries here, which
        // report PDF17Extension3.
        case "NCodeWordRow": return PDFVersion.PDF10; 
        case "NCodeWordCol": return PDFVersion.PDF10;
      }
      return version;
    }

    /// <summary>
    /// The standard implementation of Validate().
    /// This method will test the item against ISO rules.
    /// </summary>
    /// <param name="validation">
    /// The validation target.
    /// </param>
    public override void Validate(Validation validation)
    {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;

        /// Type: name | Required | (Required) The meta data type
        validation.Start("Type");
        var entry_Type = EntryType;
        if (null == entry_Type) validation.ReportMissingRequiredEntry();
        // A missing Type has already been reported above; any value other than PaperMetaData is flagged.
        if ("PaperMetaData" != entry_Type && null != entry_Type) validation.ReportIncorrectEntryValue(entry_Type);

        /// Version: real | Required | Requested Version
        validation.Start("Version");
        if (null == EntryVersion) validation.ReportMissingRequiredEntry();

        /// Resolution: real | Optional | Requested device resolution in dpi
        validation.Start("Resolution");
        // Optional entries are read but their values are not checked.
        var entry_Resolution = EntryResolution;

        /// Caption: string  | Optional | A caption for the data displayed below the symbol
        validation.Start("Caption");
        var entry_Caption = EntryCaption;

        /// Symbology: name | Required | Requested symbology: any of the following: QR, MaxiCode, PDF417
        validation.Start("Symbology");
        var entry_Symbology = EntrySymbology;
        if (null == entry_Symbology) validation.ReportMissingRequiredEntry();
        // Exactly three symbology names are accepted, and the comparison is case-sensitive.
        if ("QR" != entry_Symbology && "MaxiCode" != entry_Symbology && "PDF417" != entry_Symbology && null != entry_Symbology) validation.ReportIncorrectEntryValue(entry_Symbology);

        /// Width: real | Required | Requested user space width of symbol in points
        validation.Start("Width");
        if (null == EntryWidth) validation.ReportMissingRequiredEntry();

        /// Height: real | Required | Requested user space height of symbol in points
        validation.Start("Height");
        if (null == EntryHeight) validation.ReportMissingRequiredEntry();

        /// XSymWidth: real | Required | Requested width of each individual symbol element
        validation.Start("XSymWidth");
        if (null == EntryXSymWidth) validation.ReportMissingRequiredEntry();

        /// XSymHeight: real | Required | Requested height of each individual symbol element
        validation.Start("XSymHeight");
        if (null == EntryXSymHeight) validation.ReportMissingRequiredEntry();

        /// ECC: either an integer (from 0 to 7) for QR and PDF417 or a decimal number (from 0 to 100) for MaxiCode.
        /// | Required | QR ECC Level 0-7
        validation.Start("ECC");
        // Although ECC is listed as required, only its value is read here; a missing ECC is not
        // reported, and its range is not checked.
        var entry_ECC = EntryECC;

        /// NCodeWordRow: real | Required | PDF417 only
        validation.Start("NCodeWordRow");
        // NCodeWordRow and NCodeWordCol are treated like ECC: each value is read but not checked,
        // whatever the symbology.
        var entry_NCodeWordRow = EntryNCodeWordRow;

        /// NCodeWordCol: real | Required | PDF417 only
        validation.Start("NCodeWordCol");
        var entry_NCodeWordCol = EntryNCodeWordCol;
      }
      catch (Exception e) {
        validation.ReportException(this, e);
      }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Attribute Type.
    /// </summary>
    public string EntryType
    {
      get
      {
        return GetName("Type");
      }
      set
      {
        SetName("Type", value);
      }
    }

    /// <summary>
    /// Attribute Version.
    /// </summary>
    public double? EntryVersion
    {
      get
      {
        return GetReal("Version");
      }
      set
      {
        SetReal("Version", value);
      }
    }

    /// <summary>
    /// Attribute Resolution.
    /// </summary>
    public double? EntryResolution
    {
      get
      {
        return GetReal("Resolution");
      }
      set
      {
        SetReal("Resolution", value);
      }
    }

    /// <summary>
    /// Attribute Caption.
    /// </summary>
    public string EntryCaption
    {
      get
      {
        return GetString("Caption");
      }
      set
      {
        SetString("Caption", value);
      }
    }

    /// <summary>
    /// Attribute Symbology.
    /// </summary>
    public string EntrySymbology
    {
      get
      {
        return GetName("Symbology");
      }
      set
      {
        SetName("Symbology", value);
      }
    }

    /// <summary>
    /// Attribute Width.
    /// </summary>
    public double? EntryWidth
    {
      get
      {
        return GetReal("Width");
      }
      set
      {
        SetReal("Width", value);
      }
    }

    /// <summary>
    /// Attribute Height.
    /// </summary>
    public double? EntryHeight
    {
      get
      {
        return GetReal("Height");
      }
      set
      {
        SetReal("Height", value);
      }
    }

    /// <summary>
    /// Attribute XSymWidth.
    /// </summary>
    public double? EntryXSymWidth
    {
      get
      {
        return GetReal("XSymWidth");
      }
      set
      {
        SetReal("XSymWidth", value);
      }
    }

    /// <summary>
    /// Attribute XSymHeight.
    /// </summary>
    public double? EntryXSymHeight
    {
      get
      {
        return GetReal("XSymHeight");
      }
      set
      {
        SetReal("XSymHeight", value);
      }
    }

    /// <summary>
    /// Attribute ECC.
    /// </summary>
    public double? EntryECC
    {
      get
      {
        // ECC is read as a real so it can hold either an integer level or a decimal percentage,
        // depending on the symbology.
        return GetReal("ECC");
      }
      set
      {
        SetReal("ECC", value);
      }
    }

    /// <summary>
    /// Attribute NCodeWordRow.
    /// </summary>
    public double? EntryNCodeWordRow
    {
      get
      {
        return GetReal("NCodeWordRow");
      }
      set
      {
        SetReal("NCodeWordRow", value);
      }
    }

    /// <summary>
    /// Attribute NCodeWordCol.
    /// </summary>
    public double? EntryNCodeWordCol
    {
      get
      {
        return GetReal("NCodeWordCol");
      }
      set
      {
        SetReal("NCodeWordCol", value);
      }
    }


    /// <summary>
    /// This is used internally whenever a physical change to the underlying PDF may cause
    /// attribute values to become stale.
    /// </summary>
    public override void ClearCache()
    {
      // No wrappers are cached in this class, so only the base state needs clearing.
      base.ClearCache();
    }
  }
}
