using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// StructureTreeRootElement element.
    /// </summary>
    public class StructureTreeRootElement : Element {
        #region -   Construction   -

        /// <summary>
        /// Initializes a new instance of <c>StructureTreeRootElement</c>.
        /// </summary>
        public StructureTreeRootElement() {
            // New instances default to indirect. The relation constructor keeps this unless it is
            // given CreationOptions.Direct.
            this.Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of <c>StructureTreeRootElement</c>.
        /// </summary>
        /// <param name="atom">An indirect dictionary atom.</param>
        /// <param name="host">The indirect object that holds the atom.</param>
        public StructureTreeRootElement(Atom atom, IndirectObject host) : this() {
            // The constructor throws when Assign fails. The Assign override below also fails when
            // the atom is not a dictionary, so non-dictionary input never gives a half-built
            // element.
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of <c>StructureTreeRootElement</c>.
        /// </summary>
        /// <param name="obj">An indirect dictionary object.</param>
        public StructureTreeRootElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Initializes a new instance of StructureTreeRootElement.
        /// </summary>
        /// <param name="relation">Element that resides in the document in which we should create the new element.</param>
        /// <param name="options">How the new element should be linked in the PDF structure.</param>
        public StructureTreeRootElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only the explicit Indirect and Direct options change the flag. Default, or any other
            // option, keeps the value set by this(), which is true. The relation is dereferenced
            // for its Host, so a null relation throws NullReferenceException before anything is
            // created.
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            // The new dictionary is created in the relation's host, so it belongs to the same
            // document as the relation.
            Create(relation.Host);
        }

        #endregion
        #region -   Assignment   -

        /// <summary>
        /// Update the assigned value using the specified dictionary atom.
        /// <para>Assignment should always succeed.  It will be hooked or not based on whether
        /// a valid indirect object is supplied.</para>
        /// </summary>
        /// <param name="atom">Dictionary atom.</param>
        /// <param name="host">Indirect object that owns the dictionary atom.</param>
        /// <returns>True if the element was assigned successfully.</returns>
        public override bool Assign(Atom atom, IndirectObject host) {
            // The base assignment runs first. Because && short-circuits, Atom is only tested after
            // the base has accepted it. An atom the base accepts but that is not a DictAtom still
            // returns false, and the constructors turn that into ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion
        #region -   Clone   -

        /// <summary>
        /// Clone the element.
        /// </summary>
        /// <returns>New element.</returns>
        public override Object Clone() {
          // The clone keeps this element's Indirect setting, so an indirect root clones as
          // indirect.
          return Element.Clone<StructureTreeRootElement>(this, this.Indirect);
        }

        #endregion

        #region -   Entry Summary   -

        /// <summary>
        /// The base class's required entries are added first and these are appended after them. The
        /// four keys are the same ones used by EntryType, EntryIDTree, EntryParentTree and
        /// EntryNamespaces, so those four are reported as required here.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{am.bkh(-420760090), am.bkh(-420787785), am.bkh(-420787808), am.bkh(-420787823)});
        }

        /// <summary>
        /// Get the PDF version in which an entry was introduced.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // An answer from the base class always wins. Only entries the base leaves Unspecified
            // are matched here, and a key matched by neither stays Unspecified.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unspecified) {
                return version;
            }
            /* PDF Version time! */
            if (entry == am.bkh(-420760090)/* Type */
                || entry == am.bkh(-420755886)/* K */
                || entry == am.bkh(-420787785)/* IDTree */
                || entry == am.bkh(-420787808)/* ParentTree */
                || entry == am.bkh(-420787834)/* ParentTreeNextKey */
                || entry == am.bkh(-420787730)/* RoleMap */
                || entry == am.bkh(-420787752)/* ClassMap */) {
                // These entries report PDF10.
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420787823)/* Namespaces */
                || entry == am.bkh(-420787765)/* PronunciationLexicon */
                || entry == am.bkh(-420743499)/* AF */) {
                // These entries report PDF20. A caller comparing against the document version can
                // use this to flag entries that are too new for the file.
                version = PDFVersion.PDF20;
            }
            return version;
        }

        #endregion
        #region -   Validation   -

        /// <summary>
        /// Validate the element.
        /// </summary>
        /// <param name="validation">Validator.</param>
        public override void Validate(Validation validation) {
            try {
                // If the validator declines to start, for example for an element it has already
                // handled, the method returns at once. The finally block still runs, so Finish is
                // called and ValidationContext is cleared on this path too.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                // The context is set only after base.Validate, so the base checks run without it.
                // While it is set, getters such as CreateClassMapEntry use it to mark references
                // as seen.
                this.ValidationContext = validation;

                /* Type */
                validation.Start(am.bkh(-420760090));
                var Type = this.EntryType;
                if (Type == null) {
                    // A missing value is reported only as missing. The check below skips null, so
                    // one fault is never reported twice.
                    validation.ReportMissingRequiredEntry();
                }
                // Any value other than the one expected name is reported as incorrect.
                if (Type != am.bkh(-420746494) && Type != null) {
                    validation.ReportIncorrectEntryValue(Type);
                }

                /* K */
                validation.Start(am.bkh(-420755886));
                var k = this.EntryK;
                if (k != null) {
                    int count = k.Count;
                    try {
                        // This uses the cached field, which the EntryK read just above has filled.
                        // The array gets the context only for the duration of the loop. The
                        // finally clears it even if a child throws, so the array is not left
                        // pointing at a finished validation.
                        this.mEntryK.ValidationContext = this.ValidationContext;
                        for (int j = 0; j < count; ++j) {
                            var structureElementElement = k[j];
                            // Null slots are skipped instead of failing, so one unreadable child
                            // does not stop the others being validated.
                            if (structureElementElement != null) {
                                structureElementElement.Validate(validation);
                            }
                        }
                    } finally {
                        this.mEntryK.ValidationContext = null;
                    }
                }

                /* IDTree */
                validation.Start(am.bkh(-420787785));
                var iDTree = this.EntryIDTree;
                if (iDTree != null) {
                    iDTree.Validate(validation);
                }

                /* ParentTree */
                validation.Start(am.bkh(-420787808));
                var parentTree = this.EntryParentTree;
                if (parentTree != null) {
                    parentTree.Validate(validation);
                }

                /* ParentTreeNextKey */
                validation.Start(am.bkh(-420787834));
                // The value is read so that a malformed entry surfaces through the getter. No
                // range check is made here.
                var parentTreeNextKey = this.EntryParentTreeNextKey;

                /* RoleMap */
                validation.Start(am.bkh(-420787730));
                var roleMap = this.EntryRoleMap;
                // RoleMap is validated as a plain Element whose getter set AnyEntryOK, so
                // arbitrary keys in it are not reported as unknown.
                if (roleMap != null) {
                    roleMap.Validate(validation);
                }

                /* ClassMap */
                validation.Start(am.bkh(-420787752));
                var classMap = this.EntryClassMap;
                if (classMap != null) {
                    // The ClassMap reference is marked seen before its contents are walked.
                    if (ValidationContext != null) {
                        ValidationContext.Seen(mEntryClassMap.Ref);
                    }
                    // A plain Element over the same dictionary atom reads each key again as an
                    // attribute array. It carries the current context, so references found during
                    // the walk are recorded against this validation.
                    var classMapElement = new Element(this.mEntryClassMap.DictAtom, this.Host) {ValidationContext = this.ValidationContext};
                    foreach (var keyValuePair in classMap) {
                        // Keys whose value is null are skipped and not treated as empty arrays.
                        if (keyValuePair.Value == null) {
                            continue;
                        }
                        var arrayElement = classMapElement.GetArrayElement<AttributesElement>(keyValuePair.Key, false, true, false, ElementFactories.AttributesElementFactory);
                        // A key whose value cannot be read as an array gives zero iterations
                        // instead of an exception.
                        var num = (arrayElement != null ? arrayElement.Count : 0);
                        for (int i = 0; i < num; ++i) {
                            var attributesElement = arrayElement[i];
                            if (attributesElement != null) {
                                attributesElement.Validate(validation);
                            }
                        }
                    }
                }

                /* Namespaces */
                validation.Start(am.bkh(-420787823));
                var namespaces = this.EntryNamespaces;
                if (namespaces != null) {
                    int count2 = namespaces.Count;
                    try {
                        // This uses the same set-then-clear pattern as for the children array. The
                        // cached field is filled by the EntryNamespaces read above.
                        this.mEntryNamespaces.ValidationContext = this.ValidationContext;
                        for (int j = 0; j < count2; ++j) {
                            var namespaceElement = namespaces[j];
                            if (namespaceElement != null) {
                                namespaceElement.Validate(validation);
                            }
                        }
                    } finally {
                        this.mEntryNamespaces.ValidationContext = null;
                    }
                }

                /* PronunciationLexicon */
                validation.Start(am.bkh(-420787765));
                var pronunciationLexicon = this.EntryPronunciationLexicon;
                if (pronunciationLexicon != null) {
                    int count3 = pronunciationLexicon.Count;
                    try {
                        // The context is cleared in finally, so an exception from one lexicon
                        // entry still leaves the array clean.
                        this.mEntryPronunciationLexicon.ValidationContext = this.ValidationContext;
                        for (int j = 0; j < count3; ++j) {
                            var fileSpecificationElement = pronunciationLexicon[j];
                            if (fileSpecificationElement != null) {
                                fileSpecificationElement.Validate(validation);
                            }
                        }
                    } finally {
                        this.mEntryPronunciationLexicon.ValidationContext = null;
                    }
                }

                /* AF */
                validation.Start(am.bkh(-420743499));
                var aF = this.EntryAF;
                if (aF != null) {
                    int count4 = aF.Count;
                    try {
                        // This is the same pattern again for the array of associated files.
                        this.mEntryAF.ValidationContext = this.ValidationContext;
                        for (int j = 0; j < count4; ++j) {
                            var fileSpecificationElement = aF[j];
                            if (fileSpecificationElement != null) {
                                fileSpecificationElement.Validate(validation);
                            }
                        }
                    } finally {
                        this.mEntryAF.ValidationContext = null;
                    }
                }
            } catch (Exception ex) {
                // Any exception is reported against this element and not rethrown. Validation of
                // the surrounding objects therefore carries on.
                validation.ReportException(this, ex);
            } finally {
                // This runs on every path: normal completion, early return and exception. The
                // element never keeps a stale validator.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        /* Entries */

        #region -   Type   -

        /// <summary>
        /// Type, required.<br />
        /// (Name) The type of PDF object that this dictionary describes; must be StructTreeRoot for
        /// a structure tree root.
        /// </summary>
        public string EntryType {
            get {
                // The name is returned as stored. Whether it has the expected value is checked
                // only in Validate.
                return GetName(am.bkh(-420760090)/* Type */);
            }
            set {
                SetName(am.bkh(-420760090)/* Type */, value);
            }
        }

        #endregion
        #region -   K   -

        /// <summary>
        /// K.<br />
        /// (Optional) The immediate child or children of the structure tree root in the structure
        /// hierarchy. The value may be either a dictionary representing a single structure element
        /// or an array of such dictionaries.
        /// </summary>
        public ArrayElement<StructureElementElement> EntryK {
            // The result is cached in mEntryK. A missing entry gives null, which is not cached, so
            // the dictionary is read again on each call until the entry exists.
            get {
                if (mEntryK == null) {
                    mEntryK = GetArrayElement<StructureElementElement>(am.bkh(-420755886)/* K */, false, true, false, null);
                }
                return mEntryK;
            }
            set {
                // The setter writes through to the dictionary and replaces the cache with whatever
                // SetArrayElement returns.
                mEntryK = SetArrayElement<StructureElementElement>(am.bkh(-420755886)/* K */, false, true, false, null, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ArrayElement<StructureElementElement> mEntryK;

        #endregion
        #region -   IDTree   -

        /// <summary>
        /// IDTree.<br />
        /// (Optional; recommended if the document contains any structure elements that have element
        /// identifiers) The root node in a name tree mapping each element identifier (<c>ID</c> entry) to
        /// the corresponding structure element.<br />
        /// Note: Element identifiers need not be document-wide unique, but they must be unique
        /// within the scope of each file containing them. This is particularly important when one
        /// file is merged into another or when content from multiple files appears within a
        /// container file such as an FDF file.<br />
        /// Numbering or renumbering of elements must be done at the time such files are
        /// combined, not at the time the elements are created. Element processing software must
        /// recognize an element identifier as a name object and must use the name tree capability to
        /// locate the corresponding structure element.
        /// </summary>
        public NameTreeNodeElement<StructureElementElement> EntryIDTree {
            get {
                if (mEntryIDTree == null) {
                    // The name tree is fetched without a factory, and its ElementFactory is then
                    // cleared explicitly. Leaf values are therefore not turned into typed elements
                    // by a factory here.
                    mEntryIDTree = GetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785)/* IDTree */, false, null);
                    if (mEntryIDTree != null) {
                        mEntryIDTree.ElementFactory = null;
                    }
                }
                return mEntryIDTree;
            }
            set {
                mEntryIDTree = SetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785)/* IDTree */, false, null, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected NameTreeNodeElement<StructureElementElement> mEntryIDTree;

        #endregion
        #region -   ParentTree   -

        /// <summary>
        /// ParentTree.<br />
        /// (Dictionaries whose K entries are arrays: required if any structure element dictionaries
        /// contain K entries that are arrays; otherwise prohibited) A number tree mapping classes of
        /// structure elements to their parent elements. This tree is used when an object is modified
        /// dynamically. For example, if a table element is split based on page breaks, additional
        /// table header elements must be created for elements that span multiple pages.<br />
        /// Note: Strictly speaking, the use of this entry is required only for those structure
        /// elements that have a K entry consisting of an array; however, it is recommended that
        /// ParentTree always be used so that a parent structure element can be located. Parent tree
        /// numbering must not be changed by adding or removing structure element entries,
        /// since it has a one-to-one correspondence with the StructParent and StructParents
        /// entries.
        /// </summary>
        public NumberTreeNodeElement<Element> EntryParentTree {
            get {
                if (mEntryParentTree == null) {
                    // Unlike IDTree, this tree gets a factory. Values looked up in the parent tree
                    // are built by StructureElementParentTreeFactory.
                    mEntryParentTree = GetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808)/* ParentTree */, true, null);
                    if (mEntryParentTree != null) {
                        // The factory is set only on a freshly fetched tree, and it survives as
                        // long as the cache is kept.
                        mEntryParentTree.ElementFactory = ElementFactories.StructureElementParentTreeFactory;
                    }
                }
                return mEntryParentTree;
            }
            set {
                mEntryParentTree = SetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808)/* ParentTree */, true, null, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected NumberTreeNodeElement<Element> mEntryParentTree;

        #endregion
        #region -   ParentTreeNextKey   -

        /// <summary>
        /// ParentTreeNextKey.<br />
        /// (Optional) An integer greater than any key in the parent tree, to be used as a key for the
        /// next entry added to the tree.
        /// </summary>
        public Nullable<int> EntryParentTreeNextKey {
            get {
                // A missing or non-numeric entry reads as null; GetNum returns Nullable<int>.
                return GetNum(am.bkh(-420787834)/* ParentTreeNextKey */);
            }
            set {
                SetNum(am.bkh(-420787834)/* ParentTreeNextKey */, value);
            }
        }

        #endregion
        #region -   RoleMap   -

        /// <summary>
        /// RoleMap.<br />
        /// (Optional) A dictionary that maps structure types used in the document to standard
        /// structure types. If this entry is absent, all structure types used in the document must
        /// be standard types.
        /// </summary>
        public Element EntryRoleMap {
            get {
                if (mEntryRoleMap == null) {
                    // This is cached like the other entries, but the flag below is applied on
                    // every read.
                    mEntryRoleMap = GetElement<Element>(am.bkh(-420787730)/* RoleMap */, false, null);
                }
                var element = mEntryRoleMap;
                if (element != null) {
                    // The flag is set each time the element is returned, so even an instance
                    // assigned through the setter allows arbitrary entries once it is read back.
                    // The role map's keys are document-defined structure types and cannot be
                    // listed in advance.
                    element.AnyEntryOK = true;
                }
                return element;
            }
            set {
                mEntryRoleMap = SetElement<Element>(am.bkh(-420787730)/* RoleMap */, false, null, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryRoleMap;

        #endregion
        #region -   ClassMap   -

        /// <summary>
        /// ClassMap.<br />
        /// (Optional; PDF 1.4) A dictionary that maps each structure class name to an array of one or
        /// more attribute objects that represent the same set of attribute information as the
        /// structure element's A entry, and the optional standard structure type to which the
        /// structure element's S entry should be changed when exporting the document.<br />
        /// Source: PDF 1.7 spec, pg 660.
        /// </summary>
        public DictElement<ArrayElement<AttributesElement>> EntryClassMap {
            get {
                if (mEntryClassMap == null) {
                    // The factory is bound to this instance, so converting each map value uses
                    // this root's Host and ValidationContext.
                    mEntryClassMap = GetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752)/* ClassMap */, false, new Element.Factory(this.CreateClassMapEntry));
                }
                return mEntryClassMap;
            }
            set {
                mEntryClassMap = SetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752)/* ClassMap */, false, new Element.Factory(this.CreateClassMapEntry), value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap;

        /// <summary>
        /// Converts one ClassMap value into an attribute array. A value that is already an array is
        /// used directly. A single value, for example one attribute dictionary, is wrapped as
        /// [value], giving an array of one item.
        /// </summary>
        private Element CreateClassMapEntry(Atom atom, IndirectObject host, Object context) {
            // An absent value gives null, not an empty array.
            if (atom == null) {
                return null;
            }
            // The context is taken to be the map key. A non-string, non-null context would throw
            // InvalidCastException here.
            var text = (string)context;
            // References are followed so the type test below sees the actual object. A value that
            // cannot be resolved gives null.
            var resolved = this.Host.Resolve(atom);
            if (resolved == null) {
                return null;
            }
            var arrayAtom = resolved as ArrayAtom;
            // Only array values are marked seen here. The 'as' cast yields null when the array was
            // stored directly, not by reference.
            if (this.ValidationContext != null && arrayAtom != null) {
                this.ValidationContext.Seen(atom as RefAtom);
            }
            DictUpdate dictUpdate = null;
            // A single value is wrapped in a new array that is not yet in the document. The
            // DictUpdate records the owning dictionary and key, so the array can be written back
            // under the same key if it is changed.
            if (arrayAtom == null) {
                arrayAtom = new ArrayAtom();
                arrayAtom.Add(atom);
                dictUpdate = new DictUpdate(this.DictAtom, text, arrayAtom);
            }
            // Items of the array are built by AttributesElementFactory, so each one is an
            // AttributesElement.
            return new ArrayElement<AttributesElement>(arrayAtom, this.Host) {DictUpdate = dictUpdate, ElementFactory = ElementFactories.AttributesElementFactory};
        }
        #endregion
        #region -   Namespaces   -

        /// <summary>
        /// Namespaces.<br />
        /// (Optional; PDF 2.0) An array of namespace objects, one per namespace used to structure the
        /// content of this document. Each namespace object contains information about one
        /// particular namespace, including the namespace name as defined by the RoleMapNS entry
        /// of the structure element dictionary. A valid StructTreeRoot dictionary must not have more
        /// than one namespace object with the same namespace name. Required if any structure
        /// element dictionaries contain an RoleMapNS entry in the document.
        /// </summary>
        public ArrayElement<NamespaceElement> EntryNamespaces {
            get {
                if (mEntryNamespaces == null) {
                    // Namespaces and AF are read with false as the second argument, while
                    // PronunciationLexicon uses true. Keep each getter's arguments in step with
                    // its setter.
                    mEntryNamespaces = GetArrayElement<NamespaceElement>(am.bkh(-420787823)/* Namespaces */, false, false, false, null);
                }
                return mEntryNamespaces;
            }
            set {
                mEntryNamespaces = SetArrayElement<NamespaceElement>(am.bkh(-420787823)/* Namespaces */, false, false, false, null, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ArrayElement<NamespaceElement> mEntryNamespaces;

        #endregion
        #region -   PronunciationLexicon   -

        /// <summary>
        /// PronunciationLexicon.<br />
        /// (Optional; PDF 2.0) An array of file specification objects, each denoting a pronunciation
        /// lexicon stream.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon {
            get {
                if (mEntryPronunciationLexicon == null) {
                    // The getter and setter pass the same flags and factory, so a value written
                    // here reads back as the same element type.
                    mEntryPronunciationLexicon = GetArrayElement<FileSpecificationElement>(am.bkh(-420787765)/* PronunciationLexicon */, true, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryPronunciationLexicon;
            }
            set {
                mEntryPronunciationLexicon = SetArrayElement<FileSpecificationElement>(am.bkh(-420787765)/* PronunciationLexicon */, true, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon;

        #endregion
        #region -   AF   -

        /// <summary>
        /// AF.<br />
        /// (Optional; PDF 2.0) An array of file specification objects, each denoting an external file
        /// that is associated with the entire structure tree. If the data in the external file corresponds
        /// to a range of structural content in the logical structure tree, that content should
        /// reference the associated file using an associated file entry (AF) in the corresponding structure
        /// element dictionary.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF {
            get {
                if (mEntryAF == null) {
                    // Items are built by FileSpecificationFactory, which is the same factory used
                    // for PronunciationLexicon.
                    mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkh(-420743499)/* AF */, false, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryAF;
            }
            set {
                mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkh(-420743499)/* AF */, false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ArrayElement<FileSpecificationElement> mEntryAF;

        #endregion

        /// <summary>
        /// Clear any cached values.
        /// </summary>
        public override void ClearCache() {
            // The base cache is cleared first, then every cached field is reset, so the next read
            // of each entry comes back from the dictionary. A new cached entry must be added here,
            // or it will survive changes made to the underlying dictionary.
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
