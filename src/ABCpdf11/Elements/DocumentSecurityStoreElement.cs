/*
 * Wraps a PDF dictionary whose optional /Type is "DSS", exposing a /VRI dictionary of
 * SignatureValidationRelatedInformationElement values and three stream arrays under /Certs, /OCSPs
 * and /CRLs. Each of these four entries is resolved on first read and cached in a protected field
 * until ClearCache runs or a setter replaces it. Validate opens a scope per entry in the order
 * Type, VRI, Certs, OCSPs, CRLs and recursively validates each non-null child. Exceptions are
 * reported to the Validation object instead of thrown. GetEntryVersion marks all five entries as
 * PDF 2.0 unless the base class already knows them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using AT = WebAlvetor.ABCpdf11.Atoms;
using Wsg = WebAlvetor;


namespace WebAlvetor.ABCpdf11.Elements
{
public class DocumentSecurityStoreElement : Element
	{
		
		#region Members
		
		// caching
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

		protected DictElement<SignatureValidationRelatedInformationElement> mEntryVRI;
		/// <summary>
		/// Cached /Certs array; this field and the two below follow the same lazy pattern as the
		/// /VRI cache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

		protected ArrayElement<StreamElement> mEntryCerts;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

		protected ArrayElement<StreamElement> mEntryOCSPs;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

		protected ArrayElement<StreamElement> mEntryCRLs;		
		#endregion
		
		
		#region Construction
		
		/// <summary>
		/// Every other constructor chains here, so the store is indirect unless
		/// CreationOptions.Direct is passed.
		/// </summary>
		public DocumentSecurityStoreElement()
			: base()
		{
				
			// remember that this element is indirect by default
			Indirect = true;			
		}
		
		public DocumentSecurityStoreElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
			: this()
		{
			// Fails with ArgumentException when the atom is not a dictionary or the base
			// assignment is rejected.
			if (!Assign(atom, host))
				throw new ArgumentException(Wsg.Helpers.CanAssignErrorString);
		}

		public DocumentSecurityStoreElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Wsg.Helpers.CanAssignErrorString);
		}
		
		public DocumentSecurityStoreElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only explicit Indirect or Direct options change the default; Default keeps the
			// indirect setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			
			if (options == CreationOptions.Direct)
				Indirect = false;
			
			// The store is created in relation's host, so relation must not be null.
			Create(relation.Host);
		}
		#endregion

		
		#region Overridable
		
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
		
			// Only dictionary atoms are accepted, after the base assignment has succeeded.
			return base.Assign(atom, host) &&
				Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}
		
		public override object Clone()
		{
			return Clone<DocumentSecurityStoreElement>(this, Indirect);
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			// entry -> PDF version
			PDFVersion version = base.GetEntryVersion(entry);
			// Names the base class knows keep its version; names outside the local table stay
			// Unknown.
			if (version != PDFVersion.Unknown)
				return version;
			
			if (entry == "Type")
				version = PDFVersion.PDF20;
			else if (entry == "VRI")
				version = PDFVersion.PDF20;
			else if (entry == "Certs")
				version = PDFVersion.PDF20;
			else if (entry == "OCSPs")
				version = PDFVersion.PDF20;
			else if (entry == "CRLs")
				version = PDFVersion.PDF20;
			
			return version;
		}
		
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				
				base.Validate(validation);
				ValidationContext = validation;
				
				validation.Start("Type");
				string entryType = EntryType;
				// A missing /Type passes; any value other than DSS is reported without stopping
				// the remaining checks.
				switch (entryType)
				{
					case null:
					case "DSS":
						break;
					
					default:
						validation.ReportIncorrectEntryValue(entryType);
						break;
				}

				validation.Start("VRI");
				DictElement<SignatureValidationRelatedInformationElement> entryVRI = EntryVRI;
				if (entryVRI != null)
				{
					// Each VRI value is validated in turn; null values are skipped and the keys
					// are not examined.
					foreach (KeyValuePair<string, SignatureValidationRelatedInformationElement> kvp in entryVRI)
					{
						if (kvp.Value != null)
						{
							kvp.Value.Validate(validation);
						}
					}
				}
				
				validation.Start("Certs");
				ArrayElement<StreamElement> entryCerts = EntryCerts;
				if (entryCerts != null)
				{ 
					int count = entryCerts.Count;
					try
					{
						// entryCerts was just returned by the getter, so it is the same object as
						// the cached field that receives the context.
						mEntryCerts.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							StreamElement item = entryCerts[i];
							// For a /Certs array [s0, null, s2], s0 and s2 are validated and the
							// null slot is skipped without a report.
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						// Detaching in finally keeps the array free of a context from this run if
						// an item's validation throws.
						mEntryCerts.ValidationContext = null;
					}
				}
				
				validation.Start("OCSPs");
				ArrayElement<StreamElement> entryOCSPs = EntryOCSPs;
				if (entryOCSPs != null)
				{ 
					int count = entryOCSPs.Count;
					try
					{
						// Same pattern as /Certs: the context is attached for the loop and
						// detached afterwards.
						mEntryOCSPs.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							StreamElement item = entryOCSPs[i];
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryOCSPs.ValidationContext = null;
					}
				}
				
				validation.Start("CRLs");
				ArrayElement<StreamElement> entryCRLs = EntryCRLs;
				if (entryCRLs != null)
				{ 
					int count = entryCRLs.Count;
					try
					{
						// /CRLs is checked last, with the same null-skipping loop as the other two
						// arrays.
						mEntryCRLs.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							StreamElement item = entryCRLs[i];
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryCRLs.ValidationContext = null;
					}
				}
				
				return;
			}
			catch (Exception e)
			{
				// The exception is recorded against this element, and the finally block still
				// clears the context and closes the scope.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		
		
		#region Entries
		
		
		// Type
		
		/// <summary>
		/// <p>Value accessor for the /Type entry.</p>
		/// </summary>	
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{				
				SetName("Type", value);
			}
		}
		
		
		// VRI
		
		/// <summary>
		/// <p>Value accessor for the /VRI entry.</p>
		/// </summary>	
		public DictElement<SignatureValidationRelatedInformationElement> EntryVRI
		{
			get
			{
				if (mEntryVRI == null)
					mEntryVRI = GetDictElement<SignatureValidationRelatedInformationElement>("VRI", false, null);
				return mEntryVRI;
			}
			set
			{
				mEntryVRI = SetDictElement<SignatureValidationRelatedInformationElement>("VRI", false, null, value);		
			}
		}
		
		
		// Certs
		
		/// <summary>
		/// <p>Value accessor for the /Certs entry.</p>
		/// </summary>	
		public ArrayElement<StreamElement> EntryCerts
		{
			get
			{
				if (mEntryCerts == null)
					mEntryCerts = GetArrayElement<StreamElement>("Certs", false, false, false, null);
				return mEntryCerts;
			}
			set
			{
				// The setter replaces the cached array with the one SetArrayElement returns.
				mEntryCerts = SetArrayElement<StreamElement>("Certs", false, false, false, null, value);		
			}
		}
		
		
		// OCSPs
		
		/// <summary>
		/// <p>Value accessor for the /OCSPs entry.</p>
		/// </summary>	
		public ArrayElement<StreamElement> EntryOCSPs
		{
			get
			{
				if (mEntryOCSPs == null)
					mEntryOCSPs = GetArrayElement<StreamElement>("OCSPs", false, false, false, null);
				return mEntryOCSPs;
			}
			set
			{
				mEntryOCSPs = SetArrayElement<StreamElement>("OCSPs", false, false, false, null, value);		
			}
		}
		
		
		// CRLs
		
		/// <summary>
		/// <p>Value accessor for the /CRLs entry.</p>
		/// </summary>	
		public ArrayElement<StreamElement> EntryCRLs
		{
			get
			{
				if (mEntryCRLs == null)
					mEntryCRLs = GetArrayElement<StreamElement>("CRLs", false, false, false, null);
				return mEntryCRLs;
			}
			set
			{
				mEntryCRLs = SetArrayElement<StreamElement>("CRLs", false, false, false, null, value);		
			}
		}	
		#endregion
		
		
		
		
		/// <summary>
		/// <p>Clears any cached values. Use this method if the underlying PDF data for this object
		/// may have been changed since the last operation on it.</p>
		/// </summary>
		public override void ClearCache()
		{
			// After the base cache is cleared, all four cached entries are dropped so the next
			// reads rebuild them from the dictionary.
			base.ClearCache();			
			mEntryVRI = null;
			mEntryCerts = null;
			mEntryOCSPs = null;
			mEntryCRLs = null;
		}
	}
}
