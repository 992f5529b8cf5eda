/*
 * Wraps an annotation dictionary and reads or writes each of its own entries through the base
 * GetBool, GetName and GetString helpers. None of these entries are cached. GetRequiredEntries and
 * GetEntryVersion both ask the base class first and only add to its answer. Validate lets the base
 * class check the inherited entries, then visits this class's entries in a fixed order, reporting
 * a missing or unexpected subtype. Any exception from reading an entry is reported through
 * ReportException rather than thrown.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class TextAnnotationElement : MarkupAnnotationElement {
		/// <summary>
		/// The other constructors chain here, so each one starts indirect unless its options say
		/// otherwise.
		/// </summary>
		public TextAnnotationElement(): base() { Indirect = true; }
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, so an instance built this way is
		/// always assigned.
		/// </summary>
		public TextAnnotationElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public TextAnnotationElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// CreationOptions.Default keeps the indirect default from this(); only Indirect or Direct
		/// override it. relation.Host is read, so relation must not be null.
		/// </summary>
		public TextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// The clone keeps this element's current Indirect setting.
		/// </summary>
		public override object Clone() { return Clone<TextAnnotationElement>(this, Indirect); }

		/// <summary>
		/// Appends two keys to the base list: the one Validate checks through EntrySubtype and the
		/// one EntryStateModel uses.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420787914) });
		}

		/// <summary>
		/// A base answer other than None wins. Otherwise known keys map to 1.0, 1.5 or 1.6, and an
		/// unknown key stays None. For example, the EntryStateModel key gives PDF15 unless the base
		/// already reports a version for it.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkh(-420772616)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420797895)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420805212)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420786117)) result = PDFVersion.PDF15;
			else if (entry == am.bkh(-420787914)) result = PDFVersion.PDF15;
			else if (entry == am.bkh(-420746532)) result = PDFVersion.PDF16;
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				// If Start declines, the method returns early, but the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only after base.Validate returns, kept for this class's checks, and cleared
				// again in finally.
				ValidationContext = validation;
				// Each Start names the entry that the reads and reports after it belong to.
				validation.Start(am.bkh(-420772616));
				string tempSubtype = EntrySubtype;
				if (tempSubtype == null) validation.ReportMissingRequiredEntry();
				// A present subtype must equal one fixed value. Null is excluded because it was
				// already reported as missing just above.
				if (tempSubtype != am.bkh(-420758265) && tempSubtype != null) validation.ReportIncorrectEntryValue(tempSubtype);
				validation.Start(am.bkh(-420797895));
				// The remaining entries are optional and are only read, so a read that throws ends
				// up in the catch below.
				bool? tempOpen = EntryOpen;
				validation.Start(am.bkh(-420805212));
				string tempName = EntryName;
				validation.Start(am.bkh(-420786117));
				string tempState = EntryState;
				validation.Start(am.bkh(-420787914));
				string tempStateModel = EntryStateModel;
				validation.Start(am.bkh(-420746532));
				string tempIT = EntryIT;
			}
			catch (Exception x) { validation.ReportException(this, x); } 
			finally { ValidationContext = null; validation.Finish(this); }
		}

		public bool? EntryOpen { get { return GetBool(am.bkh(-420797895)); } set { SetBool(am.bkh(-420797895), value); } }
		public string EntryName { get { return GetName(am.bkh(-420805212)); } set { SetName(am.bkh(-420805212), value); } }
		public string EntryState { get { return GetString(am.bkh(-420786117)); } set { SetString(am.bkh(-420786117), value); } }
		public string EntryStateModel { get { return GetString(am.bkh(-420787914)); } set { SetString(am.bkh(-420787914), value); } }
		/// <summary>
		/// Overrides the inherited accessor and reads and writes the value as a name.
		/// </summary>
		public override string EntryIT { get { return GetName(am.bkh(-420746532)); } set { SetName(am.bkh(-420746532), value); } }
		/// <summary>
		/// No entry here is cached, so only the base cache has anything to clear.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); }
	}
}
