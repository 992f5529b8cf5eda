/*
 * Extends the field wrapper with two optional sub-dictionaries that must be stored as indirect
 * objects. Both are wrapped lazily, cached in protected fields and reset by ClearCache. Validate
 * runs the base field checks first. Then, for each sub-dictionary that is present, it reports it
 * when it has no reference and validates its contents anyway. New instances default to indirect.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
public class SignatureFieldElement : FieldElement
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SignatureFieldLockElement mEntryLock = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SignatureFieldSeedValueElement mEntrySV = null;

	public SignatureFieldElement  () : base()
	{
		// Instances start indirect; only the Direct option of the relation constructor makes them
		// direct.
		Indirect = true;
	}
	public SignatureFieldElement(Atom atom, IndirectObject host) : this()
	{
		if (!Assign(atom, host))
			throw new ArgumentException(am.bkh(-420744256));
	}
	public SignatureFieldElement(IndirectObject obj) : this()
	{
		if (!Assign(obj))
			throw new ArgumentException(am.bkh(-420744436));
	}
	public SignatureFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	public override object Clone()
	{
		return Element.Clone<SignatureFieldElement>(this, Indirect);
	}
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.Unknown) return v;
		// Both keys added here map to PDF15, and any other key keeps the base result.
		if (entry == am.bkh(-420785708)) v = PDFVersion.PDF15;
		else if (entry == am.bkh(-420793618)) v = PDFVersion.PDF15;
		return v;
	}
	public override void Validate(Validation validation)
	{
		try
		{
			if (!validation.Start(this))
				return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am . bkh(-420785708));
			SignatureFieldLockElement lockElement = EntryLock;
			if (lockElement != null)
			{
				// A null Ref marks an element stored directly. The report does not stop the
				// recursive validation on the next line.
				if (lockElement.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				lockElement.Validate(validation);
			}
			validation.Start(am . bkh(-420793618));
			SignatureFieldSeedValueElement seedValue = EntrySV;
			if (seedValue != null)
			{
				if (seedValue.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				seedValue.Validate(validation);
			}
		}
		catch (Exception ex) { validation.ReportException(this, ex); }
		finally
		{
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	public SignatureFieldLockElement EntryLock
	{ // Must be indirect
		get
		{
			// The getter and setter for both sub-dictionaries pass true as their second argument,
			// the keys that Validate requires to be indirect.
			if (mEntryLock == null) mEntryLock = GetElement<SignatureFieldLockElement>(am . bkh(-420785708), true, null);
			return mEntryLock;
		}
		set
		{
			mEntryLock = SetElement<SignatureFieldLockElement>(am . bkh(-420785708), true, null, value);
		}
	}
	public SignatureFieldSeedValueElement EntrySV
	{ // Must be indirect
		get
		{
			if (mEntrySV == null) mEntrySV = GetElement<SignatureFieldSeedValueElement>(am . bkh(-420793618), true, null);
			return mEntrySV;
		}
		set
		{
			mEntrySV = SetElement<SignatureFieldSeedValueElement>(am . bkh(-420793618), true, null, value);
		}
	}
	public override void ClearCache()
	{
		base.ClearCache();
		// Both wrappers are rebuilt from the dictionary on their next read.
		mEntryLock = null;
		mEntrySV = null;
	} 
}
}
