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
    public class OutlineElement : Element
    {
        /// <summary>
        /// This field is intended for internal use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryFirst;

        /// <summary>
        /// This field is intended for internal use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryLast;

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OutlineElement()
        {
            // Unlike the other elements here, this one defaults to indirect; only
            // CreationOptions.Direct turns that off.
            Indirect = true;
        }

        /// <summary>
        /// This constructor is intended for internal use.
        /// </summary>
        public OutlineElement(Atom atom, IndirectObject host) : 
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
        public OutlineElement(IndirectObject obj) : 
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
        public OutlineElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : 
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
            // The clone keeps this element's Indirect setting, so by default the copy is indirect
            // too.
            return Clone<OutlineElement>(this, Indirect);
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // First, Last and Count are listed as required, but Validate below does not report
            // them when they are missing.
            entries.AddRange(new string[] {
                        "First",
                        "Last",
                        "Count"});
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
            }
            else
            {
                if ((entry == "First"))
                {
                    ver = PDFVersion.PDF10;
                }
                else
                {
                    if ((entry == "Last"))
                    {
                        ver = PDFVersion.PDF10;
                    }
                    else
                    {
                        if ((entry == "Count"))
                        {
                            ver = PDFVersion.PDF10;
                        }
                    }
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
                validation.Start("Type");
                string ty = EntryType;
                // Type is optional; when present it must be Outlines.
                if (((ty == "Outlines") == false) 
                            && (ty != null))
                {
                    validation.ReportIncorrectEntryValue(ty);
                }
                validation.Start("First");
                WebAlvetor.ABCpdf12.Elements.OutlineItemElement o = EntryFirst;
                if ((o != null))
                {
                    // First must be an indirect reference; a direct dictionary is reported, but it
                    // is still validated.
                    if ((o.Ref == null) 
                                && (ValidationContext != null))
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    // Child validation goes through the same Validation object, whose Start
                    // decides whether an element already seen is visited again.
                    o.Validate(validation);
                }
                validation.Start("Last");
                WebAlvetor.ABCpdf12.Elements.OutlineItemElement l = EntryLast;
                if ((l != null))
                {
                    // Last has the same rule as First: it must be an indirect reference.
                    if ((l.Ref == null) 
                                && (ValidationContext != null))
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    l.Validate(validation);
                }
                validation.Start("Count");
                // Count is read only so that a non-integer value fails under the Count entry; its
                // sign and size are not checked.
                int? _int0 = EntryCount;
            }
            catch (Exception exp)
            {
                // Exceptions are reported against the outline root.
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
        public OutlineItemElement EntryFirst
        {
            get
            {
                if ((mEntryFirst == null))
                {
                    // The child wrapper is cached after the first read; ClearCache drops it.
                    mEntryFirst = GetElement<OutlineItemElement>("First", true, null);
                }
                return mEntryFirst;
            }
            set
            {
                // The cache takes the element returned by SetElement, so the field and the
                // dictionary stay in step.
                mEntryFirst = SetElement<OutlineItemElement>("First", true, null, value);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public OutlineItemElement EntryLast
        {
            get
            {
                if ((mEntryLast == null))
                {
                    mEntryLast = GetElement<OutlineItemElement>("Last", true, null);
                }
                return mEntryLast;
            }
            set
            {
                // Same caching rule as First: the field holds what SetElement returns.
                mEntryLast = SetElement<OutlineItemElement>("Last", true, null, value);
            }
        }

        /// <summary>
        /// This property is intended for internal use.
        /// </summary>
        public System.Nullable<int> EntryCount
        {
            get
            {
                return GetNum("Count");
            }
            set
            {
                SetNum("Count", value);
            }
        }

        /// <summary>
        /// This method is intended for internal use.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both cached children are dropped, so the next access reads the dictionary again.
            mEntryFirst = null;
            mEntryLast = null;
        }
    }
}
