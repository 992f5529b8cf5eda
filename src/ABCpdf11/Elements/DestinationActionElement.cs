/*
 * Wraps an action dictionary whose D entry holds a destination. EntryD builds the destination
 * through AutodetectFactory and caches it. Validate reports D as missing when it is absent and
 * otherwise validates it. GetEntryVersion gives PDF11 for D and None for any other key the base
 * does not know.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;
	
	public class DestinationActionElement : Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DestinationElement mEntryD
			= null;

		public DestinationActionElement()
		{
			// Every constructor chains here, so AnyEntryOK is set on every instance.
			AnyEntryOK = true;
		}		
		
		public DestinationActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom incompatible with element.");
			}
		}

		public DestinationActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Atom incompatible with element.");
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

        /// <summary>
        /// Rejects any atom that is not a dictionary, so the atom constructors throw
        /// ArgumentException for it.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }

			if (entry == "D")
            {
                return PDFVersion.PDF11;
            }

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
								
				ValidationContext = validation;
				validation.Start("D");
				DestinationElement EntryD = this.EntryD;
				if (EntryD == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (EntryD != null)
				{
					EntryD.Validate(validation);
				}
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

		public DestinationElement EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					// AutodetectFactory picks the concrete destination element, and the result
					// stays cached in mEntryD until the setter replaces it.
					mEntryD = (DestinationElement)base.GetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory);
				}
				return mEntryD;
			}
			set
			{
				mEntryD = (DestinationElement)base.SetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory, value);
			}
		}
	}
}
