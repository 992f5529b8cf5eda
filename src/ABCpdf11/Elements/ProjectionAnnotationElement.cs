/*
 * Wraps a PDF annotation dictionary whose Subtype must be "Projection", exposing its IT name entry
 * and adding version and validation rules on top of the markup annotation base. Constructors
 * either attach to an existing atom or indirect object, throwing ArgumentException when Assign
 * rejects it, or create a fresh object in the host of a related element. Validate checks Subtype
 * and hands exceptions to the validation's ReportException. GetEntryVersion lets the base class
 * answer first and only falls back to this class's table.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements { 


 public class ProjectionAnnotationElement : MarkupAnnotationElement {

		#region Constructors
		public ProjectionAnnotationElement() {
			// New instances default to indirect; only CreationOptions.Direct in the relation
			// constructor turns this off.
			Indirect = true;
		}

		public ProjectionAnnotationElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Invalid element dictionary");
			}
		}

		public ProjectionAnnotationElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException("Invalid element indirect object");
			}
		}

		public ProjectionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// CreationOptions.Default matches neither branch, so Indirect keeps the true set by
			// this().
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
			// A base answer other than Unknown wins, so the switch only covers entries the base
			// class does not know.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) {
				return result;
			}
			switch (entry) {
				case "Subtype": return PDFVersion.PDF17Extension3;
				case "IT": return PDFVersion.PDF16;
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
				// A missing Subtype is reported once here; the null check in the default case
				// keeps it from also being flagged as incorrect.
				if (entrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				switch (entrySubtype) {
					case "Projection": break;
					default:
						if (entrySubtype!=null)
						validation.ReportIncorrectEntryValue(entrySubtype);
						break;
				}

				validation.Start("IT");
				var entryIT = EntryIT;
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				// Runs even when Start returns false, so the context is cleared and Finish is
				// called on every path.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entries
		/// <summary>
		/// (Optional) A name specifying the projection's intent (see Table 177 in the PDF specification).
		/// </summary>
		public string EntryIT {
			get {
				return GetName("IT");
			}
			set {
				SetName("IT", value);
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
