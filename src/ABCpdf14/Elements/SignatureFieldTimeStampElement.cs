/*
 * Wraps a dictionary atom with two entries, a string read by EntryURL and a number read by
 * EntryFf. It follows the same bind, create, clone and validate pattern as the other elements, but
 * neither entry gets a value check and no wrapper is cached.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	public class SignatureFieldTimeStampElement : Element {
		/// <summary>
		/// Sets nothing, so Indirect keeps the base default. CreationOptions.Default therefore does
		/// not force an indirect object here, as it does for the lock and seed value elements.
		/// </summary>
		public SignatureFieldTimeStampElement() {

		}
		public SignatureFieldTimeStampElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public SignatureFieldTimeStampElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		public SignatureFieldTimeStampElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<SignatureFieldTimeStampElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Both keys are listed as required, alongside whatever the base class listed.
			entries.AddRange(new string[]{am.bkh(-420745529), am.bkh(-420745576)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.PDF10)
				return v;
			// Both keys give PDF10, the same as an unlisted key, unless the base already returned
			// something else.
			if (entry == am.bkh(-420745529))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420745576))
				v = PDFVersion.PDF10;
			return v;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				// test the base class
				base.Validate(validation);
				ValidationContext = validation;
				// Neither entry is value-checked. A read that throws is reported through the
				// catch, and the finally still calls Finish.
				validation.Start(am.bkh(-420745529));
				// the URL
				string url = EntryURL;
				validation.Start(am.bkh(-420745576));
				// the flags
				int? ff = EntryFf;
				// done
			}
			catch (Exception e) {
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// key accessors
		public string EntryURL {
			get {
				return GetString(am.bkh(-420745529));
			}
			set {
				SetString(am.bkh(-420745529), value);
			}
		}
		public int? EntryFf {
			get {
				return GetNum(am.bkh(-420745576));
			}
			set {
				SetNum(am.bkh(-420745576), value);
			}
		}
		// cache manager
		public override void ClearCache() {
			// This class caches no wrappers, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
