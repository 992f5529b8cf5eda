/*
 * Wraps a GenerationParameters dictionary that describes a barcode: its symbology, its sizes, its
 * error correction and an optional resolution and caption. Assign accepts only dictionaries.
 * GetRequiredEntries and GetEntryVersion give the required keys and the PDF version each key
 * needs, and Validate checks the keys in a fixed order between validation.Start and
 * validation.Finish. Every entry is read straight from the dictionary on each access, so the class
 * keeps no fields and ClearCache has nothing of its own to reset.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Describes &lt;&lt;/Type /GenerationParameters&gt; ... &lt;/X&gt; ...&gt;&gt;.
	/// </summary>
	public class PaperMetaDataGenerationParametersElement : Element
	{
		#region Attributes

		#endregion Attributes

		#region Constructors

		public PaperMetaDataGenerationParametersElement()
			: base() {
		}
		/// <summary>
		/// Wraps an existing atom and throws ArgumentException unless Assign accepts it as a
		/// dictionary.
		/// </summary>
		public PaperMetaDataGenerationParametersElement(Atom atom, IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) {
				throw new ArgumentException(LText.asT_atom_does_not_match_element_constructor);
			}
		}
		public PaperMetaDataGenerationParametersElement(IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) {
				throw new ArgumentException(LText.asT_object_does_not_match_element_constructor);
			}
		}
		/// <summary>
		/// Creates a new dictionary in the host of relation. Indirect and Direct set the flag
		/// before Create, and Default keeps the base setting.
		/// </summary>
		public PaperMetaDataGenerationParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
                this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
                this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		#endregion Constructors

		#region Assign

		/// <summary>
		/// Accepts the atom only when the base accepts it and it is a DictAtom. The type test runs
		/// after the base assignment.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host)
				&& this.Atom is DictAtom;
		}

		#endregion Assign

		#region Clone

		public override Object Clone() {
			return Clone<PaperMetaDataGenerationParametersElement>(this, this.Indirect);
		}

		#endregion Clone

		#region GetRequiredEntries

		/// <summary>
		/// Ten keys are listed, and Resolution and Caption are left out as optional. Validate
		/// reports absence for eight of the ten, but not for NCodeWordRow or NCodeWordCol.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
                LText.PaperMetaDataGenerationParametersElement_EntryType,
                LText.PaperMetaDataGenerationParametersElement_EntryVersion,
                LText.PaperMetaDataGenerationParametersElement_EntrySymbology,
                LText.PaperMetaDataGenerationParametersElement_EntryWidth,
                LText.PaperMetaDataGenerationParametersElement_EntryHeight,
                LText.PaperMetaDataGenerationParametersElement_EntryXSymWidth,
                LText.PaperMetaDataGenerationParametersElement_EntryXSymHeight,
                LText.PaperMetaDataGenerationParametersElement_EntryECC,
                LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordRow,
                LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordCol,
			});
		}

		#endregion GetRequiredEntries

		#region GetEntryVersion

		/// <summary>
		/// Keys from Type through ECC need PDF17Extension3. NCodeWordRow and NCodeWordCol need only
		/// PDF10, and unknown keys stay AnyVersion.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.AnyVersion) {
				return version;
			}
			switch (entry) {
                case LText.PaperMetaDataGenerationParametersElement_EntryType:
                case LText.PaperMetaDataGenerationParametersElement_EntryVersion:
                case LText.PaperMetaDataGenerationParametersElement_EntryResolution:
                case LText.PaperMetaDataGenerationParametersElement_EntryCaption:
                case LText.PaperMetaDataGenerationParametersElement_EntrySymbology:
                case LText.PaperMetaDataGenerationParametersElement_EntryWidth:
                case LText.PaperMetaDataGenerationParametersElement_EntryHeight:
                case LText.PaperMetaDataGenerationParametersElement_EntryXSymWidth:
                case LText.PaperMetaDataGenerationParametersElement_EntryXSymHeight:
                case LText.PaperMetaDataGenerationParametersElement_EntryECC:
                version = PDFVersion.PDF17Extension3;
                break;
                case LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordRow:
                case LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordCol:
                version = PDFVersion.PDF10;
                break;
            }
			return version;
		}

		#endregion GetEntryVersion

		#region Validation

		/// <summary>
		/// If Start refuses, all checks are skipped, but finally still calls Finish. An exception
		/// from any getter goes to ReportException, and the keys after it are not checked.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryType);
				var entryType = this.EntryType;
				if (entryType == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Example: /Type /Pattern is reported as the incorrect value "Pattern". A null
				// Type was already reported as missing above and is not reported again.
				if (entryType != LText.PaperMetaDataGenerationParametersElement_ValueGenerationParameters
					&& entryType != null
				) {
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryVersion);
				if (this.EntryVersion == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Resolution and Caption are optional, so they are only read and no rule is
				// applied to them.
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryResolution);
				var entryResolution = this.EntryResolution;
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryCaption);
				var entryCaption = this.EntryCaption;
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntrySymbology);
				var entrySymbology = this.EntrySymbology;
				if (entrySymbology == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Three symbology names are accepted. Any other non-null name is reported by its
				// value, and null was already reported as missing.
				if (entrySymbology != LText.PaperMetaDataGenerationParametersElement_ValueQRCode
					&& entrySymbology != LText.PaperMetaDataGenerationParametersElement_ValueMicroQRCode
					&& entrySymbology != LText.PaperMetaDataGenerationParametersElement_ValueDataMatrixCode
					&& entrySymbology != null
				) {
					validation.ReportIncorrectEntryValue(entrySymbology);
				}
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryWidth);
				if (this.EntryWidth == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryHeight);
				if (this.EntryHeight == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryXSymWidth);
				if (this.EntryXSymWidth == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryXSymHeight);
				if (this.EntryXSymHeight == null) {
					validation.ReportMissingRequiredEntry();
				}
				// ECC is required, so a missing value is reported; NCodeWordRow and NCodeWordCol
				// belong to PDF417, which is not among the symbologies above, so only a wrong type
				// of any of the three is caught by the exception handler.
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryECC);
				var entryECC = this.EntryECC;
				if (entryECC == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordRow);
				var entryNCodeWordRow = this.EntryNCodeWordRow;
				validation.Start(LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordCol);
				var entryNCodeWordCol = this.EntryNCodeWordCol;
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entry Accessors
		/// <summary>
		/// Type and Symbology are names read with GetName, while Caption is a string read with
		/// GetString. Validate compares the name values against fixed constants.
		/// </summary>
		public String EntryType
		{
			get {
				return this.GetName(LText.PaperMetaDataGenerationParametersElement_EntryType);
			}
			set {
				this.SetName(LText.PaperMetaDataGenerationParametersElement_EntryType, value);
			}
		}

		public Double? EntryVersion
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryVersion);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryVersion, value);
			}
		}

		public Double? EntryResolution
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryResolution);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryResolution, value);
			}
		}

		public String EntryCaption
		{
			get {
				return this.GetString(LText.PaperMetaDataGenerationParametersElement_EntryCaption);
			}
			set {
				this.SetString(LText.PaperMetaDataGenerationParametersElement_EntryCaption, value);
			}
		}

		public String EntrySymbology
		{
			get {
				return this.GetName(LText.PaperMetaDataGenerationParametersElement_EntrySymbology);
			}
			set {
				this.SetName(LText.PaperMetaDataGenerationParametersElement_EntrySymbology, value);
			}
		}

		public Double? EntryWidth
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryWidth);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryWidth, value);
			}
		}

		public Double? EntryHeight
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryHeight);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryHeight, value);
			}
		}

		public Double? EntryXSymWidth
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryXSymWidth);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryXSymWidth, value);
			}
		}

		public Double? EntryXSymHeight
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryXSymHeight);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryXSymHeight, value);
			}
		}

		public Double? EntryECC
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryECC);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryECC, value);
			}
		}

		public Double? EntryNCodeWordRow
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordRow);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordRow, value);
			}
		}

		public Double? EntryNCodeWordCol
		{
			get {
				return this.GetReal(LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordCol);
			}
			set {
				this.SetReal(LText.PaperMetaDataGenerationParametersElement_EntryNCodeWordCol, value);
			}
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Only the base cache is cleared, because this class caches no entries.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
        }

        #endregion
	}
}
