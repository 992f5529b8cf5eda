/*
 * Wraps a PDF dictionary with two entries: a rich-media instance and a data value that may be a
 * string or a stream. Each entry is cached after its first successful read and written back
 * through the base SetElement helper. Assign(atom, host) accepts only dictionary atoms, so the
 * two-argument constructor throws on anything else. Validate checks the instance, including that
 * it is held by reference, then the data; ClearCache drops both cached values.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements;

public class ViewParamsElement : Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RichMediaInstanceElement mEntryInstance;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryData;

	public RichMediaInstanceElement EntryInstance
	{
		get
		{
			if (mEntryInstance == null)
			{
				// Passes required true; Validate also reports the entry when the getter returns
				// null.
				mEntryInstance = GetElement<RichMediaInstanceElement>(am.bkh(-420792154), required: true, null);
			}
			return mEntryInstance;
		}
		set
		{
			mEntryInstance = SetElement(am.bkh(-420792154), required: true, null, value);
		}
	}

	public Element EntryData
	{
		get
		{
			if (mEntryData == null)
			{
				// The resolved atom picks the wrapper: a string keeps the raw atom in a plain
				// Element, and anything else is read as a StreamElement. An absent key leaves the
				// cache null, so the next call looks again.
				Atom atom = DictAtom[am.bkh(-420792175)];
				Atom atom2 = base.Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is StringAtom)
					{
						mEntryData = new Element(atom, base.Host);
					}
					else
					{
						mEntryData = GetElement<StreamElement>(am.bkh(-420792175), required: true, null);
					}
				}
			}
			return mEntryData;
		}
		set
		{
			// The string test runs before the StreamElement test. Other non-null elements fall
			// back to the autodetect factory, and null goes through SetElement with no factory.
			if (value != null && value.Atom is StringAtom)
			{
				mEntryData = SetElement(am.bkh(-420792175), required: false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is StreamElement)
			{
				mEntryData = SetElement(am.bkh(-420792175), required: true, null, value as StreamElement);
			}
			else if ((object)value != null)
			{
				mEntryData = SetElement(am.bkh(-420792175), required: true, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryData = SetElement<Element>(am.bkh(-420792175), required: false, null, null);
			}
		}
	}

	public ViewParamsElement()
	{
	}

	public ViewParamsElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkh(-420744256));
		}
	}

	public ViewParamsElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkh(-420744436));
		}
	}

	public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		if (options == CreationOptions.Indirect)
		{
			base.Indirect = true;
		}
		if (options == CreationOptions.Direct)
		{
			base.Indirect = false;
		}
		Create(relation.Host);
	}

	public override bool Assign(Atom atom, IndirectObject host)
	{
		// Both conditions must hold. For example, an array atom that the base accepts still makes
		// this false, and the two-argument constructor then throws.
		return base.Assign(atom, host) && Atom is DictAtom;
	}

	public override object Clone()
	{
		return Element.Clone(this, base.Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[2]
		{
			am.bkh(-420792154),
			am.bkh(-420792175)
		});
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		if (entry == am.bkh(-420792154))
		{
			// Both keys map to PDF17Extension3. Other keys keep the base result, which is zero
			// when the base does not know them.
			entryVersion = PDFVersion.PDF17Extension3;
		}
		else if (entry == am.bkh(-420792175))
		{
			entryVersion = PDFVersion.PDF17Extension3;
		}
		return entryVersion;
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
			base.ValidationContext = validation;
			validation.Start(am.bkh(-420792154));
			RichMediaInstanceElement entryInstance = EntryInstance;
			if (entryInstance == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entryInstance != null)
			{
				// An instance stored directly, with no Ref, is reported as not indirect but is
				// still validated.
				if (entryInstance.Ref == null && base.ValidationContext != null)
				{
					base.ValidationContext.ReportNotIndirectObject();
				}
				entryInstance.Validate(validation);
			}
			validation.Start(am.bkh(-420792175));
			Element entryData = EntryData;
			if (entryData != null && entryData.Atom is StringAtom)
			{
				_ = ((StringAtom)entryData.Atom).Text;
			}
			// Validates whichever wrapper the getter built, either the string element or the
			// stream.
			entryData?.Validate(validation);
		}
		catch (Exception ex)
		{
			validation.ReportException(this, ex);
		}
		finally
		{
			base.ValidationContext = null;
			validation.Finish(this);
		}
	}

	public override void ClearCache()
	{
		base.ClearCache();
		// Both entries are object-valued, so these two fields are the whole cache.
		mEntryInstance = null;
		mEntryData = null;
	}
}
