/*
 * Wraps a requirement handler dictionary holding the Type, S and Script entries, and accepts only
 * dictionary atoms. Validation checks Type against one name and S against two, then reads Script.
 * None of its entries is cached, so every property read and write goes straight to the dictionary.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Rep class over <b>/RequirementHandler</b> dictionary.</summary>
	public class RequirementHandlerElement : Element {

		/// <summary>Default constructor.</summary>
		public RequirementHandlerElement() {
		}
		/// <summary>Construct on atom/host.</summary>
		public RequirementHandlerElement(Atom atom, IndirectObject host) : this() {
			// If Assign refuses the atom, for example a non-dictionary, construction fails with
			// ArgumentException.
			if (!Assign(atom, host))
				throw new ArgumentException(wtrans.am.bkh(-420744256));
		}
		/// <summary>Construct on IndirectObject.</summary>
		public RequirementHandlerElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(wtrans.am.bkh(-420744436));
		}
		/// <summary>Construct as related to a parent.</summary>
		public RequirementHandlerElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Explicit options set Indirect; a new dictionary is then created in the parent's
			// host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assign object to this Element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both the base binding and the dictionary test must pass.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Cloning.</summary>
		/// <returns>An object that duplicates this element.</returns>
		public override object Clone() {
			return Element.Clone<RequirementHandlerElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// S is the only key added to the required list.
			entries.AddRange(new string[] { wtrans.am.bkh(-420750033) });
		}
		/// <summary>The PDF version of this element.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take priority; the keys read by EntryType, EntryS and EntryScript map
			// to PDF10, and other keys stay Undefined.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			if (entry == wtrans.am.bkh(-420760090))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420750033))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420782440))
				return PDFVersion.PDF10;
			return version;
		}
		/// <summary>Validate, an internal method.</summary>
		/// <param name="validation">The Validation responsible.</param>
		public override void Validate(Validation validation) {
			try {
				// A false Start skips the checks, but the finally block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(wtrans.am.bkh(-420760090));
				var entryType = EntryType;
				// An absent Type passes; a present Type must equal the single accepted name.
				if (!(entryType == wtrans.am.bkh(-420790468)) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				validation.Start(wtrans.am.bkh(-420750033));
				var entryS = EntryS;
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				// S must be present and must match one of two names; a missing S is reported once,
				// as missing.
				if (!(entryS == wtrans.am.bkh(-420794639)) && !(entryS == wtrans.am.bkh(-420782443)) && entryS != null)
					validation.ReportIncorrectEntryValue(entryS);

				validation.Start(wtrans.am.bkh(-420782440));
				// Script is read inside the try, so an error while reading it goes to
				// ReportException; its value is not checked further.
				var entryScript = EntryScript;
			} catch (Exception ex) {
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

		/// <summary>Script string, optional.</summary>
		public string EntryScript {
			get {
				return GetString(wtrans.am.bkh(-420782440));
			}
			set {
				SetString(wtrans.am.bkh(-420782440), value);
			}
		}

		/// <summary>Clears internal cache. Can sometimes help memory usage.</summary>
		public override void ClearCache() {
			// This class holds no cached wrappers, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
