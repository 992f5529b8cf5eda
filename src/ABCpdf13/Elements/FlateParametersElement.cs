using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>Strongly typed representation of a flate parameters element.</summary>
	public class FlateParametersElement : ParameterElement {
		/// <summary>Initializes a new instance of the <see cref="T:FlateParametersElement" /> class.</summary>
		public FlateParametersElement() {
		}

		/// <summary>Initializes a new instance of the <see cref="T:FlateParametersElement" /> class from an existing element.</summary>
		/// <param name="atom">The atom providing the values for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public FlateParametersElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`GRPB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FlateParametersElement" /> class from an existing element.</summary>
		/// <param name="obj">The indirect object to use when loading the element. See <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> for more details.</param>
		public FlateParametersElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`LBJRQ@PBBKB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FlateParametersElement" /> class from a relation with another element. This will add the loaded element to the PDF document even if the element has no references itself.</summary>
		/// <param name="relation">The element that is related to the element you want this constructor to load.</param>
		/// <param name="options">A value specifying whether to create a direct or indirect object. This may be one of the following: Default, Direct, Indirect.</param>
		public FlateParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>Makes a deep copy of an <see cref="T:FlateParametersElement" /> instance.</summary>
		/// <returns>A FlateParametersElement instance duplicated from another instance.</returns>
		public override object Clone() {
			return Clone<FlateParametersElement>(this, Indirect);
		}

		/// <summary>Gets the PDF version required to support the specified entry.</summary>
		/// <returns>The PDF version required to support the specified entry such as `Entry.PDF12`, or `Entry.PDF10` if there is no version information available.</returns>
		/// <param name="entry">The entry name to get version information for.</param>
		public override PDFVersion GetEntryVersion(String entry) {
			// For FlateParametersElement, the version of some entries depends on the value
			// currently stored, so the answer can change after a setter runs.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			else if (entry == "DRQ?@MKAL") version = PDFVersion.PDF10;
			else if (entry == "C@CQK@OHB") version = EntryColors.GetValueOrDefault() <= 4 ? PDFVersion.PDF10 : PDFVersion.PDF13;
			else if (entry == "@HI@JKS?CHA") version = EntryBitsPerComponent.GetValueOrDefault() < 16 ? PDFVersion.PDF10 : PDFVersion.PDF15;
			else if (entry == "CHLKLNS?HHCO") version = PDFVersion.PDF10;
			return version;
		}

		/// <summary>Checks the receiving object for correctness.</summary>
		/// <remarks>Errors detected are added to <see cref="M:Validation.Errors" /> as <see cref="T:ValidationError" /> objects.</remarks>
		/// <param name="validation">Contains the state of a validation in progress.</param>
		public override void Validate(Validation validation) { try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			this.ValidationContext = validation;

			validation.Start("DRQ?@MKAL");
			Int32? predictor = EntryPredictor;
			// Only predictor codes 1, 2 and 10 through 15 are accepted. Any other code, such as 0
			// or 3, is reported. A missing predictor is not checked.
			if (predictor != null) switch (predictor.Value) {
			case 1: case 2: case 10: case 11: case 12: case 13: case 14: case 15:
				break;
			default:
				validation.ReportIncorrectEntryValue(predictor.ToString());
				break;
			}

			validation.Start("C@CQK@OHB");
			// Colors is read with no range check.
			Int32? colors = EntryColors;

			validation.Start("@HI@JKS?CHA");
			Int32? bpc = EntryBitsPerComponent;
			if (bpc != null) switch (bpc.Value) {
			case 1: case 2: case 4: case 8: case 16:
				// A bit depth from the list passes only when a predictor is set and greater than
				// 1. With no predictor, or a predictor of 1, even 8 is reported. Values outside
				// the list, such as 3, are always reported.
				if (predictor > 1) break;
				validation.ReportIncorrectEntryValue(bpc.ToString());
				break;
			default:
				validation.ReportIncorrectEntryValue(bpc.ToString());
				break;
			}

			validation.Start("CHLKLNS?HHCO");
			Int32? columns = EntryColumns;
			// Only negative column counts are reported, so 0 passes, and null passes because the
			// comparison is false.
			if (columns < 0) validation.ReportIncorrectEntryValue(columns.ToString());

		} catch (Exception e) {
			// Exceptions are recorded against this element, and validation of the surrounding
			// structure continues.
			validation.ReportException(this, e);
		} finally {
			this.ValidationContext = null;
			validation.Finish(this);
		} }

		/// <summary>Gets/sets a code that selects the filter to used to make data predictable before flatting (or functions after unflateing) (PDF 1.0, OPTIONAL; default: 1).</summary>
		/// <value>An integer value if the element is set or null.</value>
		public Int32? EntryPredictor {
			get { return GetNum("DRQ?@MKAL"); }
			set { SetNum("DRQ?@MKAL", value); }
		}

		/// <summary>Gets/sets the number of interleaved colour components per sample (PDF 1.0, OPTIONAL; default: 1).</summary>
		/// <value>An integer value if the element is set or null.</value>
		public Int32? EntryColors {
			get { return GetNum("C@CQK@OHB"); }
			set { SetNum("C@CQK@OHB", value); }
		}

		/// <summary>Gets/sets the number of bits used to represent each colour component in a sample (one of: 1,2,4,8 or 16) (PDF 1.0, OPTIONAL; default: 8).</summary>
		/// <value>An integer value if the element is set or null.</value>
		public Int32? EntryBitsPerComponent {
			get { return GetNum("@HI@JKS?CHA"); }
			set { SetNum("@HI@JKS?CHA", value); }
		}

		/// <summary>Gets/sets the number of columns in a row of data to predict (PDF 1.0, OPTIONAL; default 1).</summary>
		/// <value>An integer value if the element is set or null.</value>
		public Int32? EntryColumns {
			get { return GetNum("CHLKLNS?HHCO"); }
			set { SetNum("CHLKLNS?HHCO", value); }
		}

		/// <summary>Clears any cached data.</summary>
		public override void ClearCache() {
			// There are no cached element fields at this level, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
