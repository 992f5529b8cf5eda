/*
 * Wraps a dictionary with two required entries: a string read through EntryCreator and a name read
 * through EntrySubtype. Both are read directly from the dictionary, with no cached wrappers. The
 * parameterless constructor sets AnyEntryOK, and each other constructor chains through it before
 * adopting or creating a dictionary. Validate checks only that the two entries exist, not what
 * they contain.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class OptionalContentUsageCreatorElement : Element {

		// //////////////////////////////////////////////////////////
		// Constructors
		// //////////////////////////////////////////////////////////

		public OptionalContentUsageCreatorElement() {
			// Each other constructor chains through this(), so this flag is set before Assign or
			// Create runs.
			AnyEntryOK = true;
		}
		public OptionalContentUsageCreatorElement(Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public OptionalContentUsageCreatorElement(IndirectObject obj): this() {
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// //////////////////////////////////////////////////////////
		// Assignment and cloning
		// //////////////////////////////////////////////////////////			

		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && this.Atom is DictAtom);
		}

		public override object Clone() {
			return Clone(this, Indirect);
		}

		// //////////////////////////////////////////////////////////
		// Content
		// //////////////////////////////////////////////////////////

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Both appended keys are the ones Validate reports when missing.
			entries.AddRange(new string[]{
				am.bkh(-420791264)
				,am.bkh(-420772616)
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			if (entry == am.bkh(-420791264)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420772616)) return PDFVersion.PDF10;
			return ret;
		}

		// //////////////////////////////////////////////////////////
		// Validation
		// //////////////////////////////////////////////////////////

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{  // String "Creator".
					validation.Start(am.bkh(-420791264));
					// Any non-null string is accepted; only absence is reported.
					if (this.EntryCreator == null) validation.ReportMissingRequiredEntry();
				}
				{  // Name "Subtype".
					validation.Start(am.bkh(-420772616));
					// Unlike the group element's type check, no particular subtype name is
					// required.
					if (this.EntrySubtype == null) validation.ReportMissingRequiredEntry();
				}
			} catch (System.Exception exc) {
				validation.ReportException(this, exc);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// //////////////////////////////////////////////////////////
		// Typed entries
		// //////////////////////////////////////////////////////////

		public string EntryCreator { // Required String
			get { return GetString(am.bkh(-420791264)); }
			set { SetString(am.bkh(-420791264), value); }
		}
		public string EntrySubtype { // Required Name
			get { return GetName(am.bkh(-420772616)); }
			set { SetName(am.bkh(-420772616), value); }
		}

		// //////////////////////////////////////////////////////////

		public override void ClearCache() {
			// This class holds no cached wrappers, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
