/*
 * Wraps a dictionary with a type name and a subtype name, and during validation checks that each
 * one, when present, is an accepted name. Assign rejects atoms that are not dictionaries, so the
 * atom and indirect-object constructors throw ArgumentException for them. Neither entry is listed
 * as required, and this Validate never reports either one as missing.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MeasureElement : Element
	{
		public MeasureElement()
		{
		}
		public MeasureElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public MeasureElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<MeasureElement>(this, Indirect);
		}
		/// <summary>
		/// Both known keys map to PDF10 when the base returns zero; any other key returns zero.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != 0)
			{
				return pdfVersion;
			}
			if (!(entry == am.bkh(-420760090)))
			{
				if (entry == am.bkh(-420772616))
				{
					pdfVersion = PDFVersion.PDF10;
				}
			}
			else
			{
				pdfVersion = PDFVersion.PDF10;
			}
			return pdfVersion;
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
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string text = EntryType;
				// Exactly one type name is accepted, and a null type skips the check.
				if (text != am.bkh(-420795654) && text != null)
				{
					validation.ReportIncorrectEntryValue(text);
				}
				validation.Start(am.bkh(-420772616));
				string subtype = EntrySubtype;
				// Two subtype names are accepted; any other value that is present is reported with
				// its text.
				if (subtype != am.bkh(-420793625) && subtype != am.bkh(-420805052) && subtype != null)
				{
					validation.ReportIncorrectEntryValue(subtype);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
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
		/// <summary>
		/// Only delegates to the base class, since this element keeps no cached children.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
