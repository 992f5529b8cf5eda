/*
 * Wraps a PDF document catalog dictionary as a typed element, with one property per catalog entry
 * and a Validate pass that walks those entries. Dictionary- and array-valued entries are read
 * lazily through the base class's GetElement, GetArrayElement and GetDictElement helpers, and the
 * result is kept in the matching protected field until ClearCache drops it. Name, string and
 * boolean entries have no field and are read from the dictionary on every access. Validate visits
 * the entries in a fixed order, calls Start with each entry's key before checking it, and hands
 * nested entries to their own Validate methods. GetEntryVersion and GetRequiredEntries add per-key
 * data on top of whatever the base class returns.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// The element is backed by a dictionary atom, which Assign enforces. Its properties either
    /// read the dictionary directly or go through the cache fields below.
    /// </summary>
    public class CatalogElement :
        Element
    {
        /// <summary>
        /// Each field from here down caches the element built by the matching Entry property
        /// getter. A null field means either the entry has not been read yet or the read found
        /// nothing, so the getter tries again on the next access.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ExtensionsElement mEntryExtensions;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected PageTreeNodeElement mEntryPages;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameDictionaryElement mEntryNames;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<Element> mEntryDests;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ViewerPreferencesElement mEntryViewerPreferences;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OutlineElement mEntryOutlines;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<ThreadElement> mEntryThreads;
        /// <summary>
        /// This field is typed as the base Element because EntryOpenAction can hold either an
        /// ActionElement or a DestinationElement, depending on the shape of the stored value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryOpenAction;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentCatalogAdditionalActionsElement mEntryAA;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CatalogUriElement mEntryURI;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected InteractiveFormElement mEntryAcroForm;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected StructureTreeRootElement mEntryStructTreeRoot;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MarkInformationElement mEntryMarkInfo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebCaptureInformationElement mEntrySpiderInfo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryPieceInfo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OptionalContentPropertiesElement mEntryOCProperties;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected PermissionsElement mEntryPerms;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryLegal;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<RequirementElement> mEntryRequirements;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CollectionElement mEntryCollection;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentSecurityStoreElement mEntryDSS;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentPartRootElement mEntryDPartRoot;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FDFElement mEntryFDF;
        #region Constructors

        /// <summary>
        /// A catalog starts out marked as indirect, and every other constructor chains here first.
        /// Only the options overload can turn Indirect off again.
        /// </summary>
        public CatalogElement()
        {
            Indirect = true;
        }
        public CatalogElement(Atom atom, IndirectObject host)
            : this()
        {
            // The atom must be assigned successfully and must turn out to be a dictionary (see
            // Assign); otherwise construction fails with an ArgumentException rather than leaving
            // a half-built element.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public CatalogElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
            : this()
        {
            // Wraps an existing indirect object and applies the same dictionary requirement as the
            // atom overload, throwing if Assign rejects it.
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        public CatalogElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default neither branch runs, so Indirect stays true from the
            // chained constructor. The new catalog is created in the same host as relation, so
            // passing a null relation throws when Host is read.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Methods

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, and the && short-circuits, so the dictionary test
            // only runs once the base has accepted the atom. A non-dictionary atom makes the
            // method return false even though the base call succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            // The copy keeps the current Indirect setting, so a catalog made direct through
            // CreationOptions.Direct clones as direct.
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// Add the entries that are required for this object.
        /// </summary>
        /// <param name="entries">List to add, does not need to be empty.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base requirements are appended first. AddRange does not remove duplicates, so a key
            // already in the list can appear twice.
            base.GetRequiredEntries(entries);

            // These are the same key expressions that the EntryType and EntryPages properties
            // read, which are also the two entries Validate reports as missing when absent.
            entries.AddRange(new string[] { am.bkh(-420760090), am.bkh(-420746692), });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // An answer from the base class wins over this table. Only keys the base reports as
            // Undefined fall through to the switch.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Undefined)
                return ver;

            // The match is exact and case-sensitive on the literal key. For example, "PageLabels"
            // returns PDF13, while "pageLabels" or an unknown key reaches the final Undefined.
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "Version": return PDFVersion.PDF14;
                case "Extensions": return PDFVersion.PDF10;
                case "Pages": return PDFVersion.PDF10;
                case "PageLabels": return PDFVersion.PDF13;
                case "Names": return PDFVersion.PDF12;
                case "Dests": return PDFVersion.PDF11;
                case "ViewerPreferences": return PDFVersion.PDF12;
                case "PageLayout": return PDFVersion.PDF10;
                case "PageMode": return PDFVersion.PDF10;
                case "Outlines": return PDFVersion.PDF10;
                case "Threads": return PDFVersion.PDF11;
                case "OpenAction": return PDFVersion.PDF11;
                case "AA": return PDFVersion.PDF14;
                case "URI": return PDFVersion.PDF11;
                case "AcroForm": return PDFVersion.PDF12;
                case "Metadata": return PDFVersion.PDF14;
                case "StructTreeRoot": return PDFVersion.PDF13;
                case "MarkInfo": return PDFVersion.PDF14;
                case "Lang": return PDFVersion.PDF14;
                case "SpiderInfo": return PDFVersion.PDF13;
                case "OutputIntents": return PDFVersion.PDF14;
                case "PieceInfo": return PDFVersion.PDF14;
                case "OCProperties": return PDFVersion.PDF15;
                case "Perms": return PDFVersion.PDF15;
                case "Legal": return PDFVersion.PDF15;
                case "Requirements": return PDFVersion.PDF17;
                case "Collection": return PDFVersion.PDF17;
                // This is the only case that returns two enum values combined with bitwise OR
                // instead of a single version.
                case "NeedsRendering": return PDFVersion.PDF17 | PDFVersion.PDF20Deprecated;
                case "DSS": return PDFVersion.PDF20;
                case "AF": return PDFVersion.PDF20;
                case "DPartRoot": return PDFVersion.PDF20;
                case "FDF": return PDFVersion.PDF10;
            }
            return PDFVersion.Undefined;
        }
        public override void Validate(Validation validation)
        {
            // Every check sits inside the try, so an exception from reading any entry is reported
            // against this catalog. The checks after the failing one are then skipped.
            try
            {
                // When Start rejects this element, the early return still passes through the
                // finally block, so ValidationContext is cleared and Finish is called in this case
                // too.
                if (!validation.Start(this)) return;

                base.Validate(validation);

                // The context is stored on the element so the indirect-object checks below can
                // report through it. The finally block resets it to null on every exit path.
                ValidationContext = validation;

                // Each Start call with a key comes before the checks for that entry, and the
                // Report calls that follow carry no key of their own. Reordering a check away from
                // its Start would attach its report to the wrong entry.
                validation.Start(am.bkh(-420760090));
                // An absent value (null) is reported as missing, the exact name "Catalog" passes,
                // and any other name, such as "catalog", is reported as an incorrect value.
                switch (EntryType)
                {
                    case null: validation.ReportMissingRequiredEntry(); break;
                    case ("Catalog"): break;
                    default: validation.ReportIncorrectEntryValue(EntryType); break;
                }

                validation.Start(am.bkh(-420746712));
                var version = EntryVersion;

                validation.Start(am.bkh(-420746732));
                ExtensionsElement extensions = EntryExtensions;
                if (extensions != null) extensions.Validate(validation);

                validation.Start(am.bkh(-420746692));
                var pages = EntryPages;
                // A missing page tree is reported, and the block below is then skipped because
                // pages is null.
                if (pages == null) validation.ReportMissingRequiredEntry();
                if (pages != null)
                {
                    // The flag is set before Validate so the page tree node is checked as the root
                    // of the tree rather than as an intermediate node.
                    pages.ValidateAsRoot = true;
                    // A null Ref means the page tree is stored directly inside the catalog. This
                    // is reported, and the tree is still validated afterwards.
                    if (pages.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    pages.Validate(validation);
                }

                validation.Start(am.bkh(-420746747));
                NumberTreeNodeElement<PageLabelElement> pageLabels = EntryPageLabels;
                if (pageLabels != null) pageLabels.Validate(validation);

                validation.Start(am.bkh(-420772438));
                NameDictionaryElement names = EntryNames;
                if (names != null) names.Validate(validation);

                validation.Start(am.bkh(-420746342));
                DictElement<Element> dests = EntryDests;
                // Named destinations are validated one value at a time. Entries whose value is
                // null are skipped rather than reported.
                if (dests != null)
                    foreach (var dest in dests)
                        if (dest.Value != null)
                            dest.Value.Validate(validation);

                validation.Start(am.bkh(-420746366));
                ViewerPreferencesElement viewerPreferences = EntryViewerPreferences;
                if (viewerPreferences != null) viewerPreferences.Validate(validation);

                validation.Start(am.bkh(-420746646));
                var pageLayout = EntryPageLayout;
                // An absent entry (null) is accepted silently. Exactly the six names listed pass;
                // any other name, for example "SinglePages", is reported as incorrect.
                switch (pageLayout)
                {
                    case ("SinglePage"): break;
                    case ("OneColumn"): break;
                    case ("TwoColumnLeft"): break;
                    case ("TwoColumnRight"): break;
                    case ("TwoPageLeft"): break;
                    case ("TwoPageRight"): break;
                    default: if (pageLayout != null) validation.ReportIncorrectEntryValue(pageLayout); break;
                }

                validation.Start(am.bkh(-420746262));
                var pageMode = EntryPageMode;
                // Same scheme as PageLayout: null means absent and is accepted, the six names
                // listed pass, and anything else is reported.
                switch (pageMode)
                {
                    case ("UseNone"): break;
                    case ("UseThumbs"): break;
                    case ("UseOutlines"): break;
                    case ("FullScreen"): break;
                    case ("UseOC"): break;
                    case ("UseAttachments"): break;
                    default: if (pageMode != null) validation.ReportIncorrectEntryValue(pageMode); break;
                }

                validation.Start(am.bkh(-420746267));
                OutlineElement outlines = EntryOutlines;
                if (outlines != null)
                {
                    // Outlines must be an indirect object. A direct one is reported but still
                    // validated.
                    if (outlines.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    outlines.Validate(validation);
                }

                validation.Start(am.bkh(-420746726));
                var threads = EntryThreads;
                if (threads != null)
                {
                    // The count is taken once before the loop. The array's ValidationContext is
                    // set for the duration of the loop and reset in the finally block even if an
                    // item's Validate throws. Null items are skipped. OutputIntents, Requirements
                    // and AF below follow the same pattern.
                    int count = threads.Count;
                    try
                    {
                        // The field, filled by the EntryThreads getter call just above, is the
                        // same object as threads, so setting the context here affects the array
                        // being iterated.
                        mEntryThreads.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            ThreadElement thread = threads[i];
                            if (thread != null) thread.Validate(validation);
                        }
                    } finally
                    {
                        mEntryThreads.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420746661));
                // The getter decides whether this is an action or a destination, so validation
                // dispatches to whichever element type it built.
                Element openAction = EntryOpenAction;
                if (openAction != null) openAction.Validate(validation);

                validation.Start(am.bkh(-420746463));
                DocumentCatalogAdditionalActionsElement additionalActions = EntryAA;
                if (additionalActions != null) additionalActions.Validate(validation);

                validation.Start(am.bkh(-420744148));
                CatalogUriElement uri = EntryURI;
                if (uri != null) uri.Validate(validation);

                validation.Start(am.bkh(-420746284));
                InteractiveFormElement acroForm = EntryAcroForm;
                if (acroForm != null) acroForm.Validate(validation);

                validation.Start(am.bkh(-420746297));
                MetadataStreamElement metadata = EntryMetadata;
                if (metadata != null)
                {
                    // Metadata is held to the same indirect-object rule as Pages and Outlines: it
                    // is reported when direct, then validated anyway.
                    if (metadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    metadata.Validate(validation);
                }

                validation.Start(am.bkh(-420746494));
                StructureTreeRootElement structTreeRoot = EntryStructTreeRoot;
                if (structTreeRoot != null) structTreeRoot.Validate(validation);

                validation.Start(am.bkh(-420746442));
                MarkInformationElement markInfo = EntryMarkInfo;
                if (markInfo != null) markInfo.Validate(validation);

                validation.Start(am.bkh(-420743847));
                var lang = EntryLang;

                validation.Start(am.bkh(-420746680));
                WebCaptureInformationElement spiderInfo = EntrySpiderInfo;
                if (spiderInfo != null) spiderInfo.Validate(validation);

                validation.Start(am.bkh(-420746408));
                var outputIntents = EntryOutputIntents;
                if (outputIntents != null)
                {
                    int count = outputIntents.Count;
                    try
                    {
                        // Same context set-and-reset pattern as Threads, applied to the output
                        // intents array.
                        mEntryOutputIntents.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            OutputIntentElement outputIntent = outputIntents[i];
                            if (outputIntent != null) outputIntent.Validate(validation);
                        }
                    } finally
                    {
                        mEntryOutputIntents.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420746420));
                Element pieceInfo = EntryPieceInfo;
                if (pieceInfo != null) pieceInfo.Validate(validation);

                validation.Start(am.bkh(-420746068));
                OptionalContentPropertiesElement ocProperties = EntryOCProperties;
                if (ocProperties != null) ocProperties.Validate(validation);

                validation.Start(am.bkh(-420746322));
                PermissionsElement perms = EntryPerms;
                if (perms != null) perms.Validate(validation);

                validation.Start(am.bkh(-420746346));
                Element legal = EntryLegal;
                if (legal != null) legal.Validate(validation);

                validation.Start(am.bkh(-420746093));
                var requirements = EntryRequirements;
                if (requirements != null)
                {
                    int count = requirements.Count;
                    try
                    {
                        // Same context set-and-reset pattern, applied to the requirements array.
                        mEntryRequirements.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            RequirementElement requirement = requirements[i];
                            if (requirement != null) requirement.Validate(validation);
                        }
                    } finally
                    {
                        mEntryRequirements.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420746311));
                CollectionElement collection = EntryCollection;
                if (collection != null) collection.Validate(validation);

                validation.Start(am.bkh(-420746377));
                var needsRendering = EntryNeedsRendering;

                validation.Start(am.bkh(-420746466));
                DocumentSecurityStoreElement dss = EntryDSS;
                if (dss != null) dss.Validate(validation);

                validation.Start(am.bkh(-420743499));
                var AF = EntryAF;
                if (AF != null)
                {
                    int count = AF.Count;
                    try
                    {
                        // Same context set-and-reset pattern. Items come through
                        // FileSpecificationFactory (see EntryAF).
                        mEntryAF.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            FileSpecificationElement fileSpec = AF[i];
                            if (fileSpec != null) fileSpec.Validate(validation);
                        }
                    } finally
                    {
                        mEntryAF.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420746052));
                DocumentPartRootElement dPartRoot = EntryDPartRoot;
                if (dPartRoot != null) dPartRoot.Validate(validation);

                validation.Start(am.bkh(-420746476));
                FDFElement fdf = EntryFDF;
                if (fdf != null) fdf.Validate(validation);
            }
            catch (Exception ex)
            {
                // The exception goes into the validation results instead of propagating. Checks
                // that had not yet run for this catalog produce no reports.
                validation.ReportException(this, ex);
            } finally
            {
                // Runs on normal completion, on the early return and after a caught exception, so
                // the context never outlives this call and Start is always paired with Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read from the dictionary on each access with no caching. Validate treats a null result
        /// as the entry being absent.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        public string EntryVersion
        {
            get { return GetName(am.bkh(-420746712)); }
            set { SetName(am.bkh(-420746712), value); }
        }
        public ExtensionsElement EntryExtensions
        {
            // The ?? caches only a non-null result. When the entry is absent, the field stays null
            // and the dictionary is consulted again on every get. The setter stores whatever
            // SetElement returns, so the cache follows the new value.
            get { return mEntryExtensions ?? (mEntryExtensions = GetElement<ExtensionsElement>(am.bkh(-420746732), false, null)); }
            set { mEntryExtensions = SetElement(am.bkh(-420746732), false, null, value); }
        }
        public PageTreeNodeElement EntryPages
        {
            // Pages, Outlines and Threads pass true as the second argument, while the other
            // element entries here pass false. Those are also the entries whose indirect form
            // Validate cares about.
            get { return mEntryPages ?? (mEntryPages = GetElement<PageTreeNodeElement>(am.bkh(-420746692), true, null)); }
            set { mEntryPages = SetElement(am.bkh(-420746692), true, null, value); }
        }
        public NumberTreeNodeElement<PageLabelElement> EntryPageLabels
        {
            get
            {
                // Written as a block instead of ?? because the loaded tree needs its
                // ElementFactory cleared right after the first successful read. A null result is
                // not cached, and the setter path does not clear the factory.
                if (mEntryPageLabels == null)
                {
                    mEntryPageLabels = GetElement<NumberTreeNodeElement<PageLabelElement>>(am.bkh(-420746747), false, null);
                    if (mEntryPageLabels != null)
                        mEntryPageLabels.ElementFactory = null;
                }
                return mEntryPageLabels;
            }
            set
            {
                mEntryPageLabels = SetElement(am.bkh(-420746747), false, null, value);
            }
        }
        public NameDictionaryElement EntryNames
        {
            get { return mEntryNames ?? (mEntryNames = GetElement<NameDictionaryElement>(am.bkh(-420772438), false, null)); }
            set { mEntryNames = SetElement(am.bkh(-420772438), false, null, value); }
        }
        public DictElement<Element> EntryDests
        {
            // Values of the destinations dictionary are built through NamedDestinationFactory, on
            // both read and write, rather than as plain elements.
            get { return mEntryDests ?? (mEntryDests = GetDictElement<Element>(am.bkh(-420746342), false, ElementFactories.NamedDestinationFactory)); }
            set { mEntryDests = SetDictElement(am.bkh(-420746342), false, ElementFactories.NamedDestinationFactory, value); }
        }
        public ViewerPreferencesElement EntryViewerPreferences
        {
            get { return mEntryViewerPreferences ?? (mEntryViewerPreferences = GetElement<ViewerPreferencesElement>(am.bkh(-420746366), false, null)); }
            set { mEntryViewerPreferences = SetElement(am.bkh(-420746366), false, null, value); }
        }
        public string EntryPageLayout
        {
            // PageLayout and PageMode are name entries read straight from the dictionary, so they
            // always reflect its current contents and need no clearing in ClearCache.
            get { return GetName(am.bkh(-420746646)); }
            set { SetName(am.bkh(-420746646), value); }
        }
        public string EntryPageMode
        {
            get { return GetName(am.bkh(-420746262)); }
            set { SetName(am.bkh(-420746262), value); }
        }
        public OutlineElement EntryOutlines
        {
            get { return mEntryOutlines ?? (mEntryOutlines = GetElement<OutlineElement>(am.bkh(-420746267), true, null)); }
            set { mEntryOutlines = SetElement(am.bkh(-420746267), true, null, value); }
        }
        public ArrayElement<ThreadElement> EntryThreads
        {
            get { return mEntryThreads ?? (mEntryThreads = GetArrayElement<ThreadElement>(am.bkh(-420746726), true, false, false, null)); }
            set { mEntryThreads = SetArrayElement(am.bkh(-420746726), true, false, false, null, value); }
        }
        public Element EntryOpenAction
        {
            get
            {
                if (mEntryOpenAction == null)
                {
                    // The raw entry is resolved through Host first, so an indirect reference is
                    // followed before its shape is inspected.
                    var entry = DictAtom[am.bkh(-420746661)];
                    Atom dict = Host.Resolve(entry);
                    if (dict != null)
                    {
                        // A resolved dictionary that contains the probed key is built as an
                        // ActionElement. Anything else that resolves, such as an array, or a
                        // dictionary without that key, is built as a DestinationElement. If
                        // nothing resolves, the field stays null.
                        if (dict is DictAtom && ((DictAtom)dict)[am.bkh(-420750033)] != null)
                            mEntryOpenAction = GetElement<ActionElement>(am.bkh(-420746661), false, ElementFactories.AutodetectFactory);
                        else
                            mEntryOpenAction = GetElement<DestinationElement>(am.bkh(-420746661), false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryOpenAction;
            }
            set
            {
                // Each branch passes a value of the matching static type, so the generic
                // SetElement is instantiated for ActionElement, DestinationElement or Element. A
                // null value takes the last branch with no factory.
                if (value is ActionElement)
                    mEntryOpenAction = SetElement(am.bkh(-420746661), false, ElementFactories.AutodetectFactory, value as ActionElement);
                else  if (value is DestinationElement)
                    mEntryOpenAction = SetElement(am.bkh(-420746661), false, ElementFactories.AutodetectFactory, value as DestinationElement);
                else  if (value != null)
                    mEntryOpenAction = SetElement(am.bkh(-420746661), false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryOpenAction = SetElement<Element>(am.bkh(-420746661), false, null, null);
            }
        }
        public DocumentCatalogAdditionalActionsElement EntryAA
        {
            get { return mEntryAA ?? (mEntryAA = GetElement<DocumentCatalogAdditionalActionsElement>(am.bkh(-420746463), false, null)); }
            set { mEntryAA = SetElement(am.bkh(-420746463), false, null, value); }
        }
        public CatalogUriElement EntryURI
        {
            get { return mEntryURI ?? (mEntryURI = GetElement<CatalogUriElement>(am.bkh(-420744148), false, null)); }
            set { mEntryURI = SetElement(am.bkh(-420744148), false, null, value); }
        }
        public InteractiveFormElement EntryAcroForm
        {
            get { return mEntryAcroForm ?? (mEntryAcroForm = GetElement<InteractiveFormElement>(am.bkh(-420746284), false, null)); }
            set { mEntryAcroForm = SetElement(am.bkh(-420746284), false, null, value); }
        }
        public StructureTreeRootElement EntryStructTreeRoot
        {
            get { return mEntryStructTreeRoot ?? (mEntryStructTreeRoot = GetElement<StructureTreeRootElement>(am.bkh(-420746494), false, null)); }
            set { mEntryStructTreeRoot = SetElement(am.bkh(-420746494), false, null, value); }
        }
        public MarkInformationElement EntryMarkInfo
        {
            get { return mEntryMarkInfo ?? (mEntryMarkInfo = GetElement<MarkInformationElement>(am.bkh(-420746442), false, null)); }
            set { mEntryMarkInfo = SetElement(am.bkh(-420746442), false, null, value); }
        }
        public string EntryLang
        {
            // Lang is read and written as a string, unlike the name-valued entries above, and is
            // not cached.
            get { return GetString(am.bkh(-420743847)); }
            set { SetString(am.bkh(-420743847), value); }
        }
        public WebCaptureInformationElement EntrySpiderInfo
        {
            get { return mEntrySpiderInfo ?? (mEntrySpiderInfo = GetElement<WebCaptureInformationElement>(am.bkh(-420746680), false, null)); }
            set { mEntrySpiderInfo = SetElement(am.bkh(-420746680), false, null, value); }
        }
        public ArrayElement<OutputIntentElement> EntryOutputIntents
        {
            // Unlike Threads, the output intents array passes false as the first flag.
            get { return mEntryOutputIntents ?? (mEntryOutputIntents = GetArrayElement<OutputIntentElement>(am.bkh(-420746408), false, false, false, null)); }
            set { mEntryOutputIntents = SetArrayElement(am.bkh(-420746408), false, false, false, null, value); }
        }
        public Element EntryPieceInfo
        {
            get { return mEntryPieceInfo ?? (mEntryPieceInfo = GetElement<Element>(am.bkh(-420746420), false, null)); }
            set { mEntryPieceInfo = SetElement(am.bkh(-420746420), false, null, value); }
        }
        public OptionalContentPropertiesElement EntryOCProperties
        {
            get { return mEntryOCProperties ?? (mEntryOCProperties = GetElement<OptionalContentPropertiesElement>(am.bkh(-420746068), false, null)); }
            set { mEntryOCProperties = SetElement(am.bkh(-420746068), false, null, value); }
        }
        public PermissionsElement EntryPerms
        {
            get { return mEntryPerms ?? (mEntryPerms = GetElement<PermissionsElement>(am.bkh(-420746322), false, null)); }
            set { mEntryPerms = SetElement(am.bkh(-420746322), false, null, value); }
        }
        public Element EntryLegal
        {
            get { return mEntryLegal ?? (mEntryLegal = GetElement<Element>(am.bkh(-420746346), false, null)); }
            set { mEntryLegal = SetElement(am.bkh(-420746346), false, null, value); }
        }
        public ArrayElement<RequirementElement> EntryRequirements
        {
            get { return mEntryRequirements ?? (mEntryRequirements = GetArrayElement<RequirementElement>(am.bkh(-420746093), false, false, false, null)); }
            set { mEntryRequirements = SetArrayElement(am.bkh(-420746093), false, false, false, null, value); }
        }
        public CollectionElement EntryCollection
        {
            get { return mEntryCollection ?? (mEntryCollection = GetElement<CollectionElement>(am.bkh(-420746311), false, null)); }
            set { mEntryCollection = SetElement(am.bkh(-420746311), false, null, value); }
        }
        public bool? EntryNeedsRendering
        {
            // The nullable result lets callers tell an unset entry apart from an explicit false.
            // Like the other scalar entries, it is never cached.
            get { return GetBool(am.bkh(-420746377)); }
            set { SetBool(am.bkh(-420746377), value); }
        }
        public DocumentSecurityStoreElement EntryDSS
        {
            get { return mEntryDSS ?? (mEntryDSS = GetElement<DocumentSecurityStoreElement>(am.bkh(-420746466), false, null)); }
            set { mEntryDSS = SetElement(am.bkh(-420746466), false, null, value); }
        }
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                // Array items are built through FileSpecificationFactory on both read and write,
                // rather than with no factory as the other arrays use.
                return mEntryAF ?? (mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false,
                    ElementFactories.FileSpecificationFactory));
            }
            set
            {
                mEntryAF = SetArrayElement(am.bkh(-420743499), false, false, false,
                    ElementFactories.FileSpecificationFactory, value);
            }
        }
        public DocumentPartRootElement EntryDPartRoot
        {
            get { return mEntryDPartRoot ?? (mEntryDPartRoot = GetElement<DocumentPartRootElement>(am.bkh(-420746052), false, null)); }
            set { mEntryDPartRoot = SetElement(am.bkh(-420746052), false, null, value); }
        }
        public FDFElement EntryFDF
        {
            get { return mEntryFDF ?? (mEntryFDF = GetElement<FDFElement>(am.bkh(-420746476), false, null)); }
            set { mEntryFDF = SetElement(am.bkh(-420746476), false, null, value); }
        }
        #endregion

        #region Clear cache

        /// <summary>
        /// After the base cache is cleared, every cached entry field is dropped, so the next getter
        /// call rebuilds its element from the dictionary. Scalar entries such as EntryType,
        /// EntryLang or EntryNeedsRendering have no field and so need no reset here.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryExtensions = null;
            mEntryPages = null;
            mEntryPageLabels = null;
            mEntryNames = null;
            mEntryDests = null;
            mEntryViewerPreferences = null;
            mEntryOutlines = null;
            mEntryThreads = null;
            // The open action is also re-detected on the next read, so a stored value whose shape
            // has changed can come back as the other element type.
            mEntryOpenAction = null;
            mEntryAA = null;
            mEntryURI = null;
            mEntryAcroForm = null;
            mEntryStructTreeRoot = null;
            mEntryMarkInfo = null;
            mEntrySpiderInfo = null;
            mEntryOutputIntents = null;
            mEntryPieceInfo = null;
            mEntryOCProperties = null;
            mEntryPerms = null;
            mEntryLegal = null;
            mEntryRequirements = null;
            mEntryCollection = null;
            mEntryDSS = null;
            mEntryAF = null;
            mEntryDPartRoot = null;
            mEntryFDF = null;
        }
        #endregion
    }
}
