/*
 * Models a dictionary whose only entry handled here is an optional type name, and Validate reports
 * any present value other than one accepted name. Assign accepts dictionary atoms only, and the
 * parameterless constructor leaves Indirect at the base default. The accessor reads the dictionary
 * on each call, so ClearCache has nothing extra to reset.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class TransformParametersElement : Element {
		public TransformParametersElement() { }
		public TransformParametersElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public TransformParametersElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public TransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Returns false for any non-dictionary atom; the wrapping constructors turn that into
		/// ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Clone<TransformParametersElement>(this, Indirect); }

		/// <summary>
		/// Only the type key gets a version here (PDF10); other keys keep the base result.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkh(-420760090)) result = PDFVersion.PDF10;
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string tempType = EntryType;
				// An absent type is accepted; only a present value other than the one accepted
				// name is reported.
				if (tempType != am.bkh(-420791161) && tempType != null) validation.ReportIncorrectEntryValue(tempType);
			}
			catch (Exception x) { validation.ReportException(this, x); } 
			finally { ValidationContext = null; validation.Finish(this); }
		}

		public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
		public override void ClearCache() { base.ClearCache(); }
	}
}
