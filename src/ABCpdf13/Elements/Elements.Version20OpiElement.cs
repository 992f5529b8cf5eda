/*
 * Wraps a PDF dictionary held by a host indirect object and exposes its entries as typed
 * properties. Object-valued entries are read once through the base Get* helpers and cached in the
 * protected fields; scalar entries are read from the dictionary on every access. Setters write
 * through to the dictionary and keep whatever the Set* helper returns as the new cache, and
 * ClearCache drops every cached field so the next get reads again. Validate checks the entries in
 * a fixed order, calling validation.Start for each key before checking it, and GetEntryVersion
 * maps each key it handles to a PDF version.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements;

public class Version20OpiElement : OpiElement
{
	/// <summary>
	/// Cached wrappers for the object-valued entries. A null field means the entry has not been
	/// read or is absent, so each getter retries the lookup until it finds a value.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FileSpecificationElement mEntryF;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryTags;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntrySize;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement mEntryCropRect;

	/// <summary>
	/// Typed as a plain Element because the entry may hold either a name or an array; see
	/// EntryInks.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryInks;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> mEntryIncludedImageDimensions;

	public FileSpecificationElement EntryF
	{
		get
		{
			if (mEntryF == null)
			{
				// Passes required false, yet GetRequiredEntries lists this key and Validate
				// reports it when it is absent.
				mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), required: false, ElementFactories.FileSpecificationFactory);
			}
			return mEntryF;
		}
		set
		{
			mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), required: false, ElementFactories.FileSpecificationFactory, value);
		}
	}

	public string EntryMainImage
	{
		get
		{
			// Not cached, so a change made straight to the dictionary shows up on the next read.
			return GetString(am.bkh(-420786393));
		}
		set
		{
			SetString(am.bkh(-420786393), value);
		}
	}

	public ArrayElement<Element> EntryTags
	{
		get
		{
			if (mEntryTags == null)
			{
				mEntryTags = GetArrayElement<Element>(am.bkh(-420786267), required: false, optional: false, indirect: false, ElementFactories.AutodetectFactory);
			}
			return mEntryTags;
		}
		set
		{
			mEntryTags = SetArrayElement(am.bkh(-420786267), required: false, optional: false, indirect: false, ElementFactories.AutodetectFactory, value);
		}
	}

	public IList<double> EntrySize
	{
		get
		{
			if (mEntrySize == null)
			{
				mEntrySize = GetAtomicArrayElement<double>(am.bkh(-420745463), required: false, AtomicTypes.Numbers);
			}
			return mEntrySize;
		}
		set
		{
			mEntrySize = SetAtomicArrayElement(am.bkh(-420745463), AtomicTypes.Numbers, mEntrySize, value);
		}
	}

	public RectangleElement EntryCropRect
	{
		get
		{
			if (mEntryCropRect == null)
			{
				mEntryCropRect = GetElement<RectangleElement>(am.bkh(-420786241), required: false, null);
			}
			return mEntryCropRect;
		}
		set
		{
			mEntryCropRect = SetElement(am.bkh(-420786241), required: false, null, value);
		}
	}

	public bool? EntryOverprint
	{
		get
		{
			return GetBool(am.bkh(-420786211));
		}
		set
		{
			SetBool(am.bkh(-420786211), value);
		}
	}

	public Element EntryInks
	{
		get
		{
			// The raw atom, which may be a reference, is kept for the wrapper, while the resolved
			// atom decides its shape. A name gives a plain Element over the raw atom and an array
			// gives an ArrayElement<Element>. Any other type, or an absent key, leaves the cache
			// null.
			if (mEntryInks == null)
			{
				Atom atom = DictAtom[am.bkh(-420786392)];
				Atom atom2 = base.Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is NameAtom)
					{
						mEntryInks = new Element(atom, base.Host);
					}
					else if (atom2 is ArrayAtom)
					{
						mEntryInks = GetArrayElement<Element>(am.bkh(-420786392), required: false, optional: false, indirect: false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryInks;
		}
		set
		{
			// A name-valued element is stored as a single element, and any other non-null value
			// goes to the array setter as ArrayElement<Element>. A null value goes through
			// SetElement with no factory.
			if (value != null && value.Atom is NameAtom)
			{
				mEntryInks = SetElement(am.bkh(-420786392), required: false, ElementFactories.AutodetectFactory, value);
			}
			else if ((object)value != null)
			{
				mEntryInks = SetArrayElement(am.bkh(-420786392), required: false, optional: false, indirect: false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
			}
			else
			{
				mEntryInks = SetElement<Element>(am.bkh(-420786392), required: false, null, null);
			}
		}
	}

	public IList<int> EntryIncludedImageDimensions
	{
		get
		{
			if (mEntryIncludedImageDimensions == null)
			{
				mEntryIncludedImageDimensions = GetAtomicArrayElement<int>(am.bkh(-420786409), required: false, AtomicTypes.Numbers);
			}
			return mEntryIncludedImageDimensions;
		}
		set
		{
			mEntryIncludedImageDimensions = SetAtomicArrayElement(am.bkh(-420786409), AtomicTypes.Numbers, mEntryIncludedImageDimensions, value);
		}
	}

	/// <summary>
	/// Not cached, and Validate accepts only 1 to 3 when a value is present.
	/// </summary>
	public int? EntryIncludedImageQuality
	{
		get
		{
			return GetNum(am.bkh(-420786319));
		}
		set
		{
			SetNum(am.bkh(-420786319), value);
		}
	}

	public Version20OpiElement()
	{
	}

	/// <summary>
	/// Throws ArgumentException when the base Assign rejects the atom or host.
	/// </summary>
	public Version20OpiElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkh(-420744256));
		}
	}

	public Version20OpiElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkh(-420744436));
		}
	}

	/// <summary>
	/// Indirect and Direct force the Indirect flag before Create, while Default leaves it as the
	/// base sets it. The new object is created on relation's host, so relation must not be null.
	/// </summary>
	public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default)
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

	public override object Clone()
	{
		return Element.Clone(this, base.Indirect);
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		// The base entries come first, then the two keys this type requires; Validate reports
		// these same two as missing when they are absent.
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[2]
		{
			am.bkh(-420746712),
			am.bkh(-420757864)
		});
	}

	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion entryVersion = base.GetEntryVersion(entry);
		// A nonzero base result wins. Zero means the base does not know the key; each key this
		// class handles then maps to PDF10, and any other key still returns zero.
		if (entryVersion != 0)
		{
			return entryVersion;
		}
		if (entry == am.bkh(-420760090) || entry == am.bkh(-420746712) || entry == am.bkh(-420757864) || entry == am.bkh(-420786393) || entry == am.bkh(-420786267) || entry == am.bkh(-420745463) || entry == am.bkh(-420786241) || entry == am.bkh(-420786211) || entry == am.bkh(-420786392) || entry == am.bkh(-420786409) || entry == am.bkh(-420786319))
		{
			entryVersion = PDFVersion.PDF10;
		}
		return entryVersion;
	}

	public override void Validate(Validation validation)
	{
		try
		{
			// Returning here still runs the finally block, so Finish is called for every Start
			// that was made.
			if (!validation.Start(this))
			{
				return;
			}
			base.Validate(validation);
			// The context is set only for the entry checks below and reset in finally, so it is
			// null again even after an exception.
			base.ValidationContext = validation;
			validation.Start(am.bkh(-420760090));
			string text = EntryType;
			// A missing type is allowed, and any other value is reported with its actual text.
			if (!(text == am.bkh(-420795699)) && text != null)
			{
				validation.ReportIncorrectEntryValue(text);
			}
			validation.Start(am.bkh(-420746712));
			// Only the presence of this entry is checked, not its value.
			if (!EntryVersion.HasValue)
			{
				validation.ReportMissingRequiredEntry();
			}
			validation.Start(am.bkh(-420757864));
			FileSpecificationElement fileSpecificationElement = EntryF;
			if (fileSpecificationElement == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (fileSpecificationElement != null)
			{
				fileSpecificationElement.Validate(validation);
			}
			validation.Start(am.bkh(-420786393));
			string entryMainImage = EntryMainImage;
			validation.Start(am.bkh(-420786267));
			ArrayElement<Element> entryTags = EntryTags;
			if (entryTags != null)
			{
				_ = entryTags.Count;
				try
				{
					// The child array shares this element's context while its items validate, and
					// finally clears it even if an item throws.
					mEntryTags.ValidationContext = base.ValidationContext;
					for (int i = 0; i < entryTags.Count; i++)
					{
						Element element = entryTags[i];
						element?.Validate(validation);
					}
				}
				finally
				{
					mEntryTags.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420745463));
			IList<double> entrySize = EntrySize;
			if (entrySize != null)
			{
				int count = entrySize.Count;
				// Exactly two numbers are expected. For example, three values report expected 2
				// and found 3, and all three are still read in the loop below.
				if (count != 2)
				{
					validation.ReportIncorrectNumberOfEntries(2, count);
				}
				try
				{
					mEntrySize.ValidationContext = base.ValidationContext;
					for (int j = 0; j < count; j++)
					{
						_ = entrySize[j];
					}
				}
				finally
				{
					mEntrySize.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420786241));
			RectangleElement entryCropRect = EntryCropRect;
			entryCropRect?.Validate(validation);
			validation.Start(am.bkh(-420786211));
			_ = EntryOverprint;
			validation.Start(am.bkh(-420786392));
			Element entryInks = EntryInks;
			// The name form needs no further check. The array form is found through the runtime
			// generic type ArrayElement<>, and each of its items is validated.
			if (entryInks != null && entryInks.Atom is NameAtom)
			{
				_ = ((NameAtom)entryInks.Atom).Text;
			}
			if (entryInks != null && entryInks.GetType().IsGenericType && entryInks.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
			{
				IList<Element> list = (IList<Element>)entryInks;
				if (list != null)
				{
					int count2 = list.Count;
					for (int k = 0; k < count2; k++)
					{
						Element element2 = list[k];
						element2?.Validate(validation);
					}
				}
			}
			validation.Start(am.bkh(-420786409));
			IList<int> entryIncludedImageDimensions = EntryIncludedImageDimensions;
			if (entryIncludedImageDimensions != null)
			{
				int count3 = entryIncludedImageDimensions.Count;
				// The same two-item rule applies as for EntrySize, and each item is read under the
				// array's context.
				if (count3 != 2)
				{
					validation.ReportIncorrectNumberOfEntries(2, count3);
				}
				try
				{
					mEntryIncludedImageDimensions.ValidationContext = base.ValidationContext;
					for (int l = 0; l < count3; l++)
					{
						_ = entryIncludedImageDimensions[l];
					}
				}
				finally
				{
					mEntryIncludedImageDimensions.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420786319));
			int? entryIncludedImageQuality = EntryIncludedImageQuality;
			int? num = entryIncludedImageQuality;
			int? num2 = 1;
			// The lifted comparisons are false for null, so a missing quality passes. For example,
			// 0 and 4 are each reported, while 1, 2 and 3 are not.
			if ((num.GetValueOrDefault() < num2.GetValueOrDefault()) & num.HasValue)
			{
				validation.ReportIncorrectEntryValue(entryIncludedImageQuality.ToString());
			}
			num = entryIncludedImageQuality;
			num2 = 3;
			if ((num.GetValueOrDefault() > num2.GetValueOrDefault()) & num.HasValue)
			{
				validation.ReportIncorrectEntryValue(entryIncludedImageQuality.ToString());
			}
		}
		catch (Exception ex)
		{
			// An exception from any check is reported against this element instead of propagating
			// to the caller.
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
		// Only the object-valued entries are cached; the scalar properties read the dictionary on
		// each access, so they need no reset.
		mEntryF = null;
		mEntryTags = null;
		mEntrySize = null;
		mEntryCropRect = null;
		mEntryInks = null;
		mEntryIncludedImageDimensions = null;
	}
}
