using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements { 


 /// <summary>
 /// Typed view of a printer's mark annotation. It has no cached fields, so ClearCache only defers
 /// to the base class.
 /// </summary>
 public class PrintersMarkAnnotationElement : AnnotationElement {

		#region Constructors
		public PrintersMarkAnnotationElement() {
			Indirect = true;
		}

		public PrintersMarkAnnotationElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Invalid element dictionary");
			}
		}

		public PrintersMarkAnnotationElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException("Invalid element indirect object");
			}
		}

		public PrintersMarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		#endregion

		#region Dispose
		#endregion

		#region Clone
		/// <summary>
		/// Returns a deep copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance</returns>
		public override object Clone() {
			return Clone(this, Indirect);
		}
		#endregion

		#region Shared
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Subtype" });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) {
				return result;
			}
			switch (entry) {
				case "Subtype": return PDFVersion.PDF10;
				case "MN": return PDFVersion.PDF10;
				default: return PDFVersion.Unknown;
			}
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				var context = ValidationContext = validation;

				validation.Start("Subtype");
				var entrySubtype = EntrySubtype;
				if (entrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				switch (entrySubtype) {
					case "PrinterMark": break;
					default:
						if (entrySubtype!=null)
						validation.ReportIncorrectEntryValue(entrySubtype);
						break;
				}

				// MN is read only so that a conversion failure inside the property is caught and
				// reported; any name is accepted.
				validation.Start("MN");
				var entryMN = EntryMN;
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>
		/// (Optional) An arbitrary label string identifying the form that this printer's mark annotation represents. To avoid the risk of name collisions between different PDF producers, MN should begin with International Registration of Marks (IRMA) registration number for the producer. If MN is not known, the MN entry shall not be present.
		/// </summary>
		public string EntryMN {
			get {
				return GetName("MN");
			}
			set {
				SetName("MN", value);
			}
		}
		#endregion

		#endregion

		#region Internal
		public override void ClearCache() {
			base.ClearCache();
		}
		#endregion
	}
}
