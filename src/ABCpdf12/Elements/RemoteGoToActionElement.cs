/*
 * Extends ActionElement with a file-specification entry, a destination entry that may be a name, a
 * string or a destination object, a nullable boolean entry and a second destination entry. The
 * object getters resolve their atoms on first read and cache the wrappers until a setter or
 * ClearCache replaces them, while the boolean is read through each time. Validate reports a
 * missing or wrong action-type value and a missing file entry, then validates each nested element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements;

public class RemoteGoToActionElement : ActionElement
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FileSpecificationElement mEntryF;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryD;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DestinationElement mEntrySD;

	public RemoteGoToActionElement()
	{
	}

	public RemoteGoToActionElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkh(-420744256));
		}
	}

	public RemoteGoToActionElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkh(-420744436));
		}
	}

	public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		return Clone(this, base.Indirect);
	}

	/// <summary>
	/// Appends three keys to the base's list: the ones read by EntryS, EntryF and EntryD.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[3]
		{
			am.bkh(-420750033),
			am.bkh(-420757864),
			am.bkh(-420743909)
		});
	}

	/// <summary>
	/// The base's answer wins when nonzero. The three required keys map to PDF10, EntryNewWindow's
	/// key to PDF12 and EntrySD's key to PDF20. Any other key falls through with the base's zero
	/// value.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion result = base.GetEntryVersion(entry);
		if ((int)result != 0)
		{
			return result;
		}
		if (!(entry == am.bkh(-420750033)) && !(entry == am.bkh(-420757864)) && !(entry == am.bkh(-420743909)))
		{
			if (!(entry == am.bkh(-420793000)))
			{
				if (!(entry == am.bkh(-420795153)))
				{
					return result;
				}
				return PDFVersion.PDF20;
			}
			return PDFVersion.PDF12;
		}
		return PDFVersion.PDF10;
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
			validation.Start(am.bkh(-420750033));
			// A null type is reported as missing. The value check below skips null, so one problem
			// gives one report.
			string entryS = EntryS;
			if (entryS == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (!(entryS == am.bkh(-420744035)) && entryS != null)
			{
				validation.ReportIncorrectEntryValue(entryS);
			}
			validation.Start(am.bkh(-420757864));
			FileSpecificationElement entryF = EntryF;
			if (entryF == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			// A missing file entry is reported, but validation goes on with the remaining entries.
			entryF?.Validate(validation);
			validation.Start(am.bkh(-420743909));
			// Whichever wrapper the getter built for D is validated. An absent D is not reported
			// here, even though GetRequiredEntries lists it.
			Element entryD = EntryD;
			if (entryD != null && entryD.Atom is NameAtom)
			{
				_ = ((NameAtom)entryD.Atom).Text;
			}
			if (entryD != null && entryD.Atom is StringAtom)
			{
				_ = ((StringAtom)entryD.Atom).Text;
			}
			entryD?.Validate(validation);
			validation.Start(am.bkh(-420793000));
			// Read only so that a failing read is caught below and reported as an exception.
			_ = EntryNewWindow;
			validation.Start(am.bkh(-420795153));
			EntrySD?.Validate(validation);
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

	public FileSpecificationElement EntryF
	{
		get
		{
			if (mEntryF == null)
			{
				mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), hidden: false, ElementFactories.FileSpecificationFactory);
			}
			return mEntryF;
		}
		set
		{
			mEntryF = SetElement(am.bkh(-420757864), hidden: false, ElementFactories.FileSpecificationFactory, value);
		}
	}

	/// <summary>
	/// Resolves the raw entry first so that a reference to a name or a string is recognised. Those
	/// forms keep the unresolved atom in a plain Element, while any other present value is wrapped
	/// as a DestinationElement by the autodetect factory. An absent entry leaves the field null, so
	/// each later read looks again.
	/// </summary>
	public Element EntryD
	{
		get
		{
			if (mEntryD == null)
			{
				Atom atom = base.DictAtom[am.bkh(-420743909)];
				Atom atom2 = base.Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is NameAtom)
					{
						mEntryD = new Element(atom, base.Host);
					}
					else if (atom2 is StringAtom)
					{
						mEntryD = new Element(atom, base.Host);
					}
					else
					{
						mEntryD = GetElement<DestinationElement>(am.bkh(-420743909), hidden: false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryD;
		}
		// The branches only choose the type argument for SetElement. Null is passed on with no
		// factory.
		set
		{
			if (value != null && value.Atom is NameAtom)
			{
				mEntryD = SetElement<Element>(am.bkh(-420743909), hidden: false, ElementFactories.AutodetectFactory, value);
			}
			else if (value != null && value.Atom is StringAtom)
			{
				mEntryD = SetElement<Element>(am.bkh(-420743909), hidden: false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is DestinationElement)
			{
				mEntryD = SetElement<DestinationElement>(am.bkh(-420743909), hidden: false, ElementFactories.AutodetectFactory, value as DestinationElement);
			}
			else if (value != null)
			{
				mEntryD = SetElement<Element>(am.bkh(-420743909), hidden: false, ElementFactories.AutodetectFactory, value);
			}
			else
			{
				mEntryD = SetElement<Element>(am.bkh(-420743909), hidden: false, null, null);
			}
		}
	}

	public bool? EntryNewWindow
	{
		get
		{
			return GetBool(am.bkh(-420793000));
		}
		set
		{
			SetBool(am.bkh(-420793000), value);
		}
	}

	public DestinationElement EntrySD
	{
		get
		{
			if (mEntrySD == null)
			{
				mEntrySD = GetElement<DestinationElement>(am.bkh(-420795153), hidden: false, null);
			}
			return mEntrySD;
		}
		set
		{
			mEntrySD = SetElement(am.bkh(-420795153), hidden: false, null, value);
		}
	}

	/// <summary>
	/// Clears the three cached wrappers. EntryNewWindow has no cache, since it reads through
	/// GetBool each time.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		mEntryF = null;
		mEntryD = null;
		mEntrySD = null;
	}
}
