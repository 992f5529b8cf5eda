/*
 * Models an action dictionary whose EntryS must equal one fixed name and which has a required D
 * entry and optional F and B entries. EntryD and EntryB are polymorphic: either may hold a number,
 * EntryD may also hold a string, and otherwise they are read as a ThreadElement or a BeadElement.
 * All three wrappers are cached in fields and reset by ClearCache. Validate checks the base
 * entries, then S, F, D and B in that order, descending into each child that is present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class ThreadActionElement : ActionElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryB;
		/// <summary>
		/// Unlike most elements here, Indirect is not forced, so the base default applies.
		/// </summary>
		public ThreadActionElement() { }
		public ThreadActionElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public ThreadActionElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public ThreadActionElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone() { return Clone<ThreadActionElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Requires the S key and the D key on top of the base list; F and B stay optional.
			entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420743909) });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkh(-420750033)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420757864)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420743909)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420754515)) result = PDFVersion.PDF10;
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420750033));
				string tempS = EntryS;
				if (tempS == null) validation.ReportMissingRequiredEntry();
				// Only one value of S is accepted. Null is excluded since it was already reported
				// as missing.
				if (tempS != am.bkh(-420743994) && tempS != null) validation.ReportIncorrectEntryValue(tempS);
				validation.Start(am.bkh(-420757864));
				FileSpecificationElement tempF = EntryF;
				// An absent F is skipped; a present one is validated within this same validation
				// pass.
				if (tempF != null) tempF.Validate(validation);
				validation.Start(am.bkh(-420743909));
				Element tempD = EntryD;
				if (tempD != null && tempD.Atom is NumAtom) { double num = ((NumAtom)tempD.Atom).Num; }
				if (tempD != null && tempD.Atom is StringAtom) { string text = ((StringAtom)tempD.Atom).Text; }
				// Whatever D resolved to, whether number, string or thread, is validated as an
				// element.
				if (tempD != null && tempD != null) tempD.Validate(validation);
				validation.Start(am.bkh(-420754515));
				Element tempB = EntryB;
				if (tempB != null && tempB.Atom is NumAtom) { double num = ((NumAtom)tempB.Atom).Num; }
				if (tempB != null && tempB != null) tempB.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); } 
			finally { ValidationContext = null; validation.Finish(this); }
		}

		public FileSpecificationElement EntryF { get { if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory); return mEntryF; } set { mEntryF = SetElement(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); } }
		/// <summary>
		/// The getter resolves the raw entry with Host.Resolve only to decide its kind. For numbers
		/// and strings it wraps the unresolved atom, so a reference to a number stays a reference.
		/// Anything else is requested as a ThreadElement. An absent entry caches nothing, so each
		/// later read tries again. The setter tests value.Atom: numbers and strings go through the
		/// autodetect factory with the flag false, a ThreadElement with the flag true and no
		/// factory, other elements with true and the autodetect factory, and null is passed on with
		/// no factory.
		/// </summary>
		public Element EntryD { get { if (mEntryD == null) { Atom atom = DictAtom[am.bkh(-420743909)]; Atom child = Host.Resolve(atom); if (child != null) { if (child is NumAtom) mEntryD = new Element(atom, Host); else if (child is StringAtom) mEntryD = new Element(atom, Host); else mEntryD = GetElement<ThreadElement>(am.bkh(-420743909), true, null); } } return mEntryD; } set { if (value != null && value.Atom is NumAtom) mEntryD = SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value); else if (value != null && value.Atom is StringAtom) mEntryD = SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value); else if (value is ThreadElement) mEntryD = SetElement<ThreadElement>(am.bkh(-420743909), true, null, value as ThreadElement); else if (value != null) mEntryD = SetElement(am.bkh(-420743909), true, ElementFactories.AutodetectFactory, value); else mEntryD = SetElement<Element>(am.bkh(-420743909), false, null, null); } }
		/// <summary>
		/// Same scheme as EntryD without the string case. A resolved number is wrapped as its raw
		/// atom; anything else is requested as a BeadElement.
		/// </summary>
		public Element EntryB { get { if (mEntryB == null) { Atom atom = DictAtom[am.bkh(-420754515)]; Atom child = Host.Resolve(atom); if (child != null) { if (child is NumAtom) mEntryB = new Element(atom, Host); else mEntryB = GetElement<BeadElement>(am.bkh(-420754515), true, null); } } return mEntryB; } set { if (value != null && value.Atom is NumAtom) mEntryB = SetElement<Element>(am.bkh(-420754515), false, ElementFactories.AutodetectFactory, value); else if (value is BeadElement) mEntryB = SetElement<BeadElement>(am.bkh(-420754515), true, null, value as BeadElement); else if (value != null) mEntryB = SetElement(am.bkh(-420754515), true, ElementFactories.AutodetectFactory, value); else mEntryB = SetElement<Element>(am.bkh(-420754515), false, null, null); } }
		/// <summary>
		/// Resetting all three caches makes the next reads resolve F, D and B again from the
		/// dictionary.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); mEntryF = null; mEntryD = null; mEntryB = null; }
	}
}
