using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element that encapsulates a signature field seed value dictionary.
	/// </summary>
	public class SignatureFieldSeedValueElement : Element
	{
		/// <summary>
		/// Constructs a new element.
		/// </summary>
		public SignatureFieldSeedValueElement()
		{
			Indirect = true;
		}
		/// <summary>
		/// Constructs a element that points to an existing object represented by an atom.
		/// </summary>
		/// <param name="atom">The atom representing the element to work with.</param>
		/// <param name="host">The indirect object that hosts the original atom.</param>
		/// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
		public SignatureFieldSeedValueElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		/// <summary>
		/// Constructs an element that points to an existing resolvable indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to work with. The content should be a dictionary.</param>
		/// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
		public SignatureFieldSeedValueElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		/// <summary>
		/// Constructs an element that points to a new object created in the same document as the relation element.
		/// </summary>
		/// <param name="relation">The relation element that will be used to determine the document that will host the new element.</param>
		/// <param name="options">The options for creation.</param>
		/// <seealso cref="Element.Create(Doc)"/>
		public SignatureFieldSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Sets the atom that is the focus for this element.
		/// </summary>
		/// <param name="atom">The atom to work with. The content should be a dictionary.</param>
		/// <param name="host">The indirect object that hosts the atom.</param>
		/// <returns>True if the atom is a dictionary.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clones the element - an alternative to <see cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>.
		/// </summary>
		/// <returns>A new element.</returns>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.Clone(Element)"/>
		public override object Clone()
		{
			return Clone<SignatureFieldSeedValueElement>(this, Indirect);
		}
		#region Operations
		/// <summary>
		/// Gets the lowest PDF version in which the given entry was used.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if(version != 0) return version;
			// Versions are the lowest in which each entry was used; unknown entries return zero.
			if(entry == am.bkh(-420760090)) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420792930)) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420792684)) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420785888))
			{
				// Listing one particular digest value adds the deprecation flag on top of the base
				// version, and the loop stops at the first match.
				version = PDFVersion.PDF17;
				// This reads the element's own cached array, so the answer depends on the current
				// contents, not only on the entry name.
				foreach(var i in EntryDigestMethod ?? new string[0])
				{
					if(i == am.bkh(-420785491)) { version |= PDFVersion.PDF20Deprecated; break; }
				}
			}
			else if(entry == am.bkh(-420792333)) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420785798)) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420785804)) version = PDFVersion.PDF16;
			else if(entry == am.bkh(-420785872)) version = PDFVersion.PDF16;
			else if(entry == am.bkh(-420785822)) version = PDFVersion.PDF16;
			else if(entry == am.bkh(-420785476)) version = PDFVersion.PDF17;
			else if(entry == am.bkh(-420785897)) version = PDFVersion.PDF17Extension3;
			else if(entry == am.bkh(-420785835)) version = PDFVersion.PDF17Extension3;
			else if(entry == am.bkh(-420745576)) version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420746856)) version = PDFVersion.PDF10;
			return version;
		}
		/// <summary>
		/// Tests the element according to the rules of PDF ISO-32000 or a particular validation regime, reporting the results.
		/// </summary>
		/// <param name="validation">The validation object with which to report the progress.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				var EntryType = this.EntryType;
				// A missing Type is allowed; only a present but different name is reported.
				if(EntryType != am.bkh(-420793618) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
				validation.Start(am.bkh(-420792930));
				var EntryFilter = this.EntryFilter;
				validation.Start(am.bkh(-420792684));
				var EntrySubFilter = this.EntrySubFilter;
				if(EntrySubFilter != null)
				{
					var mEntrySubFilterCount = EntrySubFilter.Count;
					try
					{
						// The cached field is non-null here because the getter above populated it.
						mEntrySubFilter.ValidationContext = ValidationContext;
						for(var i = 0; i < mEntrySubFilterCount; i++)
						{
							var mEntrySubFilterItem = EntrySubFilter[i];
						}
					}
					finally
					{
						mEntrySubFilter.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420785888));
				var EntryDigestMethod = this.EntryDigestMethod;
				if(EntryDigestMethod != null)
				{
					var mEntryDigestMethodCount = EntryDigestMethod.Count;
					try
					{
						mEntryDigestMethod.ValidationContext = ValidationContext;
						for(var i = 0; i < mEntryDigestMethodCount; i++)
						{
							var mEntryDigestMethodItem = EntryDigestMethod[i];
							// Each array item is checked separately, so one bad name reports once
							// while the rest are still checked; null items are not reported.
							if(mEntryDigestMethodItem != am.bkh(-420785491) && mEntryDigestMethodItem != am.bkh(-420785512) && mEntryDigestMethodItem != am.bkh(-420785515) && mEntryDigestMethodItem != am.bkh(-420785530) && mEntryDigestMethodItem != am.bkh(-420785421) && mEntryDigestMethodItem != null) validation.ReportIncorrectEntryValue(mEntryDigestMethodItem);
						}
					}
					finally
					{
						mEntryDigestMethod.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420792333));
				var EntryCert = this.EntryCert;
				// Nested dictionaries validate themselves against the same validation object, with
				// their own Start and Finish.
				if(EntryCert != null) { EntryCert.Validate(validation); }
				validation.Start(am.bkh(-420785798));
				var EntryReasons = this.EntryReasons;
				if(EntryReasons != null)
				{
					var mEntryReasonsCount = EntryReasons.Count;
					try
					{
						mEntryReasons.ValidationContext = ValidationContext;
						for(var i = 0; i < mEntryReasonsCount; i++)
						{
							var mEntryReasonsItem = EntryReasons[i];
						}
					}
					finally
					{
						mEntryReasons.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420785804));
				var EntryMDP = this.EntryMDP;
				if(EntryMDP != null) { EntryMDP.Validate(validation); }
				validation.Start(am.bkh(-420785872));
				var EntryTimeStamp = this.EntryTimeStamp;
				if(EntryTimeStamp != null) { EntryTimeStamp.Validate(validation); }
				validation.Start(am.bkh(-420785822));
				var EntryLegalAttestation = this.EntryLegalAttestation;
				if(EntryLegalAttestation != null)
				{
					var mEntryLegalAttestationCount = EntryLegalAttestation.Count;
					try
					{
						mEntryLegalAttestation.ValidationContext = ValidationContext;
						for(var i = 0; i < mEntryLegalAttestationCount; i++)
						{
							var mEntryLegalAttestationItem = EntryLegalAttestation[i];
						}
					}
					finally
					{
						mEntryLegalAttestation.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420785476));
				var EntryAddRevInfo = this.EntryAddRevInfo;
				validation.Start(am.bkh(-420785897));
				var EntryLockDocument = this.EntryLockDocument;
				// Only three names are accepted, and absence is not an error here.
				if(EntryLockDocument != am.bkh(-420760384) && EntryLockDocument != am.bkh(-420760513) && EntryLockDocument != am.bkh(-420785437) && EntryLockDocument != null) validation.ReportIncorrectEntryValue(EntryLockDocument);
				validation.Start(am.bkh(-420785835));
				var EntryAppearanceFilter = this.EntryAppearanceFilter;
				validation.Start(am.bkh(-420745576));
				var EntryFf = this.EntryFf;
				validation.Start(am.bkh(-420746856));
				// Values read only for their side effect of starting each entry in the report are
				// not checked further.
				var EntryV = this.EntryV;
			}
			catch(Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Always cleared, even after an exception caught above, so the element holds no
				// validation state afterwards.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		/// <summary>
		/// Gets and sets the Type entry.
		/// </summary>
		/// <seealso cref="AATypes.SigFieldSV()"/>
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}
		/// <summary>
		/// Gets and sets the Filter entry.
		/// </summary>
		public string EntryFilter
		{
			get { return GetName(am.bkh(-420792930)); }
			set { SetName(am.bkh(-420792930), value); }
		}
		/// <summary>
		/// Gets and sets the SubFilter entry.
		/// </summary>
		public IList<string> EntrySubFilter
		{
			get { if(mEntrySubFilter == null) mEntrySubFilter = GetAtomicArrayElement<string>(am.bkh(-420792684), false, AtomicTypes.Names); return mEntrySubFilter; }
			set { mEntrySubFilter = SetAtomicArrayElement(am.bkh(-420792684), AtomicTypes.Names, mEntrySubFilter, value); }
		}
		/// <summary>
		/// Gets and sets the DigestMethod entry.
		/// </summary>
		public IList<string> EntryDigestMethod
		{
			get { if(mEntryDigestMethod == null) mEntryDigestMethod = GetAtomicArrayElement<string>(am.bkh(-420785888), false, AtomicTypes.Names); return mEntryDigestMethod; }
			set { mEntryDigestMethod = SetAtomicArrayElement(am.bkh(-420785888), AtomicTypes.Names, mEntryDigestMethod, value); }
		}
		/// <summary>
		/// Gets and sets the Cert entry.
		/// </summary>
		public CertificateSeedValueElement EntryCert
		{
			// Sub-elements are cached on first read, and a setter replaces both the entry and the
			// cache.
			get { if(mEntryCert == null) mEntryCert = GetElement<CertificateSeedValueElement>(am.bkh(-420792333), false, null); return mEntryCert; }
			set { mEntryCert = SetElement<CertificateSeedValueElement>(am.bkh(-420792333), false, null, value); }
		}
		/// <summary>
		/// Gets and sets the Reasons entry.
		/// </summary>
		public IList<string> EntryReasons
		{
			get { if(mEntryReasons == null) mEntryReasons = GetAtomicArrayElement<string>(am.bkh(-420785798), false, AtomicTypes.Strings); return mEntryReasons; }
			set { mEntryReasons = SetAtomicArrayElement(am.bkh(-420785798), AtomicTypes.Strings, mEntryReasons, value); }
		}
		/// <summary>
		/// Gets and sets the MDP entry.
		/// </summary>
		/// <seealso cref="AIMDP()"/>
		public Element EntryMDP
		{
			get { if(mEntryMDP == null) mEntryMDP = GetElement<Element>(am.bkh(-420785804), false, null); return mEntryMDP; }
			set { mEntryMDP = SetElement<Element>(am.bkh(-420785804), false, null, value); }
		}
		/// <summary>
		/// Gets and sets the TimeStamp entry.
		/// </summary>
		public SignatureFieldTimeStampElement EntryTimeStamp
		{
			get { if(mEntryTimeStamp == null) mEntryTimeStamp = GetElement<SignatureFieldTimeStampElement>(am.bkh(-420785872), false, null); return mEntryTimeStamp; }
			set { mEntryTimeStamp = SetElement<SignatureFieldTimeStampElement>(am.bkh(-420785872), false, null, value); }
		}
		/// <summary>
		/// Gets and sets the LegalAttestation entry.
		/// </summary>
		public IList<string> EntryLegalAttestation
		{
			get { if(mEntryLegalAttestation == null) mEntryLegalAttestation = GetAtomicArrayElement<string>(am.bkh(-420785822), false, AtomicTypes.Strings); return mEntryLegalAttestation; }
			set { mEntryLegalAttestation = SetAtomicArrayElement(am.bkh(-420785822), AtomicTypes.Strings, mEntryLegalAttestation, value); }
		}
		/// <summary>
		/// Gets and sets the AddRevInfo entry.
		/// </summary>
		public bool? EntryAddRevInfo
		{
			get { return GetBool(am.bkh(-420785476)); }
			set { SetBool(am.bkh(-420785476), value); }
		}
		/// <summary>
		/// Gets and sets the LockDocument entry.
		/// </summary>
		public string EntryLockDocument
		{
			get { return GetName(am.bkh(-420785897)); }
			set { SetName(am.bkh(-420785897), value); }
		}
		/// <summary>
		/// Gets and sets the AppearanceFilter entry.
		/// </summary>
		public string EntryAppearanceFilter
		{
			get { return GetString(am.bkh(-420785835)); }
			set { SetString(am.bkh(-420785835), value); }
		}
		/// <summary>
		/// Gets and sets the Ff entry.
		/// </summary>
		/// <seealso cref="AANumeric.SignatureSeedFlags12Type"/>
		public int? EntryFf
		{
			get { return GetNum(am.bkh(-420745576)); }
			set { SetNum(am.bkh(-420745576), value); }
		}
		/// <summary>
		/// Gets and sets the V entry.
		/// </summary>
		/// <seealso cref="AANumeric.PDFVersion12Type"/>
		public double? EntryV
		{
			get { return GetReal(am.bkh(-420746856)); }
			set { SetReal(am.bkh(-420746856), value); }
		}
		#endregion

		#region Caching
		/// <summary>
		/// Clears any local caches, allowing another element to take ownership using the same underlying atoms.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached sub-element and array is dropped so that a later read rebuilds it from
			// the underlying atoms.
			base.ClearCache();
			mEntrySubFilter = null;
			mEntryDigestMethod = null;
			mEntryCert = null;
			mEntryReasons = null;
			mEntryMDP = null;
			mEntryTimeStamp = null;
			mEntryLegalAttestation = null;
		}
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
		#endregion
	}
}
