/*
 * Wraps a dictionary atom whose five optional entries each hold an array, exposing every entry as
 * an ArrayElement built with the related-file-set factory. Each getter reads its array from the
 * dictionary on first use and keeps it in a protected field until a setter replaces it or
 * ClearCache drops it. Validate walks the five entries in a fixed order and lends the current
 * validation context to each array while its items are checked. GetEntryVersion maps each entry
 * key to a PDFVersion value.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements;

public class RelatedFileSetElement : Element
{
	/// <summary>
	/// Cached wrapper for the array under EntryF's key. Null means it has not been read yet or has
	/// been cleared, and the getter rebuilds it on demand; the four fields below work the same way
	/// for their own keys.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryF;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryUF;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryDOS;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryMac;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryUnix;

	public RelatedFileSetElement()
	{
	}

	/// <summary>
	/// Wraps an existing atom and throws ArgumentException when Assign rejects it. For this type
	/// that includes any atom that is not a dictionary.
	/// </summary>
	public RelatedFileSetElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkh(-420744256));
		}
	}

	/// <summary>
	/// Wraps an indirect object's content and throws ArgumentException if Assign(obj) fails.
	/// </summary>
	public RelatedFileSetElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkh(-420744436));
		}
	}

	/// <summary>
	/// Creates a new element in the same host as relation. Default leaves the Indirect setting as
	/// it was, and only the explicit Indirect or Direct options change it. A null relation throws
	/// NullReferenceException when its Host is read.
	/// </summary>
	public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default)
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

	/// <summary>
	/// Accepts the atom only when the base assignment succeeds and the stored atom is a DictAtom.
	/// For example, an array atom yields false, and the wrapping constructor then throws.
	/// </summary>
	public override bool Assign(Atom atom, IndirectObject host)
	{
		if (base.Assign(atom, host))
		{
			return base.Atom is DictAtom;
		}
		return false;
	}

	public override object Clone()
	{
		return Clone(this, base.Indirect);
	}

	/// <summary>
	/// A nonzero base result takes priority, so inherited keys keep the base's answer. EntryF's key
	/// maps to PDF13 and EntryUF's to PDF17. The DOS, Mac and Unix keys return the combined flags
	/// PDF13, PDF17Obsolescent and PDF20Deprecated, and any other key returns the base's zero
	/// value.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion result = base.GetEntryVersion(entry);
		if ((int)result != 0)
		{
			return result;
		}
		if (entry == am.bkh(-420757864))
		{
			return PDFVersion.PDF13;
		}
		if (entry == am.bkh(-420757853))
		{
			return PDFVersion.PDF17;
		}
		if (!(entry == am.bkh(-420757872)) && !(entry == am.bkh(-420757874)) && !(entry == am.bkh(-420757884)))
		{
			return result;
		}
		return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
	}

	public override void Validate(Validation validation)
	{
		try
		{
			// Returning here still runs the finally block, so Finish is called and the context is
			// cleared even when Start declines this element.
			if (!validation.Start(this))
			{
				return;
			}
			base.Validate(validation);
			// Set after base.Validate. Each array below copies this context while its items are
			// checked, and the outer finally clears it.
			base.ValidationContext = validation;
			validation.Start(am.bkh(-420757864));
			// The getter fills mEntryF, so the field is non-null whenever entryF is, and an absent
			// entry skips the block. Null items inside the array are skipped, not reported.
			ArrayElement<Element> entryF = EntryF;
			if (entryF != null)
			{
				int count = entryF.Count;
				try
				{
					mEntryF.ValidationContext = base.ValidationContext;
					for (int i = 0; i < count; i++)
					{
						entryF[i]?.Validate(validation);
					}
				}
				finally
				{
					// Cleared in finally so that an exception from one item does not leave the
					// array holding the context.
					mEntryF.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420757853));
			ArrayElement<Element> entryUF = EntryUF;
			if (entryUF != null)
			{
				int count2 = entryUF.Count;
				try
				{
					mEntryUF.ValidationContext = base.ValidationContext;
					for (int j = 0; j < count2; j++)
					{
						entryUF[j]?.Validate(validation);
					}
				}
				finally
				{
					mEntryUF.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420757872));
			ArrayElement<Element> entryDOS = EntryDOS;
			if (entryDOS != null)
			{
				int count3 = entryDOS.Count;
				try
				{
					mEntryDOS.ValidationContext = base.ValidationContext;
					for (int k = 0; k < count3; k++)
					{
						entryDOS[k]?.Validate(validation);
					}
				}
				finally
				{
					mEntryDOS.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420757874));
			ArrayElement<Element> entryMac = EntryMac;
			if (entryMac != null)
			{
				int count4 = entryMac.Count;
				try
				{
					mEntryMac.ValidationContext = base.ValidationContext;
					for (int l = 0; l < count4; l++)
					{
						entryMac[l]?.Validate(validation);
					}
				}
				finally
				{
					mEntryMac.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420757884));
			ArrayElement<Element> entryUnix = EntryUnix;
			// Returning here still reaches the outer finally, so Finish runs even when the last
			// entry is absent.
			if (entryUnix == null)
			{
				return;
			}
			int count5 = entryUnix.Count;
			try
			{
				mEntryUnix.ValidationContext = base.ValidationContext;
				for (int m = 0; m < count5; m++)
				{
					entryUnix[m]?.Validate(validation);
				}
			}
			finally
			{
				mEntryUnix.ValidationContext = null;
			}
		}
		catch (Exception ex)
		{
			// Any exception from a getter or an item is reported against this element and not
			// rethrown, so the caller of Validate sees no exception.
			validation.ReportException(this, ex);
		}
		finally
		{
			base.ValidationContext = null;
			validation.Finish(this);
		}
	}

	public ArrayElement<Element> EntryF
	{
		get
		{
			// Lazy load: the array is built once from the dictionary and reused until a setter or
			// ClearCache replaces the field.
			if (mEntryF == null)
			{
				mEntryF = GetArrayElement<Element>(am.bkh(-420757864), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory);
			}
			return mEntryF;
		}
		set
		{
			mEntryF = SetArrayElement(am.bkh(-420757864), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory, value);
		}
	}

	public ArrayElement<Element> EntryUF
	{
		get
		{
			if (mEntryUF == null)
			{
				mEntryUF = GetArrayElement<Element>(am.bkh(-420757853), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory);
			}
			return mEntryUF;
		}
		set
		{
			mEntryUF = SetArrayElement(am.bkh(-420757853), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory, value);
		}
	}

	public ArrayElement<Element> EntryDOS
	{
		get
		{
			if (mEntryDOS == null)
			{
				mEntryDOS = GetArrayElement<Element>(am.bkh(-420757872), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory);
			}
			return mEntryDOS;
		}
		set
		{
			mEntryDOS = SetArrayElement(am.bkh(-420757872), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory, value);
		}
	}

	public ArrayElement<Element> EntryMac
	{
		get
		{
			if (mEntryMac == null)
			{
				mEntryMac = GetArrayElement<Element>(am.bkh(-420757874), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory);
			}
			return mEntryMac;
		}
		set
		{
			mEntryMac = SetArrayElement(am.bkh(-420757874), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory, value);
		}
	}

	public ArrayElement<Element> EntryUnix
	{
		get
		{
			if (mEntryUnix == null)
			{
				mEntryUnix = GetArrayElement<Element>(am.bkh(-420757884), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory);
			}
			return mEntryUnix;
		}
		set
		{
			mEntryUnix = SetArrayElement(am.bkh(-420757884), hidden: false, isRequired: false, isSealed: false, ElementFactories.RelatedFileSetFactory, value);
		}
	}

	/// <summary>
	/// Drops every cached wrapper after the base clears its own state, so the next getter read
	/// rebuilds from the current dictionary.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		mEntryF = null;
		mEntryUF = null;
		mEntryDOS = null;
		mEntryMac = null;
		mEntryUnix = null;
	}
}
