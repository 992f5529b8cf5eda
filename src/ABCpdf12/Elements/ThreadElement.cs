/*
 * Models a dictionary with an optional type name, a required bead entry (EntryF) and an optional
 * information dictionary (EntryI). Assign accepts only dictionary atoms, so the constructors that
 * wrap an existing atom throw for anything else. The bead and information wrappers are cached in
 * fields until ClearCache. Validate checks the type name, requires the bead and expects it to be
 * an indirect object, then validates the information dictionary if present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class ThreadElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BeadElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryI;
		public ThreadElement(): base() { Indirect = true; }
		public ThreadElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public ThreadElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public ThreadElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Atom is only tested after base.Assign succeeds, because &amp;&amp; skips the check
		/// otherwise. A non-dictionary atom makes this return false, which the constructors turn
		/// into ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Clone<ThreadElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the EntryF key is added as required; the type and information entries stay
			// optional.
			entries.AddRange(new string[] { am.bkh(-420757864) });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkh(-420760090)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420757864)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420743416)) result = PDFVersion.PDF10;
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string tempType = EntryType;
				// The type name is optional, so only a present value other than the accepted name
				// is reported.
				if (tempType != am.bkh(-420743994) && tempType != null) validation.ReportIncorrectEntryValue(tempType);
				validation.Start(am.bkh(-420757864));
				BeadElement tempF = EntryF;
				if (tempF == null) validation.ReportMissingRequiredEntry();
				if (tempF != null) {
					// A bead without a Ref is reported as not indirect but is still validated on
					// the next line.
					if (tempF.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					tempF.Validate(validation);
				}
				validation.Start(am.bkh(-420743416));
				DocumentInformationElement tempI = EntryI;
				if (tempI != null) tempI.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); } 
			finally { ValidationContext = null; validation.Finish(this); }
		}

		public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
		/// <summary>
		/// The getter caches on first read. The setter stores whatever SetElement returns, so the
		/// cache follows the written value.
		/// </summary>
		public BeadElement EntryF { get { if (mEntryF == null) mEntryF = GetElement<BeadElement>(am.bkh(-420757864), true, null); return mEntryF; } set { mEntryF = SetElement(am.bkh(-420757864), true, null, value); } }
		public DocumentInformationElement EntryI { get { if (mEntryI == null) mEntryI = GetElement<DocumentInformationElement>(am.bkh(-420743416), false, null); return mEntryI; } set { mEntryI = SetElement(am.bkh(-420743416), false, null, value); } }
		/// <summary>
		/// Clearing both caches forces the bead and information entries to be read again from the
		/// dictionary.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); mEntryF = null; mEntryI = null; }
	}
}
