namespace WebAlvetor.ABCpdf12.Elements
{
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
    using System.Collections.Generic;
    using System;
    
    
    /// <summary>
    /// This class is intended for internal use.
    /// </summary>
    public class OptionalContentUsageLanguageElement : Element
    {
        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageLanguageElement()
        {
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageLanguageElement(Atom atom, IndirectObject host) : 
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
        public OptionalContentUsageLanguageElement(IndirectObject obj) : 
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
        public OptionalContentUsageLanguageElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : 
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
            // Only dictionary atoms are accepted, so every entry access below reads a dictionary.
            return ((base.Assign(atom, host) && (Atom is DictAtom)));
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override object Clone()
        {
            // The clone keeps this element's Indirect setting.
            return Clone<OptionalContentUsageLanguageElement>(this, Indirect);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Lang is the only required entry added here, on top of any the base requires.
            entries.AddRange(new string[] {
                        "Lang"});
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-PDF10 answer from the base takes precedence; Lang and Preferred stay at PDF10.
            PDFVersion ver = base.GetEntryVersion(entry);
            if ((ver != PDFVersion.PDF10))
            {
                return ver;
            }
            if ((entry == "Lang"))
            {
                ver = PDFVersion.PDF10;
            }
            else
            {
                if ((entry == "Preferred"))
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
                validation.Start("Lang");
                // A missing Lang is reported as a missing required entry, in line with
                // GetRequiredEntries.
                if ((EntryLang == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start("Preferred");
                string peng = EntryPreferred;
                // Preferred is optional, so null passes; any other name besides ON or OFF is
                // reported.
                if (((peng == "ON") == false) 
                            && ((peng == "OFF") == false))
                {
                    if ((peng != null))
                    {
                        validation.ReportIncorrectEntryValue(peng);
                    }
                }
            }
            catch (Exception exp)
            {
                // Exceptions become validation reports instead of escaping to the caller.
                validation.ReportException(this, exp);
            }
            finally
            {
                // This always runs, so ValidationContext never outlives this call.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public string EntryLang
        {
            get
            {
                return GetString("Lang");
            }
            set
            {
                SetString("Lang", value);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public string EntryPreferred
        {
            get
            {
                return GetName("Preferred");
            }
            set
            {
                SetName("Preferred", value);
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
