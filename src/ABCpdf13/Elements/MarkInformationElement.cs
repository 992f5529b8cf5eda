using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// MarkInformationElement can hold a Mark Information dictionary.
	/// As defined in 14.8.2.1 Use of Tagged PDF.
	/// </summary>
	public class MarkInformationElement : Element {
		/// <summary>
		/// Create empty MarkInformationElement.
		/// </summary>
		public MarkInformationElement() { }

		/// <summary>
		/// Create MarkInformationElement by wrapping atom.
		/// </summary>
		/// <param name="atom">the atom to wrap</param>
		/// <param name="host">the host</param>
		public MarkInformationElement(Atom atom, IndirectObject host) : this() {
			// A false Assign means the atom is not a dictionary or the base wrapper refused it;
			// the constructor throws rather than leave an unusable element.
			if (!Assign(atom, host)) {
				 throw new ArgumentException(S.TO_WRAPPER_ELEMENT);
			}
		}

		/// <summary>
		/// Create MarkInformationElement with an IndirectObject wrapper.
		/// "Mark information dictionary" is the default entry name.
		/// </summary>
		/// <param name="obj">the object</param>
		public MarkInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				 throw new ArgumentException(S.TO_ELEMENT_WRAPPER_INDIRECT);
			}
		}

		/// <summary>
		/// Create MarkInformationElement. 
		/// "Mark information dictionary" is the default entry name.
		/// </summary>
		/// <param name="relation">dictionary to create in</param>
		/// <param name="options">creation options</param>
		public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect as the parameterless constructor set it; only an explicit
			// Indirect or Direct option overrides it before Create runs.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assign succeeds only when the wrapped atom is a dictionary, so entry accessors can
			// rely on a DictAtom.
			return (base.Assign(atom, host) && (Atom as DictAtom) != null);
		}

		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<MarkInformationElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the earliest PDF version in which the specified entry is defined.
		/// </summary>
		/// <param name="entry">the entry name</param>
		/// <returns>the PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry) {

			// Entries known to the base class take precedence; this switch only answers for
			// entries specific to this dictionary and leaves Unknown for any other name.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) {
				return ret;
			}

			switch (entry) {
				case S.Marked:
				ret = PDFVersion.PDF10;
				break;
				case S.UserProperties:
				ret = PDFVersion.PDF16;
				break;
				case S.Suspects:
				// Flags combine here: Suspects was introduced in 1.6 and is marked deprecated in
				// 2.0, so callers must test bits rather than compare for equality.
				ret = PDFVersion.PDF16 | PDFVersion.PDF20Deprecated;
				break;
			}

			return ret;
		}

		/// <summary>
		/// Checks the element for compliance with PDF standards.
		/// </summary>
		/// <param name="validation">where validation info is recorded</param>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be checked again, so the early
				// return still passes through finally and Finish.
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);

				// ValidationContext is set only for the duration of this pass and is cleared in
				// finally even when an entry read throws.
				ValidationContext = validation;

				validation.Start(S.Marked);
				// Reading each entry after Start lets any parse error be reported against that
				// entry name; the values themselves carry no further rule.
				bool? vMarked = EntryMarked;

				validation.Start(S.UserProperties);
				bool? vUserProperties = EntryUserProperties;

				validation.Start(S.Suspects);
				bool? vSuspects = EntrySuspects;

			}
			catch (Exception ex) {
				// Exceptions are recorded in the validation rather than rethrown, so one bad entry
				// does not abort checking of the whole document.
				validation.ReportException(this, ex);
			}
			finally {
		  ValidationContext = null;
		  validation.Finish(this);
			}
		}

		/// <summary>
		/// Entry "Marked".
		/// A flag indicating whether the document conforms to Tagged PDF conventions.
		/// Standard.
		/// </summary>
		public bool? EntryMarked {
			get {
				return GetBool(S.Marked);
			}
			set {
				SetBool(S.Marked, value);
			}
		}

		/// <summary>
		/// Entry "UserProperties".
		/// A flag indicating whether the document contains user properties
		/// to support preservation as described in 14.8.5.3 Attribute Revision Preservation.
		/// Standard.
		/// </summary>
		public bool? EntryUserProperties {
			get {
				return GetBool(S.UserProperties);
			}
			set {
				SetBool(S.UserProperties, value);
			}
		}

		/// <summary>
		/// Entry "Suspects".
		/// A flag indicating whether the document contains tag suspect.
		/// Deprecated in 2.0.
		/// </summary>
		public bool? EntrySuspects {
			get {
				return GetBool(S.Suspects);
			}
			set {
				SetBool(S.Suspects, value);
			}
		}

		/// <inheritdoc/>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
