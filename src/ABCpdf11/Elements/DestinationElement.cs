/*
 * Wraps a PDF destination stored as an array instead of a dictionary. Index 0 holds the target,
 * index 1 the fit-type name, and indexes 2 to 5 up to four numeric parameters. Only the target is
 * wrapped as an element and cached; the name and numbers are read and written straight on the
 * array. The static GetDestinationType overloads narrow an atom step by step, from array to
 * resolved second item to name to string, and return None whenever a step fails.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;
	
	public class DestinationElement : Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryTarget
			= null;

		public DestinationElement()
		{
		}		
		
		public DestinationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom incompatible with element.");
			}
		}

		public DestinationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Atom incompatible with element.");
			}
		}

		public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// A new destination starts as an empty ArrayAtom, the only atom kind Assign accepts.
		/// </summary>
		protected override void Create(IndirectObject host)
        {
            Assign(new ArrayAtom(), host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is ArrayAtom;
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
				validation.Start("Target");
				Element EntryTarget = this.EntryTarget;
				if (EntryTarget == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (EntryTarget != null)
				{
					// A page object target is reported as needing PDF10, and any other kind of
					// target as needing PDF13.
					if (EntryTarget is PageObjectElement)
                        validation.ReportEntryVersion("Target", PDFVersion.PDF10);
                    else
                        validation.ReportEntryVersion("Target", PDFVersion.PDF13);
                    EntryTarget.Validate(validation);
				}
								
				ValidationContext = validation;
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

		public Element EntryTarget
		{
			get
			{
				if (mEntryTarget == null)
				{
					// Index 0 is wrapped through DestinationTargetFactory and cached until
					// ClearCache runs or the setter replaces it.
					mEntryTarget = (Element)base.GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory);
				}
				return mEntryTarget;
			}
			set
			{
				mEntryTarget = (Element)base.SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory, value);
			}
		}
					
		public string EntryType
		{
			get
			{
				// Index 1 holds the fit-type name that GetDestinationType maps, such as XYZ or
				// FitH.
				return this.GetName(ArrayAtom, 1);
			}
			set
			{
				SetName(ArrayAtom, 1, value);
			}
		}

		public double? EntryParameter1
		{
			get
			{
				// Parameters 1 to 4 sit at array indexes 2 to 5, and their meaning depends on the
				// fit type at index 1.
				return this.GetReal(ArrayAtom, 2);
			}
			set
			{
				SetReal(ArrayAtom, 2, value);
			}
		}

		public double? EntryParameter2
		{
			get
			{
				return this.GetReal(ArrayAtom, 3);
			}
			set
			{
				SetReal(ArrayAtom, 3, value);
			}
		}

		public double? EntryParameter3
		{
			get
			{
				return this.GetReal(ArrayAtom, 4);
			}
			set
			{
				SetReal(ArrayAtom, 4, value);
			}
		}

		public double? EntryParameter4
		{
			get
			{
				return this.GetReal(ArrayAtom, 5);
			}
			set
			{
				SetReal(ArrayAtom, 5, value);
			}
		}

		public override void ClearCache()
        {
			base.ClearCache();
			mEntryTarget = null;
        }
			
		internal static DestinationType GetDestinationType(Atom atom, IndirectObject host)
		{
            // Any atom that is not an array yields None.
            if (atom is ArrayAtom)
            {
                return GetDestinationType(atom as ArrayAtom, host);
            }
            return DestinationType.None;
		}

        internal static DestinationType GetDestinationType(ArrayAtom array, IndirectObject host)
		{
            if (array != null)
            {
                // Both the target slot and the type slot must exist. Index 1 goes through
                // host.Resolve first, and only a resulting NameAtom is mapped.
                if (array.Count >= 2)
                {
                    Atom atom = host.Resolve(array[1]);
                    if (atom is NameAtom)
                    {
                        return GetDestinationType((NameAtom)atom, host);
                    }
                }
            }
            return DestinationType.None;
        }

        internal static DestinationType GetDestinationType(NameAtom atom, IndirectObject host)
		{
            string name = NameAtom.GetName(atom);
            if (name != null)
            {
                return GetDestinationType(name);
            }
            return DestinationType.None;
		}

        /// <summary>
        /// Dispatches on length, then on one character that tells the candidates apart, and finally
        /// compares the whole string, case-sensitively. For FitBV: length 5, name[4] is 'V', the
        /// full match gives FitBV. For FitX: length 4, name[3] is 'X', no case matches, so the
        /// result is None. Null, empty and other lengths also give None.
        /// </summary>
        internal static DestinationType GetDestinationType(string name)
        {
            if (name != null && name.Length != 0)
            {
                switch (name.Length)
                {
                    // The two three-letter candidates, Fit and XYZ, differ in their first
                    // character.
                    case 3:
                        switch (name[0])
                        {
                            case 'F':
                                if (name == "Fit")
                                {
                                    return DestinationType.Fit;
                                }
                                break;
                            case 'X':
                                if (name == "XYZ")
                                {
                                    return DestinationType.XYZ;
                                }
                                break;
                        }
                        break;
                    // The four-letter names share the Fit prefix, so the last character separates
                    // FitB, FitH, FitR and FitV.
                    case 4:
                        switch (name[3])
                        {
                            case 'B':
                                if (name == "FitB")
                                {
                                    return DestinationType.FitB;
                                }
                                break;
                            case 'H':
                                if (name == "FitH")
                                {
                                    return DestinationType.FitH;
                                }
                                break;
                            case 'R':
                                if (name == "FitR")
                                {
                                    return DestinationType.FitR;
                                }
                                break;
                            case 'V':
                                if (name == "FitV")
                                {
                                    return DestinationType.FitV;
                                }
                                break;
                        }
                        break;
                    case 5:
                        switch (name[4])
                        {
                            case 'H':
                                if (name == "FitBH")
                                {
                                    return DestinationType.FitBH;
                                }
                                break;
                            case 'V':
                                if (name == "FitBV")
                                {
                                    return DestinationType.FitBV;
                                }
                                break;
                        }
                        break;
                }
            }
            return DestinationType.None;
        }
	}
}
