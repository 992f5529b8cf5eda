/*
 * Wraps the trailer dictionary: typed access to its integer entries, the root catalog, the
 * encryption and information dictionaries and a string array, plus a Validate pass over them.
 * Element-valued entries are fetched lazily and cached in the four protected fields, and
 * ClearCache resets all of them so the next access rereads the dictionary. Validate marks each key
 * with validation.Start and then reads it; a getter that throws ends the pass through the catch,
 * which reports the exception, and finally still finishes the element. Unlike several elements
 * here, a new trailer is not forced to be indirect.
 */
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
public class FileTrailerElement : Element
{
	// cache
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CatalogElement mEntryRoot;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected EncryptionElement mEntryEncrypt;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DocumentInformationElement mEntryInfo;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryID;

	/*! <summary>
	/// Creates an empty trailer. 
	/// </summary>
	*/
	public FileTrailerElement ()
	{
	}
	public FileTrailerElement (Atom atom, IndirectObject host) : this()
	{
		if (!Assign (atom, host))
			throw new System.ArgumentException (Czc.dj);
	}
	public FileTrailerElement (IndirectObject obj) : this()
	{
		if (!Assign (obj))
			throw new System.ArgumentException (Czc.dw);
	}
	public FileTrailerElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create (relation.Host);
	}
	public override bool Assign (Atom atom, IndirectObject host)
	{
		// Only dictionary atoms are accepted, so the atom and object constructors throw for
		// anything else.
		return base.Assign (atom, host) && Atom is DictAtom;
	}
	public override object Clone () 
	{
		return Clone<FileTrailerElement> (this, Indirect);
	}

	// entry reporting
	internal override void GetRequiredEntries (List<string> entries)
	{
		base.GetRequiredEntries (entries);
		// Covers the keys behind EntrySize, EntryPrev, EntryRoot, EntryEncrypt and EntryID, added
		// after the inherited keys.
		entries.AddRange (new string[] {Czc.kf, Czc.fu, Czc.fv, Czc.fz, Czc.gb});
	}
	public override PDFVersion GetEntryVersion (string entry)
	{
		// The base class answers first; keys it does not know fall through to this table, and keys
		// unknown here return Unknown.
		PDFVersion version = base.GetEntryVersion (entry);
		if (version != PDFVersion.Unknown)
			return version;

		if (entry == Czc.kf) return PDFVersion.PDF10; // Size
		if (entry == Czc.fu) return PDFVersion.PDF10; // Prev
		if (entry == Czc.fv) return PDFVersion.PDF10; // Root
		if (entry == Czc.fz) return PDFVersion.PDF11; // Encrypt
		if (entry == Czc.ga) return PDFVersion.PDF10; // Info
		if (entry == Czc.gb) return PDFVersion.PDF11; // ID
		if (entry == Czc.eq) return PDFVersion.PDF10; // XRefStm
		if (entry == Czc.fq) return PDFVersion.PDF10; // Type
		if (entry == Czc.TrailerLengthSixEntry) return PDFVersion.PDF10;

		return version;
	}

	// validation
	public override void Validate (Validation validation)
	{
		try
		{
			if (!validation.Start (this)) return;
			base.Validate (validation);
			ValidationContext = validation;

			// Of the required keys, only Size and Root are reported as missing in this pass.
			validation.Start (Czc.kf); if (EntrySize == null) validation.ReportMissingRequiredEntry ();

			// ToString on the nullable only forces the read: an absent entry is fine, while a
			// getter that throws sends control to the catch.
			validation.Start (Czc.fu); EntryPrev.ToString ();

			validation.Start (Czc.fv);
			{
				CatalogElement value = EntryRoot;
				if (value == null) validation.ReportMissingRequiredEntry ();
				if (value != null)
				{
					// The root must be held as an indirect object; one without a Ref is reported
					// but still validated in turn.
					if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject ();
					value.Validate (validation);
				}
			}
			
			validation.Start (Czc.fz);
			// not checked for indirection - may be either direct or indirect
			{
				// Encryption is optional; it is only validated when present.
				EncryptionElement value = EntryEncrypt;
				if (value != null) value.Validate (validation);
			}

			validation.Start (Czc.ga);
			{
				DocumentInformationElement value = EntryInfo;
				if (value != null)
				{
					// Same indirection rule as the root, but a missing Info entry is not reported.
					if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject ();
					value.Validate (validation);
				}
			}

			validation.Start (Czc.gb);
			{
				IList<string> value = EntryID;
				if (value != null)
				{
					int count = value.Count;
					// A wrong count is reported yet every present item is still read; for example
					// a three-item array reports (2, 3) and then reads all three.
					if (count != 2) validation.ReportIncorrectNumberOfEntries (2, count);
					try
					{
						// Attaching the context makes item reads inside the loop report problems
						// to this validation; finally detaches it even if a read throws.
						mEntryID.ValidationContext = ValidationContext;
						for (int parsed = 0; parsed < count; parsed++)
						{
							// The string is discarded; reading it is what surfaces any conversion
							// problem.
							string id = value[parsed];
						}
					}
					finally
					{ 
						mEntryID.ValidationContext = null;
					}
				}
			}

			validation.Start (Czc.eq); EntryXRefStm.ToString ();
		}
		catch (System.Exception ex)
		{
			validation.ReportException (this, ex);
		}
		finally
		{
			ValidationContext = null;
			validation.Finish (this);
		}
	}

	/*! <para>
	/// Accesses the Size entry.
	/// This is a required entry.
	/// </para>
	*/
	public int? EntrySize
	{
		get { return GetNum (Czc.kf); }
		set { SetNum (Czc.kf, value); }
	}

	/*! <para>
	/// Accesses the Prev entry.
	/// </para>
	*/
	public int? EntryPrev
	{
		get { return GetNum (Czc.fu); }
		set { SetNum (Czc.fu, value); }
	}

	/*! <para>
	/// Accesses the Root entry.
	/// This is a required entry.
	/// </para>
	*/
	public CatalogElement EntryRoot
	{
		get
		{
			// Cached after the first non-null lookup; a missing root is looked up again on each
			// read.
			if (mEntryRoot == null) mEntryRoot = (CatalogElement) GetElement (Czc.fv, true, null);
			return mEntryRoot;
		}
		set { mEntryRoot = (CatalogElement) SetElement (Czc.fv, true, null, value); }
	}

	/*! <para>
	/// Accesses the Encrypt entry.
	/// </para>
	*/
	public EncryptionElement EntryEncrypt
	{
		get
		{
			if (mEntryEncrypt == null) mEntryEncrypt = (EncryptionElement) GetElement (Czc.fz, false, ElementFactories.EncryptionElementFromAtom);
			return mEntryEncrypt;
		}
		set { mEntryEncrypt = (EncryptionElement) SetElement (Czc.fz, false, ElementFactories.EncryptionElementFromAtom, value); }
	}

	/*! <para>
	/// Accesses the Info entry.
	/// </para>
	*/
	public DocumentInformationElement EntryInfo
	{
		get
		{
			if (mEntryInfo == null) mEntryInfo = (DocumentInformationElement) GetElement (Czc.ga, true, null);
			return mEntryInfo;
		}
		set { mEntryInfo = (DocumentInformationElement) SetElement (Czc.ga, true, null, value); }
	}

	/*! <para>
	/// Accesses the ID entry.
	/// </para>
	*/
	public IList<string> EntryID
	{
		get
		{
			// Fetched as an array of strings and cached in mEntryID, which Validate later needs
			// for attaching its context.
			if (mEntryID == null) mEntryID = (AtomicArrayElement<string>) GetAtomicArrayElement (Czc.gb, false, AtomicTypes.Strings);
			return mEntryID;
		}
		// The existing cached wrapper is passed to SetAtomicArrayElement with the new values, and
		// whatever it returns becomes the cache.
		set { mEntryID = (AtomicArrayElement<string>)SetAtomicArrayElement (Czc.gb, AtomicTypes.Strings, mEntryID, value); }
	}

	/*! <para>
	/// Accesses the XRefStm entry.
	/// </para>
	*/
	public int? EntryXRefStm
	{
		get { return GetNum (Czc.eq); }
		set { SetNum (Czc.eq, value); }
	}

	/// <summary>
	/// Clears references to associated elements (i.e. Root, etc.) cached from access to entries.
	/// </summary>
	public override void ClearCache ()
	{
		base.ClearCache();
		// All four cached wrappers are reset so the next getter call reads from the dictionary
		// again.
		mEntryRoot = null;
		mEntryEncrypt = null;
		mEntryInfo = null;
		mEntryID = null;
	}
}
}
