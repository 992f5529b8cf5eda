using System;
using System.Collections.Generic;
using System.Linq;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Acrobat 5(PDF 1.4), 6(PDF 1.5), 7(PDF 1.6), 9(PDF 1.7), X(PDF 2.n).
	/// </summary>
	/// <remarks>
	/// This element is normally fetched from the Doc via the <see cref="T:WebAlvetor.ABCpdf12.Doc.EncryptionInfo"/> element, not created directly.
	/// </remarks>
	public class StandardEncryptionElement : EncryptionElement {
		
		#region ** method: constructors

		/// <summary>
		/// Creates a new element.
		/// </summary>
		public StandardEncryptionElement() {
		}
		
		/// <summary>
		/// Wraps from an existing Atom.
		/// </summary>
		/// <param name="atom">Must be a dictionary or ArrayAtom containing a single StandardEncryption dictionary.</param>
		/// <param name="host">The Doc that contains this object.</param>
		public StandardEncryptionElement(Atom atom, IndirectObject host) : this() {
			// Assign returning false means the atom did not hold a usable dictionary, reported
			// with the code SEE:004.
			if (!Assign(atom, host)) {
				throw new ArgumentException("SEE:004");
			}
		}

		/// <summary>
		/// Wraps from an existing Atom.
		/// </summary>
		/// <param name="obj">Must be a dictionary or an Array containing a single StandardEncryption dictionary.</param>
		public StandardEncryptionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("SEE:005");
			}
		}

		/// <summary>
		/// Creates a new member linked to the the specified Doc.
		/// </summary>
		/// <param name="relation">A relation in the Doc where the member should be created.</param>
		/// <param name="options">Direct or Indirect creation options.</param>
		public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With Default, neither branch runs and the current Indirect setting is kept.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// The relation only supplies the host Doc; relation must not be null because Host is
			// read from it.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a deep clone of the member and its dictionary.
		/// </summary>
		public override object Clone() {
			return Clone<StandardEncryptionElement>(this, Indirect);
		}

		#endregion

		#region ** property: EntryR

		public int? EntryR {
			get {return GetNum(kR);}
			set {SetNum(kR, value);}
		}

		#endregion
		#region ** property: EntryO

		public string EntryO {
			get {return GetString(kO);}
			set {SetString(kO, value);}
		}

		#endregion
		#region ** property: EntryU

		public string EntryU {
			get {return GetString(kU);}
			set {SetString(kU, value);}
		}

		#endregion
		#region ** property: EntryOE

		public string EntryOE {
			get {return GetString(kOE);}
			set {SetString(kOE, value);}
		}

		#endregion
		#region ** property: EntryUE

		public string EntryUE {
			get {return GetString(kUE);}
			set {SetString(kUE, value);}
		}

		#endregion
		#region ** property: EntryP

		public int? EntryP {
			get {return GetNum(kP);}
			set {SetNum(kP, value);}
		}

		#endregion
		#region ** property: EntryPerms

		public string EntryPerms {
			get {return GetString(kPerms);}
			set {SetString(kPerms, value);}
		}

		#endregion
		#region ** property: EntryEncryptMetadata

		public bool? EntryEncryptMetadata {
			get {return GetBool(kEncryptMetadata);}
			set {SetBool(kEncryptMetadata, value);}
		}

		#endregion

		#region ** method: GetRequiredEntries

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// This list is appended after the base entries, so callers see base requirements
			// first; the list is not checked for duplicates.
			entries.AddRange(new string[] { kFilter, kR, kO, kU, kOE, kUE, kP, kPerms });
		}

		#endregion
		#region ** method: GetEntryVersion

		/// <summary>
		/// Returns the minimum PDFVersion supported by an entry (public for standardized access and testing).
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>The minimum PDFVersion supported.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version known to the base class takes precedence, so the switch below only decides
			// for entries the base leaves as Unknown.
			PDFVersion pv = base.GetEntryVersion(entry);
			if (pv != PDFVersion.Unknown) {
				return pv;
			}
			switch (entry) {
				case kFilter: return PDFVersion.PDF10;
				case kR: return PDFVersion.PDF10;
				case kO: return PDFVersion.PDF10;
				// OE, UE and Perms first appear with PDF 1.7 extension level 3, while the older
				// entries date back to PDF 1.0.
				case kOE: return PDFVersion.PDF17Extension3;
				case kU: return PDFVersion.PDF10;
				case kUE: return PDFVersion.PDF17Extension3;
				case kP: return PDFVersion.PDF10;
				case kPerms: return PDFVersion.PDF17Extension3;
				case kEncryptMetadata: return PDFVersion.PDF15;
			}
			return PDFVersion.Unknown;
		}

		#endregion

		#region ** method: Validate

		/// <summary>
		/// Validates the member, reporting fatal errors that prevent the member's dictionary from operating properly.
		/// </summary>
		/// <param name="validation">The Validation object that records any fatal errors.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start declines this member, the finally block still runs, so Finish is
				// called even though no checks were made.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);

				// ValidationContext stays set only for the duration of the checks and is cleared
				// in the finally block, even after an exception.
				ValidationContext = validation;

				validation.Start(kFilter);
				// Required.
				string entry = this.EntryFilter;
				if (entry == null) {
					validation.ReportMissingRequiredEntry();
				}
				// Check.
				if (entry != kStandard && entry != null) {
					validation.ReportIncorrectEntryValue(entry);
				}

				validation.Start(kR);
				// Required.
				int? lentry = this.EntryR;
				if (!lentry.HasValue) {
					validation.ReportMissingRequiredEntry();
				}
				// Check.
				if (lentry.HasValue) {
					// Once HasValue is true, GetValueOrDefault returns the stored number, so a
					// stored 0 is reported as out of range.
					int numEntry = lentry.GetValueOrDefault();
					// R outside 2..6 is reported as an incorrect value.
					if ((numEntry < 2) || (numEntry > 6)) {
						validation.ReportIncorrectEntryValue(lentry.ToString());
					}
				}

				validation.Start(kO);
				// Required.
				if (this.EntryO == null) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(kU);
				// Required.
				if (this.EntryU == null) {
					validation.ReportMissingRequiredEntry();
				}

				// OE, UE and Perms are read but no missing entry is reported for them here, even
				// though GetRequiredEntries lists all three as required.
				validation.Start(kOE);
				// Required when R>=5.
				string sentry = this.EntryOE;

				validation.Start(kUE);
				// Required when R>=5.
				sentry = this.EntryUE;

				validation.Start(kP);
				// Required.
				if (!this.EntryP.HasValue) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(kPerms);
				// Required when R>=5.
				sentry = this.EntryPerms;

				validation.Start(kEncryptMetadata);
				// Optional.
				bool? bentry = this.EntryEncryptMetadata;
			}
			catch (Exception x) {
				// Any exception thrown during the checks is recorded against this member instead
				// of being passed to the caller.
				validation.ReportException(this, x);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region ** method: ClearCache

		/// <summary>
		/// Clears any cached data held by the member.  This can be called to minimize the memory footprint of members that have already been manipulated.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}

		#endregion

	}
}
