/*
 * Typed access to a dictionary atom, the only kind Assign accepts, with numeric entries
 * (EntrySize, EntryPrev, EntryXRefStm), child elements (EntryRoot as a CatalogElement,
 * EntryEncrypt, EntryInfo) and a string array (EntryID). Child wrappers are built on first read
 * and held in the protected fields until ClearCache clears all four. After the base checks,
 * Validate walks the entries in declaration order, recursing into the catalog, encryption and
 * information children and checking that EntryID holds exactly two strings.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Delegates;
    using WebAlvetor.ABCpdf12.Internal;
    using WebAlvetor.ABCpdf12.Interpretation;
    using WebAlvetor.ABCpdf12.Objects;
    
    public class FileTrailerElement : Element
    {
        public FileTrailerElement() : base()
        {
        }

        public FileTrailerElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public FileTrailerElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public FileTrailerElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Unlike FileSpecificationElement, the parameterless constructor here does not set
            // Indirect, so Default leaves the base value in place.
            if (options == CreationOptions.Indirect){Indirect=true;} if (options == CreationOptions.Direct){Indirect=false;};
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return
                base.Assign(atom, host) &&
                (Atom is DictAtom);
        }

        public override object Clone()
        {
            return Element.Clone<FileTrailerElement>(this, Indirect);
        }

        /// <summary>
        /// Cached wrappers for the Root, Encrypt, Info and ID entries. Each getter fills its field
        /// on first read, each setter replaces it, and ClearCache resets all of them.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CatalogElement mEntryRoot;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected EncryptionElement mEntryEncrypt;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentInformationElement mEntryInfo;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryID;
        
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Two entries are reported as required, on top of those of the base class.
            entries.AddRange(new string[] { am.bkh(-420745463), am.bkh(-420805409) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var baseVersion = base.GetEntryVersion(entry);
            if (baseVersion != PDFVersion.Unknown) return baseVersion;
            // Entries the base class knows keep its version. Of the rest, the entries read by
            // EntryEncrypt and EntryID map to PDF11, the other seven listed keys map to PDF10, and
            // anything else stays Unknown.
            return
                (entry == am.bkh(-420745463)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420805408)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420805409)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420805430)) ? PDFVersion.PDF11 :
                (entry == am.bkh(-420805571)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420805436)) ? PDFVersion.PDF11 :
                (entry == am.bkh(-420796232)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420760090)) ? PDFVersion.PDF10 :
                (entry == am.bkh(-420805511)) ? PDFVersion.PDF10 :
                    PDFVersion.Unknown;
        }
        
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start skips the checks, yet the finally block still clears
                // ValidationContext and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                int i;
                validation.Start(am.bkh(-420745463));
                var entrySize=EntrySize;
                if (entrySize == null) validation.ReportMissingRequiredEntry();
                // This is a lifted comparison on int?, which is false for null, so an absent size
                // is reported only as missing; 0 or -3 is reported as incorrect.
                if (entrySize <= 0) validation.ReportIncorrectEntryValue(entrySize.ToString());
                // When GetEntryHasReferences is true for this entry, the value is reported as
                // incorrect even if it is positive.
                if (GetEntryHasReferences(am.bkh(-420745463))) validation.ReportIncorrectEntryValue(entrySize.ToString());
                validation.Start(am.bkh(-420805408));
                var entryPrev=EntryPrev;
                // EntryPrev is optional: null skips the check, only negative values are reported,
                // and 0 passes.
                if (entryPrev < 0) validation.ReportIncorrectEntryValue(entryPrev.ToString());
                if (GetEntryHasReferences(am.bkh(-420805408))) validation.ReportIncorrectEntryValue(entryPrev.ToString());
                validation.Start(am.bkh(-420805409));
                var entryRoot=EntryRoot;
                if (entryRoot == null) validation.ReportMissingRequiredEntry();
                if (entryRoot != null)
                {
                    // A catalog whose Ref is null is reported through ReportNotIndirectObject, and
                    // it is still validated recursively afterwards.
                    if (entryRoot.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entryRoot.Validate(validation);
                }
                validation.Start(am.bkh(-420805430));
                var entryEncrypt=EntryEncrypt;
                if (entryEncrypt != null) entryEncrypt.Validate(validation);
                validation.Start(am.bkh(-420805571));
                var entryInfo=EntryInfo;
                if (entryInfo != null)
                {
                    // The information entry gets the same Ref test as the root, but it is
                    // optional, so its absence is not reported.
                    if (entryInfo.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entryInfo.Validate(validation);
                }
                validation.Start(am.bkh(-420805436));
                var entryID=EntryID;
                if (entryID != null)
                {
                    int j = entryID.Count;
                    // With 3 items the report gets expected 2 and actual 3, and all 3 items are
                    // still read below.
                    if (j != 2) validation.ReportIncorrectNumberOfEntries(2, j);
                    try{
                        // mEntryID is non-null here because the EntryID getter just filled it. The
                        // array shares this element's ValidationContext while each item is read,
                        // and the finally block resets it to null even when a read throws.
                        mEntryID.ValidationContext = ValidationContext;
                        for (i = 0; i < j; i++)
                        {
                            _ = entryID[i];
                        }
                    }
                    finally{
                        mEntryID.ValidationContext = null;
                    }

                }
                validation.Start(am.bkh(-420796232));
                var entryXRefStm=EntryXRefStm;
                // An absent EntryXRefStm passes this nullable comparison, while 0 or a negative
                // value is reported.
                if (entryXRefStm <= 0) validation.ReportIncorrectEntryValue(entryXRefStm.ToString());
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
                return;
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public int? EntrySize
        {
            get
            {
                return GetNum(am.bkh(-420745463));
            }
            set
            {
                SetNum(am.bkh(-420745463), value);
            }
        }
        public int? EntryPrev
        {
            get
            {
                return GetNum(am.bkh(-420805408));
            }
            set
            {
                SetNum(am.bkh(-420805408), value);
            }
        }
        public CatalogElement EntryRoot
        {
            get
            {
                // The cache test only checks for null, so while the entry is absent GetElement is
                // called again on every read; this holds for each lazy getter here.
                if (mEntryRoot == null) mEntryRoot = GetElement<CatalogElement>(am.bkh(-420805409), true, null);
                return mEntryRoot;
            }
            set
            {
                mEntryRoot = SetElement<CatalogElement>(am.bkh(-420805409), true, null, value);
            }
        }
        public EncryptionElement EntryEncrypt
        {
            get
            {
                // EntryEncrypt is the only child here built through a factory,
                // ElementFactories.EncryptionElementFromAtom; Root and Info pass null.
                if (mEntryEncrypt == null) mEntryEncrypt = GetElement<EncryptionElement>(am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom);
                return mEntryEncrypt;
            }
            set
            {
                mEntryEncrypt = SetElement<EncryptionElement>(am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom, value);
            }
        }
        public DocumentInformationElement EntryInfo
        {
            get
            {
                if (mEntryInfo == null) mEntryInfo = GetElement<DocumentInformationElement>(am.bkh(-420805571), true, null);
                return mEntryInfo;
            }
            set
            {
                mEntryInfo = SetElement<DocumentInformationElement>(am.bkh(-420805571), true, null, value);
            }
        }
        public IList<string> EntryID
        {
            get
            {
                // The AtomicArrayElement is kept in mEntryID so that Validate can give it a
                // ValidationContext while reading the items.
                if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>(am.bkh(-420805436), false, AtomicTypes.Strings);
                return mEntryID;
            }
            set
            {
                // The current cached array is passed along with the new list, and the returned
                // array replaces the cache.
                mEntryID = SetAtomicArrayElement<string>(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value);
            }
        }
        public int? EntryXRefStm
        {
            get
            {
                return GetNum(am.bkh(-420796232));
            }
            set
            {
                SetNum(am.bkh(-420796232), value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // All four wrappers are dropped so later reads rebuild them from the dictionary
            // instead of returning earlier ones.
            mEntryRoot = null;
            mEntryEncrypt = null;
            mEntryInfo = null;
            mEntryID = null;
        }
        
    }
}
