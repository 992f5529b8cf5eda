#region Using directives

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Paper metadata dictionary describing how a 2-D barcode symbol was generated; all its entries
    /// are plain values, so nothing is cached.
    /// </summary>
    public class PaperMetaDataGenerationParametersElement : Element
    {
        #region Constructor & Destructor Members

        /// <summary>
        /// Creates a new instance of PaperMetaDataGenerationParametersElement
        /// </summary>
        public PaperMetaDataGenerationParametersElement() : base() {}

        /// <summary>
        /// Creates a new instance of PaperMetaDataGenerationParametersElement
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        public PaperMetaDataGenerationParametersElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }

        /// <summary>
        /// Creates a new instance of PaperMetaDataGenerationParametersElement
        /// </summary>
        /// <param name="obj">Indirect object to associate with this element.</param>
        public PaperMetaDataGenerationParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }

        /// <summary>
        /// Creates a new instance of PaperMetaDataGenerationParametersElement
        /// </summary>
        /// <param name="relation">Element to use to locate host document</param>
        /// <param name="options">Determines if a new object should be created for this element</param>
        public PaperMetaDataGenerationParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns this element to an underlying PDF atom and host document.
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        /// <returns>Whether the element was successfully assigned.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of this element object
        /// </summary>
        /// <returns>A copy of this object</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // ECC, NCodeWordRow and NCodeWordCol are in the required list, but Validate does not
            // report them when absent.
            entries.AddRange(new[] {"Type","Version","Symbology","Width","Height","XSymWidth","XSymHeight","ECC","NCodeWordRow","NCodeWordCol"});
        }

        /// <summary>
        /// Returns the PDFVersion when the specified entry was introduced into the PDF specification.
        /// </summary>
        /// <param name="entry">Name of entry.</param>
        /// <returns>The PDFVersion when the specified entry was introduced into the PDF specification</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            switch (entry)
            {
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
            // These two entries return PDF 1.0, unlike the other entries here which return PDF 1.7
            // extension level 3.
            case "NCodeWordRow": return PDFVersion.PDF10;
            case "NCodeWordCol": return PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Validates the element
        /// </summary>
        /// <param name="validation">Validation set</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Type");
                var entryType_ = this.EntryType;
                if (entryType_ == null) validation.ReportMissingRequiredEntry();
                else if (entryType_ != "PMD") validation.ReportIncorrectEntryValue(entryType_);

                validation.Start("Version");
                if (EntryVersion == null) validation.ReportMissingRequiredEntry();

                validation.Start("Resolution");
                // Optional entries are read so a bad value type surfaces as an exception reported
                // through the catch below.
                var entryResolution_ = this.EntryResolution;

                validation.Start("Caption");
                var entryCaption_ = this.EntryCaption;

                validation.Start("Symbology");
                var entrySymbology_ = this.EntrySymbology;
                if (entrySymbology_ == null) validation.ReportMissingRequiredEntry();
                // Only PDF417, QR and MaxiCode are accepted; null is excluded so a missing value
                // is reported once, as missing, and not also as incorrect.
                if (entrySymbology_ != "PDF417"
                    && entrySymbology_ != "QR"
                    && entrySymbology_ != "MaxiCode" && entrySymbology_ != null) validation.ReportIncorrectEntryValue(entrySymbology_);

                validation.Start("Width");
                if (EntryWidth == null) validation.ReportMissingRequiredEntry();

                validation.Start("Height");
                if (EntryHeight == null) validation.ReportMissingRequiredEntry();

                validation.Start("XSymWidth");
                if (EntryXSymWidth == null) validation.ReportMissingRequiredEntry();

                validation.Start("XSymHeight");
                if (EntryXSymHeight == null) validation.ReportMissingRequiredEntry();

                validation.Start("ECC");
                // ECC is read without checking the 0 to 8 range stated in its summary.
                var entryECC_ = this.EntryECC;

                validation.Start("NCodeWordRow");
                var entryNCodeWordRow_ = this.EntryNCodeWordRow;

                validation.Start("NCodeWordCol");
                var entryNCodeWordCol_ = this.EntryNCodeWordCol;
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        #endregion

        #region Public Entry Properties

        /// <summary>
        /// Name of the type of PDF object that this dictionary describes;must be PMD for PaperMetaData (UAAG2.0, User Agent Accessibility Guidelines 2.0.)Required.
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Version number, indicating the format of the MetaData structure.It must be 1.0 for now.(Read auto here).Required.
        /// </summary>
        public double? EntryVersion
        {
            // Version is stored as a real number, so a value of 1.0 is compared numerically, not
            // as text.
            get { return GetReal("Version"); }
            set { SetReal("Version", value); }
        }

        /// <summary>
        /// Conveys pixel resolution information at the time of Paper-Conversion;not required(nonauthoritative) for the consumer.Optional.
        /// </summary>
        public double? EntryResolution
        {
            get { return GetReal("Resolution"); }
            set { SetReal("Resolution", value); }
        }

        /// <summary>
        /// Provides the necessary interpretation the decoder might need to process this coded data;not required(nonauthoritative) for the consumer.Optional.
        /// </summary>
        public string EntryCaption
        {
            get { return GetString("Caption"); }
            set { SetString("Caption", value); }
        }

        /// <summary>
        /// Symbology is readable name of used symbology for the 2-D code generation and interpretation.,(PDF417,QR,MaxiCode etc)Required.
        /// </summary>
        public string EntrySymbology
        {
            get { return GetName("Symbology"); }
            set { SetName("Symbology", value); }
        }

        /// <summary>
        /// Specifies pixel width of the respected generated 2-D symbol.Required.
        /// </summary>
        public double? EntryWidth
        {
            get { return GetReal("Width"); }
            set { SetReal("Width", value); }
        }

        /// <summary>
        /// Specifies pixel Height of the respected generated 2-D symbol.Required.
        /// </summary>
        public double? EntryHeight
        {
            get { return GetReal("Height"); }
            set { SetReal("Height", value); }
        }

        /// <summary>
        /// Specifies pixel width of the accessibility symbol (module).Required.
        /// </summary>
        public double? EntryXSymWidth
        {
            get { return GetReal("XSymWidth"); }
            set { SetReal("XSymWidth", value); }
        }

        /// <summary>
        /// Specifies pixel height of the acceessibility symbol (module).Required.
        /// </summary>
        public double? EntryXSymHeight
        {
            get { return GetReal("XSymHeight"); }
            set { SetReal("XSymHeight", value); }
        }

        /// <summary>
        /// Error Correction Level,as an integer between 0 and 8.(For all symbologies Required in UAAG2.0).Optional.
        /// </summary>
        public double? EntryECC
        {
            get { return GetReal("ECC"); }
            set { SetReal("ECC", value); }
        }

        /// <summary>
        /// How number of rows of each range of code word;one value for each range;(PDF417,Wiki,Required in UAAG2.0).Optional.
        /// </summary>
        public double? EntryNCodeWordRow
        {
            get { return GetReal("NCodeWordRow"); }
            set { SetReal("NCodeWordRow", value); }
        }

        /// <summary>
        /// How much is code word categories of code word.(PDF417,codeword type,Required in UAAG2.0).Optional.
        /// </summary>
        public double? EntryNCodeWordCol
        {
            get { return GetReal("NCodeWordCol"); }
            set { SetReal("NCodeWordCol", value); }
        }
        #endregion

        /// <summary>
        /// There are no cached wrappers to reset beyond the base class.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
