/*
 * Wraps a dictionary whose one checked entry is a destination exposed through EntryD.
 * GetEntryVersion reports PDF11 for that key. Validate reports the destination as missing when
 * absent and otherwise validates it. The destination element is read once and cached in mEntryD.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DestinationActionElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DestinationElement mEntryD;

		public DestinationActionElement()
		{
			// Set on every instance, before any of the other constructors bind or create the
			// dictionary.
			AnyEntryOK = true;
		}

		public DestinationActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(InternalAlloc.id[-420744256]);
			}
		}

		public DestinationActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(InternalAlloc.id[-420744436]);
			}
		}

		public DestinationActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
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

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pDFVersion = base.GetEntryVersion(entry);
			if (pDFVersion != 0)
			{
				return pDFVersion;
			}
			if (entry == InternalAlloc.id[-420743909])
			{
				return PDFVersion.PDF11;
			}
			// Keys the base does not place, other than the destination key, return PDFVersion.None
			// rather than the base result.
			return PDFVersion.None;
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
				base.ValidationContext = validation;
				validation.Start(InternalAlloc.id[-420743909]);
				DestinationElement entryD = EntryD;
				// Only one of the two branches runs: an absent destination is reported, a present
				// one validates itself.
				if (entryD == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryD != null)
				{
					entryD.Validate(validation);
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public DestinationElement EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					// Builds the element through ElementFactories.AutodetectFactory; only a
					// non-null result is cached, so an absent entry is looked up again on each
					// get.
					mEntryD = GetElement<DestinationElement>(InternalAlloc.id[-420743909], storeAsIndirect: false, ElementFactories.AutodetectFactory);
				}
				return mEntryD;
			}
			set
			{
				mEntryD = SetElement(InternalAlloc.id[-420743909], storeAsIndirect: false, ElementFactories.AutodetectFactory, value);
			}
		}
	}
}
