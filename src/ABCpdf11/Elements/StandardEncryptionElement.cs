using System;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements {
	public class StandardEncryptionElement : EncryptionElement {
		public StandardEncryptionElement() : base() { }
		/// <summary>
		/// Assign returning false means the atom could not be taken as this element, so
		/// construction fails with ArgumentException instead of leaving an empty object.
		/// </summary>
		public StandardEncryptionElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(); }
		/// <summary>
		/// Fails the same way when the indirect object cannot be assigned.
		/// </summary>
		public StandardEncryptionElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(); }
		public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect at the value the base constructor set; only the explicit
			// Indirect and Direct options override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host document as relation, so relation
			// must already belong to a host.
			Create(relation.Host);
		}
		/// <summary>
		/// The clone keeps the same direct or indirect form as this element.
		/// </summary>
		public override object Clone() { return Element.Clone(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries are added first, and the standard handler's entries are appended after
			// them; OE, UE and Perms are listed as required here even though the spec requires
			// them only for R 5 or 6.
			base.GetRequiredEntries(entries);
			//R number (Required)
			//A number specifying which revision of the standard security handler shall be used to interpret this dictionary (see Algorithm 2.A):
			//—2 if the document is encrypted with a V value less than 2 and does not have any of the access permissions set to 0 by bits 9-12 of the P entry, as describe in Table 22 (deprecated in PDF 2.0)
			//—3 if the document is encrypted with a V value of 2 or 3, or has any "permissions" set to 0 by bits 9-12 of the P entry, as described in Table 22 (deprecated in PDF 2.0)
			//—4 if the document is encrypted with a V value of 4 (deprecated in PDF 2.0)
			//—5 for revision 5 of the security handler (deprecated in PDF 2.0)
			//—6 for revision 6 of the security handler
			entries.AddRange(new string[] { kDictFilter, kDictR, kDictO, kDictU, kDictOE, kDictUE, kDictP, kDictPerms });
			//O string (Required)
			//A 32-byte string, based on the owner and user passwords, that shall be used in computing the document encryption key and in determining whether a valid owner password was entered, as described in Algorithm 3.2, and for revision 6 of the standard security handler, in Algorithm 2.B(Security handlers of revision 5 use Algorithm 3.2a instead)
			//If R is 6, O shall be a string whose length is at least 48 bytes
			//U string (Required)
			//A 32-byte string, based on the user password, that shall be used in determining whether to prompt the user for a password and, if so, whether a valid user or owner password was entered, as described in Algorithm 3.4 (if R ≤ 4) or 3.5 (if R is 5 or 6). The U entry shall be a string whose length is at least 48 bytes. If R is 6, the key salts (bytes 33–40 and 41–48) described in the algorithms shall not be used in computing the encryption key, but shall be used for computing intermediate encryption key inputs for validation purposes
			//UE string (Required if R is 5 or 6)
			//(Security handlers of revision 6) A 32–byte string, which shall be present if R is 5 or 6, that shall be used in the computing of the file encryption key. Three different passwords and methods can be used for computing the document encryption key: user password, owner password, and an encryption key that is supplied by the security handler or a public key recipient. The 256–bit document encryption key is present in the file in three independent encrypted copies, UE, OE, and Perms in this dictionary.The UE key is computed from the intermediate word-based key computed as specified in Algorithm 2.A to decrypt the file via the AES-256 algorithm with no initialization vector and with no padding. The same intermediate key shall be computed using either the user or owner password. This intermediate key shall be computed using the validation and key salts and in both cases shall produce the same key by decrypting the corresponding file encryption key strings: UE and OE entries respectively
			//OE string (Required if R is 5 or 6)
			//A 32-byte string, which shall be present if R is 5 or 6, that shall be used in the computing of the file encryption key, as described in Algorithm 2.A
			//P integer (Required)
			//A set of flags specifying which operations shall be permitted when the document is opened with user access (see Table 22 and implementation note 67 in Appendix H). If bit 2 is set to 1, all other bits are ignored and all operations are permitted. If bit 3 is set to 0, bits 4, 5, and 9 through 12 are ignored. If the standard security handler is used, bits 1 and 2 are ignored
			//Perms string (Required if R is 5 or 6)
			//(Security handlers of revision 6) An encrypted copy of the permissions bytes (bytes 9–12 of P as given in Table 22), as described in Algorithms 2.A and 3.9
			//EncryptMetadata boolean (Only if R is 4, otherwise optional)
			//A boolean that indicates if all plaintext metadata in the PDF file shall be encrypted:
			//—true shall indicate that metadata shall be encrypted (the default value)
			//—false shall indicate that metadata (the documentʼs Metadata stream and the Metadata entry in the document catalog) shall not be encrypted (see Table 21)
		}
		///	Returns the earliest version the entry is supported in.
		///	This method looks at the specified entry and returns the PDF version in 
		///	which it was introduced.
		///	Entry is one of the class name constants listed in this page, for example 
		///	kDictBaseState.
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class keep the base version; only entries the base reports
			// as Unknown fall through to this switch.
			var v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown) return v;
			switch (entry) {
				case kDictFilter: return PDFVersion.PDF10;
				case kDictR: return PDFVersion.PDF10;
				case kDictO: return PDFVersion.PDF10;
				case kDictU: return PDFVersion.PDF10;
				// OE, UE and Perms belong to the AES-256 handler revisions, so they date from the
				// PDF 1.7 extension level 3 rather than from PDF 1.0.
				case kDictOE: return PDFVersion.PDF17Extension3;
				case kDictUE: return PDFVersion.PDF17Extension3;
				case kDictP: return PDFVersion.PDF10;
				case kDictPerms: return PDFVersion.PDF17Extension3;
				// EncryptMetadata dates from PDF 1.5.
				case kDictEncryptMetadata: return PDFVersion.PDF15;
			}
			// Any entry not named above, including one this class does not define, yields Unknown
			// rather than an exception.
			return PDFVersion.Unknown;
		}
		public override void Validate(Validation validation) {
			try {
				// Start returning false skips the whole body; the finally block still runs, so
				// Finish is called and ValidationContext is reset even on this early return.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after the base class has validated, and is cleared
				// in the finally block, so it is never left pointing at a finished validation.
				ValidationContext = validation;
				// Each Start call names the entry that the following reports are attributed to, so
				// a report must come after the matching Start and before the next one.
				validation.Start(kDictFilter);
				var dictFilter = EntryFilter;
				// A missing Filter is reported here and then falls through the switch as null; the
				// null check in the default branch stops it from also being reported as an
				// incorrect value.
				if (dictFilter == null) validation.ReportMissingRequiredEntry();
				switch (dictFilter) {
					case kDictStandard: break;
					// Any Filter other than kDictStandard is reported by its name, because this
					// element only describes the standard security handler.
					default: if (dictFilter != null) validation.ReportIncorrectEntryValue(dictFilter); break;
				}
				//Entry R number (Required)
				//A number specifying which revision of the standard security handler shall be used to interpret this dictionary (see Algorithm 2.A):
				//—2 if the document is encrypted with a V value less than 2 and does not have any of the access permissions set to 0 by bits 9-12 of the P entry, as describe in Table 22 (deprecated in PDF 2.0)
				//—3 if the document is encrypted with a V value of 2 or 3, or has any “permissions” set to 0 by bits 9-12 of the P entry, as described in Table 22 (deprecated in PDF 2.0)
				//—4 if the document is encrypted with a V value of 4 (deprecated in PDF 2.0)
				//—5 for revision 5 of the security handler (deprecated in PDF 2.0)
				//—6 for revision 6 of the security handler
				validation.Start(kDictR);
				var dictR = EntryR;
				if (dictR == null) validation.ReportMissingRequiredEntry();
				// The cast relies on dictR being non-null, which the guard above ensures; only
				// revisions 2 through 6 are accepted, so R = 1 or R = 7 is reported with its value
				// as text.
				if (dictR != null) { int iR = (int)dictR; if (iR < 2 || iR > 6) validation.ReportIncorrectEntryValue(dictR.ToString()); }
				//Entry O string (Required)
				//A 32-byte string, based on the owner and user passwords, that shall be used in computing the document encryption key and in determining whether a valid owner password was entered, as described in Algorithm 3.2, and for revision 6 of the standard security handler, in Algorithm 2.B (Security handlers of revision 5 use Algorithm 3.2a instead)
				//If R is 6, O shall be a string whose length is at least 48 bytes
				validation.Start(kDictO);
				if (EntryO == null) validation.ReportMissingRequiredEntry();
				//Entry U string (Required)
				//A 32-byte string, based on the user password, that shall be used in determining whether to prompt the user for a password and, if so, whether a valid user or owner password was entered, as described in Algorithm 3.4 (if R ≤ 4) or 3.5 (if R is 5 or 6). The U entry shall be a string whose length is at least 48 bytes. If R is 6, the key salts (bytes 33–40 and 41–48) described in the algorithms shall not be used in computing the encryption key, but shall be used for computing intermediate encryption key inputs for validation purposes
				validation.Start(kDictU);
				if (EntryU == null) validation.ReportMissingRequiredEntry();
				//Entry OE string (Required if R is 5 or 6)
				//A 32-byte string, which shall be present if R is 5 or 6, that shall be used in the computing of the file encryption key, as described in Algorithm 2.A
				validation.Start(kDictOE);
				// OE is only read here and is never reported as missing, even when R is 5 or 6;
				// any check for its presence depends on that revision.
				var dictOE = EntryOE;
				//Entry UE string (Required if R is 5 or 6)
				//(Security handlers of revision 6) A 32–byte string, which shall be present if R is 5 or 6, that shall be used in the computing of the file encryption key. Three different passwords and methods can be used for computing the document encryption key: user password, owner password, and an encryption key that is supplied by the security handler or a public key recipient. The 256–bit document encryption key is present in the file in three independent encrypted copies, UE, OE, and Perms in this dictionary.The UE key is computed from the intermediate word-based key computed as specified in Algorithm 2.A to decrypt the file via the AES-256 algorithm with no initialization vector and with no padding. The same intermediate key shall be computed using either the user or owner password. This intermediate key shall be computed using the validation and key salts and in both cases shall produce the same key by decrypting the corresponding file encryption key strings: UE and OE entries respectively
				validation.Start(kDictUE);
				// UE is read without a presence check, in the same way as OE.
				var dictUE = EntryUE;
				validation.Start(kDictP);
				//Entry P integer (Required)
				//A set of flags specifying which operations shall be permitted when the document is opened with user access (see Table 22 and implementation note 67 in Appendix H). If bit 2 is set to 1, all other bits are ignored and all operations are permitted. If bit 3 is set to 0, bits 4, 5, and 9 through 12 are ignored. If the standard security handler is used, bits 1 and 2 are ignored:
				//•	Bit position 1 to 2 -deprecated in PDF 2.0
				//•	Bit position 3 Print document (Security handlers of revision ≥ 3)
				//•	Bit position 4 Modify contents other than annotations, add or modify form fields (Security handlers of revision ≥ 3)
				//•	Bit position 5 Extract, for purposes of accessibility, text and graphics from the document (Security handlers of revision ≥ 3)
				//•	Bit position 6 Add or modify annotations, fill form fields (Security handlers of revision ≥ 3)
				//Bit position 7 Fill in form fields (Security handlers of revision ≥ 3)
				//•	Bit position 8 Extract text and graphics (Security handlers of revision ≥ 3)
				//•	Bit position 9 Assemble the document (insert, rotate, or delete pages and create bookmarks or thumbnail images), even if permission to modify the document in other ways is not given (Security handlers of revision ≥ 3)
				//•	Bit position 10 Print the document to a representation from which a faithful digital copy may be generated (Security handlers of revision ≥ 3)
				//•	Bit position 11 Modify the document in ways not controlled by other permission bits (Security handlers of revision ≥ 3)
				//•	Bit position 12 Fill the document for interactive form fields, even if permission to modify the document in other ways id denied (Security handlers of revision ≥ 3)
				if (EntryP == null) validation.ReportMissingRequiredEntry();
				//Entry Perms string (Required if R is 5 or 6)
				//(Security handlers of revision 6) An encrypted copy of the permissions bytes (bytes 9–12 of P as given in Table 22), as described in Algorithms 2.A and 3.9
				validation.Start(kDictPerms);
				// Perms is read without a presence check, even though it is listed among the
				// required entries.
				var dictPerms = EntryPerms;
				//NOTE: This entry has been created to address weaknesses in the existing standard security handler that could permit tampering. It encrypts the permissions bytes with the file encryption key to avoid this.
				//Entry EncryptMetadata boolean (Only if R is 4, otherwise optional)
				//A boolean that indicates if all plaintext metadata in the PDF file shall be encrypted:
				//—true shall indicate that metadata shall be encrypted (the default value)
				//—false shall indicate that metadata (the documentʼs Metadata stream and the Metadata entry in the document catalog) shall not be encrypted (see Table 21)
				validation.Start(kDictEncryptMetadata);
				// EncryptMetadata is read but not checked; a null result means the entry is
				// absent.
				var dictEncryptMetadata = EntryEncryptMetadata;
			} catch (Exception exc) { validation.ReportException(this, exc); } finally { ValidationContext = null; validation.Finish(this); }
		}
		///	Entry R number (Required)
		///	A number specifying which revision of the standard security handler shall 
		///	be used to interpret this dictionary (see Algorithm 2.A):
		///	—2 if the document is encrypted with a V value less than 2 and does not have 
		///	any of the access permissions set to 0 by bits 9-12 of the P entry, as 
		///	describe in Table 22 (deprecated in PDF 2.0)
		///	—3 if the document is encrypted with a V value of 2 or 3, or has any 
		///	"permissions" set to 0 by bits 9-12 of the P entry, as described in Table 
		///	22 (deprecated in PDF 2.0)
		///	—4 if the document is encrypted with a V value of 4 (deprecated in PDF 2.0)
		///	—5 for revision 5 of the security handler (deprecated in PDF 2.0)
		///	—6 for revision 6 of the security handler
		///	Accessed via this property as an integer
		public int? EntryR { get { return GetNum(kDictR); } set { SetNum(kDictR, value); } }
		///	Entry O string (Required)
		///	A 32-byte string, based on the owner and user passwords, that shall be used 
		///	in computing the document encryption key and in determining whether a valid 
		///	owner password was entered, as described in Algorithm 3.2, and for revision 
		///	6 of the standard security handler, in Algorithm 2.B(Security handlers of 
		///	revision 5 use Algorithm 3.2a instead)
		///	If R is 6, O shall be a string whose length is at least 48 bytes
		///	Accessed via this property as a string
		public string EntryO { get { return GetString(kDictO); } set { SetString(kDictO, value); } }
		///	Entry U string (Required)
		///	A 32-byte string, based on the user password, that shall be used in 
		///	determining whether to prompt the user for a password and, if so, whether a 
		///	valid user or owner password was entered, as described in Algorithm 3.4 (if R ≤ 4) or 
		///	3.5 (if R is 5 or 6). The U entry shall be a string whose length is at least 48 bytes. If R is 6, the key 
		///	salts (bytes 33–40 and 41–48) described in the algorithms shall not be used in computing the encryption key, but shall be used for computing intermediate encryption key inputs for validation purposes
		///	Accessed via this property as a string
		public string EntryU { get { return GetString(kDictU); } set { SetString(kDictU, value); } }
		///	Entry OE string (Required if R is 5 or 6)
		///	(Security handlers of revision 6) A 32–byte string, which shall be present 
		///	if R is 5 or 6, that shall be used in the computing of the file encryption 
		///	key. Three different passwords and methods can be used for computing the 
		///	document encryption key: user password, owner password, and an encryption 
		///	key that is supplied by the security handler or a public key recipient. The 
		///	256–bit document encryption key is present in the file in three independent 
		///	encrypted copies, UE, OE, and Perms in this dictionary.The UE key is computed 
		///	from the intermediate word-based key computed as specified in Algorithm 2.A 
		///	to decrypt the file via the AES-256 algorithm with no initialization vector and with 
		///	no padding. The same intermediate key shall be computed using either the user or owner password. 
		///	This intermediate key shall be computed using the validation and key salts and 
		///	in both cases shall produce the same key by decrypting the corresponding file 
		///	encryption key strings: UE and OE entries respectively
		///	Accessed via this property as a string
		public string EntryOE { get { return GetString(kDictOE); } set { SetString(kDictOE, value); } }
		///	Entry UE string (Required if R is 5 or 6)
		///	A 32-byte string, which shall be present if R is 5 or 6, 
		///	that shall be used in the computing of the file encryption key, as described in Algorithm 2.A
		///	Accessed via this property as a string
		public string EntryUE { get { return GetString(kDictUE); } set { SetString(kDictUE, value); } }
		///	Entry P integer (Required)
		///	A set of flags specifying which operations shall be permitted when the 
		///	document is opened with user access (see Table 22 and implementation note 
		///	67 in Appendix H). If bit 2 is set to 1, all other bits are ignored and all 
		///	operations are permitted. If bit 3 is set to 0, bits 4, 5, and 9 through 12 
		///	are ignored. If the standard security handler is used, bits 1 and 2 are ignored
		///	Accessed via this property as an integer
		public int? EntryP { get { return GetNum(kDictP); } set { SetNum(kDictP, value); } }
		///	Entry Perms string (Required if R is 5 or 6)
		///	(Security handlers of revision 6) An encrypted copy of the permissions bytes 
		///	(bytes 9–12 of P as given in Table 22), as described in Algorithms 2.A and 
		///	3.9
		///	Accessed via this property as a string
		public string EntryPerms { get { return GetString(kDictPerms); } set { SetString(kDictPerms, value); } }
		///	Entry EncryptMetadata boolean (Only if R is 4, otherwise optional)
		///	A boolean that indicates if all plaintext metadata in the PDF file shall be 
		///	encrypted:
		///	—true shall indicate that metadata shall be encrypted (the default value)
		///	—false shall indicate that metadata (the document s˙ Metadata stream and the 
		///	Metadata entry in the document catalog) shall not be encrypted (see Table 
		///	21)
		///	Accessed via this property as a boolean
		public bool? EntryEncryptMetadata { get { return GetBool(kDictEncryptMetadata); } set { SetBool(kDictEncryptMetadata, value); } }
		/// <summary>
		/// This adds nothing beyond the base behaviour; an override that caches entry values would
		/// clear them here after calling the base.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
