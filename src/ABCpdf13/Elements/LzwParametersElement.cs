using System;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// A parameter dictionary for LZW compression and decompression of data.
	/// </summary>
	public class LzwParametersElement : ParameterElement {

		/// <summary>
		/// Creates an empty <see cref="LzwParametersElement"/> object.
		/// </summary>
		public LzwParametersElement() : base() {
		}
		/// <summary>
		/// Creates a <see cref="LzwParametersElement"/> based on a <see cref="DictAtom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom" /> to use.</param>
		/// <param name="host"><see cref="IndirectObject" /> that will host the element.</param>
		public LzwParametersElement(Atom atom, IndirectObject host) : this() {
			// Assign false means the atom is not a supported parameter dictionary, so the
			// constructor throws instead of keeping an unbound element.
			if (!Assign(atom, host)) {
				throw new ArgumentException("Atom " + atom.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="LzwParametersElement"/> based on a <see cref="DictAtom"/> stored in the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject" /> to use.</param>
		public LzwParametersElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("IndirectObject " + obj.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="LzwParametersElement"/> inside the same <see cref="IndirectObject"/> as an existing element.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element" />.</param>
		/// <param name="options"><see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions"/> to use when creating the object.</param>
		public LzwParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// With Default the Indirect flag keeps whatever the base class set; Create then uses
			// it.
			Create(relation.Host);
		}
		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		/// <returns>A new <see cref="WebAlvetor.ABCpdf13.Elements.Element"/> initialized to the same
		/// value as the instance.</returns>
		public override object Clone() {
			return Element.Clone<LzwParametersElement>(this, Indirect);
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry) {
			case "Predictor": return PDFVersion.PDF10;
			// An absent Colors counts as 1; values up to 4 need only PDF 1.0, so Colors 5 reports
			// PDF 1.3.
			case "Colors": return (EntryColors ?? 1) <= 4 ? PDFVersion.PDF10 : PDFVersion.PDF13;
			// An absent BitsPerComponent counts as 8; anything below 16 needs PDF 1.0, while 16 or
			// more reports PDF 1.5.
			case "BitsPerComponent": return (EntryBitsPerComponent ?? 8) < 16 ? PDFVersion.PDF10 : PDFVersion.PDF15;
			case "Columns": return PDFVersion.PDF10;
			case "EarlyChange": return PDFVersion.PDF10;
			default: return PDFVersion.None;
			}
		}
		/// <exclude/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Predictor"); // [integer] A code that selects the predictor algorithm, if any (see below).
				var entryPredictor = EntryPredictor;
				// Only 1, 2 and 10 to 15 are accepted; a missing Predictor is not reported.
				if (entryPredictor != null) switch(entryPredictor) {
				case 1:
				case 2:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
					break;
				default: validation.ReportIncorrectEntryValue(entryPredictor.ToString()); break;
				}

				validation.Start("Colors"); // [integer] The number of interleaved colour components per sample. Valid values are 1 to 4 (PDF 1.0).
				var entryColors = EntryColors;
				// A null Colors compares false, so only an explicit value below 1 is reported;
				// values above 4 pass here and instead raise the required version.
				if (entryColors < 1) validation.ReportIncorrectEntryValue(entryColors.ToString());

				validation.Start("BitsPerComponent"); // [integer] The number of bits used to represent each colour component. Valid values are 1, 2, 4, 8 (PDF 1.0), and 16 (PDF 1.5). Default value: 8.
				var entryBitsPerComponent = EntryBitsPerComponent;
				if (entryBitsPerComponent != null) switch(entryBitsPerComponent) {
				case 1:
				case 2:
				case 4:
				case 8:
				case 16:
					// A listed bit depth is still reported when Predictor is absent or at most 1,
					// so BitsPerComponent only passes together with a real predictor.
					if ((entryPredictor ?? 1) <= 1) validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString());
					break;
				default: validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString()); break;
				}

				validation.Start("Columns"); // [integer] The number of columns in the data.
				var entryColumns = EntryColumns;
				// Zero columns passes; only negative values are reported, and a null value never
				// is.
				if (entryColumns < 0) validation.ReportIncorrectEntryValue(entryColumns.ToString());

				validation.Start("EarlyChange"); // [integer] (LZW and Flate filters only) If the value is 1, the code length shall increase one code earlier; if 0, the length shall change on the next code (see implementation note 37 in Annex H). Failure to specify the correct value results in a corrupt file. Default value: 1.
				var entryEarlyChange = EntryEarlyChange;
				// Only 0 and 1 are accepted; null comparisons are false, so an absent EarlyChange
				// is not reported.
				if (entryEarlyChange < 0 || entryEarlyChange > 1) validation.ReportIncorrectEntryValue(entryEarlyChange.ToString());
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// A code that selects the predictor algorithm, if any (see below).
		/// </summary>
		public int? EntryPredictor {
			get {
				return GetNum("Predictor");
			}
			set {
				SetNum("Predictor", value);
			}
		}
		/// <summary>
		/// The number of interleaved colour components per sample. Valid values are 1 to 4 (PDF 1.0).
		/// </summary>
		public int? EntryColors {
			get {
				return GetNum("Colors");
			}
			set {
				SetNum("Colors", value);
			}
		}
		/// <summary>
		/// The number of bits used to represent each colour component. Valid values are 1, 2, 4, 8 (PDF 1.0), and 16 (PDF 1.5). Default value: 8.
		/// </summary>
		public int? EntryBitsPerComponent {
			get {
				return GetNum("BitsPerComponent");
			}
			set {
				SetNum("BitsPerComponent", value);
			}
		}
		/// <summary>
		/// The number of columns in the data.
		/// </summary>
		public int? EntryColumns {
			get {
				return GetNum("Columns");
			}
			set {
				SetNum("Columns", value);
			}
		}
		/// <summary>
		/// (LZW and Flate filters only) If the value is 1, the code length shall increase one code earlier; if 0, the length shall change on the next code (see implementation note 37 in Annex H). Failure to specify the correct value results in a corrupt file. Default value: 1.
		/// </summary>
		public int? EntryEarlyChange {
			get {
				return GetNum("EarlyChange");
			}
			set {
				SetNum("EarlyChange", value);
			}
		}

		/// <summary>
		/// Clears all the element caches.
		/// </summary>
		public override void ClearCache() {
			// This class caches nothing of its own, so only the base caches are cleared.
			base.ClearCache();
		}
	}
}
