namespace WebAlvetor.ABCpdf12.Elements
{
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
    using System.Collections.Generic;
    using System;
    
    
    /// <summary>
    /// This class is intended for internal use.
    /// </summary>
    public class OptionalContentUsagePageElement : Element
    {
        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsagePageElement()
        {
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsagePageElement(Atom atom, IndirectObject host) : 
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
        public OptionalContentUsagePageElement(IndirectObject obj) : 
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
        public OptionalContentUsagePageElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : 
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
            // Non-dictionary atoms are refused, even when the base accepts them.
            return ((base.Assign(atom, host) && (Atom is DictAtom)));
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override object Clone()
        {
            return Clone<OptionalContentUsagePageElement>(this, Indirect);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is required for this dictionary.
            entries.AddRange(new string[] {
                        "Subtype"});
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version wins unless it is PDF10.
            PDFVersion ver = base.GetEntryVersion(entry);
            if ((ver != PDFVersion.PDF10))
            {
                return ver;
            }
            if ((entry == "Subtype"))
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
                validation.Start("Subtype");
                string sub = EntrySubtype;
                // A missing Subtype is reported here, and the range check below then skips the
                // null.
                if ((sub == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Only HF, FG, BG or L are accepted; for example "Media" is reported as
                // an incorrect value, while null is left to the check above.
                if (((sub == "HF") == false) 
                            && (((sub == "FG") == false) 
                            && (((sub == "BG") == false) 
                            && (((sub == "L") == false) 
                            && (sub != null)))))
                {
                    validation.ReportIncorrectEntryValue(sub);
                }
            }
            catch (Exception exp)
            {
                // Read failures become reports, so one bad element does not stop document
                // validation.
                validation.ReportException(this, exp);
            }
            finally
            {
                // The context is cleared on every path, including an early return.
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
        /// This method is intended for internal use.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
