/*
 * Wraps a dictionary object of a PDF document as a typed element and exposes its entries through
 * properties that build child element wrappers on first read. Each object-valued getter caches its
 * wrapper in a protected field, each setter writes through the base Set helpers and replaces that
 * field, and ClearCache drops all of them. Validate walks the entries in a fixed order, opening
 * each key with validation.Start before reading it. While it runs, it publishes the Validation
 * object through ValidationContext so getters, factories and child arrays can mark the references
 * they visit as seen. GetRequiredEntries and GetEntryVersion add this type's keys on top of the
 * base element's answers.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    public class StructureTreeRootElement : Element
    {
        /// <summary>
        /// Each mEntry field caches the wrapper made on the first read of its entry. Null means
        /// either not yet read or the entry is absent, and in both cases the next read queries the
        /// dictionary again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StructureElementElement> mEntryK;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StructureElementElement> mEntryIDTree;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NumberTreeNodeElement<Element> mEntryParentTree;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryRoleMap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<NamespaceElement> mEntryNamespaces;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;

        /// <summary>
        /// New instances default to being written as indirect objects; the relation constructor may
        /// override this afterwards.
        /// </summary>
        public StructureTreeRootElement()
        {
            Indirect = true;
        }

        /// <summary>
        /// Throws when Assign rejects the atom, which this class's override does whenever the atom
        /// is not a dictionary.
        /// </summary>
        public StructureTreeRootElement(Atom atom, IndirectObject host) : this() 
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public StructureTreeRootElement(IndirectObject obj) : this() 
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Only Indirect and Direct change the flag; Default keeps the true set by this(). Create
        /// uses the relation's Host, so the new dictionary belongs to the same document as the
        /// relation.
        /// </summary>
        public StructureTreeRootElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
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
        /// &amp;&amp; binds tighter than ?:, so the result is true only when the base assignment
        /// succeeds and the resulting Atom is a DictAtom.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && (Atom is DictAtom)
                ? true
                : false;
        }

        public override object Clone()
        {
            return Element.Clone<StructureTreeRootElement>(this, Indirect);
        }

        /// <summary>
        /// Appends four keys after the base class's list. They are the keys read by EntryType,
        /// EntryIDTree, EntryParentTree and EntryNamespaces.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkh(-420760090),
                am.bkh(-420787785),
                am.bkh(-420787808),
                am.bkh(-420787823)
            });
        }

        /// <summary>
        /// The base class is asked first and wins whenever it knows the key. Otherwise each known
        /// key maps to the version listed, so the Namespaces key yields PDF20 and the K key yields
        /// PDF10. Any unmatched key falls through and returns the base result, which is then
        /// Unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
            {
                return version;
            }
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420755886) || entry == am.bkh(-420787808))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkh(-420787785))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkh(-420787834))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkh(-420787730))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkh(-420787752))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkh(-420787823))
            {
                return PDFVersion.PDF20;
            }
            if (entry == am.bkh(-420787765))
            {
                return PDFVersion.PDF20;
            }
            if (entry == am.bkh(-420743499))
            {
                return PDFVersion.PDF20;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // This return still passes through the outer finally, so validation.Finish(this)
                // runs even when Start declines the element.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Set after base.Validate and cleared in the outer finally. Only during this
                // window do the ClassMap factory and the array wrappers record references as seen.
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string text = EntryType;
                // The two checks are exclusive: null reports a missing entry, and any other value
                // that differs from the one accepted name reports an incorrect value.
                if (text == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (text != am.bkh(-420746494) && text != null)
                {
                    validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkh(-420755886));
                ArrayElement<StructureElementElement> entryK = EntryK;
                if (entryK != null)
                {
                    int count = entryK.Count;
                    try
                    {
                        // The cached field is the same object the EntryK getter just returned.
                        // Giving it the context lets the array mark the references it resolves
                        // while each item is fetched.
                        mEntryK.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            StructureElementElement structureElementElement = entryK[i];
                            if (structureElementElement != null)
                            {
                                structureElementElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        // Cleared in finally so an exception in a child still leaves the array
                        // without a context. The exception then reaches the outer catch and is
                        // reported against this element.
                        mEntryK.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420787785));
                NameTreeNodeElement<StructureElementElement> entryIDTree = EntryIDTree;
                if (entryIDTree != null)
                {
                    entryIDTree.Validate(validation);
                }
                validation.Start(am.bkh(-420787808));
                NumberTreeNodeElement<Element> entryParentTree = EntryParentTree;
                if (entryParentTree != null)
                {
                    entryParentTree.Validate(validation);
                }
                validation.Start(am.bkh(-420787834));
                int? entryParentTreeNextKey = EntryParentTreeNextKey;
                validation.Start(am.bkh(-420787730));
                Element entryRoleMap = EntryRoleMap;
                if (entryRoleMap != null)
                {
                    entryRoleMap.Validate(validation);
                }
                validation.Start(am.bkh(-420787752));
                DictElement<ArrayElement<AttributesElement>> entryClassMap = EntryClassMap;
                if (entryClassMap != null)
                {
                    // The class map's own reference is marked seen first. Its DictAtom is then
                    // wrapped in a plain Element carrying the context, so each value array is
                    // re-read through GetArrayElement with the attributes factory while validation
                    // is active.
                    if (ValidationContext != null) 
                    {
                        ValidationContext.Seen(mEntryClassMap.Ref);
                    }
                    Element element = new Element(mEntryClassMap.DictAtom, Host);
                    element.ValidationContext = ValidationContext;
                    foreach (KeyValuePair<string, ArrayElement<AttributesElement>> keyValuePair in entryClassMap)
                    {
                        if (keyValuePair.Value != null)
                        {
                            ArrayElement<AttributesElement> arrayElement = element.GetArrayElement<AttributesElement>(keyValuePair.Key, false, true, false, new Element.Factory(ElementFactories.AttributesElementFactory));
                            // A value that yields no array counts as zero items, so nothing is
                            // validated for that key.
                            int num = (arrayElement != null) ? arrayElement.Count : 0;
                            for (int i = 0; i < num; i++)
                            {
                                AttributesElement attributesElement = arrayElement[i];
                                if (attributesElement != null)
                                {
                                    attributesElement.Validate(validation);
                                }
                            }
                        }
                    }
                }
                validation.Start(am.bkh(-420787823));
                ArrayElement<NamespaceElement> entryNamespaces = EntryNamespaces;
                if (entryNamespaces != null)
                {
                    int count = entryNamespaces.Count;
                    try
                    {
                        mEntryNamespaces.ValidationContext = ValidationContext;
                        for (int j = 0; j < count; j++)
                        {
                            NamespaceElement namespaceElement = entryNamespaces[j];
                            if (namespaceElement != null)
                            {
                                namespaceElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryNamespaces.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420787765));
                ArrayElement<FileSpecificationElement> entryPronunciationLexicon = EntryPronunciationLexicon;
                if (entryPronunciationLexicon != null)
                {
                    int count = entryPronunciationLexicon.Count;
                    try
                    {
                        mEntryPronunciationLexicon.ValidationContext = ValidationContext;
                        for (int k = 0; k < count; k++)
                        {
                            FileSpecificationElement fileSpecificationElement = entryPronunciationLexicon[k];
                            if (fileSpecificationElement != null)
                            {
                                fileSpecificationElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryPronunciationLexicon.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420743499));
                ArrayElement<FileSpecificationElement> entryAF = EntryAF;
                if (entryAF != null)
                {
                    int count = entryAF.Count;
                    try
                    {
                        mEntryAF.ValidationContext = ValidationContext;
                        for (int l = 0; l < count; l++)
                        {
                            FileSpecificationElement fileSpecificationElement = entryAF[l];
                            if (fileSpecificationElement != null)
                            {
                                fileSpecificationElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryAF.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every path, including the early return and the caught exception, so the
                // element never keeps a stale validation context.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType
        {
            get
            {
                return GetName(am.bkh(-420760090));
            }
            set
            {
                SetName(am.bkh(-420760090), value);
            }
        }

        public ArrayElement<StructureElementElement> EntryK
        {
            get
            {
                if (mEntryK == null)
                {
                    mEntryK = GetArrayElement<StructureElementElement>(am.bkh(-420755886), false, true, false, null);
                }
                return mEntryK;
            }
            set
            {
                mEntryK = SetArrayElement<StructureElementElement>(am.bkh(-420755886), false, true, false, null, value);
            }
        }

        public NameTreeNodeElement<StructureElementElement> EntryIDTree
        {
            get
            {
                if (mEntryIDTree == null)
                {
                    // The factory is cleared on the fetched tree, so its leaves are built without
                    // the element-specific factory.
                    mEntryIDTree = GetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785), false, null);
                    if (mEntryIDTree != null)
                    {
                        mEntryIDTree.ElementFactory = null;
                    }
                }
                return mEntryIDTree;
            }
            set
            {
                mEntryIDTree = SetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785), false, null, value);
            }
        }

        public NumberTreeNodeElement<Element> EntryParentTree
        {
            get
            {
                if (mEntryParentTree == null)
                {
                    // Unlike the ID tree, the parent tree is given
                    // StructureElementParentTreeFactory, and the tree uses it to build its leaf
                    // values.
                    mEntryParentTree = GetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808), true, null);
                    if (mEntryParentTree != null)
                    {
                        mEntryParentTree.ElementFactory = ElementFactories.StructureElementParentTreeFactory;
                    }
                }
                return mEntryParentTree;
            }
            set
            {
                mEntryParentTree = SetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808), true, null, value);
            }
        }

        public int? EntryParentTreeNextKey
        {
            get
            {
                return GetNum(am.bkh(-420787834));
            }
            set
            {
                SetNum(am.bkh(-420787834), value);
            }
        }

        public Element EntryRoleMap
        {
            get
            {
                if (mEntryRoleMap == null)
                {
                    mEntryRoleMap = GetElement<Element>(am.bkh(-420787730), false, null);
                }
                // AnyEntryOK is set on every read, whether the element came from the cache or was
                // just fetched.
                Element element = mEntryRoleMap;
                if (element != null)
                {
                    element.AnyEntryOK = true;
                }
                return element;
            }
            set
            {
                mEntryRoleMap = SetElement<Element>(am.bkh(-420787730), false, null, value);
            }
        }

        public DictElement<ArrayElement<AttributesElement>> EntryClassMap
        {
            get
            {
                if (mEntryClassMap == null)
                {
                    // The factory gets the raw atom, the host and the entry name as c. It returns
                    // null if the atom is missing or resolves to nothing. Otherwise it always
                    // returns an ArrayElement with the attributes factory.
                    mEntryClassMap = GetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752), false, delegate(Atom a, IndirectObject b, object c)
                    {
                        if (a == null)
                        {
                            return null;
                        }
                        string entryName = (string)c;
                        Atom atom = Host.Resolve(a);
                        if (atom == null)
                        {
                            return null;
                        }
                        ArrayAtom arrayAtom = atom as ArrayAtom;
                        // Only an array value held by reference is marked. For a direct array, a
                        // as RefAtom is null and that null is what gets passed to Seen.
                        if (ValidationContext != null && arrayAtom != null) 
                        {
                            ValidationContext.Seen(a as RefAtom);
                        }
                        DictUpdate dictUpdate = null;
                        // A single non-array value is wrapped in a new one-element array holding
                        // the unresolved atom, so a reference stays a reference. The DictUpdate
                        // that records this dictionary, the key and the new array is attached to
                        // the wrapper. For example, a key whose value is one dictionary is
                        // presented as an array of count 1.
                        if (arrayAtom == null)
                        {
                            arrayAtom = new ArrayAtom();
                            arrayAtom.Add(a);
                            dictUpdate = new DictUpdate(DictAtom, entryName, arrayAtom);
                        }
                        ArrayElement<AttributesElement> arrayElement = new ArrayElement<AttributesElement>(arrayAtom, Host);
                        arrayElement.DictUpdate = dictUpdate;
                        arrayElement.ElementFactory = new Element.Factory(ElementFactories.AttributesElementFactory);
                        return arrayElement;
                    });
                }
                return mEntryClassMap;
            }
            set
            {
                // Uses the same per-value factory as the getter, so values read back after a set
                // are shaped the same way.
                mEntryClassMap = SetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752), false, delegate(Atom a, IndirectObject b, object c)
                {
                    if (a == null)
                    {
                        return null;
                    }
                    string entryName = (string)c;
                    Atom atom = Host.Resolve(a);
                    if (atom == null)
                    {
                        return null;
                    }
                    ArrayAtom arrayAtom = atom as ArrayAtom;
                    if (ValidationContext != null && arrayAtom != null) 
                    {
                        ValidationContext.Seen(a as RefAtom);
                    }
                    DictUpdate dictUpdate = null;
                    if (arrayAtom == null)
                    {
                        arrayAtom = new ArrayAtom();
                        arrayAtom.Add(a);
                        dictUpdate = new DictUpdate(DictAtom, entryName, arrayAtom);
                    }
                    ArrayElement<AttributesElement> arrayElement = new ArrayElement<AttributesElement>(arrayAtom, Host);
                    arrayElement.DictUpdate = dictUpdate;
                    arrayElement.ElementFactory = new Element.Factory(ElementFactories.AttributesElementFactory);
                    return arrayElement;
                }, value);
            }
        }

        public ArrayElement<NamespaceElement> EntryNamespaces
        {
            get
            {
                if (mEntryNamespaces == null)
                {
                    mEntryNamespaces = GetArrayElement<NamespaceElement>(am.bkh(-420787823), false, false, false, null);
                }
                return mEntryNamespaces;
            }
            set
            {
                mEntryNamespaces = SetArrayElement<NamespaceElement>(am.bkh(-420787823), false, false, false, null, value);
            }
        }

        public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon
        {
            get
            {
                if (mEntryPronunciationLexicon == null)
                {
                    mEntryPronunciationLexicon = GetArrayElement<FileSpecificationElement>(am.bkh(-420787765), true, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryPronunciationLexicon;
            }
            set
            {
                mEntryPronunciationLexicon = SetArrayElement<FileSpecificationElement>(am.bkh(-420787765), true, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                {
                    mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryAF;
            }
            set
            {
                mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        /// <summary>
        /// Drops every cached wrapper after the base cache is cleared, so the next property read
        /// rebuilds it from the current dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryK = null;
            mEntryIDTree = null;
            mEntryParentTree = null;
            mEntryRoleMap = null;
            mEntryClassMap = null;
            mEntryNamespaces = null;
            mEntryPronunciationLexicon = null;
            mEntryAF = null;
        }
    }
}
