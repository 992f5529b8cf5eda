/*
 * Wraps a dictionary atom as an element whose entries are exposed through typed properties, each
 * reading or writing one dictionary key. Object-valued entries are wrapped lazily and cached in
 * protected fields until ClearCache drops them, while the name and number entries are read afresh
 * on each access. Validate walks the entries in a fixed order, opening a section with
 * validation.Start for each key, checking the type entry and validating every child element it can
 * reach, with ValidationContext set only for that walk. GetRequiredEntries and GetEntryVersion
 * report which keys are required and which PDFVersion each key maps to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Interface;
using WebAlvetor.ABCpdf12.Records;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A StructureTreeRootElement class.
    /// </summary>
    public class StructureTreeRootElement : Element
    {
        /// <summary>
        /// A StructureTreeRootElement constructor.
        /// </summary>
        public StructureTreeRootElement()
        {
            // Instances start as indirect; the Element-and-options constructor can override this
            // before Create runs, and CreationOptions.Default keeps it.
            Indirect = true;
        }
        /// <summary>
        /// A StructureTreeRootElement constructor.
        /// </summary>
        /// <param name="atom">A Atom.</param>
        /// <param name="host">A IndirectObject.</param>
        public StructureTreeRootElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign is the override below, so an atom the base rejects or one that is not a
            // dictionary makes construction fail with ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        /// <summary>
        /// A StructureTreeRootElement constructor.
        /// </summary>
        /// <param name="obj">A IndirectObject.</param>
        public StructureTreeRootElement(IndirectObject obj)
            : this()
        {
            // A false result from Assign makes construction throw rather than leave an unassigned
            // element.
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        /// <summary>
        /// A StructureTreeRootElement constructor.
        /// </summary>
        /// <param name="relation">A Element.</param>
        /// <param name="options">A CreationOptions. The default value is Default.</param>
        public StructureTreeRootElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct change the flag; any other option keeps the true set by the
            // parameterless constructor.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // relation is used only for its Host, which the new element is created against; a null
            // relation throws NullReferenceException here.
            Create(relation.Host);
        }
        /// <summary>
        /// A StructureTreeRootElement.Assign function.
        /// </summary>
        /// <param name="atom">A Atom.</param>
        /// <param name="host">A IndirectObject.</param>
        /// <returns>The bool value.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Short-circuits, so the type check runs only after the base assignment succeeds, and
            // a non-dictionary atom yields false even though the base accepted it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// A StructureTreeRootElement.Clone function.
        /// </summary>
        /// <returns>The object value.</returns>
        public override object Clone()
        {
            // Passes the current Indirect flag through to Element.Clone.
            return Element.Clone<StructureTreeRootElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Appends, after the base class's keys, the same four keys read by EntryType,
            // EntryIDTree, EntryParentTree and EntryNamespaces; Validate itself reports a missing
            // value only for the first of these.
            entries.AddRange(new string[] { am.bkh(-420760090), am.bkh(-420787785), am.bkh(-420787808), am.bkh(-420787823) });
        }
        /// <summary>
        /// A StructureTreeRootElement.GetEntryVersion function.
        /// </summary>
        /// <param name="entry">A String.</param>
        /// <returns>The PDFVersion value.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is asked first, so any key it knows keeps its version and the table
            // below only decides keys the base reports as Unknown.
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.Unknown)
                return ret;
            // Comparisons use ordinal, case-sensitive string equality; the keys of EntryType,
            // EntryK, EntryIDTree, EntryParentTree, EntryParentTreeNextKey, EntryRoleMap and
            // EntryClassMap map to PDF10.
            if (entry == am.bkh(-420760090))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420755886))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420787785))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420787808))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420787834))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420787730))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420787752))
                return PDFVersion.PDF10;
            // The keys of EntryNamespaces, EntryPronunciationLexicon and EntryAF map to PDF20; for
            // example the EntryAF key returns PDF20 unless the base already mapped it, and an
            // unlisted key falls through to Unknown.
            if (entry == am.bkh(-420787823))
                return PDFVersion.PDF20;
            if (entry == am.bkh(-420787765))
                return PDFVersion.PDF20;
            if (entry == am.bkh(-420743499))
                return PDFVersion.PDF20;
            return PDFVersion.Unknown;
        }
        /// <summary>
        /// A StructureTreeRootElement.Validate function.
        /// </summary>
        /// <param name="validation">A Validation.</param>
        public override void Validate(Validation validation)
        {

            try
            {
                // When Start declines this element the method returns at once, but the finally
                // block still clears ValidationContext and calls Finish, so Start and Finish stay
                // paired.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after base.Validate and cleared in the finally block, so getters and
                // ClassMapEntryFactory see a validation context only while this element's own
                // entries are walked.
                ValidationContext = validation;
                // Each entry is preceded by a Start call naming its key; the report methods that
                // follow take no key of their own.
                validation.Start(am.bkh(-420760090));
                string type = EntryType;
                // A null type is reported only as missing, because the value check below skips
                // null; any other value than the one expected is reported with the value found.
                if (type == null)
                    validation.ReportMissingRequiredEntry();
                if (type != am.bkh(-420746494) && type != null)
                    validation.ReportIncorrectEntryValue(type);
                validation.Start(am.bkh(-420755886));
                // Reading EntryK populates mEntryK, so when kids is non-null mEntryK is that same
                // object and the context assignment below cannot hit null; the same holds for the
                // other cached arrays in this method.
                ArrayElement<StructureElementElement> kids = EntryK;
                if (kids != null)
                {
                    int count = kids.Count;
                    try
                    {
                        // The array holds the validation context only while its items are
                        // validated; the finally clears it even if an item throws, before the
                        // outer catch reports the exception.
                        mEntryK.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            StructureElementElement item = kids[i];
                            // Null items are skipped without a report.
                            if (item != null)
                                item.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryK.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420787785));
                NameTreeNodeElement<StructureElementElement> idTree = EntryIDTree;
                if (idTree != null)
                    idTree.Validate(validation);
                validation.Start(am.bkh(-420787808));
                NumberTreeNodeElement<Element> parentTree = EntryParentTree;
                if (parentTree != null)
                    parentTree.Validate(validation);
                validation.Start(am.bkh(-420787834));
                // The value is discarded; reading it makes GetNum run inside this key's section so
                // that any exception it throws reaches the catch below and is reported.
                _ = EntryParentTreeNextKey;
                validation.Start(am.bkh(-420787730));
                Element roleMap = EntryRoleMap;
                if (roleMap != null)
                    roleMap.Validate(validation);
                validation.Start(am.bkh(-420787752));
                DictElement<ArrayElement<AttributesElement>> classMap = EntryClassMap;
                if (classMap != null)
                {
                    // Marks the class map's own reference as seen before its values are walked.
                    if (ValidationContext != null)
                        ValidationContext.Seen(mEntryClassMap.Ref);
                    // A plain Element over the class map's dictionary atom, sharing the validation
                    // context, re-reads each key's array with AttributesElementFactory so its
                    // items can be validated one by one.
                    Element dictElement = new Element(mEntryClassMap.DictAtom, Host);
                    dictElement.ValidationContext = ValidationContext;
                    foreach (KeyValuePair<string, ArrayElement<AttributesElement>> kvp in classMap)
                    {
                        // Keys whose value wraps to null are skipped; for the others a null array
                        // from the re-read counts as zero items.
                        if (kvp.Value != null)
                        {
                            var ary = dictElement.GetArrayElement<AttributesElement>(kvp.Key, false, true, false, ElementFactories.AttributesElementFactory);
                            int count = ary == null ? 0 : ary.Count;
                            for (int i = 0; i < count; i++)
                            {
                                var item = ary[i];
                                if (item != null)
                                    item.Validate(validation);
                            }
                        }
                    }
                }
                validation.Start(am.bkh(-420787823));
                ArrayElement<NamespaceElement> namespaces = EntryNamespaces;
                if (namespaces != null)
                {
                    int count = namespaces.Count;
                    try
                    {
                        // Same pattern as the EntryK loop: the context is set only for the loop
                        // and cleared in finally.
                        mEntryNamespaces.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            NamespaceElement item = namespaces[i];
                            if (item != null)
                                item.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryNamespaces.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420787765));
                ArrayElement<FileSpecificationElement> pronunciationLexicon = EntryPronunciationLexicon;
                if (pronunciationLexicon != null)
                {
                    int count = pronunciationLexicon.Count;
                    try
                    {
                        mEntryPronunciationLexicon.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            FileSpecificationElement item = pronunciationLexicon[i];
                            if (item != null)
                                item.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryPronunciationLexicon.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420743499));
                ArrayElement<FileSpecificationElement> af = EntryAF;
                if (af != null)
                {
                    int count = af.Count;
                    try
                    {
                        mEntryAF.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            FileSpecificationElement item = af[i];
                            if (item != null)
                                item.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryAF.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception that reaches here ends the walk for this element, so keys after the
                // failing one are not checked, and it is reported against this element.
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs on every path, including the early return, so later use of the getters sees
                // no validation context.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// A StructureTreeRootElement.Type property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        /// <summary>
        /// Cached wrapper for EntryK; while it is null the getter repeats the dictionary lookup on
        /// every access, so an absent entry is looked up again each time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StructureElementElement> mEntryK;
        /// <summary>
        /// A StructureTreeRootElement.K property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ArrayElement<StructureElementElement> EntryK
        {
            get
            {
                if (mEntryK == null)
                    mEntryK = GetArrayElement<StructureElementElement>(am.bkh(-420755886), false, true, false, null);
                return mEntryK;
            }
            set { mEntryK = SetArrayElement<StructureElementElement>(am.bkh(-420755886), false, true, false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StructureElementElement> mEntryIDTree;
        /// <summary>
        /// A StructureTreeRootElement.IDTree property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public NameTreeNodeElement<StructureElementElement> EntryIDTree
        {
            get
            {
                if (mEntryIDTree == null)
                {
                    // The ElementFactory is cleared only on first load; a tree assigned through
                    // the setter is stored without touching its factory.
                    mEntryIDTree = GetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785), false, null);
                    if (mEntryIDTree != null)
                        mEntryIDTree.ElementFactory = null;
                }
                return mEntryIDTree;
            }
            set { mEntryIDTree = SetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785), false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NumberTreeNodeElement<Element> mEntryParentTree;
        /// <summary>
        /// A StructureTreeRootElement.ParentTree property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public NumberTreeNodeElement<Element> EntryParentTree
        {
            get
            {
                if (mEntryParentTree == null)
                {
                    // Unlike the ID tree, the parent tree gets StructureElementParentTreeFactory
                    // on first load; the setter sets no factory.
                    mEntryParentTree = GetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808), true, null);
                    if (mEntryParentTree != null)
                        mEntryParentTree.ElementFactory = ElementFactories.StructureElementParentTreeFactory;
                }
                return mEntryParentTree;
            }
            set { mEntryParentTree = SetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808), true, null, value); }
        }
        /// <summary>
        /// A StructureTreeRootElement.ParentTreeNextKey property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int? EntryParentTreeNextKey
        {
            // Not cached, so GetNum runs on every read and ClearCache has nothing to reset for it.
            get { return GetNum(am.bkh(-420787834)); }
            set { SetNum(am.bkh(-420787834), value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryRoleMap;
        /// <summary>
        /// A StructureTreeRootElement.RoleMap property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Element EntryRoleMap
        {
            get
            {
                if (mEntryRoleMap == null)
                    mEntryRoleMap = GetElement<Element>(am.bkh(-420787730), false, null);
                Element val = mEntryRoleMap;
                // AnyEntryOK is set on every read, including cached ones, so the flag is reapplied
                // each time; a null result sets nothing.
                if (val != null)
                    val.AnyEntryOK = true;
                return val;
            }
            set { mEntryRoleMap = SetElement<Element>(am.bkh(-420787730), false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap;
        /// <summary>
        /// A StructureTreeRootElement.ClassMap property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public DictElement<ArrayElement<AttributesElement>> EntryClassMap
        {
            get
            {
                // The Factory delegate is bound to this instance, so wrapping a value uses this
                // element's Host, DictAtom and ValidationContext.
                if (mEntryClassMap == null)
                    mEntryClassMap = GetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752), false, new Factory(ClassMapEntryFactory));
                return mEntryClassMap;
            }
            set { mEntryClassMap = SetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752), false, new Factory(ClassMapEntryFactory), value); }
        }
        /// <summary>
        /// Wraps one class map value as an array of attribute elements, expecting the key as
        /// context; a non-string context throws InvalidCastException. It resolves through this
        /// element's Host rather than the host argument and returns null for a null or unresolvable
        /// atom. A value that is not an array is put into a new one-item ArrayAtom with a
        /// DictUpdate built from DictAtom, the key and that array; for example a value resolving to
        /// one dictionary yields an ArrayElement with Count 1.
        /// </summary>
        private Element ClassMapEntryFactory(Atom atom, IndirectObject host, object context)
        {
            if (atom == null)
                return null;
            string key = (string)context;
            Atom a = Host.Resolve(atom);
            if (a == null)
                return null;
            ArrayAtom arr = a as ArrayAtom;
            // Seen is recorded only during validation and only when the value already resolves to
            // an array; single values wrapped below are not marked.
            if (ValidationContext != null && arr != null)
                ValidationContext.Seen(atom as RefAtom);
            DictUpdate update = null;
            if (arr == null)
            {
                arr = new ArrayAtom();
                // The unresolved atom is added, so a reference stays a reference inside the new
                // array.
                arr.Add(atom);
                update = new DictUpdate(DictAtom, key, arr);
            }
            ArrayElement<AttributesElement> ary =
                new ArrayElement<AttributesElement>(arr, Host)
                {
                    DictUpdate = update,
                    ElementFactory = ElementFactories.AttributesElementFactory
                };
            return ary;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<NamespaceElement> mEntryNamespaces;
        /// <summary>
        /// A StructureTreeRootElement.Namespaces property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ArrayElement<NamespaceElement> EntryNamespaces
        {
            get
            {
                if (mEntryNamespaces == null)
                    mEntryNamespaces = GetArrayElement<NamespaceElement>(am.bkh(-420787823), false, false, false, null);
                return mEntryNamespaces;
            }
            set { mEntryNamespaces = SetArrayElement<NamespaceElement>(am.bkh(-420787823), false, false, false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon;
        /// <summary>
        /// A StructureTreeRootElement.PronunciationLexicon property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon
        {
            get
            {
                // Items of both file-specification arrays are built with FileSpecificationFactory;
                // this one passes true as the second argument where EntryAF passes false.
                if (mEntryPronunciationLexicon == null)
                    mEntryPronunciationLexicon = GetArrayElement<FileSpecificationElement>(am.bkh(-420787765), true, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryPronunciationLexicon;
            }
            set { mEntryPronunciationLexicon = SetArrayElement<FileSpecificationElement>(am.bkh(-420787765), true, false, false, ElementFactories.FileSpecificationFactory, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
        /// <summary>
        /// A StructureTreeRootElement.AF property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                    mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryAF;
            }
            set { mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory, value); }
        }
        /// <summary>
        /// A StructureTreeRootElement.ClearCache function.
        /// </summary>
        public override void ClearCache()
        {
            // Drops every cached wrapper so the next getter call re-reads the dictionary; without
            // this a non-null cached field is returned as is even after the dictionary changes
            // outside these setters. EntryType and EntryParentTreeNextKey are not cached.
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
