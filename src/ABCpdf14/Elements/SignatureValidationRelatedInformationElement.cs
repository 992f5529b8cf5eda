/*
 * Wraps a PDF dictionary of signature validation data: arrays of Cert, CRL and OCSP streams, a TU
 * string and a TS stream. Array and stream entries are read lazily through the Entry properties
 * and cached in the protected fields until ClearCache drops them. Name and string entries are read
 * from the dictionary on every access. Validate checks each entry in a fixed order, calling
 * validation.Start with the key first, and recurses into each non-null stream so nested problems
 * are reported under this element. GetEntryVersion marks every listed key as PDF 2.0.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements {

	public class SignatureValidationRelatedInformationElement : Element {
		#region Fields

		#region Protected

		/// <summary>
		/// Cache for the Cert array: the EntryCert getter fills it on first read, the setter
		/// replaces it, and ClearCache resets it so the next read goes back to the dictionary. The
		/// CRL, OCSP and TS fields below follow the same rule.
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
		#endregion

		#region Constructors

		public SignatureValidationRelatedInformationElement()
		    : base() {
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, which the override below does
		/// whenever the atom is not a dictionary.
		/// </summary>
		public SignatureValidationRelatedInformationElement(Atom atom, IndirectObject host)
		    : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Several Chilkat classes require a Dictionary Atom when created like this.");
			}
		}
		public SignatureValidationRelatedInformationElement(IndirectObject obj)
		    : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("The requested object is not the correct type.");
			}
		}

		/// <summary>
		/// CreationOptions.Indirect and Direct force the Indirect flag, while Default leaves
		/// whatever the base constructor set. The new dictionary is created in relation's host, so
		/// a null relation fails on relation.Host.
		/// </summary>
		public SignatureValidationRelatedInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }

			Create(relation.Host);
		}

		#endregion

		#region Element Methods

		/// <summary>
		/// The &amp;&amp; skips the type test when the base assignment fails; otherwise the atom is
		/// accepted only if it is a DictAtom.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		public override object Clone() {
			return Clone<SignatureValidationRelatedInformationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
		}

		/// <summary>
		/// Only a base result of PDF10 is refined here; any other base value is returned unchanged.
		/// For example, "OCSP" with a PDF10 base result yields PDF20, while an unlisted key such as
		/// "Foo" keeps PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDF10) {
				return ret;
			}
			switch (entry) {
			case "Type":
				ret = PDFVersion.PDF20;
				break;
			case "Cert":
				ret = PDFVersion.PDF20;
				break;
			case "CRL":
				ret = PDFVersion.PDF20;
				break;
			case "OCSP":
				ret = PDFVersion.PDF20;
				break;
			case "TU":
				ret = PDFVersion.PDF20;
				break;
			case "TS":
				ret = PDFVersion.PDF20;
				break;
			}
			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				// A false Start ends validation at once, yet the finally block still clears
				// ValidationContext and calls Finish, so Start and Finish stay paired.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				#region Entries

				#region Entry Type

				validation.Start("Type");
				// Type is optional: a missing name passes, and any value other than VRI is
				// reported.
				switch (EntryType) {
				case "VRI":
					break;
				default:
					if (EntryType != null) {
						validation.ReportIncorrectEntryValue(EntryType);
					}
					break;
				}

				#endregion

				#region Entry Cert

				validation.Start("Cert");
				ArrayElement<StreamElement> e;
				e = EntryCert;
				if (e != null) {
					int c = e.Count;
					try {
						// e and mEntryCert are the same object because the EntryCert getter just
						// filled the cache, so this context reaches the array being iterated. The
						// finally block clears it even if an item throws, and null items are
						// skipped.
						mEntryCert.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++) {
							StreamElement v = e[i];
							if (v != null) {
								v.Validate(validation);
							}
						}
					} finally {
						mEntryCert.ValidationContext = null;
					}
				}

				#endregion

				#region Entry CRL

				validation.Start("CRL");
				ArrayElement<StreamElement> f;
				f = EntryCRL;
				if (f != null) {
					int c = f.Count;
					try {
						mEntryCRL.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++) {
							StreamElement v = f[i];
							if (v != null) {
								v.Validate(validation);
							}
						}
					} finally {
						mEntryCRL.ValidationContext = null;
					}
				}

				#endregion

				#region Entry OCSP

				validation.Start("OCSP");
				ArrayElement<StreamElement> g;
				g = EntryOCSP;
				if (g != null) {
					int c = g.Count;
					try {
						mEntryOCSP.ValidationContext = ValidationContext;
						for (var i = 0; i < c; i++) {
							StreamElement v = g[i];
							if (v != null) {
								v.Validate(validation);
							}
						}
					} finally {
						mEntryOCSP.ValidationContext = null;
					}
				}

				#endregion

				#region Entry TU

				validation.Start("TU");
				string tu = EntryTU;

				#endregion

				#region Entry TS

				validation.Start("TS");
				StreamElement ts = EntryTS;
				if (ts != null) {
					// TS must be an indirect object; a direct stream is reported but still
					// validated.
					if (ts.Ref == null) {
						if (ValidationContext != null) {
							ValidationContext.ReportNotIndirectObject();
						}
					}
					ts.Validate(validation);
				}

				#endregion

				#endregion
			} catch (Exception ex) {
				// Any exception raised during the checks is reported against this element instead
				// of escaping to the caller.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		public string EntryType {
			get {
				return GetName("Type");
			}

			set {
				SetName("Type", value);
			}
		}

		public ArrayElement<StreamElement> EntryCert {
			get {
				if (mEntryCert == null) {
					mEntryCert = GetArrayElement<StreamElement>("Cert", false, false, false, null);
				}
				return mEntryCert;
			}

			set {
				mEntryCert = SetArrayElement<StreamElement>("Cert", false, false, false, null, value);
			}
		}

		public ArrayElement<StreamElement> EntryCRL {
			get {
				if (mEntryCRL == null) {
					mEntryCRL = GetArrayElement<StreamElement>("CRL", true, false, false, null);
				}
				return mEntryCRL;
			}

			set {
				mEntryCRL = SetArrayElement<StreamElement>("CRL", true, false, false, null, value);
			}
		}

		public ArrayElement<StreamElement> EntryOCSP {
			get {
				if (mEntryOCSP == null) {
					mEntryOCSP = GetArrayElement<StreamElement>("OCSP", true, false, false, null);
				}
				return mEntryOCSP;
			}

			set {
				mEntryOCSP = SetArrayElement<StreamElement>("OCSP", true, false, false, null, value);
			}
		}

		public string EntryTU {
			get {
				return GetString("TU");
			}

			set {
				SetString("TU", value);
			}
		}

		public StreamElement EntryTS {
			get {
				if (mEntryTS == null) {
					mEntryTS = GetElement<StreamElement>("TS", true, null);
				}
				return mEntryTS;
			}

			set {
				mEntryTS = SetElement<StreamElement>("TS", true, null, value);
			}
		}

		#endregion

		/// <summary>
		/// Drops every cached entry so the next property read fetches again from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryCert = null;
			mEntryCRL = null;
			mEntryOCSP = null;
			mEntryTS = null;
		}
	}
}
