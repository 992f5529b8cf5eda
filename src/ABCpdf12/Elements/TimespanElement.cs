/*
 * Models a dictionary with an optional type name, a required S name and a required real value,
 * EntryV. Nothing is cached: each accessor reads the dictionary on every call, so ClearCache only
 * defers to the base. Assign rejects non-dictionary atoms. Validate checks the type name, requires
 * S and limits it to one accepted value, then requires V to be present.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class TimespanElement : Element {
		/// <summary>
		/// Unlike the text elements, no Indirect default is set here.
		/// </summary>
		public TimespanElement() { }
		public TimespanElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public TimespanElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public TimespanElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Succeeds only when the base assigns and the atom is a dictionary; the wrapping
		/// constructors throw otherwise.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Clone<TimespanElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// S and V are required; the type name is not.
			entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420746856) });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkh(-420760090)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420750033)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746856)) result = PDFVersion.PDF10;
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string tempType = EntryType;
				if (tempType != am.bkh(-420790437) && tempType != null) validation.ReportIncorrectEntryValue(tempType);
				validation.Start(am.bkh(-420750033));
				string tempS = EntryS;
				if (tempS == null) validation.ReportMissingRequiredEntry();
				// A present S other than the accepted name is reported; null was handled by the
				// missing-entry report above.
				if (tempS != am.bkh(-420750033) && tempS != null) validation.ReportIncorrectEntryValue(tempS);
				validation.Start(am.bkh(-420746856));
				// Only presence is checked, so any real value, including zero or a negative one,
				// passes.
				if (!EntryV.HasValue) validation.ReportMissingRequiredEntry();
			}
			catch (Exception x) { validation.ReportException(this, x); } 
			finally { ValidationContext = null; validation.Finish(this); }
		}

		public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
		public string EntryS { get { return GetName(am.bkh(-420750033)); } set { SetName(am.bkh(-420750033), value); } }
		/// <summary>
		/// Validate treats a null result from this getter as a missing entry.
		/// </summary>
		public double? EntryV { get { return GetReal(am.bkh(-420746856)); } set { SetReal(am.bkh(-420746856), value); } }
		public override void ClearCache() { base.ClearCache(); }
	}
}
