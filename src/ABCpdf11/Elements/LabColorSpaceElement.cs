/*
 * Wraps a Lab colour space whose attributes sit in positional slot 1 of the underlying atom. Each
 * constructor either binds to existing data, throwing when that fails, or creates a new object in
 * a related element's host. Validate then checks that the attributes slot is present and valid.
 */
using System;

namespace WebAlvetor.ABCpdf11.Elements {
	public class LabColorSpaceElement : ColorSpaceElement {
		public LabColorSpaceElement() { }
		public LabColorSpaceElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(EncodedStrings.Get(-420744256));
			}
		}
		public LabColorSpaceElement(Objects.IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(EncodedStrings.Get(-420744436));
			}
		}
		public LabColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion eNVer_ = base.GetEntryVersion(entry);
			// A non-zero version from the base takes precedence; otherwise every entry, known or
			// not, is reported as PDF 1.0.
			if (eNVer_ != 0) {
				return eNVer_;
			}
			return PDFVersion.PDF10;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(EncodedStrings.Get(-420746503));
				LabColorSpaceAttributesElement eNTts_ = EntryAttributes;
				// The attributes slot is required, so a null read is reported, and the
				// null-conditional call below then skips recursion.
				if (eNTts_ == null) {
					validation.ReportMissingRequiredEntry();
				}
				eNTts_?.Validate(validation);
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public LabColorSpaceAttributesElement EntryAttributes {
			get {
				return GetElement<LabColorSpaceAttributesElement>(1, false, null);
			}
			set {
				SetElement(1, false, null, value);
			}
		}
	}
}
