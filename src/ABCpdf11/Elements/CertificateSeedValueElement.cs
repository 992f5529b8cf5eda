using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{

	/// <summary>
	/// A certificate seed value dictionary
	/// </summary>
	public partial class CertificateSeedValueElement : Element
	{
		/// <summary>
		/// The array wrappers are built lazily by the getters and reset to null by ClearCache; each
		/// must be read through its property before use.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySubject = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntrySubjectDN = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryKeyUsage = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIssuer = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOID = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySignaturePolicyCommitmentType = null;

		/// <summary>
		/// Constructs an unassigned element
		/// </summary>
		public CertificateSeedValueElement() {}

		/// <summary>
		/// Constructs a element based on an existing Atom
		/// </summary>
		/// <param name='atom'>The atom</param>
		/// <param name='host'>The Element's host</param>
		public CertificateSeedValueElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Constructs an element based on an existing IndirectObject
		/// </summary>
		/// <param name='obj'>The IndirectObject</param>
		public CertificateSeedValueElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Constructs an element within the relation
		/// </summary>
		/// <param name='relation'>An element that delineates the scope of the new element</param>
		/// <param name='options'>How to create the new element</param>
		public CertificateSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Determines if the Element is based on the supplied Atom
		/// </summary>
		/// <param name='atom'>The atom</param>
		/// <param name='host'>The Element's host</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host)
				&& Atom is DictAtom;
		}

#pragma warning disable CS1591
		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
		}

		/// <summary>
		/// No entry is added to what the base class already requires: every entry of a certificate
		/// seed value dictionary, the four signature-policy entries among them, is optional.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.NotSet)
			{
				return retVal;
			}
			// Ten entries date from PDF 1.0, three more from PDF 1.7; anything else keeps the base
			// result or NotSet.
			if (entry == am.bkh(-420760090)
				|| entry == am.bkh(-420745576)
				|| entry == am.bkh(-420745583)
				|| entry == am.bkh(-420745508)
				|| entry == am.bkh(-420745527)
				|| entry == am.bkh(-420745529)
				|| entry == am.bkh(-420745959)
				|| entry == am.bkh(-420745978)
				|| entry == am.bkh(-420745887)
				|| entry == am.bkh(-420745916))
			{
				retVal = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420745475)
				|| entry == am.bkh(-420745491)
				|| entry == am.bkh(-420745597))
			{
				retVal = PDFVersion.PDF17;
			}
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// A missing type is allowed, but any type that is present must equal the one
				// expected name.
				if (entryType != null && entryType != am.bkh(-420745667))
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420745576));
				int? entryFf = EntryFf;
				validation.Start(am.bkh(-420745583));
				// Reading the property builds mEntrySubject as a side effect, so the field below
				// is set whenever the list is not null.
				IList<string> entrySubject = EntrySubject;
				if (entrySubject != null)
				{
					int len_entrySubject = entrySubject.Count;
					try
					{
						// The array wrapper receives the same context while its items are read,
						// and the finally block clears it even if an item read throws.
						mEntrySubject.ValidationContext = ValidationContext;
						for (int i = 0; i < len_entrySubject; i++)
						{
							// Items are only read; a failing read is the one fault this loop can
							// find, and the outer catch reports it.
							string obj_entrySubject = entrySubject[i];
						}
					}
					finally
					{
						mEntrySubject.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745475));
				ArrayElement<Element> entrySubjectDN = EntrySubjectDN;
				if (entrySubjectDN != null)
				{
					int len_entrySubjectDN = entrySubjectDN.Count;
					try
					{
						mEntrySubjectDN.ValidationContext = ValidationContext;
						for (int i = 0; i < len_entrySubjectDN; i++)
						{
							Element obj_entrySubjectDN = entrySubjectDN[i];
							// Null items are skipped; every other item is validated as its own
							// element with the same validation object.
							if (obj_entrySubjectDN != null)
							{
								obj_entrySubjectDN.Validate(validation);
							}
						}
					}
					finally
					{
						mEntrySubjectDN.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745491));
				IList<string> entryKeyUsage = EntryKeyUsage;
				if (entryKeyUsage != null)
				{
					int len_entryKeyUsage = entryKeyUsage.Count;
					try
					{
						mEntryKeyUsage.ValidationContext = ValidationContext;
						for (int i = 0; i < len_entryKeyUsage; i++)
						{
							string obj_entryKeyUsage = entryKeyUsage[i];
						}
					}
					finally
					{
						mEntryKeyUsage.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745508));
				IList<string> entryIssuer = EntryIssuer;
				if (entryIssuer != null)
				{
					int len_entryIssuer = entryIssuer.Count;
					try
					{
						mEntryIssuer.ValidationContext = ValidationContext;
						for (int i = 0; i < len_entryIssuer; i++)
						{
							string obj_entryIssuer = entryIssuer[i];
						}
					}
					finally
					{
						mEntryIssuer.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745527));
				IList<string> entryOID = EntryOID;
				if (entryOID != null)
				{
					int len_entryOID = entryOID.Count;
					try
					{
						mEntryOID.ValidationContext = ValidationContext;
						for (int i = 0; i < len_entryOID; i++)
						{
							string obj_entryOID = entryOID[i];
						}
					}
					finally
					{
						mEntryOID.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745529));
				string entryURL = EntryURL;
				validation.Start(am.bkh(-420745597));
				string entryURLType = EntryURLType;
				validation.Start(am.bkh(-420745959));
				string entrySignaturePolicyOID = EntrySignaturePolicyOID;
				validation.Start(am.bkh(-420745978));
				string entrySignaturePolicyHashValue = EntrySignaturePolicyHashValue;
				validation.Start(am.bkh(-420745887));
				string entrySignaturePolicyHashAlgorithm = EntrySignaturePolicyHashAlgorithm;
				validation.Start(am.bkh(-420745916));
				// The policy entries are optional, so a missing one is not reported.
				IList<string> entrySignaturePolicyCommitmentType = EntrySignaturePolicyCommitmentType;
				if (entrySignaturePolicyCommitmentType != null)
				{
					int len_entrySignaturePolicyCommitmentType = entrySignaturePolicyCommitmentType.Count;
					try
					{
						mEntrySignaturePolicyCommitmentType.ValidationContext = ValidationContext;
						for (int i = 0; i < len_entrySignaturePolicyCommitmentType; i++)
						{
							string obj_entrySignaturePolicyCommitmentType = entrySignaturePolicyCommitmentType[i];
						}
					}
					finally
					{
						mEntrySignaturePolicyCommitmentType.ValidationContext = null;
					}
				}
			}
			catch (Exception exception1)
			{
				validation.ReportException(this, exception1);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
#pragma warning restore CS1591

		/// <summary>
		///  (Optional) The type of the dictionary
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));
			}
			set
			{
				SetName(am.bkh(-420760090), value);
			}
		}

		/// <summary>
		///  (Optional) Flags specifying whether the additional attributes are required or optional for the signer's certificate
		/// </summary>
		public int? EntryFf
		{
			get
			{
				return GetNum(am.bkh(-420745576));
			}
			set
			{
				SetNum(am.bkh(-420745576), value);
			}
		}

		/// <summary>
		///  (Optional) Distinguished names to match against the Subject pair of the signer's certificate
		/// </summary>
		public IList<string> EntrySubject
		{
			get
			{
				// The wrapper is built once and cached, so later reads return the same list and
				// edits to it reach the dictionary through that wrapper.
				if (mEntrySubject == null) mEntrySubject = GetAtomicArrayElement<string>(am.bkh(-420745583), false, AtomicTypes.Strings);
				return mEntrySubject;
			}
			set
			{
				// The setter stores whatever wrapper SetAtomicArrayElement returns, replacing the
				// cached one so later reads stay consistent.
				mEntrySubject = SetAtomicArrayElement<string>(am.bkh(-420745583), AtomicTypes.Strings, mEntrySubject, value);
			}
		}

		public ArrayElement<Element> EntrySubjectDN
		{
			get
			{
				// Items are read with an autodetect factory, so each item becomes whatever element
				// type its contents match.
				if (mEntrySubjectDN == null) mEntrySubjectDN = GetArrayElement<Element>(am.bkh(-420745475), false, false, false, ElementFactories.AutodetectFactory);
				return mEntrySubjectDN;
			}
			set
			{
				mEntrySubjectDN = SetArrayElement<Element>(am.bkh(-420745475), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		///  (Optional) Bit positions from the Key Usage extension (described in RFC 3280)
		/// </summary>
		public IList<string> EntryKeyUsage
		{
			get
			{
				if (mEntryKeyUsage == null) mEntryKeyUsage = GetAtomicArrayElement<string>(am.bkh(-420745491), false, AtomicTypes.Strings);
				return mEntryKeyUsage;
			}
			set
			{
				mEntryKeyUsage = SetAtomicArrayElement<string>(am.bkh(-420745491), AtomicTypes.Strings, mEntryKeyUsage, value);
			}
		}

		/// <summary>
		///  (Optional) Issuer certificate distinguished name list to use when  selecting a certificate
		/// </summary>
		public IList<string> EntryIssuer
		{
			get
			{
				if (mEntryIssuer == null) mEntryIssuer = GetAtomicArrayElement<string>(am.bkh(-420745508), false, AtomicTypes.Strings);
				return mEntryIssuer;
			}
			set
			{
				mEntryIssuer = SetAtomicArrayElement<string>(am.bkh(-420745508), AtomicTypes.Strings, mEntryIssuer, value);
			}
		}

		/// <summary>
		///  (Optional) X.509 certificate extension OID numbers in dotted decimal format and whose content shall match
		/// </summary>
		public IList<string> EntryOID
		{
			get
			{
				if (mEntryOID == null) mEntryOID = GetAtomicArrayElement<string>(am.bkh(-420745527), false, AtomicTypes.Strings);
				return mEntryOID;
			}
			set
			{
				mEntryOID = SetAtomicArrayElement<string>(am.bkh(-420745527), AtomicTypes.Strings, mEntryOID, value);
			}
		}

		/// <summary>
		///  (Optional) URL that the conforming reader may consult to check for revocation of signer's certificate
		/// </summary>
		public string EntryURL
		{
			get
			{
				return GetString(am.bkh(-420745529));
			}
			set
			{
				SetString(am.bkh(-420745529), value);
			}
		}

		/// <summary>
		///  (Optional; PDF 1.7) Type or method of validation for the revocation data
		/// </summary>
		public string EntryURLType
		{
			get
			{
				return GetName(am.bkh(-420745597));
			}
			set
			{
				SetName(am.bkh(-420745597), value);
			}
		}

		/// <summary>
		///  (Optional) Identifier of the signature policy to be used when validating the signature
		/// </summary>
		public string EntrySignaturePolicyOID
		{
			get
			{
				return GetString(am.bkh(-420745959));
			}
			set
			{
				SetString(am.bkh(-420745959), value);
			}
		}

		/// <summary>
		///  (Optional) Hash of the signature policy using the specified hash algorithm
		/// </summary>
		public string EntrySignaturePolicyHashValue
		{
			get
			{
				return GetString(am.bkh(-420745978));
			}
			set
			{
				SetString(am.bkh(-420745978), value);
			}
		}

		/// <summary>
		///  (Optional) Hash algorithm used to generate the signature policy hash
		/// </summary>
		public string EntrySignaturePolicyHashAlgorithm
		{
			get
			{
				return GetName(am.bkh(-420745887));
			}
			set
			{
				SetName(am.bkh(-420745887), value);
			}
		}

		/// <summary>
		///  (Optional) Commitment types of the signature policy
		/// </summary>
		public IList<string> EntrySignaturePolicyCommitmentType
		{
			get
			{
				if (mEntrySignaturePolicyCommitmentType == null) mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<string>(am.bkh(-420745916), false, AtomicTypes.Strings);
				return mEntrySignaturePolicyCommitmentType;
			}
			set
			{
				mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement<string>(am.bkh(-420745916), AtomicTypes.Strings, mEntrySignaturePolicyCommitmentType, value);
			}
		}

		/// <summary>
		/// Discards any cached data, releasing memory...
		/// </summary>
		public override void ClearCache()
		{
			// Every cached wrapper is dropped so the next property read builds a new one from the
			// current dictionary.
			base.ClearCache();
			mEntrySubject = null;
			mEntrySubjectDN = null;
			mEntryKeyUsage = null;
			mEntryIssuer = null;
			mEntryOID = null;
			mEntrySignaturePolicyCommitmentType = null;
		}
	}
}
