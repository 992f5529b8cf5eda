/*
 * Describes an ICC-based colour space whose one checked entry is read by index 1 rather than by a
 * name key. That entry must be an ICC profile stream: Validate reports it as missing when absent
 * and validates it when present. Every entry is dated at least PDF 1.3 by GetEntryVersion.
 */
using System;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	using am = AtomFactory;

	// ICC-Based colour spaces
	public class ICCBasedColorSpaceElement : ColorSpaceElement
	{
		// construction ---
		public ICCBasedColorSpaceElement()
			: base()
		{}

		public ICCBasedColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		public ICCBasedColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		public ICCBasedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		// Element ---
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The version is raised to at least PDF13: a base result of PDF10 gives PDF13, while a
			// base result of PDF14 is returned as PDF14.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;

			return PDFVersion.PDF13;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
			
				// Validate reports the missing entry and returns without error, and a present
				// profile stream runs its own validation within the same validation.
				validation.Start(am.bkh(-420746503)); // Attributes
				var oEntryAttributes = EntryAttributes; // !REQUIRED
				if (oEntryAttributes == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (oEntryAttributes != null)
					oEntryAttributes.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries ---
		public ICCProfileStreamElement EntryAttributes
		{
			// The element at index 1 is read with no factory and is not cached, so each read
			// performs a new lookup.
			get { return GetElement<ICCProfileStreamElement>(1, true, (Factory)null); }
			set { base.SetElement<ICCProfileStreamElement>(1, true, (Factory)null, value); }
		}
	}
}
