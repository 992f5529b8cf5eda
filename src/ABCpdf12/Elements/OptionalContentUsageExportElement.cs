namespace WebAlvetor.ABCpdf12.Elements
{
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
    using System;
    
    
    /// <summary>
    /// This class is intended for internal use.
    /// </summary>
    public class OptionalContentUsageExportElement : Element
    {
        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageExportElement()
        {
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageExportElement(Atom atom, IndirectObject host) : 
                this()
        {
            // Assign must accept the atom, which requires the base to bind it and the atom to be a
            // dictionary; otherwise construction fails with an ArgumentException.
            if ((Assign(atom, host) == false))
            {
                throw new ArgumentException("1049919C151903AE3A8CCFA40B47016523F6A48B87CC785A351DF0509D7C4291A05EDADD7BCC8FB2BAD2E" +
                        "E25E9C9920");
            }
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageExportElement(IndirectObject obj) : 
                this()
        {
            if ((Assign(obj) == false))
            {
                throw new ArgumentException("1049919C151903AE3A8CCFA40B47016523F6A48B87CC785A351DF0509D7C4291A05EDADD7BCC8FB2BA" +
                        "D2EE25E9C9920");
            }
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageExportElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : 
                this()
        {
            // Default leaves Indirect as the parameterless constructor set it; only the explicit
            // options override it.
            if ((options == CreationOptions.Indirect))
            {
                Indirect = true;
            }
            if ((options == CreationOptions.Direct))
            {
                Indirect = false;
            }
            // The new dictionary is created in the same host as the relation, so both belong to
            // one document.
            Create(relation.Host);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A non-dictionary atom is rejected even when the base accepts it, so every instance
            // wraps a DictAtom.
            return ((base.Assign(atom, host) && (Atom is DictAtom)));
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override object Clone()
        {
            // Cloning keeps the current Indirect setting, so a copy is stored the same way as its
            // source.
            return Clone<OptionalContentUsageExportElement>(this, Indirect);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // Any version other than PDF10 from the base is returned unchanged; only the PDF10
            // fallback is refined here.
            if ((ver != PDFVersion.PDF10))
            {
                return ver;
            }
            if ((entry == "E"))
            {
                ver = PDFVersion.PDF10;
            }
            return ver;
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if ((validation.Start(this) == false))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                // Start names the entry so that later reports are tied to "E".
                validation.Start("E");
                string ev = EntryExportState;
                // Only the names ON and OFF are accepted; a missing entry is allowed and produces
                // no report.
                if (((ev == "ON") == false) 
                            && ((ev == "OFF") == false))
                {
                    if ((ev != null))
                    {
                        validation.ReportIncorrectEntryValue(ev);
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception while reading entries is reported against this element, so
                // validation of the document can continue.
                validation.ReportException(this, exp);
            }
            finally
            {
                // The context is cleared even on early return or exception, so no later access
                // reports into a finished validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public string EntryExportState
        {
            get
            {
                return GetName("E");
            }
            set
            {
                SetName("E", value);
            }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
