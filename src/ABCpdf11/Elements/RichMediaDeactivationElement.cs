/*
 * Wraps a rich media deactivation dictionary with two optional names, Type and Condition, and no
 * cached child elements. Validate checks each name against its allowed values. A failed Assign on
 * a non-dictionary atom makes the binding constructors throw ArgumentException.
 */
using System;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class RichMediaDeactivationElement : Element
	{
		public RichMediaDeactivationElement() : base()
		{
		}

		public RichMediaDeactivationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public RichMediaDeactivationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public RichMediaDeactivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Indirect is changed only for the Indirect and Direct options; Default keeps the base
			// setting before Create runs with the relation's host.
			Create(relation.Host);
		}

		override public bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		override public object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF17Extension3;
				case "Condition":
					return PDFVersion.PDF17Extension3;
				default:
					break;
			}
			return PDFVersion.None;
		}

		override public void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs finally, so Finish runs even when Start returns false.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string entry_Type = EntryType;
				switch (entry_Type)
				{
					// The expected Type is RichMediaDeactivation; any other Type is reported as incorrect.
					case "RichMediaDeactivation":
						break;
					default:
						if (entry_Type != null)
							validation.ReportIncorrectEntryValue(entry_Type);
						break;
				}

				validation.Start("Condition");
				string entry_Condition = EntryCondition;
				// Condition must be one of XD, PC or PI when present. Null is accepted.
				switch (entry_Condition)
				{
					case "XD":
						break;
					case "PC":
						break;
					case "PI":
						break;
					default:
						if (entry_Condition != null)
							validation.ReportIncorrectEntryValue(entry_Condition);
						break;
				}

			}
			catch (Exception ex)
			{
				// An exception thrown while reading an entry is caught here and passed to
				// ReportException for this element.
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
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		public string EntryCondition
		{
			get { return GetName("Condition"); }
			set { SetName("Condition", value); }
		}

		override public void ClearCache()
		{
			// No entry is cached here, since both names are read straight from the dictionary each
			// time, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
