/*
 * Wraps a dictionary with an optional type name, a required array of names and an optional array
 * of booleans, and exposes both arrays as cached list wrappers. The getters build each wrapper
 * once and keep it in a field, and the setters store whatever the base helper returns. ClearCache
 * drops both wrappers so the next read rebuilds them. Validate checks the type name, reports the
 * names array when it is absent, and reads every item of both arrays with the wrapper's validation
 * context attached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
public class CollectionSortElement : Element

{

// variables

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryS;

	/// <summary>
	/// Stays null until EntryA is first read or set; Validate reads EntryA before it touches this
	/// field.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<bool  > mEntryA;

// constructors

	public CollectionSortElement() : base() {}

	public CollectionSortElement(Atom atom, IndirectObject host) : this()

	{

		if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));

	}

	public CollectionSortElement(IndirectObject obj) : this()

	{

		if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436));

	}

	public CollectionSortElement(Element relation, CreationOptions options = CreationOptions.Default) : this()

	{

		if (options == CreationOptions.Indirect) this.Indirect = true;

		if (options == CreationOptions.Direct)   this.Indirect = false;

		this.Create(relation.Host);

	}

// element assignment

	public override bool Assign(Atom atom, IndirectObject host)

	{

		return base.Assign(atom, host) && (this.Atom is DictAtom);

	}

	public override object Clone()

	{

		return Element.Clone<CollectionSortElement>(this, this.Indirect);

	}

	internal override void GetRequiredEntries(List<string> entries)

	{

		base.GetRequiredEntries(entries);

		// The key added here is the one EntryS reads, and Validate reports it as missing when that
		// array is absent.
		entries.AddRange(new string[]{am.bkh(-420750033)});

	}

	public override PDFVersion GetEntryVersion(string entry)

	{

		PDFVersion version = base.GetEntryVersion(entry);

		if (version != PDFVersion.None) return version;

		     if (entry == am.bkh(-420760090)) version = PDFVersion.PDF10;

		else if (entry == am.bkh(-420750033)) version = PDFVersion.PDF10;

		else if (entry == am.bkh(-420750951)) version = PDFVersion.PDF10;

		return version;

	}

	public override void Validate(Validation validation)

	{

		try

		{

			if (!validation.Start(this)) return;

			base.Validate(validation);

			ValidationContext = validation;

			validation.Start(am.bkh(-420760090));

				string typeValue = this.EntryType;

						 if (typeValue == am.bkh(-420749158)) 

				{

				}

				else if (typeValue != null)

				{

					validation.ReportIncorrectEntryValue(typeValue);

				}

			validation.Start(am.bkh(-420750033));

				IList<string> sortList = this.EntryS;

				// ReportMissingRequiredEntry takes no key, so it applies to the entry opened by
				// the Start call just above.
				if (sortList == null) validation.ReportMissingRequiredEntry();

				if (sortList != null)

				{

					int count = sortList.Count;

					try

					{

						// mEntryS is non-null here because reading EntryS above filled it. If an
						// item read throws, the finally still detaches the context, and the outer
						// catch reports the exception against this element.
						mEntryS.ValidationContext = ValidationContext;

						for (var i = 0; i < count; i++)

						{

							var str = sortList[i];

						}

					}

					finally

					{

						mEntryS.ValidationContext = null;

					}

				}

			validation.Start(am.bkh(-420750951));

				// This array is optional, so a null value produces no report, unlike the names
				// array above.
				IList<bool> ascending = this.EntryA;

				if (ascending != null)

				{

					int count = ascending.Count;

					try

					{

						mEntryA.ValidationContext = ValidationContext;

						for (var i = 0; i < count; i++)

						{

							var b = ascending[i];

						}

					}

					finally

					{

						mEntryA.ValidationContext = null;

					}

				}

		}

		catch (Exception e)

		{

			validation.ReportException(this, e);

		}

		finally

		{

			ValidationContext = null;

			validation.Finish(this);

		}

	}

// element entries

	public string EntryType

	{

		get { return this.GetName(am.bkh(-420760090));  }
		set { this.SetName(am.bkh(-420760090), value); }

	}

	public IList<string> EntryS

	{

		get

		{

			// The wrapper is built once and cached; later reads return the same object until
			// ClearCache or the setter replaces it.
			if (mEntryS == null) mEntryS = this.GetAtomicArrayElement<string>(am.bkh(-420750033), true, AtomicTypes.Names);

			return mEntryS;

		}
		set { mEntryS = this.SetAtomicArrayElement<string>(am.bkh(-420750033), AtomicTypes.Names, mEntryS, value); }

	}

	public IList<bool> EntryA

	{

		get

		{

			if (mEntryA == null) mEntryA = this.GetAtomicArrayElement<bool>(am.bkh(-420750951), true, AtomicTypes.Booleans);

			return mEntryA;

		}
		set { mEntryA = this.SetAtomicArrayElement<bool>(am.bkh(-420750951), AtomicTypes.Booleans, mEntryA, value); }

	}

	// clear cache

	public override void ClearCache()

	{

		base.ClearCache();

		// Dropping the cached wrappers makes the next EntryS or EntryA read rebuild them from the
		// current dictionary.
		this.mEntryS = null;

		this.mEntryA = null;

	}

}
}
