/*
 * Wraps a dictionary with a type name, an entry that may hold either a number or a string, and a
 * string entry. The mixed entry is exposed as a plain Element, cached in mEntryD and built only
 * when the resolved value is a number or a string. ClearCache drops that cache. Validate checks
 * the type name and reads the mixed entry according to which atom type it holds.
 */
using System;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
public class CollectionSubItemElement : Element

{

// variables

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryD;

// constructors

	public CollectionSubItemElement() : base() {}

	public CollectionSubItemElement(Atom atom, IndirectObject host) : this()

	{

		if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));

	}

	public CollectionSubItemElement(IndirectObject obj) : this()

	{

		if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436));

	}

	public CollectionSubItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()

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

		return Element.Clone<CollectionSubItemElement>(this, this.Indirect);

	}

	public override PDFVersion GetEntryVersion(string entry)

	{

		PDFVersion version = base.GetEntryVersion(entry);

		if (version != PDFVersion.None) return version;

		     if (entry == am.bkh(-420760090)) version = PDFVersion.PDF10;

		else if (entry == am.bkh(-420743909)) version = PDFVersion.PDF10;

		else if (entry == am.bkh(-420773322)) version = PDFVersion.PDF10;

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

						 if (typeValue == am.bkh(-420749104))

				{

				}

				else if (typeValue != null)

				{

					validation.ReportIncorrectEntryValue(typeValue);

				}

			validation.Start(am.bkh(-420743909));

				// Reading EntryD here fills mEntryD if the dictionary holds a number or a string,
				// so validation and later reads share the same cached element.
				Element titleValue = this.EntryD;

				if (titleValue != null)

				{

				     // The read value is discarded, since only the type test and the read matter;
				     // an atom of any other type is left unchecked.
				     if (titleValue.Atom is NumAtom   ) { double  real = ((NumAtom   )titleValue.Atom).Real; }

				else if (titleValue.Atom is StringAtom) { string  text = ((StringAtom)titleValue.Atom).Text; }

				}

			validation.Start(am.bkh(-420773322));

				// Only read, so an exception from it is reported by the catch below.
				string preferredSizeValue = this.EntryP;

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

// element factories

	private static class ff { public static Element.Factory Resolver; }

// element entries

	public string EntryType

	{

		get { return this.GetName(am.bkh(-420760090));  }
		set { this.SetName(am.bkh(-420760090), value); }

	}

	public Element EntryD

	{

		get

		{

			if (mEntryD == null)

			{

				// The raw atom may be a reference. Resolve is used only to decide its type, while
				// the Element is built over the unresolved atom.
				Atom resolverAtom = this.DictAtom[am.bkh(-420743909)];

				Atom resolvedAtom = this.Host.Resolve(resolverAtom);

				// An absent entry, or one that resolves to any other type, leaves mEntryD null, so
				// the lookup repeats on every read.
				if (resolvedAtom != null)

				{

				     if (resolvedAtom is NumAtom   ) mEntryD = new Element(resolverAtom, this.Host);

				else if (resolvedAtom is StringAtom) mEntryD = new Element(resolverAtom, this.Host);

				}

			}

			return mEntryD;

		}

		set

		{

				 // A non-null value of any atom type is stored with the autodetect factory; null
				 // passes null for both the factory and the value.
				 if (value != null && value.Atom is NumAtom   ) mEntryD = this.SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);

			else if (value != null && value.Atom is StringAtom) mEntryD = this.SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);

			else if (value != null                            ) mEntryD = this.SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);

			else                                                mEntryD = this.SetElement<Element>(am.bkh(-420743909), false, null                              , null );

		}

	}

	public string EntryP

	{

		get { return this.GetString(am.bkh(-420773322));  }
		set { this.SetString(am.bkh(-420773322), value); }

	}

	// clear cache

	public override void ClearCache()

	{

		base.ClearCache();

		// Forgets the cached element so the next EntryD read resolves the dictionary entry again.
		this.mEntryD = null;

	}

}
}
