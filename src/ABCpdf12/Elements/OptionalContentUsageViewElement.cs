namespace WebAlvetor.ABCpdf12.Elements
{
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
    using System.Collections.Generic;
    using System;
    
    
    /// <summary>
    /// This class is intended for internal use.
    /// </summary>
    public class OptionalContentUsageViewElement : Element
    {
        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageViewElement()
        {
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageViewElement(Atom atom, IndirectObject host) : 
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
        public OptionalContentUsageViewElement(IndirectObject obj) : 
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
        public OptionalContentUsageViewElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : 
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
            // The clone keeps the same Indirect setting.
            return Clone<OptionalContentUsageViewElement>(this, Indirect);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // ViewState is required.
            entries.AddRange(new string[] {
                        "ViewState"});
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-PDF10 answer from the base is returned unchanged.
            PDFVersion ver = base.GetEntryVersion(entry);
            if ((ver != PDFVersion.PDF10))
            {
                return ver;
            }
            if ((entry == "ViewState"))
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
                validation.Start("ViewState");
                string vs = EntryViewState;
                // A missing ViewState is reported, and the null is then passed over by the name
                // check.
                if ((vs == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Only ON and OFF are accepted as values.
                if (((vs == "ON") == false) 
                            && ((vs == "OFF") == false))
                {
                    if ((vs != null))
                    {
                        validation.ReportIncorrectEntryValue(vs);
                    }
                }
            }
            catch (Exception exp)
            {
                // Exceptions become reports on this element.
                validation.ReportException(this, exp);
            }
            finally
            {
                // The context is cleared on every path.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public string EntryViewState
        {
            get
            {
                return GetName("ViewState");
            }
            set
            {
                SetName("ViewState", value);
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
