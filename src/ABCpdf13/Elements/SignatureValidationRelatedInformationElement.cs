using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents a Signature Validation Related Information dictionary.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "We want it that way. Please, do not remove this sign!")]
	public class SignatureValidationRelatedInformationElement : Element {
		#region Entries

		/// <summary>
		/// Cached wrapper for the "Cert" array, filled on first read of EntryCert and reset by
		/// ClearCache so a stale wrapper is never reused after the dictionary changes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCert;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRL;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSP;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryTS;

		#endregion

		#region Construction

		/// <summary>Initializes a new element with empty dictionary object.</summary>
		/// <remarks>Actual indirect object will be created after first write.</remarks>
		public SignatureValidationRelatedInformationElement() { }

		/// <summary>Initializes a new instance of the <see cref="SignatureValidationRelatedInformationElement"/> class.
		/// SignatureValidationRelatedInformationElement represents a Signature Validation Related Information dictionary.
		/// </summary>
		/// <param name="atom">Element simple type.</param>
		/// <param name="host">Element container (indirect object).</param>
		/// <example>
		/// In the following example, we assign to the element from an Atom object:
		/// <code lang="C#">
		/// StreamAtom fileAtom = helloDoc.Objects.Resolve(filesArray[0], out fersArrayIndirect) as StreamAtom;
		/// FileSpecificationElement f1 = new FileSpecificationElement(fileAtom, fersArrayIndirect);
		/// </code>
		/// <code lang="VB">
		/// Dim fileAtom As StreamAtom = DirectCast(helloDoc.Objects.Resolve(filesArray(0), fersArrayIndirect), StreamAtom)
		/// Dim f1 As FileSpecificationElement = New FileSpecificationElement(fileAtom, fersArrayIndirect)
		/// </code>
		/// </example>
		public SignatureValidationRelatedInformationElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the atom is not a dictionary, so a wrong atom fails here
			// rather than later on first property access.
			if (!Assign(atom, host)) throw new ArgumentException("Atom is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SignatureValidationRelatedInformationElement"/> class with an indirect object.
		/// SignatureValidationRelatedInformationElement represents a Signature Validation Related Information dictionary.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public SignatureValidationRelatedInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Indirect object is not a valid dictionary for this element.");
		}

		/// <summary>Initializes a new instance of the <see cref="SignatureValidationRelatedInformationElement"/> class with an indirect or direct object.
		/// SignatureValidationRelatedInformationElement represents a Signature Validation Related Information dictionary.
		/// </summary>
		/// <param name="relation">Relation to a PDF document or another element.</param>
		/// <param name="options">Indirect or direct (default: indirect).</param>
		public SignatureValidationRelatedInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only explicit Indirect or Direct change the flag; any other option leaves the base
			// default in place.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The dictionary is created in the host of the relation, so relation must already be
			// attached to a document or this throws.
			Create(relation.Host);
		}

		#endregion

		#region Methods

		/// <summary>Assigns the specified atom.</summary>
		/// <param name="atom">A new atom.</param>
		/// <param name="host">A new host dictionary indirect object.</param>
		/// <returns>True if the assignment has been successful and not rollbacked.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment runs first; the atom check only applies once it succeeds, so a
			// non-dictionary atom still reports failure.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Creates a new object that is a copy of the current instance.</summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object Clone() {
			return Element.Clone<SignatureValidationRelatedInformationElement>(this, Indirect);
		}

		/// <summary>Gets the list of Required Entries.</summary>
		/// <param name="entries">The entries.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Cert, CRL and OCSP are all optional, so no entries are listed as required here.
		}

		/// <summary>Return a PDF Version for the <see cref="DictElement" /> dictionary entry.</summary>
		/// <param name="entry">The entry to get the version of.</param>
		/// <returns>The entry PDF version.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		[SuppressMessage("Microsoft.Maintainability", "CA1503", Justification = "Cachec")]
		public override PDFVersion GetEntryVersion(string entry) {
			// A version known to the base class wins; the switch below only answers for entries
			// the base leaves undefined.
			PDFVersion xPdfVersion = base.GetEntryVersion(entry);
			if (xPdfVersion != PDFVersion.Undefined)
				return xPdfVersion;
			switch (entry) {
				case "Type":
					xPdfVersion = PDFVersion.PDF20;
					break;
				case "Cert":
					xPdfVersion = PDFVersion.PDF20;
					break;
				case "CRL":
					xPdfVersion = PDFVersion.PDF20;
					break;
				case "OCSP":
					xPdfVersion = PDFVersion.PDF20;
					break;
				case "TU":
					xPdfVersion = PDFVersion.PDF20;
					break;
				case "TS":
					xPdfVersion = PDFVersion.PDF20;
					break;
			}
			// Entries not in the switch stay Undefined, so callers can tell unknown keys from
			// known ones.
			return xPdfVersion;
		}

		/// <summary>Validates the specified validation.</summary>
		/// <param name="validation">The validation.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Cached")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cached")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505", Justification = "Cached")]
		[SuppressMessage("Microsoft.Maintainability", "CA1501", Justification = "Cached")]
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be checked again, which stops
				// recursion through shared or cyclic references.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// ValidationContext is set after the base validation and cleared in finally, so it
				// is only non-null while this dictionary's own entries are checked.
				ValidationContext = validation;

				validation.Start("Type");
				{
					string xEntryType = EntryType;
					switch (xEntryType) {
						case "DSS":
							break;
						// A missing Type is accepted; only a present value other than "DSS" is
						// reported.
						case null: // optional may be null
							break;
						default:
							validation.ReportIncorrectEntryValue(xEntryType);
							break;
					}
				}
				validation.Start("Cert");
				{
					ArrayElement<StreamElement> xEntryCert = EntryCert;
					if (xEntryCert != null) {
						int xEntryCertCount = xEntryCert.Count;
						try {
							// The array wrapper gets the context only for the loop and always
							// loses it in finally, even when an item throws.
							mEntryCert.ValidationContext = ValidationContext;
							for (int i = 0; i < xEntryCertCount; i++) {
								StreamElement p = xEntryCert[i];
								// Null items are skipped without a report, so an unresolvable
								// array member does not abort the rest of the loop.
								if (p == null)
									continue;
								p.Validate(validation);
							}
						}
						finally {
							mEntryCert.ValidationContext = null;
						}
					}
				}
				validation.Start("CRL");
				{
					ArrayElement<StreamElement> xEntryCRL = EntryCRL;
					if (xEntryCRL != null) {
						int xEntryCRLCount = xEntryCRL.Count;
						try {
							mEntryCRL.ValidationContext = ValidationContext;
							for (int i = 0; i < xEntryCRLCount; i++) {
								StreamElement p = xEntryCRL[i];
								if (p == null)
									continue;
								p.Validate(validation);
							}
						}
						finally {
							mEntryCRL.ValidationContext = null;
						}
					}
				}
				validation.Start("OCSP");
				{
					ArrayElement<StreamElement> xEntryOCSP = EntryOCSP;
					if (xEntryOCSP != null) {
						int xEntryOCSPCount = xEntryOCSP.Count;
						try {
							mEntryOCSP.ValidationContext = ValidationContext;
							for (int i = 0; i < xEntryOCSPCount; i++) {
								StreamElement p = xEntryOCSP[i];
								if (p == null)
									continue;
								p.Validate(validation);
							}
						}
						finally {
							mEntryOCSP.ValidationContext = null;
						}
					}
				}
				// Only read so that a malformed value can surface through the catch below; no
				// value rule applies.
				validation.Start("TU");
				{
					string xEntryTU = EntryTU;
					// optional entry
				}
				validation.Start("TS");
				{
					StreamElement xEntryTS = EntryTS;
					if (xEntryTS != null) {
						// A timestamp stream held directly, with no reference, is reported but
						// still validated.
						if (xEntryTS.Ref == null && ValidationContext != null)
							ValidationContext.ReportNotIndirectObject();
						xEntryTS.Validate(validation);
					}
				}
			}
			catch (Exception ex) {
				// Any exception is recorded against this element instead of propagating, so one
				// bad entry does not end validation of the whole document.
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				// Finish is paired with the successful Start above and runs on every path,
				// including the early return.
				validation.Finish(this);
			}
		}

		#endregion

		#region Properties

		/// <summary>Getter and setter for (Optional, Name or string) Entry "Type" (Example: "DSS").</summary>
		public string EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type", value);
			}
		}

		/// <summary>Getter and setter for (Optional, Array of <see cref="StreamElement"/>) Entry "Cert" (Example: [...]).</summary>
		public ArrayElement<StreamElement> EntryCert {
			get {
				if (mEntryCert == null)
					mEntryCert = GetArrayElement<StreamElement>("Cert", false, false, false, null);
				return mEntryCert;
			}
			set {
				mEntryCert = SetArrayElement<StreamElement>("Cert", false, false, false, null, value);
			}
		}

		/// <summary>Getter and setter for (Required, Array of <see cref="StreamElement"/>) Entry "CRL" (Example: [...]).</summary>
		public ArrayElement<StreamElement> EntryCRL {
			get {
				if (mEntryCRL == null)
					mEntryCRL = GetArrayElement<StreamElement>("CRL", true, false, false, null);
				return mEntryCRL;
			}
			set {
				mEntryCRL = SetArrayElement<StreamElement>("CRL", true, false, false, null, value);
			}
		}

		/// <summary>Getter and setter for (Required, Array of <see cref="StreamElement"/>) Entry "OCSP" (Example: [...]).</summary>
		public ArrayElement<StreamElement> EntryOCSP {
			get {
				if (mEntryOCSP == null)
					mEntryOCSP = GetArrayElement<StreamElement>("OCSP", true, false, false, null);
				return mEntryOCSP;
			}
			set {
				mEntryOCSP = SetArrayElement<StreamElement>("OCSP", true, false, false, null, value);
			}
		}

		/// <summary>Getter and setter for (Optional, string) Entry "TU" (Example: "...").</summary>
		public string EntryTU {
			get {
				return GetString("TU");
			}
			set {
				SetString("TU", value);
			}
		}

		/// <summary>Getter and setter for (Optional, <see cref="StreamElement"/>) Entry "TS" (Example: ...).</summary>
		public StreamElement EntryTS {
			get {
				if (mEntryTS == null)
					mEntryTS = GetElement<StreamElement>("TS", true, null);
				return mEntryTS;
			}
			set {
				mEntryTS = SetElement<StreamElement>("TS", true, null, value);
			}
		}

		/// <summary>Clears all cached properties.</summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cachec")]
		public override void ClearCache() {
			// Every cached wrapper must be dropped here; a field added above but not cleared would
			// keep returning old data.
			base.ClearCache();
			mEntryCert = null;
			mEntryCRL = null;
			mEntryOCSP = null;
			mEntryTS = null;
		}

		#endregion
	}
}
