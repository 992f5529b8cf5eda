using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// An element representing a SeedValue dictionary.
	/// </summary>
	public class SignatureFieldSeedValueElement : Element
	{
		/// <summary>
		/// Cached wrappers for array and dictionary entries. Each is filled on first access and
		/// dropped by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySubFilter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryDigestMethod;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CertificateSeedValueElement mEntryCert;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryReasons;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMDP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureFieldTimeStampElement mEntryTimeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLegalAttestation;
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SignatureFieldSeedValueElement()
		{
			// Seed value dictionaries start out as indirect objects unless a creation option
			// overrides this.
			Indirect = true;
		}
		/// <summary>
		/// Constructor from raw Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">Raw Atom value.</param>
		/// <param name="host">Host IndirectObject.</param>
		public SignatureFieldSeedValueElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false for a non-dictionary atom, so construction throws instead.
			if (!Assign(atom, host)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Atom-containing IndirectObject.
		/// </summary>
		/// <param name="obj">Containing IndirectObject.</param>
		public SignatureFieldSeedValueElement(IndirectObject obj) : this()
		{
			// Construction fails with the same exception when the object does not hold a
			// dictionary.
			if (!Assign(obj)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Element relation.
		/// </summary>
		/// <param name="relation">A related Element.</param>
		/// <param name="options">Creation options.</param>
		public SignatureFieldSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default changes neither flag and keeps the constructor's indirect
			// setting.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Try to assign to raw Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">Raw Atom value.</param>
		/// <param name="host">Host IndirectObject.</param>
		/// <returns>Boolean indicating success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Create a new copy of the object.
		/// </summary>
		/// <returns>New object clone.</returns>
		public override object Clone()
		{
			return Clone<SignatureFieldSeedValueElement>(this, Indirect);
		}
		/// <summary>
		/// Return version of PDF element is first appear in (or null if version irrelevant).
		/// </summary>
		/// <param name="entry">entry label</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class versions win. Only entries the base does not know fall through to this
			// table.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Filter": return PDFVersion.PDF10;
				case "SubFilter": return PDFVersion.PDF10;
				// The DigestMethod version depends on the array's contents: a SHA1 item adds the
				// PDF 2.0 deprecation flag to the PDF 1.2 base. For example, [SHA256 SHA1] gives
				// PDF12 combined with PDF20Deprecated.
				case "DigestMethod":
					{
						version = PDFVersion.PDF12;
						// An absent array leaves the plain PDF 1.2 version.
						if (EntryDigestMethod != null)
						{
							foreach (var x in EntryDigestMethod)
							{
								switch (x)
								{
									// Flags are combined with OR, so several SHA1 items give the
									// same result as one.
									case "SHA1": version |= PDFVersion.PDF20Deprecated; break;
								}
							}
						}
						return version;
					}
				case "Cert": return PDFVersion.PDF10;
				case "Reasons": return PDFVersion.PDF10;
				case "MDP": return PDFVersion.PDF16;
				case "TimeStamp": return PDFVersion.PDF16;
				case "LegalAttestation": return PDFVersion.PDF16;
				case "AddRevInfo": return PDFVersion.PDF17;
				case "LockDocument": return PDFVersion.PDF17Extension3;
				case "AppearanceFilter": return PDFVersion.PDF17Extension3;
				case "Ff": return PDFVersion.PDF10;
				case "V": return PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Validate element stack.
		/// </summary>
		/// <param name="validation">Validation object containing result.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false this element is skipped, and the finally block still
				// calls Finish.
				if (!validation.Start(this))
				{
					return;
				}

				// base
				base.Validate(validation);
				ValidationContext = validation;

				// --

				validation.Start("Type");
				// Type is optional. Only a present value other than SV is reported.
				switch (EntryType)
				{
					case "SV":
						break;
					default:
						if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				// --

				validation.Start("Filter");
				// Filter is read with no value check. Any exception thrown while reading it is
				// caught and reported below.
				string EntryFilterLoc = EntryFilter;

				// --

				validation.Start("SubFilter");
				// var
				IList<string> EntrySubFilterLoc = EntrySubFilter;
				// objects in array
				if (EntrySubFilterLoc != null)
				{
					int c = EntrySubFilterLoc.Count;
					// allow access to object validation contexts
					try
					{
						// The array uses this element's context only while its items are read. It
						// is cleared in finally.
						mEntrySubFilter.ValidationContext = ValidationContext;
						for (int i = 0; i < c; i++)
						{
							string t = EntrySubFilterLoc[i];
						}
					}
					// clear access to object validation contexts
					finally
					{
						mEntrySubFilter.ValidationContext = null;
					}
				}

				// --

				validation.Start("DigestMethod");
				// var
				IList<string> EntryDigestMethodLoc = EntryDigestMethod;
				// objects in array
				if (EntryDigestMethodLoc != null)
				{
					int c = EntryDigestMethodLoc.Count;
					// allow access to object validation contexts
					try
					{
						// The digest items borrow the validation context for the length of the
						// loop.
						mEntryDigestMethod.ValidationContext = ValidationContext;
						for (int i = 0; i < c; i++)
						{
							string t = EntryDigestMethodLoc[i];

							// Each digest name must be one of the five listed. The C# string
							// switch is case-sensitive, so sha256 is reported as incorrect.
							switch (t)
							{
								case "SHA1": break;
								case "SHA256": break;
								case "SHA384": break;
								case "SHA512": break;
								case "RIPEMD160": break;
								default:
									// A null item is not reported.
									if (t != null) validation.ReportIncorrectEntryValue(t);
									break;
							}
						}
					}
					// clear access to object validation contexts
					finally
					{
						mEntryDigestMethod.ValidationContext = null;
					}
				}

				// --

				validation.Start("Cert");
				// var
				CertificateSeedValueElement EntryCertLoc = EntryCert;
				// validate
				if (EntryCertLoc != null) EntryCertLoc.Validate(validation);

				// --

				validation.Start("Reasons");
				// var
				IList<string> EntryReasonsLoc = EntryReasons;
				// objects in array
				if (EntryReasonsLoc != null)
				{
					int c = EntryReasonsLoc.Count;
					// allow access to object validation contexts
					try
					{
						mEntryReasons.ValidationContext = ValidationContext;
						for (int i = 0; i < c; i++)
						{
							string t = EntryReasonsLoc[i];
						}
					}
					// clear access to object validation contexts
					finally
					{
						mEntryReasons.ValidationContext = null;
					}
				}

				// --

				validation.Start("MDP");
				// var
				Element EntryMDPLoc = EntryMDP;
				// validate
				if (EntryMDPLoc != null) EntryMDPLoc.Validate(validation);

				// --

				validation.Start("TimeStamp");
				// var
				SignatureFieldTimeStampElement EntryTimeStampLoc = EntryTimeStamp;
				// validate
				if (EntryTimeStampLoc != null) EntryTimeStampLoc.Validate(validation);

				// --

				validation.Start("LegalAttestation");
				// var
				IList<string> EntryLegalAttestationLoc = EntryLegalAttestation;
				// objects in array
				if (EntryLegalAttestationLoc != null)
				{
					int c = EntryLegalAttestationLoc.Count;
					// allow access to object validation contexts
					try
					{
						mEntryLegalAttestation.ValidationContext = ValidationContext;
						for (int i = 0; i < c; i++)
						{
							string t = EntryLegalAttestationLoc[i];
						}
					}
					// clear access to object validation contexts
					finally
					{
						mEntryLegalAttestation.ValidationContext = null;
					}
				}

				// --

				validation.Start("AddRevInfo");
				bool? EntryAddRevInfoLoc = EntryAddRevInfo;

				// --

				validation.Start("LockDocument");
				string EntryLockDocumentLoc = EntryLockDocument;
				// LockDocument is read as a name and compared with the text true, false or auto,
				// not with a boolean value.
				switch (EntryLockDocumentLoc)
				{
					case "true":
						break;
					case "false":
						break;
					case "auto":
						break;
					default:
						if (EntryLockDocumentLoc != null) validation.ReportIncorrectEntryValue(EntryLockDocumentLoc);
						break;
				}

				// --

				validation.Start("AppearanceFilter");
				string EntryAppearanceFilterLoc = EntryAppearanceFilter;

				// --

				validation.Start("Ff");
				// Ff is only read. No bit or range check is applied here.
				int? EntryFfLoc = EntryFf;

				// --

				validation.Start("V");
				// V is only read, as a real number. No range check is applied.
				double? EntryVLoc = EntryV;
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				// The context is cleared in finally so it never outlives this validation pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Optional element type. Should be SV.
		/// </summary>
		public string EntryType
		{
			get => GetName("Type");
			set => SetName("Type", value);
		}
		/// <summary>
		/// Optional element filter. Indicates the signature handler that should be used to evaluate the signature.
		/// </summary>
		public string EntryFilter
		{
			get => GetName("Filter");
			set => SetName("Filter", value);
		}
		/// <summary>
		/// Optional element sub filter. Indicates the subfilter to be used when modifying signatures.
		/// </summary>
		public IList<string> EntrySubFilter
		{
			get
			{
				// SubFilter and DigestMethod are read as name arrays, while Reasons and
				// LegalAttestation are read as string arrays. Changing the atomic type changes how
				// the entry is read and written.
				if (mEntrySubFilter == null) mEntrySubFilter = GetAtomicArrayElement<string>("SubFilter", false, AtomicTypes.Names);
				return mEntrySubFilter;
			}
			set => mEntrySubFilter = SetAtomicArrayElement("SubFilter", AtomicTypes.Names, mEntrySubFilter, value);
		}
		/// <summary>
		/// Optional element digest methods. Indicates the digest method to be used when computing the pre-signature.
		/// </summary>
		public IList<string> EntryDigestMethod
		{
			get
			{
				if (mEntryDigestMethod == null) mEntryDigestMethod = GetAtomicArrayElement<string>("DigestMethod", false, AtomicTypes.Names);
				return mEntryDigestMethod;
			}
			set => mEntryDigestMethod = SetAtomicArrayElement("DigestMethod", AtomicTypes.Names, mEntryDigestMethod, value);
		}
		/// <summary>
		/// Optional element certificate. Allows a seed value to impose arbitrary criteria based on X.509 digital certificate fields.
		/// </summary>
		public CertificateSeedValueElement EntryCert
		{
			get
			{
				if (mEntryCert == null) mEntryCert = GetElement<CertificateSeedValueElement>("Cert", false);
				return mEntryCert;
			}
			set => mEntryCert = SetElement("Cert", false, value);
		}
		/// <summary>
		/// Optional element reasons. Specifies reasons that are acceptable to the document author.
		/// </summary>
		public IList<string> EntryReasons
		{
			get
			{
				if (mEntryReasons == null) mEntryReasons = GetAtomicArrayElement<string>("Reasons", false, AtomicTypes.Strings);
				return mEntryReasons;
			}
			set => mEntryReasons = SetAtomicArrayElement("Reasons", AtomicTypes.Strings, mEntryReasons, value);
		}
		/// <summary>
		/// Optional element mdp. Indicates the permission changes to be applied using DocMDP.
		/// </summary>
		public Element EntryMDP
		{
			get
			{
				// MDP is wrapped as a plain Element, with no type specific to its contents.
				if (mEntryMDP == null) mEntryMDP = GetElement<Element>("MDP", false);
				return mEntryMDP;
			}
			set => mEntryMDP = SetElement("MDP", false, value);
		}
		/// <summary>
		/// Optional element time stamp. Allows a seed value to impose arbitrary criteria based on a time stamp dictionary.
		/// </summary>
		public SignatureFieldTimeStampElement EntryTimeStamp
		{
			get
			{
				// The TimeStamp dictionary is wrapped in its own element type, and Validate
				// recurses into it.
				if (mEntryTimeStamp == null) mEntryTimeStamp = GetElement<SignatureFieldTimeStampElement>("TimeStamp", false);
				return mEntryTimeStamp;
			}
			set => mEntryTimeStamp = SetElement("TimeStamp", false, value);
		}
		/// <summary>
		/// Optional element legal attestation. Specifies legal attestations that are acceptable to the document author.
		/// </summary>
		public IList<string> EntryLegalAttestation
		{
			get
			{
				if (mEntryLegalAttestation == null) mEntryLegalAttestation = GetAtomicArrayElement<string>("LegalAttestation", false, AtomicTypes.Strings);
				return mEntryLegalAttestation;
			}
			set => mEntryLegalAttestation = SetAtomicArrayElement("LegalAttestation", AtomicTypes.Strings, mEntryLegalAttestation, value);
		}
		/// <summary>
		/// Optional element add rev info. Indicates that Revocation Information should be included in CMS signature.
		/// </summary>
		public bool? EntryAddRevInfo
		{
			get => GetBool("AddRevInfo");
			set => SetBool("AddRevInfo", value);
		}
		/// <summary>
		/// Optional element lock document. Defines whether the document should be locked when the signature is applied.
		/// </summary>
		public string EntryLockDocument
		{
			get => GetName("LockDocument");
			set => SetName("LockDocument", value);
		}
		/// <summary>
		/// Optional element appearance filter. Indicates the appearance filter that should be used when signing the document.
		/// </summary>
		public string EntryAppearanceFilter
		{
			// AppearanceFilter is a string, unlike Filter, which is a name.
			get => GetString("AppearanceFilter");
			set => SetString("AppearanceFilter", value);
		}
		/// <summary>
		/// Optional element ff.
		/// </summary>
		public int? EntryFf
		{
			get => GetNum("Ff");
			set => SetNum("Ff", value);
		}
		/// <summary>
		/// Optional element v.
		/// </summary>
		public double? EntryV
		{
			get => GetReal("V");
			set => SetReal("V", value);
		}
		/// <summary>
		/// Clears any intermediary object references that may have been cached for optimization. 
		/// </summary>
		public override void ClearCache()
		{
			// Every cached wrapper is dropped so the next access rereads the dictionary.
			base.ClearCache();
			mEntrySubFilter = null;
			mEntryDigestMethod = null;
			mEntryCert = null;
			mEntryReasons = null;
			mEntryMDP = null;
			mEntryTimeStamp = null;
			mEntryLegalAttestation = null;
		}
	}
}
