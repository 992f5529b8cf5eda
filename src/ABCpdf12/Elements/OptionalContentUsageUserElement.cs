namespace WebAlvetor.ABCpdf12.Elements
{
    using System.Diagnostics;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;
    using System;
    
    
    /// <summary>
    /// This class is intended for internal use.
    /// </summary>
    public class OptionalContentUsageUserElement : Element
    {
        /// <summary>
        /// This field is intended for internal use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryName;

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageUserElement()
        {
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OptionalContentUsageUserElement(Atom atom, IndirectObject host) : 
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
        public OptionalContentUsageUserElement(IndirectObject obj) : 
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
        public OptionalContentUsageUserElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : 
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
            // The clone keeps this element's Indirect setting.
            return Clone<OptionalContentUsageUserElement>(this, Indirect);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both Type and Name must be present.
            entries.AddRange(new string[] {
                        "Type",
                        "Name"});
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
            if ((entry == "Type"))
            {
                ver = PDFVersion.PDF10;
                return ver;
            }
            if ((entry == "Name"))
            {
                ver = PDFVersion.PDF10;
                return ver;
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
                validation.Start("Type");
                string ty = EntryType;
                // A missing Type is reported, then skipped by the range check that follows.
                if ((ty == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Type must be Ind, Ttl or Org; any other name is reported as incorrect.
                if (((ty == "Ind") == false) 
                            && (((ty == "Ttl") == false) 
                            && (((ty == "Org") == false) 
                            && (ty != null))))
                {
                    validation.ReportIncorrectEntryValue(ty);
                }
                validation.Start("Name");
                // Reading EntryName fills mEntryName, which the block below relies on whenever the
                // list is not null.
                System.Collections.Generic.IList<string> _elems = EntryName;
                if ((_elems == null))
                {
                    validation.ReportMissingRequiredEntry();
                }
                if ((_elems != null))
                {
                    int _elemslen = _elems.Count;
                    try
                    {
                        // The array element shares this validation context while its items are
                        // read, so failures inside it are reported here.
                        mEntryName.ValidationContext = ValidationContext;
                        // Each item is read only to trigger any conversion failure; no value is
                        // checked.
                        for (int _elemsi = 0; (_elemsi < _elemslen); _elemsi = (_elemsi + 1))
                        {
                            string elem = _elems[_elemsi];
                        }
                    }
                    finally
                    {
                        // The array's context is cleared even if an item read throws.
                        mEntryName.ValidationContext = null;
                    }
                }
            }
            catch (Exception exp)
            {
                // Exceptions are reported against this element instead of escaping.
                validation.ReportException(this, exp);
            }
            finally
            {
                // This always runs, so the context is never left set after validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public System.Collections.Generic.IList<string> EntryName
        {
            get
            {
                // The array wrapper is built once and cached until ClearCache.
                if ((mEntryName == null))
                {
                    mEntryName = GetAtomicArrayElement<string>("Name", true, AtomicTypes.Strings);
                }
                return mEntryName;
            }
            set
            {
                // The setter stores the wrapper that SetAtomicArrayElement returns, so the cache
                // stays in step with the dictionary.
                mEntryName = SetAtomicArrayElement<string>("Name", AtomicTypes.Strings, mEntryName, value);
            }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached array is dropped, so the next access reads the dictionary again.
            mEntryName = null;
        }
    }
}
