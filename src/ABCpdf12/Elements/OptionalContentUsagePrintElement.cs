namespace WebAlvetor.ABCpdf12.Elements
{
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
    using System;
    
    
    /// <summary>
    /// This class is intended for internal use.
    /// </summary>
    public class OptionalContentUsagePrintElement : Element
    {
        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsagePrintElement()
        {
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsagePrintElement(Atom atom, IndirectObject host) : 
                this()
        {
            // Construction fails with an ArgumentException unless the atom is bound and is a
            // dictionary.
            if ((Assign(atom, host) == false))
            {
                throw new ArgumentException("1049919C151903AE3A8CCFA40B47016523F6A48B87CC785A351DF0509D7C4291A05EDADD7BCC8FB2BAD2E" +
                        "E25E9C9920");
            }
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsagePrintElement(IndirectObject obj) : 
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
        public OptionalContentUsagePrintElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : 
                this()
        {
            if ((options == CreationOptions.Indirect))
            {
                Indirect = true;
            }
            if ((options == CreationOptions.Direct))
            {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted.
            return ((base.Assign(atom, host) && (Atom is DictAtom)));
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override object Clone()
        {
            // The copy keeps the same Indirect setting as this element.
            return Clone<OptionalContentUsagePrintElement>(this, Indirect);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-PDF10 base answer is returned as is.
            PDFVersion ver = base.GetEntryVersion(entry);
            if ((ver != PDFVersion.PDF10))
            {
                return ver;
            }
            if ((entry == "Subtype"))
            {
                ver = PDFVersion.PDF10;
            }
            else
            {
                if ((entry == "PrintState"))
                {
                    ver = PDFVersion.PDF10;
                }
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
                // Subtype is read under its own entry scope, so a read failure is attributed to
                // it, but its value is not range-checked.
                validation.Start("Subtype");
                string ss = EntrySubtype;
                validation.Start("PrintState");
                string ps = EntryPrintState;
                // PrintState may be absent; when present it must be ON or OFF.
                if (((ps == "ON") == false) 
                            && ((ps == "OFF") == false))
                {
                    if ((ps != null))
                    {
                        validation.ReportIncorrectEntryValue(ps);
                    }
                }
            }
            catch (Exception exp)
            {
                // Exceptions are reported against this element rather than thrown.
                validation.ReportException(this, exp);
            }
            finally
            {
                // This runs on every path, so no stale context remains.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return GetName("Subtype");
            }
            set
            {
                SetName("Subtype", value);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public string EntryPrintState
        {
            get
            {
                return GetName("PrintState");
            }
            set
            {
                SetName("PrintState", value);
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
