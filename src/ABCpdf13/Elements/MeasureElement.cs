using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// MeasureElement can hold a Measure dictionary.
	/// As defined in 12.9 Measurement Properties.
	/// </summary>
	public class MeasureElement : Element {
		/// <summary>
		/// Create empty MeasureElement.
		/// </summary>
		public MeasureElement() { }

		/// <summary>
		/// Create MeasureElement by wrapping atom.
		/// </summary>
		/// <param name="atom">the atom to wrap</param>
		/// <param name="host">the host</param>
		public MeasureElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				 throw new ArgumentException(S.TO_WRAPPER_ELEMENT);
			}
		}

		/// <summary>
		/// Create MeasureElement with an IndirectObject wrapper.
		/// "Measure Dictionary" is the default entry name.
		/// </summary>
		/// <param name="obj">the object</param>
		public MeasureElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				 throw new ArgumentException(S.TO_ELEMENT_WRAPPER_INDIRECT);
			}
		}

		/// <summary>
		/// Create MeasureElement. 
		/// "Measure Dictionary" is the default entry name.
		/// </summary>
		/// <param name="relation">dictionary to create in</param>
		/// <param name="options">creation options</param>
		public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			// Only dictionary atoms are accepted as measure dictionaries.
			return (base.Assign(atom, host) && (Atom as DictAtom) != null);
		}

		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<MeasureElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the earliest PDF version in which the specified entry is defined.
		/// </summary>
		/// <param name="entry">the entry name</param>
		/// <returns>the PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) {
				return ret;
			}

			switch (entry) {
				case S.Type:
				case S.Subtype:
				ret = PDFVersion.PDF10;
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
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(S.Type);
				string vType = EntryType;
				// Type is optional: only a present value other than Measure is reported.
				if (!(vType == S.Measure) && vType != null) {
					validation.ReportIncorrectEntryValue(vType);
				}

				validation.Start(S.Subtype);
				string vSubtype = EntrySubtype;
				// Subtype must be RL or GEO when present; an absent Subtype is not reported here.
				if (!(vSubtype == S.RL) && !(vSubtype == S.GEO) && vSubtype != null) {
					validation.ReportIncorrectEntryValue(vSubtype);
				}

			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
		  ValidationContext = null;
		  validation.Finish(this);
			}
		}

		/// <summary>
		/// Entry "Type".
		/// The type of PDF object that this dictionary describes; 
		/// if present, shall be Measure for a measure dictionary.
		/// Optional.
		/// </summary>
		public string EntryType {
			get {
				return GetName(S.Type);
			}
			set {
				SetName(S.Type, value);
			}
		}

		/// <summary>
		/// Entry "Subtype".
		/// A name representing the subtype of the measure dictionary to be used.
		/// Standard.
		/// </summary>
		public string EntrySubtype {
			get {
				return GetName(S.Subtype);
			}
			set {
				SetName(S.Subtype, value);
			}
		}

		/// <inheritdoc/>
		public override void ClearCache() {
			// No entries are cached by this class, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
