/*
 * Wraps a PDF dictionary with names for type and subtype, a string N, an integer O and two flags V
 * and E. Each value is read and written straight through the base getters and setters, with
 * nothing cached. GetRequiredEntries appends the subtype and N keys to the base list, and Validate
 * reports either one when it is missing. The subtype must be one of nine accepted names.
 */
using System;
using System.Collections.Generic;

using am = WebAlvetor.ABCpdf13.LocalizeString;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class CollectionFieldElement : Element
	{
		public CollectionFieldElement() : base()
		{
		}
		public CollectionFieldElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CollectionFieldElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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

		public string EntrySubtype
		{
			get { return GetName(am.bkh(-420772616)); }
			set { this.SetName(am.bkh(-420772616), value); }
		}

		public string EntryN
		{
			get { return GetString(am.bkh(-420743424)); }
			set { this.SetString(am.bkh(-420743424), value); }
		}

		public Nullable<int> EntryO
		{
			get { return GetNum(am.bkh(-420747089)); }
			set { this.SetNum(am.bkh(-420747089), value); }
		}

		public Nullable<bool> EntryV
		{
			get { return GetBool(am.bkh(-420746856)); }
			set { this.SetBool(am.bkh(-420746856), value); }
		}

		public Nullable<bool> EntryE
		{
			get { return GetBool(am.bkh(-420743893)); }
			set { this.SetBool(am.bkh(-420743893), value); }
		}

		///////////

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are appended after the base entries, so the list ends with the subtype key
			// followed by the N key.
			entries.AddRange(new[] { am.bkh(-420772616), am.bkh(-420743424) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version == PDFVersion.None)
			{
				if (entry == am.bkh(-420760090)
					|| entry == am.bkh(-420772616)
					|| entry == am.bkh(-420743424)
					|| entry == am.bkh(-420747089)
					|| entry == am.bkh(-420746856)
					|| entry == am.bkh(-420743893))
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
					if (str != am.bkh(-420745432) && str != null) validation.ReportIncorrectEntryValue(str);
				}
				validation.Start(am.bkh(-420772616));
				{
					string str = EntrySubtype;
                    // A missing subtype gets only this report. The known flag is then false, but
                    // the str != null test below prevents a second report.
                    if (str == null) validation.ReportMissingRequiredEntry();
                    // Four single-letter literals and five further names are accepted. The ==
                    // comparisons on strings are ordinal and case-sensitive.
                    bool known = str == "D" || str == "F" || str == "N" || str == "S"
                        || str == am.bkh(-420745454)
                        || str == am.bkh(-420745468)
                        || str == am.bkh(-420745463)
                        || str == am.bkh(-420745371)
                        || str == am.bkh(-420745354);
                    if (!known && str != null) validation.ReportIncorrectEntryValue(str);
				}
				validation.Start(am.bkh(-420743424));
				{
					string _ = EntryN;
					if (_ == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420747089));
				{
					// O, V and E are only read, so nothing is reported for them unless a read
					// throws.
					System.Nullable<int> _ = EntryO;
				}
				validation.Start(am.bkh(-420746856));
				{
					System.Nullable<bool> _ = EntryV;
				}
				validation.Start(am.bkh(-420743893));
				{
					System.Nullable<bool> _ = EntryE;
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
			// This class caches no child elements, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
