/*
 * Wraps a PDF dictionary atom as a typed element with two entries: an optional name and an integer
 * entry that must be present. Binding accepts only dictionary atoms, and a failed binding makes a
 * constructor throw ArgumentException. Validate checks the name against one fixed value and
 * reports the integer entry when it is absent. Validate keeps the validation in ValidationContext
 * until its finally block clears it. No entries are cached, so ClearCache only defers to the base
 * class.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	using am = AtomFactory;

	// Halftone Dictionary
	public class HalftoneElement : Element
	{
		// construction ---
		public HalftoneElement()
			: base()
		{}

		public HalftoneElement(Atom atom, IndirectObject host)
			: this()
		{
			// The constructor throws when Assign fails, which happens for a failed base binding or
			// an atom that is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		public HalftoneElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		public HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		// Element ---
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<HalftoneElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The one required key is the one that Validate checks under the HalftoneType label.
			entries.AddRange(new []{ am.bkh(-420793130) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version above PDF10 from the base class wins; both listed keys, and any other key,
			// then give PDF10.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;

			if (entry == am.bkh(-420760090))
				version = PDFVersion.PDF10;
			if (entry == am.bkh(-420793130))
				version = PDFVersion.PDF10;

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
			
				validation.Start(am.bkh(-420760090)); // Type
				var sEntryType = EntryType;
				if (sEntryType != null)
				{
					// Type is optional, but when present it must equal one fixed name, or else it
					// is reported as incorrect.
					if (sEntryType != am.bkh(-420794943))
						validation.ReportIncorrectEntryValue(sEntryType);
				}

				validation.Start(am.bkh(-420793130)); // HalftoneType
				// Only presence is checked: any integer value passes, and only a null from GetNum
				// is reported as missing.
				if (EntryHalftoneType == null) // !REQUIRED
				{
					validation.ReportMissingRequiredEntry();
				}
			}
			catch (Exception exception)
			{
				// An exception is reported against this element and is not rethrown; the finally
				// block still runs.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries ---
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}

		public int? EntryHalftoneType
		{
			get { return GetNum(am.bkh(-420793130)); }
			set { SetNum(am.bkh(-420793130), value); }
		}


		// Element ---
		public override void ClearCache()
		{
			// No override is needed beyond the base call, because this class caches no entry
			// fields.
			base.ClearCache();
		}
	}
}
