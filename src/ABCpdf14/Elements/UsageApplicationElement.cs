/*
 * Wraps a dictionary with a required name read by EntryEvent, an optional array of
 * OptionalContentGroupElement items read by EntryOCGs, and a required array of names read by
 * EntryCategory. Assign accepts only dictionary atoms. Both arrays are cached in fields on their
 * first non-null read, and ClearCache drops both caches. Validate checks the entries in a fixed
 * order: the event against three allowed names, then each group through its own Validate, then
 * each category by reading it. Any exception ends this element's pass and is reported through
 * ReportException.
 */
using system=global::System;
using diagnostics=global::System.Diagnostics;
using Atoms=global::WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Atoms;
using Objects=global::WebAlvetor.ABCpdf14.Objects;
using EncodedStrings=global::WebAlvetor.ABCpdf14.bkh.aif;
namespace WebAlvetor.ABCpdf14.Elements
{
    #pragma warning disable 1591
    public class UsageApplicationElement : Element
    {
        /// <summary>
        /// A ArrayElement of OptionalContentGroupElements.
        /// </summary>
        [diagnostics::DebuggerBrowsable(diagnostics::DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
        /// <summary>
        /// A AtomicArrayElement of system::String.
        /// </summary>
        [diagnostics::DebuggerBrowsable(diagnostics::DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryCategory;
        public UsageApplicationElement() {
        }
        public UsageApplicationElement(Atoms::Atom atom, Objects::IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744256));
            }
        }
        public UsageApplicationElement(Objects::IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744436));
            }
        }
        /// <summary>
        /// Indirect and Direct set Indirect before Create; any other option leaves it alone. A null
        /// relation throws at relation.Host.
        /// </summary>
        public UsageApplicationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        /// The base assignment runs first and the result is then restricted to DictAtom, so array
        /// atoms return false.
        /// </summary>
        public override bool Assign(Atoms::Atom atom, Objects::IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is Atoms::DictAtom;
        }
        public override object Clone() {
            return Element.Clone<UsageApplicationElement>(this, Indirect);
        }

        #pragma warning disable 1591
        internal override void GetRequiredEntries(system::Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Two keys are added as required: the one EntryEvent reads and the one EntryCategory
            // reads. The EntryOCGs key is versioned but optional.
            entries.AddRange(new string[] {EncodedStrings.bkh(-420805173),EncodedStrings.bkh(-420796693)});
        }

        #pragma warning disable 1591
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // The base answer wins whenever it is nonzero; only otherwise do the three local keys,
            // all mapped to PDF10, apply.
            if (ret != 0)
            {
            return ret;
            }
            if (entry==EncodedStrings.bkh(-420805173))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420796465))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420796693))
            {
                ret = PDFVersion.PDF10;
            }
            return ret;
        }
        #pragma warning disable 1591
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
                validation.Start(EncodedStrings.bkh(-420805173));
                // EntryEvent reads the entry as a name, so this is the name text, or null when the
                // read finds nothing.
                var usageEvent = EntryEvent;
                if (usageEvent==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The event passes only when it equals one of the three allowed names. Null is
                // excluded because it was reported as missing just above.
                if (usageEvent!=EncodedStrings.bkh(-420745245)&&usageEvent!=EncodedStrings.bkh(-420783963)&&usageEvent!=EncodedStrings.bkh(-420796602)&&usageEvent!=null)
                {
                    validation.ReportIncorrectEntryValue(usageEvent);
                }
                validation.Start(EncodedStrings.bkh(-420796465));
                // This read fills mEntryOCGs, which the try block then uses to lend the context to
                // the array.
                ArrayElement<OptionalContentGroupElement> groups = EntryOCGs;
                if (groups!=null)
                {
                    int groupCount = groups.Count;
                    try
                    {
                        // The group array holds this element's context only for the loop; finally
                        // clears it even when a group throws.
                        mEntryOCGs.ValidationContext = ValidationContext;
                        for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
                        {
                            OptionalContentGroupElement group = groups[groupIndex];
                            // Null groups are skipped silently. Each present group runs its own
                            // Start/Finish pair under the same Validation.
                            if (group!=null)
                            {
                                group.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOCGs.ValidationContext = null;
                    }
                }
                validation.Start(EncodedStrings.bkh(-420796693));
                // This read fills mEntryCategory. The null test below must stay ahead of the try
                // block, which dereferences that field.
                system::Collections.Generic.IList<string> categories = EntryCategory;
                if (categories==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing list is reported once and its loop is skipped; an empty list passes
                // with no report.
                if (categories!=null)
                {
                    int categoryCount = categories.Count;
                    try
                    {
                        mEntryCategory.ValidationContext = ValidationContext;
                        for (int categoryIndex = 0; categoryIndex < categoryCount; categoryIndex++)
                        {
                            // Each category is read and discarded, so reading is the only check. A
                            // failing read jumps to the outer catch and skips the rest of this
                            // element.
                            _ = categories[categoryIndex];
                        }
                    }
                    finally
                    {
                        mEntryCategory.ValidationContext = null;
                    }
                }
                return;
            }
            catch (system::Exception exception)
            {
                // Reported, not rethrown, so the caller keeps validating its remaining entries.
                validation.ReportException(this,exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #pragma warning disable 1591
        /// <summary>
        /// Read and written as a name rather than as a string.
        /// </summary>
        public string EntryEvent { get { return GetName(EncodedStrings.bkh(-420805173));} set{ SetName(EncodedStrings.bkh(-420805173),value);}}
        #pragma warning disable 1591
        /// <summary>
        /// The getter caches only a non-null result; the setter replaces the cache with what
        /// SetArrayElement returns.
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs { get { if (mEntryOCGs==null) { mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(EncodedStrings.bkh(-420796465),false,false,false,null);} return mEntryOCGs; } set { mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(EncodedStrings.bkh(-420796465),false,false,false,null,value);} }
        #pragma warning disable 1591
        /// <summary>
        /// Items are read as names (AtomicTypes.Names). The setter also passes the current
        /// mEntryCategory to SetAtomicArrayElement, and that field is null unless EntryCategory has
        /// been read since the last ClearCache.
        /// </summary>
        public system::Collections.Generic.IList<string> EntryCategory { get { if (mEntryCategory==null) { mEntryCategory = GetAtomicArrayElement<string>(EncodedStrings.bkh(-420796693),false,AtomicTypes.Names);} return mEntryCategory; } set { mEntryCategory = SetAtomicArrayElement<string>(EncodedStrings.bkh(-420796693),AtomicTypes.Names,mEntryCategory,value);} }
        #pragma warning disable 1591
        public override void ClearCache()
        {
            base.ClearCache();
            // Both caches are cleared so that the next reads rebuild them from the dictionary.
            mEntryOCGs = null;
            mEntryCategory = null;
        }
    }
    #pragma warning restore 1591
}
#pragma warning restore 1591
