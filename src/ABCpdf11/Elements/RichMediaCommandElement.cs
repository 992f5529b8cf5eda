/*
 * Wraps a rich media command dictionary holding a required command string C, an optional argument
 * entry A that may be any element, and an optional Type name. Assign accepts only dictionary
 * atoms, so the constructors that bind existing data throw ArgumentException when the atom is not
 * a dictionary. Validate checks Type and the presence of C, and only records A as seen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class RichMediaCommandElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA;

		public RichMediaCommandElement() : base()
		{
		}

		public RichMediaCommandElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public RichMediaCommandElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// With CreationOptions.Default, Indirect stays as the base constructor left it; Create
			// is then called with the host of relation.
			Create(relation.Host);
		}

		override public bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold: the base binding must succeed and the bound atom must be
			// a DictAtom, so an array or name atom returns false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		override public object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "C" });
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
				case "C":
					return PDFVersion.PDF17Extension3;
				case "P":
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
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string entry_Type = EntryType;
				// Type is optional: null passes silently, and any value other than
				// RichMediaCommand is reported as incorrect.
				switch (entry_Type)
				{
					case "RichMediaCommand":
						break;
					default:
						if (entry_Type != null)
							validation.ReportIncorrectEntryValue(entry_Type);
						break;
				}

				validation.Start("C");
				// Only the presence of C is checked; its content is not inspected.
				if (EntryC == null)
					validation.ReportMissingRequiredEntry();

				validation.Start("A");
				Element entry_A = EntryA;
				// A is not validated as a typed element; it is only marked as seen through its
				// reference.
				if (entry_A != null && ValidationContext != null)
					ValidationContext.Seen(entry_A.Ref);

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

		/// <summary>
		/// The type of PDF object that this dictionary describes;
		/// must be RichMediaCommand for a rich media command dictionary
		/// (Optional)
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// The command to be executed.
		/// (Required)
		/// </summary>
		public string EntryC
		{
			get { return GetString("C"); }
			set { SetString("C", value); }
		}

		/// <summary>
		/// The arguments passed with the command.
		/// (Optional)
		/// </summary>
		public Element EntryA
		{
			get
			{
				if (mEntryA == null)
					mEntryA = GetElement<Element>("A");
				return mEntryA;
			}
			set { mEntryA = SetElement<Element>("A", false, null, value); }
		}

		override public void ClearCache()
		{
			base.ClearCache();
			mEntryA = null;
		}
	}
}
