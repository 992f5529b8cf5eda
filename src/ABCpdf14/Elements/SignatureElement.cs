/*
 * Wraps a signature dictionary and exposes each entry as a typed property keyed by string. Arrays
 * and the nested build element are wrapped lazily and cached in protected fields until ClearCache
 * clears them. Strings, names and numbers are read from the dictionary on every access.
 * GetEntryVersion maps each key to the PDF version that introduced it and adds deprecation flags
 * for some keys, one of them depending on this instance's SubFilter value. Validate checks
 * required entries, the allowed values of two name entries and one fixed array length, and it
 * recurses into reference elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
public class SignatureElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryCert = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> mEntryByteRange = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<SignatureReferenceElement> mEntryReference = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> mEntryChanges = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryProp_Build = null;

	public SignatureElement  () : base()
	{
		// This runs before the body of every other constructor, so instances are indirect unless
		// the Direct option later turns that off.
		Indirect = true;
	}
	public SignatureElement(Atom atom, IndirectObject host) : this()
	{
		if (!Assign(atom, host))
			throw new ArgumentException(am.bkh(-420744256));
	}
	public SignatureElement(IndirectObject obj) : this()
	{
		if (!Assign(obj))
			throw new ArgumentException(am.bkh(-420744436));
	}
	public SignatureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	public override bool Assign(Atom atom, IndirectObject host)
	{
		// Binding fails unless the bound atom is a dictionary; the constructors turn that failure
		// into an ArgumentException.
		return (base.Assign(atom, host) && Atom is DictAtom);
	}
	public override object Clone()
	{
		return Element.Clone<SignatureElement>(this, Indirect);
	}
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// Four entries are listed as required. Validation reports a missing value for three of
		// them, and it checks the fourth only when present.
		entries.AddRange(new string[] { am.bkh(-420792930), am.bkh(-420743852), am.bkh(-420792333), am.bkh(-420786156) });
	}
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.Unknown) return v;
		if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420792930)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420792684))
		{
			v = PDFVersion.PDF13;
			// This key's result depends on data in this instance, not only on the key itself.
			string subFilter = EntrySubFilter;
			// PDFVersion values are combined with |, so a SubFilter that matches either of the two
			// strings yields PDF13 plus the deprecation flag. A missing value or any other value
			// gives plain PDF13.
			if (subFilter != null && (subFilter == am.bkh(-420768504) || subFilter == am.bkh(-420768474))) v |= PDFVersion.PDF20Deprecated;
		}
		else if (entry == am.bkh(-420743852)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420792333)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786156)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786063)) v = PDFVersion.PDF15;
		else if (entry == am.bkh(-420786096)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420805212)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420743540)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786079)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786172)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420786110)) v = PDFVersion.PDF10;
		else if (entry == am.bkh(-420750981)) v = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
		else if (entry == am.bkh(-420746856)) v = PDFVersion.PDF15;
		else if (entry == am.bkh(-420785744)) v = PDFVersion.PDF15;
		else if (entry == am.bkh(-420785759)) v = PDFVersion.PDF15;
		else if (entry == am.bkh(-420785771)) v = PDFVersion.PDF15;
		else if (entry == am.bkh(-420779604)) v = PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
		else if (entry == am.bkh(-420779630)) v = PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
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
			validation.Start(am . bkh(-420760090));
			string s = null;
			string type = EntryType;
			// Type is optional, so its absence is not reported, but a present value must equal the
			// one accepted string.
			if (String.Equals(type, am.bkh(-420794285)) == false && type != null) validation.ReportIncorrectEntryValue(type);
			validation.Start(am . bkh(-420792930));
			// Filter and Contents are checked only for presence; their values are not compared
			// with anything.
			if (EntryFilter == null) validation.ReportMissingRequiredEntry();
			validation.Start(am . bkh(-420792684));
			string subFilter = EntrySubFilter;
			validation.Start(am . bkh(-420743852));
			if (EntryContents == null) validation.ReportMissingRequiredEntry();
			validation.Start(am . bkh(-420792333));
			IList<string> certs = EntryCert;
			if (certs != null)
			{
				int count = certs.Count;
				try
				{
					// certs is the same object the EntryCert getter stored in mEntryCert, so the
					// field is non-null inside this block.
					mEntryCert.ValidationContext = ValidationContext;
					for (int i = 0; i < count; ++i)
					{
						string cert = certs[i];
					}
				}
				finally
				{
					mEntryCert.ValidationContext = null;
				}
			}
			validation.Start(am . bkh(-420786156));
			IList<int> byteRange = EntryByteRange;
			// ByteRange must be present, but its length and offsets are only read, not checked.
			if (byteRange == null) validation.ReportMissingRequiredEntry();
			if (byteRange != null)
			{
				int count = byteRange.Count;
				try
				{
					// The context is attached to the array only while it is read, and the finally
					// block clears it even if a read throws.
					mEntryByteRange.ValidationContext = ValidationContext;
					for (int i = 0; i < count; ++i)
					{
						int offset = byteRange[i];
					}
				}
				finally
				{
					mEntryByteRange.ValidationContext = null;
				}
			}
			validation.Start(am . bkh(-420786063));
			ArrayElement<SignatureReferenceElement> references = EntryReference;
			if (references != null)
			{
				int count = references.Count;
				try
				{
					mEntryReference.ValidationContext = ValidationContext;
					for (int i = 0; i < count; ++i)
					{
						SignatureReferenceElement reference = references[i];
						// Each non-null reference validates itself against the same Validation,
						// and null slots are skipped.
						if (reference != null) reference.Validate(validation);
					}
				}
				finally
				{
					mEntryReference.ValidationContext = null;
				}
			}
			validation.Start(am . bkh(-420786096));
			IList<int> changes = EntryChanges;
			if (changes != null)
			{
				int count = changes.Count;
				// Changes must hold exactly three items. A two-item array reports expected 3 and
				// found 2, and the loop still reads both items.
				if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
				try
				{
					mEntryChanges.ValidationContext = ValidationContext;
					for (int i = 0; i < count; ++i)
					{
						int change = changes[i];
					}
				}
				finally
				{
					mEntryChanges.ValidationContext = null;
				}
			}
			validation.Start(am . bkh(-420805212));
			// These optional text and number entries are read inside their own Start calls, so a
			// read that throws is reported with that entry current.
			string name = EntryName;
			validation.Start(am . bkh(-420743540));
			string modDate = EntryM;
			validation.Start(am . bkh(-420786079));
			string location = EntryLocation;
			validation.Start(am . bkh(-420786172));
			string reason = EntryReason;
			validation.Start(am . bkh(-420786110));
			string contactInfo = EntryContactInfo;
			validation.Start(am . bkh(-420750981));
			Nullable<int> revision = EntryR;
			validation.Start(am . bkh(-420746856));
			Nullable<int> version = EntryV;
			validation.Start(am . bkh(-420785744));
			Element propBuild = EntryProp_Build;
			// The build element is held as a plain Element, so it is marked as seen through the
			// context instead of being validated recursively.
			if (propBuild != null && ValidationContext != null) ValidationContext.Seen(propBuild.Ref);
			validation.Start(am . bkh(-420785759));
			Nullable<int> authTime = EntryProp_AuthTime;
			validation.Start(am . bkh(-420785771));
			s = EntryProp_AuthType;
			// Exactly three strings are accepted, and null passes, so the entry stays optional.
			if (String.Equals(s, am.bkh(-420785671)) == false && String.Equals(s, am.bkh(-420785673)) == false && String.Equals(s, am.bkh(-420785690)) == false && s != null) validation.ReportIncorrectEntryValue(s);
		}
		catch (Exception ex) { validation.ReportException(this, ex); }
		finally
		{
			// The context is cleared in finally, so no later call sees this run's context after an
			// early return or a caught exception.
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	public string EntryType
	{
		get
		{
			return GetName(am . bkh(-420760090));
		}
		set
		{
			SetName(am . bkh(-420760090), value);
		}
	}
	public string EntryFilter
	{ // Required
		get
		{
			return GetName(am . bkh(-420792930));
		}
		set
		{
			SetName(am . bkh(-420792930), value);
		}
	}
	public string EntrySubFilter
	{
		get
		{
			return GetName(am . bkh(-420792684));
		}
		set
		{
			SetName(am . bkh(-420792684), value);
		}
	}
	public string EntryContents
	{
		get
		{
			return GetString(am . bkh(-420743852));
		}
		set
		{
			SetString(am . bkh(-420743852), value);
		}
	}
	public IList<string> EntryCert
	{
		get
		{
			// Unlike the other array getters, this one passes true as its second argument; the
			// base helper decides what that changes.
			if (mEntryCert == null) mEntryCert = GetAtomicArrayElement<string>(am . bkh(-420792333), true, AtomicTypes.Strings);
			return mEntryCert;
		}
		set
		{
			mEntryCert = SetAtomicArrayElement<string>(am . bkh(-420792333), AtomicTypes.Strings, mEntryCert, value);
		}
	}
	public IList<int> EntryByteRange
	{
		get
		{
			if (mEntryByteRange == null) mEntryByteRange = GetAtomicArrayElement<int>(am . bkh(-420786156), false, AtomicTypes.Numbers);
			return mEntryByteRange;
		}
		set
		{
			mEntryByteRange = SetAtomicArrayElement<int>(am . bkh(-420786156), AtomicTypes.Numbers, mEntryByteRange, value);
		}
	}
	public ArrayElement<SignatureReferenceElement> EntryReference
	{
		get
		{
			// With a null factory, the generic helper builds the item wrappers as
			// SignatureReferenceElement.
			if (mEntryReference == null) mEntryReference = GetArrayElement<SignatureReferenceElement>(am . bkh(-420786063), false, false, false, null);
			return mEntryReference;
		}
		set
		{
			mEntryReference = SetArrayElement<SignatureReferenceElement>(am . bkh(-420786063), false, false, false, null, value);
		}
	}
	public IList<int> EntryChanges
	{
		get
		{
			if (mEntryChanges == null) mEntryChanges = GetAtomicArrayElement<int>(am . bkh(-420786096), false, AtomicTypes.Numbers);
			return mEntryChanges;
		}
		set
		{
			mEntryChanges = SetAtomicArrayElement<int>(am . bkh(-420786096), AtomicTypes.Numbers, mEntryChanges, value);
		}
	}
	public string EntryName
	{
		get
		{
			return GetString(am . bkh(-420805212));
		}
		set
		{
			SetString(am . bkh(-420805212), value);
		}
	}
	public string EntryM
	{
		get
		{
			return GetString(am . bkh(-420743540));
		}
		set
		{
			SetString(am . bkh(-420743540), value);
		}
	}
	public string EntryLocation
	{
		get
		{
			return GetString(am . bkh(-420786079));
		}
		set
		{
			SetString(am . bkh(-420786079), value);
		}
	}
	public string EntryReason
	{
		get
		{
			return GetString(am . bkh(-420786172));
		}
		set
		{
			SetString(am . bkh(-420786172), value);
		}
	}
	public string EntryContactInfo
	{
		get
		{
			return GetString(am . bkh(-420786110));
		}
		set
		{
			SetString(am . bkh(-420786110), value);
		}
	}
	public Nullable<int> EntryR
	{
		get
		{
			return GetNum(am . bkh(-420750981));
		}
		set
		{
			SetNum(am . bkh(-420750981), value);
		}
	}
	public Nullable<int> EntryV
	{
		get
		{
			return GetNum(am . bkh(-420746856));
		}
		set
		{
			SetNum(am . bkh(-420746856), value);
		}
	}
	public Element EntryProp_Build
	{
		get
		{
			if (mEntryProp_Build == null) mEntryProp_Build = GetElement<Element>(am . bkh(-420785744), false, null);
			return mEntryProp_Build;
		}
		set
		{
			mEntryProp_Build = SetElement<Element>(am . bkh(-420785744), false, null, value);
		}
	}
	public Nullable<int> EntryProp_AuthTime
	{
		get
		{
			return GetNum(am . bkh(-420785759));
		}
		set
		{
			SetNum(am . bkh(-420785759), value);
		}
	}
	public string EntryProp_AuthType
	{
		get
		{
			return GetName(am . bkh(-420785771));
		}
		set
		{
			SetName(am . bkh(-420785771), value);
		}
	}
	public override void ClearCache()
	{
		base.ClearCache();
		// Each cached wrapper is reset, so the next property read rebuilds it from the dictionary.
		mEntryCert = null;
		mEntryByteRange = null;
		mEntryReference = null;
		mEntryChanges = null;
		mEntryProp_Build = null;
	} 
}
}
