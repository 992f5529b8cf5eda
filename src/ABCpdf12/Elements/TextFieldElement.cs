/*
 * Extends a field element with one optional real-valued entry, EntryDataPrep. When the base class
 * reports no version for that entry's key, it is tagged PDF17Extension3. Validate runs the base
 * checks first and then reads the entry, so a value that fails to read surfaces through
 * ReportException.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class TextFieldElement : FieldElement {
		/// <summary>
		/// Starts indirect, and every other constructor chains here.
		/// </summary>
		public TextFieldElement() : base() { Indirect = true; }
		public TextFieldElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public TextFieldElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public TextFieldElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone() { return Clone<TextFieldElement>(this, Indirect); }

		/// <summary>
		/// Only the EntryDataPrep key gets a version here. Every other key keeps the base result,
		/// including None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkh(-420787929)) result = PDFVersion.PDF17Extension3;
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420787929));
				// The value is not range-checked; reading it is the whole check.
				double? tempDataPrep = EntryDataPrep;
			}
			catch (Exception x) { validation.ReportException(this, x); } 
			finally { ValidationContext = null; validation.Finish(this); }
		}

		public double? EntryDataPrep { get { return GetReal(am.bkh(-420787929)); } set { SetReal(am.bkh(-420787929), value); } }
		public override void ClearCache() { base.ClearCache(); }
	}
}
