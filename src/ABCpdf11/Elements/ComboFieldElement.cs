/*
 * Extends a field element with an optional integer entry and a required integer array entry. The
 * array is cached in mEntryI as a list wrapper. The element defaults to indirect, and Validate
 * runs the base field checks before reading both entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
public class ComboFieldElement : FieldElement

{

// variables

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryI;

// constructors

	public ComboFieldElement() : base() { this.Indirect = true; }

	public ComboFieldElement(Atom atom, IndirectObject host) : this()

	{

		if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));

	}

	public ComboFieldElement(IndirectObject obj) : this()

	{

		if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436));

	}

	public ComboFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()

	{

		// Default leaves the indirect setting from the parameterless constructor in place, so only
		// Direct makes a new element direct.
		if (options == CreationOptions.Indirect) this.Indirect = true;

		if (options == CreationOptions.Direct)   this.Indirect = false;

		this.Create(relation.Host);

	}

// element assignment

	public override object Clone()

	{

		return Element.Clone<ComboFieldElement>(this, this.Indirect);

	}

	internal override void GetRequiredEntries(List<string> entries)

	{

		base.GetRequiredEntries(entries);

		// The array key becomes required in addition to whatever the base field lists.
		entries.AddRange(new string[]{am.bkh(-420743416)});

	}

	public override PDFVersion GetEntryVersion(string entry)

	{

		PDFVersion version = base.GetEntryVersion(entry);

		if (version != PDFVersion.None) return version;

		     // Example: when the base gives None, the EntryTI key maps to PDF10 and the EntryI key
		     // to PDF14.
		     if (entry == am.bkh(-420749256)) version = PDFVersion.PDF10;

		else if (entry == am.bkh(-420743416)) version = PDFVersion.PDF14;

		return version;

	}

	public override void Validate(Validation validation)

	{

		try

		{

			if (!validation.Start(this)) return;

			base.Validate(validation);

			ValidationContext = validation;

			validation.Start(am.bkh(-420749256));

				// The value is only read; if the read throws, the exception reaches the catch
				// below.
				Int32? topIndex = this.EntryTI;

			validation.Start(am.bkh(-420743416));

				IList<int> indices = this.EntryI;

				if (indices != null)

				{

					int count = indices.Count;

					try

					{

						// mEntryI was filled by reading EntryI above; the finally removes the
						// context even if reading an item throws.
						mEntryI.ValidationContext = ValidationContext;

						for (var i = 0; i < count; i++)

						{

							var index = indices[i];

						}

					}

					finally

					{

						mEntryI.ValidationContext = null;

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

	public Int32? EntryTI

	{

		get { return this.GetNum(am.bkh(-420749256));  }
		set { this.SetNum(am.bkh(-420749256), value); }

	}

	public IList<int> EntryI

	{

		get

		{

			// Built once and cached; if the helper returns null, the field stays null and the
			// lookup is retried on the next read.
			if (mEntryI == null) mEntryI = this.GetAtomicArrayElement<int>(am.bkh(-420743416), false, AtomicTypes.Numbers);

			return mEntryI;

		}
		set { mEntryI = this.SetAtomicArrayElement<int>(am.bkh(-420743416), AtomicTypes.Numbers, mEntryI, value); }

	}

	// clear cache

	public override void ClearCache()

	{

		base.ClearCache();

		// Dropping the wrapper makes EntryI rebuild it from the current dictionary on the next
		// read.
		this.mEntryI = null;

	}

}
}
