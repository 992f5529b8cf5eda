/*
 * Wraps a dictionary with three optional entries: a type name, a direction name and a real-valued
 * position. Each is read from the dictionary on every access, with no cached state.
 * GetEntryVersion gives the type key a later version than the other two. Validate accepts the
 * expected type name, one of three direction names or an absent value, and reports anything else.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
public class CollectionSplitElement : Element

{

// constructors

	public CollectionSplitElement() : base() {}

	public CollectionSplitElement(Atom atom, IndirectObject host) : this()

	{

		if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));

	}

	public CollectionSplitElement(IndirectObject obj) : this()

	{

		if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436));

	}

	public CollectionSplitElement(Element relation, CreationOptions options = CreationOptions.Default) : this()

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

		return Element.Clone<CollectionSplitElement>(this, this.Indirect);

	}

	public override PDFVersion GetEntryVersion(string entry)

	{

		PDFVersion version = base.GetEntryVersion(entry);

		if (version != PDFVersion.None) return version;

		     // Example: when the base returns None, the EntryType key yields PDF20, while the
		     // EntryDirection and EntryPosition keys yield PDF17Extension3.
		     if (entry == am.bkh(-420760090)) version = PDFVersion.PDF20;

		else if (entry == am.bkh(-420749169)) version = PDFVersion.PDF17Extension3;

		else if (entry == am.bkh(-420749057)) version = PDFVersion.PDF17Extension3;

		return version;

	}

	public override void Validate(Validation validation)

	{

		try

		{

			// Start(this) decides whether this element is checked at all; an early return still
			// runs the finally, so Finish is paired with every call.
			if (!validation.Start(this)) return;

			base.Validate(validation);

			ValidationContext = validation;

			validation.Start(am.bkh(-420760090));

				string typeValue = this.EntryType;

				     if    (typeValue == am.bkh(-420749074))

				{

				}

				else if (typeValue != null)

				{

					validation.ReportIncorrectEntryValue(typeValue);

				}

			validation.Start(am.bkh(-420749169));

				string directionValue = this.EntryDirection;

				     // The three accepted names need no further action; null means the entry is
				     // absent and is allowed.
				     if    (directionValue == am.bkh(-420745424)) { }

				else if (directionValue == am.bkh(-420746856)) { }

				else if (directionValue == am.bkh(-420743424)) { }

				else if (directionValue != null)

				{

					validation.ReportIncorrectEntryValue(directionValue);

				}

			validation.Start(am.bkh(-420749057));

				// The position is only read, so any exception from that read is reported by the
				// catch below.
				double? splitPosition = this.EntryPosition;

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

	public string EntryDirection

	{

		get { return this.GetName(am.bkh(-420749169));  }
		set { this.SetName(am.bkh(-420749169), value); }

	}

	public double? EntryPosition

	{

		get { return this.GetReal(am.bkh(-420749057));  }
		set { this.SetReal(am.bkh(-420749057), value); }

	}

	// clear cache

	public override void ClearCache()

	{

		base.ClearCache();

	}

}
}
