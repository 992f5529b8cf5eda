/*
 * Wraps a dictionary that must carry a Type name equal to one fixed constant, with an optional
 * matrix element and two optional real numbers read by EntryH and EntryV. Only dictionary atoms
 * are accepted, so the atom and object constructors throw ArgumentException otherwise. Validate
 * reports a missing or wrong Type, validates a present matrix in turn, and reads both reals so
 * that a getter failure is reported through the catch. The matrix wrapper is cached in
 * mEntryMatrix until ClearCache resets it.
 */
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
public class FixedPrintElement : Element
{
	// cache
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MatrixElement mEntryMatrix;

	/*! <summary>
	/// Creates an empty Fixed print element. 
	/// </summary>
	*/
	public FixedPrintElement ()
	{
	}
	public FixedPrintElement (Atom atom, IndirectObject host) : this()
	{
		if (!Assign (atom, host))
			throw new System.ArgumentException (Czc.dj);
	}
	public FixedPrintElement (IndirectObject obj) : this()
	{
		if (!Assign (obj))
			throw new System.ArgumentException (Czc.dw);
	}
	public FixedPrintElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create (relation.Host);
	}
	public override bool Assign (Atom atom, IndirectObject host)
	{
		// base.Assign runs first; the element is kept only if the assigned atom is a dictionary.
		return base.Assign (atom, host) && Atom is DictAtom;
	}
	public override object Clone () 
	{
		return Clone<FixedPrintElement> (this, Indirect);
	}

	// entry reporting
	internal override void GetRequiredEntries (List<string> entries)
	{
		base.GetRequiredEntries (entries);
		entries.AddRange (new string[] {Czc.fq});
	}
	public override PDFVersion GetEntryVersion (string entry)
	{
		PDFVersion version = base.GetEntryVersion (entry);
		// Base-class versions take precedence; keys unknown to both levels return Unknown.
		if (version != PDFVersion.Unknown)
			return version;

		if (entry == Czc.fq) return PDFVersion.PDF10; // Type
		if (entry == Czc.gc) return PDFVersion.PDF10; // Matrix
		if (entry == Czc.gd) return PDFVersion.PDF10; // H
		if (entry == Czc.ge) return PDFVersion.PDF10; // V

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
				if (value == null) validation.ReportMissingRequiredEntry ();
				// Null was already reported as missing, so only a present name other than the
				// expected constant is flagged.
				if (value != Czc.dh && value != null) validation.ReportIncorrectEntryValue (value);
			}

			validation.Start (Czc.gc);
			{
				MatrixElement value = EntryMatrix;
				// The matrix is optional; when present it runs its own validation under this key.
				if (value != null) value.Validate (validation);
			}

			// ToString only forces the nullable read; an absent value passes, and a getter
			// exception is caught and reported below.
			validation.Start (Czc.gd); EntryH.ToString ();

			validation.Start (Czc.ge); EntryV.ToString ();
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
	/// This is a required entry.
	/// </para>
	*/
	public string EntryType
	{
		get { return GetName (Czc.fq); }
		set { SetName (Czc.fq, value); }
	}

	/*! <para>
	/// Accesses the Matrix entry.
	/// </para>
	*/
	public MatrixElement EntryMatrix
	{
		get
		{
			// Cached after the first non-null lookup; with no factory given, the lookup is left to
			// GetElement's default handling.
			if (mEntryMatrix == null) mEntryMatrix = (MatrixElement) GetElement (Czc.gc, false, null);
			return mEntryMatrix;
		}
		set { mEntryMatrix = (MatrixElement) SetElement (Czc.gc, false, null, value); }
	}

	/*! <para>
	/// Accesses the H entry.
	/// </para>
	*/
	public double? EntryH
	{
		get { return GetReal (Czc.gd); }
		set { SetReal (Czc.gd, value); }
	}

	/*! <para>
	/// Accesses the V entry.
	/// </para>
	*/
	public double? EntryV
	{
		get { return GetReal (Czc.ge); }
		set { SetReal (Czc.ge, value); }
	}

	/// <summary>
	/// Clears references to associated elements (i.e. Matrix, etc.) cached from access to entries.
	/// </summary>
	public override void ClearCache ()
	{
		base.ClearCache();
		// Resetting the cache makes the next EntryMatrix read fetch from the dictionary again.
		mEntryMatrix = null;
	}
}

}
