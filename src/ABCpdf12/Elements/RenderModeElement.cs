/*
 * Wraps a dictionary with a required subtype name, an optional type name, an array entry, an entry
 * that is either a name or an array, and two real-number entries. Object-valued entries are
 * resolved on first read and cached in protected fields until a setter or ClearCache replaces
 * them, while names and reals are read through on every access. Validate reports a subtype that is
 * absent or outside a fixed set of fifteen names, checks the type and the name form of FC against
 * single allowed values, and validates nested array items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements;

public class RenderModeElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryAC;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryFC;

	public RenderModeElement()
	{
	}

	public RenderModeElement(Atom atom, IndirectObject host)
		: this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkh(-420744256));
		}
	}

	public RenderModeElement(IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkh(-420744436));
		}
	}

	public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default)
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
	/// Accepts the atom only when the base assignment succeeds and the stored atom is a DictAtom;
	/// any other atom makes the wrapping constructors throw.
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
	/// Adds only the subtype key, so every other entry stays optional.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[1] { am.bkh(-420772616) });
	}

	/// <summary>
	/// The base's answer wins when nonzero. All six local keys map to PDF10, and any other key
	/// returns the base's zero value.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion result = base.GetEntryVersion(entry);
		if ((int)result != 0)
		{
			return result;
		}
		if (!(entry == am.bkh(-420760090)) && !(entry == am.bkh(-420772616)) && !(entry == am.bkh(-420743226)) && !(entry == am.bkh(-420782985)) && !(entry == am.bkh(-420747089)) && !(entry == am.bkh(-420782996)))
		{
			return result;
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
			validation.Start(am.bkh(-420760090));
			string entryType = EntryType;
			// An absent type passes; only a present value other than the one allowed name is
			// reported.
			if (!(entryType == am.bkh(-420794221)) && entryType != null)
			{
				validation.ReportIncorrectEntryValue(entryType);
			}
			validation.Start(am.bkh(-420772616));
			string entrySubtype = EntrySubtype;
			// A missing subtype is reported once, and the set check below is skipped because it
			// runs only for a non-null value.
			if (entrySubtype == null)
			{
				validation.ReportMissingRequiredEntry();
			}
			if (entrySubtype != null)
			{
				// Fifteen accepted names. Any other present subtype is reported with its value.
				if (!(entrySubtype == am.bkh(-420783003)) && !(entrySubtype == am.bkh(-420782691)) && !(entrySubtype == am.bkh(-420782600)) && !(entrySubtype == am.bkh(-420782619)) && !(entrySubtype == am.bkh(-420782791)) && !(entrySubtype == am.bkh(-420783345)) && !(entrySubtype == am.bkh(-420782662)) && !(entrySubtype == am.bkh(-420805370)) && !(entrySubtype == am.bkh(-420782673)) && !(entrySubtype == am.bkh(-420782807)) && !(entrySubtype == am.bkh(-420782829)) && !(entrySubtype == am.bkh(-420782843)) && !(entrySubtype == am.bkh(-420782744)) && !(entrySubtype == am.bkh(-420782753)) && !(entrySubtype == am.bkh(-420783023)))
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
			}
			validation.Start(am.bkh(-420743226));
			ArrayElement<Element> entryAC = EntryAC;
			if (entryAC != null)
			{
				int count = entryAC.Count;
				try
				{
					// The array holds the context only while its items validate, and the finally
					// clears it even if an item throws.
					mEntryAC.ValidationContext = base.ValidationContext;
					for (int i = 0; i < count; i++)
					{
						entryAC[i]?.Validate(validation);
					}
				}
				finally
				{
					mEntryAC.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420782985));
			Element entryFC = EntryFC;
			// When FC is a name it must equal one allowed value, and null text is not reported.
			if (entryFC != null && entryFC.Atom is NameAtom)
			{
				string text = ((NameAtom)entryFC.Atom).Text;
				if (!(text == am.bkh(-420743361)) && text != null)
				{
					validation.ReportIncorrectEntryValue(text);
				}
			}
			// The getter builds an ArrayElement<Element> for the array form, so this generic-type
			// test picks out that case. The cast to IList<Element> then walks its items.
			if (entryFC != null && entryFC.GetType().IsGenericType && entryFC.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
			{
				IList<Element> list = (IList<Element>)entryFC;
				if (list != null)
				{
					int count2 = list.Count;
					for (int j = 0; j < count2; j++)
					{
						list[j]?.Validate(validation);
					}
				}
			}
			validation.Start(am.bkh(-420747089));
			// EntryO and EntryCV are read only so that any exception from the reads reaches the
			// catch and is reported.
			_ = EntryO;
			validation.Start(am.bkh(-420782996));
			_ = EntryCV;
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

	public string EntryType
	{
		get
		{
			return GetName(am.bkh(-420760090));
		}
		set
		{
			SetName(am.bkh(-420760090), value);
		}
	}

	public string EntrySubtype
	{
		get
		{
			return GetName(am.bkh(-420772616));
		}
		set
		{
			SetName(am.bkh(-420772616), value);
		}
	}

	public ArrayElement<Element> EntryAC
	{
		get
		{
			if (mEntryAC == null)
			{
				mEntryAC = GetArrayElement<Element>(am.bkh(-420743226), hidden: false, isRequired: false, isSealed: false, ElementFactories.AutodetectFactory);
			}
			return mEntryAC;
		}
		set
		{
			mEntryAC = SetArrayElement(am.bkh(-420743226), hidden: false, isRequired: false, isSealed: false, ElementFactories.AutodetectFactory, value);
		}
	}

	public Element EntryFC
	{
		get
		{
			// Resolves the entry to decide its form. A name keeps the unresolved atom in a plain
			// Element, and an array becomes an ArrayElement through the autodetect factory. Any
			// other type leaves the field null, so Validate then skips FC.
			if (mEntryFC == null)
			{
				Atom atom = base.DictAtom[am.bkh(-420782985)];
				Atom atom2 = base.Host.Resolve(atom);
				if (atom2 != null)
				{
					if (atom2 is NameAtom)
					{
						mEntryFC = new Element(atom, base.Host);
					}
					else if (atom2 is ArrayAtom)
					{
						mEntryFC = GetArrayElement<Element>(am.bkh(-420782985), hidden: false, isRequired: false, isSealed: false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryFC;
		}
		set
		{
			// A name goes through SetElement. Any other non-null value is passed to
			// SetArrayElement as ArrayElement<Element>, and null is passed with no factory.
			if (value != null && value.Atom is NameAtom)
			{
				mEntryFC = SetElement<Element>(am.bkh(-420782985), hidden: false, ElementFactories.AutodetectFactory, value);
			}
			else if (value != null)
			{
				mEntryFC = SetArrayElement<Element>(am.bkh(-420782985), hidden: false, isRequired: false, isSealed: false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
			}
			else
			{
				mEntryFC = SetElement<Element>(am.bkh(-420782985), hidden: false, null, null);
			}
		}
	}

	public double? EntryO
	{
		get
		{
			return GetReal(am.bkh(-420747089));
		}
		set
		{
			SetReal(am.bkh(-420747089), value);
		}
	}

	public double? EntryCV
	{
		get
		{
			return GetReal(am.bkh(-420782996));
		}
		set
		{
			SetReal(am.bkh(-420782996), value);
		}
	}

	/// <summary>
	/// Resets the two cached wrappers after the base clears its state, so the next read of EntryAC
	/// or EntryFC resolves the dictionary again.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		mEntryAC = null;
		mEntryFC = null;
	}
}
