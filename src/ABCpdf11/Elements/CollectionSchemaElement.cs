/*
 * Wraps a dictionary object with one optional name entry, which it versions and validates. Every
 * constructor runs the parameterless one first, and the atom and object constructors throw when
 * Assign rejects their input.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
public class CollectionSchemaElement : Element

{

// constructors

	public CollectionSchemaElement() : base()

	{

		// Set here so that every other constructor, each of which chains through this(), starts
		// with the same setting.
		this.AnyEntryOK = true;

	}

	public CollectionSchemaElement(Atom atom, IndirectObject host) : this()

	{

		if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));

	}

	public CollectionSchemaElement(IndirectObject obj) : this()

	{

		if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436));

	}

	public CollectionSchemaElement(Element relation, CreationOptions options = CreationOptions.Default) : this()

	{

		if (options == CreationOptions.Indirect) this.Indirect = true;

		if (options == CreationOptions.Direct)   this.Indirect = false;

		// The new dictionary is created in the same host as relation.
		this.Create(relation.Host);

	}

// element assignment

	public override bool Assign(Atom atom, IndirectObject host)

	{

		return base.Assign(atom, host) && (this.Atom is DictAtom);

	}

	public override object Clone()

	{

		return Element.Clone<CollectionSchemaElement>(this, this.Indirect);

	}

	public override PDFVersion GetEntryVersion(string entry)

	{

		PDFVersion version = base.GetEntryVersion(entry);

		if (version != PDFVersion.None) return version;

		if (entry == am.bkh(-420760090)) version = PDFVersion.PDF10;

		return version;

	}

	public override void Validate(Validation validation)

	{

		try

		{

			// A false return leaves early, but the finally block still runs, so Finish and the
			// reset of ValidationContext happen on every path.
			if (!validation.Start(this)) return;

			base.Validate(validation);

			ValidationContext = validation;

			validation.Start(am.bkh(-420760090));

				string typeValue = this.EntryType;

				     // Only the one expected name passes without a report; null means the entry is
				     // absent and is allowed, and any other name is reported.
				     if    (typeValue == am.bkh(-420749133))

				{

				}

				else if (typeValue != null)

				{

					validation.ReportIncorrectEntryValue(typeValue);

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
	// clear cache

	public override void ClearCache()

	{

		base.ClearCache();

	}

}
}
