/*
 * Wraps a rendition dictionary, and Assign accepts it only when the bound atom is a dictionary.
 * Validation checks the Type and S names against fixed values and reads the N string. It then
 * recurses into the MH and BE entries, each of which the getters build as a RenditionMhBeElement.
 * Only the MH and BE wrappers are cached; the name and string entries are read from the dictionary
 * on every access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Rep class over <b>/Rendition</b> dictionary.</summary>
	public class RenditionElement : Element {

		/// <summary>Default constructor.</summary>
		public RenditionElement() {
		}
		/// <summary>Construct on atom/host.</summary>
		public RenditionElement(Atom atom, IndirectObject host) : this() {
			// Throws when Assign rejects the atom, for example an atom that is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(wtrans.am.bkh(-420744256));
		}
		/// <summary>Construct on IndirectObject.</summary>
		public RenditionElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(wtrans.am.bkh(-420744436));
		}
		/// <summary>Construct as related to a parent.</summary>
		public RenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Explicit options set Indirect and Default leaves it unchanged; a new dictionary is
			// then created in the parent's host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assign object to this Element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// base.Assign runs first, so Atom is set before the type test; a non-dictionary atom
			// makes the call return false even though binding succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Cloning.</summary>
		/// <returns>An object that duplicates this element.</returns>
		public override object Clone() {
			return Element.Clone<RenditionElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the S key is added as required; Type, N, MH and BE stay optional.
			entries.AddRange(new string[] { wtrans.am.bkh(-420750033) });
		}
		/// <summary>The PDF version of this element.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take priority; the five keys this class reads map to PDF10, and all
			// other keys return the base result.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			if (entry == wtrans.am.bkh(-420760090))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420750033))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420743424))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420798076))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420745700))
				return PDFVersion.PDF10;
			return version;
		}
		/// <summary>Validate, an internal method.</summary>
		/// <param name="validation">The Validation responsible.</param>
		public override void Validate(Validation validation) {
			try {
				// A false Start skips all checks, yet the finally block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				Element element;

				validation.Start(wtrans.am.bkh(-420760090));
				var entryType = EntryType;
				// Type may be absent; if it is present it must equal one fixed name, and any other
				// value is reported.
				if (!(entryType == wtrans.am.bkh(-420744114)) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				validation.Start(wtrans.am.bkh(-420750033));
				var entryS = EntryS;
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				// S must be present and must equal one of two names; a missing S gives one
				// missing-entry report and no value report.
				if (!(entryS == wtrans.am.bkh(-420793160)) && !(entryS == wtrans.am.bkh(-420793167)) && entryS != null)
					validation.ReportIncorrectEntryValue(entryS);

				validation.Start(wtrans.am.bkh(-420743424));
				// N is read inside the try, so an error while reading it is reported by the catch
				// below.
				var entryN = EntryN;

				validation.Start(wtrans.am.bkh(-420798076));

				// MH and BE are validated only when present, each as a nested element.
				element = EntryMH;
				if (element != null)
					element.Validate(validation);

				validation.Start(wtrans.am.bkh(-420745700));

				element = EntryBE;
				if (element != null)
					element.Validate(validation);
			} catch (Exception ex) {
				// The exception is recorded against this rendition, and the method returns after
				// the finally block clears the context and calls Finish.
				validation.ReportException(this, ex);
				return;
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>Type name, optional.</summary>
		public string EntryType {
			get {
				return GetName(wtrans.am.bkh(-420760090));
			}
			set {
				SetName(wtrans.am.bkh(-420760090), value);
			}
		}

		/// <summary>S name, required.</summary>
		public string EntryS {
			get {
				return GetName(wtrans.am.bkh(-420750033));
			}
			set {
				SetName(wtrans.am.bkh(-420750033), value);
			}
		}

		/// <summary>N string, optional.</summary>
		public string EntryN {
			get {
				return GetString(wtrans.am.bkh(-420743424));
			}
			set {
				SetString(wtrans.am.bkh(-420743424), value);
			}
		}

		/// <summary>MH element, optional.</summary>
		public Element EntryMH {
			get {
				// The getter always builds a RenditionMhBeElement, while the setter stores any
				// Element; the same holds for BE below.
				if (mEntryMH == null)
					mEntryMH = GetElement<RenditionMhBeElement>(wtrans.am.bkh(-420798076), false, null);
				return mEntryMH;
			}
			set {
				mEntryMH = SetElement<Element>(wtrans.am.bkh(-420798076), false, null, value);
			}
		}

		/// <summary>BE element, optional.</summary>
		public Element EntryBE {
			get {
				if (mEntryBE == null)
					mEntryBE = GetElement<RenditionMhBeElement>(wtrans.am.bkh(-420745700), false, null);
				return mEntryBE;
			}
			set {
				mEntryBE = SetElement<Element>(wtrans.am.bkh(-420745700), false, null, value);
			}
		}

		/// <summary>Clears internal cache. Can sometimes help memory usage.</summary>
		public override void ClearCache() {
			// The MH and BE wrappers are reset, so the next read rebuilds them from the
			// dictionary.
			base.ClearCache();
			mEntryMH = null;
			mEntryBE = null;
		}

		/// <summary>MH element, optional.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMH;
		/// <summary>BE element, optional.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryBE;
	}
}
