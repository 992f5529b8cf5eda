/*
 * Wraps a dictionary whose only required key holds the integer array read by EntryD, alongside
 * optional integers, booleans, a Type name and a string array. Validate checks the Type name
 * against one constant when present, requires D to hold exactly two non-negative items, and reads
 * each remaining entry so a getter failure surfaces through the catch and is reported. The two
 * array wrappers are cached in mEntryD and mEntryTT; each gets the validation context only while
 * its items are read, and finally detaches it. ClearCache resets both caches.
 */
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Exceptions;

namespace WebAlvetor.ABCpdf11.Elements
{
public class FloatingWindowParametersElement : Element
{
	// cache
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryD;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryTT;

	/*! <summary>
	/// Creates an empty floating window parameters dictionary. 
	/// </summary>
	*/
	public FloatingWindowParametersElement ()
	{
	}
	public FloatingWindowParametersElement (Atom atom, IndirectObject host) : this()
	{
		if (!Assign (atom, host))
			throw new System.ArgumentException (Czc.dj);
	}
	public FloatingWindowParametersElement (IndirectObject obj) : this()
	{
		if (!Assign (obj))
			throw new System.ArgumentException (Czc.dw);
	}
	public FloatingWindowParametersElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		return Clone<FloatingWindowParametersElement> (this, Indirect);
	}

	// entry reporting
	internal override void GetRequiredEntries (List<string> entries)
	{
		base.GetRequiredEntries (entries);
		// Only the key behind EntryD is added to the inherited required keys.
		entries.AddRange (new string[] {Czc.hb});
	}
	public override PDFVersion GetEntryVersion (string entry)
	{
		PDFVersion version = base.GetEntryVersion (entry);
		if (version != PDFVersion.Unknown)
			return version;

		if (entry == Czc.fq) return PDFVersion.PDF10; // Type
		if (entry == Czc.hb) return PDFVersion.PDF10; // D
		if (entry == Czc.hc) return PDFVersion.PDF10; // RT
		if (entry == Czc.hd) return PDFVersion.PDF10; // P
		if (entry == Czc.he) return PDFVersion.PDF10; // O
		if (entry == Czc.dy) return PDFVersion.PDF10; // T
		if (entry == Czc.UC) return PDFVersion.PDF10; // UC
		if (entry == Czc.hf) return PDFVersion.PDF10; // R
		if (entry == Czc.hg) return PDFVersion.PDF10; // TT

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

			validation.Start (Czc.fq);
			{
				string value = EntryType;
				// A missing Type is allowed here; only a present name other than the expected
				// constant is reported.
				if (value != Czc.ds && value != null) validation.ReportIncorrectEntryValue (value);
			}

			validation.Start (Czc.hb);
			{
				IList<int> value = EntryD;
				if (value == null) validation.ReportMissingRequiredEntry ();
				if (value != null)
				{
					int count = value.Count;
					// A wrong count is reported, but the loop still checks every present item.
					if (count != 2) validation.ReportIncorrectNumberOfEntries (2, count);
					try
					{
						// Attaching the context lets item reads report problems to this
						// validation; finally detaches it even if a read throws.
						mEntryD.ValidationContext = ValidationContext;
						for (int parsed = 0; parsed < count; parsed++)
						{
							int d = value[parsed];
							// Negative items are flagged one by one; for example [5, -1] reports
							// -1, and [-2] reports both the count (2, 1) and -2.
							if (d < 0) validation.ReportIncorrectEntryValue (d.ToString ());
						}
					}
					finally 
					{ 
						mEntryD.ValidationContext = null;
					}
				}
			}

			// These scalar entries are only read; ToString forces each read so a getter exception
			// goes to the catch.
			validation.Start (Czc.hc); EntryRT.ToString ();

			validation.Start (Czc.hd); EntryP.ToString ();

			validation.Start (Czc.he); EntryO.ToString ();

			validation.Start (Czc.dy); EntryT.ToString ();

			validation.Start (Czc.UC); EntryUC.ToString ();

			validation.Start (Czc.hf); EntryR.ToString ();

			validation.Start (Czc.hg);
			{
				IList<string> value = EntryTT;
				if (value != null)
				{
					// TT has no count rule; every item is read only to surface conversion
					// problems.
					int count = value.Count;
					try
					{
						mEntryTT.ValidationContext = ValidationContext;
						for (int parsed = 0; parsed < count; parsed++)
						{
							string tt = value[parsed];
						}
					}
					finally 
					{ 
						mEntryTT.ValidationContext = null;
					}
				}
			}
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
	/// Accesses the Type entry.
	/// </para>
	*/
	public string EntryType
	{
		get { return GetName (Czc.fq); }
		set { SetName (Czc.fq, value); }
	}

	/*! <para>
	/// Accesses the D entry.
	/// </para>
	*/
	public IList<int> EntryD
	{
		get
		{
			// Fetched as a number array and cached; Validate depends on this cache when attaching
			// its context.
			if (mEntryD == null) mEntryD = (AtomicArrayElement<int>)GetAtomicArrayElement (Czc.hb, false, AtomicTypes.Numbers);
			return mEntryD;
		}
		// The cached wrapper and new values go to SetAtomicArrayElement, and its result replaces
		// the cache.
		set { mEntryD = (AtomicArrayElement<int>)SetAtomicArrayElement (Czc.hb, AtomicTypes.Numbers, mEntryD, value); }
	}

	/*! <para>
	/// Accesses the RT entry.
	/// </para>
	*/
	public int? EntryRT
	{
		get { return GetNum (Czc.hc); }
		set { SetNum (Czc.hc, value); }
	}

	/*! <para>
	/// Accesses the P entry.
	/// </para>
	*/
	public int? EntryP
	{
		get { return GetNum (Czc.hd); }
		set { SetNum (Czc.hd, value); }
	}

	/*! <para>
	/// Accesses the O entry.
	/// </para>
	*/
	public int? EntryO
	{
		get { return GetNum (Czc.he); }
		set { SetNum (Czc.he, value); }
	}

	/*! <para>
	/// Accesses the T entry.
	/// </para>
	*/
	public bool? EntryT
	{
		get { return GetBool (Czc.dy); }
		set { SetBool (Czc.dy, value); }
	}

	/*! <para>
	/// Accesses the UC entry.
	/// </para>
	*/
	public bool? EntryUC
	{
		get { return GetBool (Czc.UC); }
		set { SetBool (Czc.UC, value); }
	}

	/*! <para>
	/// Accesses the R entry.
	/// </para>
	*/
	public int? EntryR
	{
		get { return GetNum (Czc.hf); }
		set { SetNum (Czc.hf, value); }
	}

	/*! <para>
	/// Accesses the TT entry.
	/// </para>
	*/
	public IList<string> EntryTT
	{
		get
		{
			// Fetched as a string array and cached in mEntryTT, which Validate also uses for its
			// context.
			if (mEntryTT == null) mEntryTT = (AtomicArrayElement<string>) GetAtomicArrayElement (Czc.hg, false, AtomicTypes.Strings);
			return mEntryTT;
		}
		set { mEntryTT = (AtomicArrayElement<string>)SetAtomicArrayElement (Czc.hg, AtomicTypes.Strings, mEntryTT, value); }
	}

	/// <summary>
	/// Clears references to associated elements (i.e. D, ... etc.) cached from access to entries.
	/// </summary>
	public override void ClearCache ()
	{
		base.ClearCache ();
		// Both array caches are reset so the next EntryD or EntryTT read fetches from the
		// dictionary again.
		mEntryD = null;
		mEntryTT = null;
	}
}

}
