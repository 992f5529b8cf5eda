/*
 * Wraps an attributes dictionary with two entries, EntryID read as a string and EntryS read as a
 * name. Both go straight to the dictionary without caching. Validate reads each entry under its
 * own Start call, and GetEntryVersion reports both keys as undocumented.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class LinkAttributesElement : AttributesElement
	{
		public LinkAttributesElement() : base() {}
		public LinkAttributesElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public LinkAttributesElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public LinkAttributesElement(Element relation, Element.CreationOptions options = CreationOptions.Default) : this() { 
			if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Accepts only dictionary atoms, so the Atom and IndirectObject constructors throw
			// ArgumentException for any other atom kind.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None) return ver;
			// Both keys report AdobeUndocumented rather than a numbered version, and this applies
			// only when the base class has no version for them.
			if (entry == am.bkh(-420805436) || entry == am.bkh(-420750033)) return PDFVersion.AdobeUndocumented;
			return PDFVersion.None;
		}
		public override void Validate(Element.Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each entry is read under its own Start call; no value constraint is checked for
				// either entry.
				validation.Start(am.bkh(-420805436));{
					var value = EntryID;
				}
				validation.Start(am.bkh(-420750033));{
					var value = EntryS;
				}
			}
			catch(Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// ID string
		public string EntryID 
		{ 
			get { return GetString(am.bkh(-420805436)); }
			set { SetString(am.bkh(-420805436), value); } 
		}
		// S name
		public string EntryS 
		{ 
			get { return GetName(am.bkh(-420750033)); }
			set { SetName(am.bkh(-420750033), value); } 
		}
	}
}
