/*
 * Wraps a PDF dictionary whose only checked entry is a type name. The parameterless constructor
 * sets Indirect and AnyEntryOK, and every other constructor chains to it. Validate accepts a
 * missing type or the one expected name and reports anything else.
 */
using System;

using am = WebAlvetor.ABCpdf13.LocalizeString;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class CollectionItemElement : Element
	{
		public CollectionItemElement() : base()
		{
			// Because every constructor chains here, instances start indirect, and only the
			// relation constructor with CreationOptions.Direct turns that off.
			Indirect = true;
			AnyEntryOK = true;
		}
		public CollectionItemElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CollectionItemElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Here Default leaves Indirect true, as set by the parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			{ Create(relation.Host); }
		}
		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, Indirect);
		}
		// ENTRIES

		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { this.SetName(am.bkh(-420760090), value); }
		}

		///////////

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version == PDFVersion.None)
			{
				if (entry == am.bkh(-420760090))
					version = PDFVersion.PDF10;
			}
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
				{
					string str = EntryType;
					// A missing type passes; any name other than the accepted one is reported.
					if (str != am.bkh(-420745394) && str != null) validation.ReportIncorrectEntryValue(str);
				}
			}
			catch (System.Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}

	}
}
