/*
 * Exposes typed get/set properties over the entries of an encryption dictionary element, reports
 * which PDF version introduced each entry, and validates required entries and their values. Each
 * property reads and writes through the inherited GetNum, GetString or GetBool helpers under a
 * fixed key. Validate checks the entries in a fixed order, calling validation.Start with an
 * entry's key before checking that entry.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	public class StandardEncryptionElement : EncryptionElement {
		public StandardEncryptionElement() {
		}
		public StandardEncryptionElement(Atom atom, IndirectObject host)
			: this() {
			// Assign returning false means the atom could not be taken on, so construction fails
			// rather than leaving an empty element.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public StandardEncryptionElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default leaves Indirect at whatever the parameterless constructor set; only the two
			// explicit options override it.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			else if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// The new element is created in the same host as relation, so relation must not be
			// null.
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<StandardEncryptionElement>(this, Indirect);
		}
		/// <summary>
		/// Appends eight keys to whatever the base class already requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkh(-420792930),
				am.bkh(-420750981),
				am.bkh(-420747089),
				am.bkh(-420743917),
				am.bkh(-420785228),
				am.bkh(-420785235),
				am.bkh(-420773322),
				am.bkh(-420746322)
			});
		}
		/// <summary>
		/// The base class answers first; only when it returns zero is the entry matched here. It
		/// switches on length to avoid string comparisons. For example, "P" has length 1 and yields
		/// PDF10, while any unmatched name stays 0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0) {
				return entryVersion;
			}
			if (entry != null) {
				switch (entry.Length) {
				case 1:
					if (entry[0] == 'O' || entry[0] == 'P' || entry[0] == 'R' || entry[0] == 'U') {
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 2:
					// These two-character keys are the ones EntryOE and EntryUE use; the
					// first-character test skips the string comparison for other names.
					if (entry[0] == 'O' && entry == am.bkh(-420785228)) {
						entryVersion = PDFVersion.PDF17Extension3;
					}
					else if (entry[0] == 'U' && entry == am.bkh(-420785235)) {
						entryVersion = PDFVersion.PDF17Extension3;
					}
					break;
				case 5:
					if (entry == am.bkh(-420746322)) {
						entryVersion = PDFVersion.PDF17Extension3;
					}
					break;
				case 6:
					if (entry == am.bkh(-420792930)) {
						entryVersion = PDFVersion.PDF10;
					}
					break;
				// This is the key used by EntryEncryptMetadata.
				case 15:
					if (entry == am.bkh(-420783056)) {
						entryVersion = PDFVersion.PDF15;
					}
					break;
				}
			}
			return entryVersion;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					// Returning here still runs the finally block, so Finish is called even when
					// Start refused.
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420792930));
				string entryFilter = EntryFilter;
				if (entryFilter == null) {
					validation.ReportMissingRequiredEntry();
				}
				// A null filter was already reported as missing, so it is not reported a second
				// time as incorrect.
				if (!(entryFilter == am.bkh(-420785254)) && entryFilter != null) {
					validation.ReportIncorrectEntryValue(entryFilter);
				}
				validation.Start(am.bkh(-420750981));
				int num = default;
				int? entryR = EntryR;
				if (!entryR.HasValue) {
					validation.ReportMissingRequiredEntry();
				}
				if (entryR.HasValue) {
					num = entryR.GetValueOrDefault();
					// Only revisions 2 through 6 are accepted; 1, 7 or any value outside that
					// range is reported, with the number as text.
					if (num < 2 || num > 6) {
						validation.ReportIncorrectEntryValue(entryR.ToString());
					}
				}
				validation.Start(am.bkh(-420747089));
				if (EntryO == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420743917));
				if (EntryU == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420785228));
				// The optional entries are only read, not checked; any exception thrown while
				// reading them is passed to ReportException.
				_ = EntryOE;
				validation.Start(am.bkh(-420785235));
				_ = EntryUE;
				validation.Start(am.bkh(-420773322));
				if (!EntryP.HasValue) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420746322));
				_ = EntryPerms;
				validation.Start(am.bkh(-420783056));
				_ = EntryEncryptMetadata;
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				// The context is cleared on every exit path, so property reads outside Validate do
				// not see a stale validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public int? EntryR {
			get {
				return GetNum(am.bkh(-420750981));
			}
			set {
				SetNum(am.bkh(-420750981), value);
			}
		}
		public string EntryO {
			get {
				return GetString(am.bkh(-420747089));
			}
			set {
				SetString(am.bkh(-420747089), value);
			}
		}
		public string EntryU {
			get {
				return GetString(am.bkh(-420743917));
			}
			set {
				SetString(am.bkh(-420743917), value);
			}
		}
		public string EntryOE {
			get {
				return GetString(am.bkh(-420785228));
			}
			set {
				SetString(am.bkh(-420785228), value);
			}
		}
		public string EntryUE {
			get {
				return GetString(am.bkh(-420785235));
			}
			set {
				SetString(am.bkh(-420785235), value);
			}
		}
		public int? EntryP {
			get {
				return GetNum(am.bkh(-420773322));
			}
			set {
				SetNum(am.bkh(-420773322), value);
			}
		}
		public string EntryPerms {
			get {
				return GetString(am.bkh(-420746322));
			}
			set {
				SetString(am.bkh(-420746322), value);
			}
		}
		public bool? EntryEncryptMetadata {
			get {
				return GetBool(am.bkh(-420783056));
			}
			set {
				SetBool(am.bkh(-420783056), value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
