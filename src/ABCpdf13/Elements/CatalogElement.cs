/*
 * Wraps a PDF document catalog dictionary so each standard catalog entry can be read and written
 * through a typed property. Most object-valued properties load their element from the underlying
 * DictAtom on first access and keep it in a protected field until ClearCache resets those fields;
 * name, string and boolean entries are read straight from the dictionary on every access.
 * Construction goes through Assign or Create, and the Atom overload of Assign only succeeds for a
 * DictAtom. Validate walks the entries in a fixed order, opening a named validation step for each,
 * checking required entries and allowed names and recursing into child elements. GetEntryVersion
 * maps each catalog key to the PDF version that introduced it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>  
    /// CatalogElement corresponds to the PDF Catalog.  
    /// </summary>  
    /// <seealso cref="ThreadElement" />  
    /// <seealso cref="ActionElement" />  
    /// <seealso cref="DocumentCatalogAdditionalActionsElement" />  
    /// <seealso cref="DocumentSecurityStoreElement" />  
    /// <seealso cref="DocumentPartRootElement" />  
    /// <seealso cref="NameDictionaryElement" />  
    /// <seealso cref="OutlineElement" />  
    /// <seealso cref="ExtensionsElement" />  
    /// <seealso cref="OptionalContentPropertiesElement" />  
    /// <seealso cref="InteractiveFormElement" />  
    /// <seealso cref="WebCaptureInformationElement" />  
    /// <seealso cref="ViewerPreferencesElement" />  
    /// <seealso cref="ComputerVisionElement" />  
    /// <seealso cref="StructureTreeRootElement" />  
    /// <seealso cref="PageTreeNodeElement" />  
    public class CatalogElement : Element
    {
        /// <summary>
        /// Creates a new, empty CatalogElement. The Host will be null and the 
        /// IndirectObject will be null.
        /// </summary>
        public CatalogElement()
        {
            // Every other constructor chains to this one, so a catalog starts out indirect; only
            // the relation constructor with CreationOptions.Direct turns the flag off afterwards.
            Indirect = true;
        }

        /// <summary>
        /// Creates a new CatalogElement with the contents of the specified Atom and host.
        /// The corresponding element will be null unless the Atom is a DictAtom.
        /// </summary>
        /// <param name="atom">The Atom to cache.</param>
        /// <param name="host">Valid IndirectObject containing the Atom.</param>
        public CatalogElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false when the base assignment fails or the atom is not a DictAtom,
            // and either case becomes an ArgumentException, so an instance built this way always
            // wraps a dictionary.
            if (!Assign(atom, host))            {
                throw new ArgumentException("Not DictAtom");
            }
        }

        /// <summary>
        /// Creates a new CatalogElement with the contents of the specified IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to cache.</param>
        public CatalogElement(IndirectObject obj) : this()
        {
            // A false result from the IndirectObject overload of Assign is turned into the same
            // ArgumentException as in the Atom/host constructor, so construction either succeeds
            // or throws.
            if (!Assign(obj))            {
                throw new ArgumentException("Not DictAtom");
            }
        }

        /// <summary>
        /// Creates a new CatalogElement in the content of the specified relation.
        /// </summary>
        /// <param name="relation">Existing element to use as a base for this element.</param>
        /// <param name="options">Creation options (default is recommended)</param>
        public CatalogElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the two explicit options change the flag. With CreationOptions.Default neither
            // branch runs and Indirect keeps the true set by the parameterless constructor, so
            // Default and Indirect end up the same here.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Only relation.Host is used, so relation must be non-null; the new catalog is created
            // in that host and takes nothing else from the relation.
            Create(relation.Host);
        }

        /// <summary>
        /// Replaces any current atom and resets cache.
        /// </summary>
        /// <param name="atom">The Atom to cache.</param>
        /// <param name="host">Valid IndirectObject containing the Atom.</param>
        /// <returns>Whether assignment was successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so the DictAtom check runs only after the base assignment
            // reported success, and it tests the Atom property as it stands after that assignment.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of this element. Indirect objects are recreated, direct
        /// objects are explicitly copied. The duplicate element will have
        /// no associated host.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            // Passing the current Indirect flag lets the generic helper choose between recreating
            // an indirect object and copying a direct one.
            return Element.Clone<CatalogElement>(this, Indirect);
        }

        /// <summary>
        /// Adds the catalog's own required keys after whatever the base class has already put in
        /// the list; Validate reports these same two keys, Type and Pages, as missing when they are
        /// absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Type", "Pages" });
        }

        /// <inheritdoc />
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class gets the first say: any answer other than PDFVersion.All is returned
            // unchanged, and only an All result falls through to the catalog table below.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.All)
            {
                return ver;
            }
            // Each known catalog key maps to the version that introduced it, for example "Names"
            // gives PDF12, "OCProperties" gives PDF15 and "DSS" gives PDF20; keys not listed leave
            // the switch without a match.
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
                // The two flags are combined with a bitwise OR, so this entry reports both its
                // introduction in PDF 1.7 and its deprecated status in PDF 2.0.
                case "NeedsRendering": return PDFVersion.PDF17 | PDFVersion.PDF20Deprecated;
                case "DSS": return PDFVersion.PDF20;
                case "AF": return PDFVersion.PDF20;
                case "DPartRoot": return PDFVersion.PDF20;
                case "FDF": return PDFVersion.PDF10;
            }
            // Reached only for keys the switch does not list, and at this point ver can only be
            // PDFVersion.All, since any other base result was returned earlier.
            return ver;
        }

        /// <inheritdoc />
        public override void Validate(Validation validation)
        {
            // Everything runs in one try so that a failure in any entry is reported through
            // ReportException and the finally block still pairs Start with Finish and clears the
            // context.
            try
            {
                // When Start declines this element the method returns immediately, but the finally
                // block still runs, so ValidationContext is cleared and Finish is called even on
                // this early exit.
                if (!validation.Start(this))
                {
                    return;
                }

                // The base checks run before ValidationContext is set; the context is therefore
                // non-null only while the catalog's own entry checks below are running.
                base.Validate(validation);

                // Stored on the element so the not-indirect reports below and the array loops can
                // reach the active validation through ValidationContext; the finally block resets
                // it to null.
                ValidationContext = validation;

                // Type - standard
                validation.Start("Type");
                // A null Type reports a missing required entry, while any present value other than
                // "Catalog" reports an incorrect value with that value; the two conditions exclude
                // each other, so at most one report is made.
                string entrytype = this.EntryType;
                if (entrytype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entrytype != "Catalog" && entrytype != null)
                {
                    validation.ReportIncorrectEntryValue(entrytype);
                }

                // Version - standard
                validation.Start("Version");
                // Only the read happens in the Version step; any exception while reading the name
                // is handled by the outer catch, which ends the remaining entry checks for this
                // catalog.
                string entryversion = this.EntryVersion;

                // Extensions - standard
                validation.Start("Extensions");
                // Optional entries follow one pattern: the value is read through its cached
                // property and the child is validated only when present, so an absent optional
                // entry produces no report.
                ExtensionsElement entryextensions = this.EntryExtensions;
                if (entryextensions != null)
                {
                    entryextensions.Validate(validation);
                }

                // Pages - standard
                validation.Start("Pages");
                // Pages is the one required object entry: a null result reports a missing entry,
                // otherwise the page tree is checked for indirectness and then validated.
                PageTreeNodeElement entrypages = this.EntryPages;
                if (entrypages == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entrypages != null)
                {
                    // Set before the tree's own Validate call so the page tree node runs its
                    // checks in root mode when reached from the catalog.
                    entrypages.ValidateAsRoot = true;
                    // A Pages element with a null Ref is reported through ValidationContext as not
                    // being an indirect object; validation of the tree still continues after the
                    // report.
                    if (entrypages.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entrypages.Validate(validation);
                }

                // PageLabels - standard
                validation.Start("PageLabels");
                // The page label number tree is validated as a whole through its own Validate; its
                // entries are not walked here.
                NumberTreeNodeElement<PageLabelElement> entrypagelabels = this.EntryPageLabels;
                if (entrypagelabels != null)
                {
                    entrypagelabels.Validate(validation);
                }

                // Names - standard
                validation.Start("Names");
                NameDictionaryElement entrynames = this.EntryNames;
                if (entrynames != null)
                {
                    entrynames.Validate(validation);
                }

                // Dests - standard
                validation.Start("Dests");
                DictElement<Element> entrydests = this.EntryDests;
                if (entrydests != null)
                {
                    // Each named destination in Dests is validated on its own, and entries whose
                    // value is null are skipped without any report.
                    foreach (KeyValuePair<string, Element> kp in entrydests)
                    {
                        if (kp.Value != null)
                        {
                            kp.Value.Validate(validation);
                        }
                    }
                }

                // ViewerPreferences - standard
                validation.Start("ViewerPreferences");
                // ViewerPreferences is optional, so only a present dictionary is validated.
                ViewerPreferencesElement entryviewerpreferences = this.EntryViewerPreferences;
                if (entryviewerpreferences != null)
                {
                    entryviewerpreferences.Validate(validation);
                }

                // PageLayout - standard
                validation.Start("PageLayout");
                string entrypagelayout = this.EntryPageLayout;
                // A null (absent) PageLayout passes; any present name outside the six listed
                // layouts is reported with its value, so "TwoPageLeft" passes while "TwoPage" is
                // reported.
                if (entrypagelayout != "SinglePage" && entrypagelayout != "OneColumn" 
                    && entrypagelayout != "TwoColumnLeft" && entrypagelayout != "TwoColumnRight" 
                    && entrypagelayout != "TwoPageLeft" && entrypagelayout != "TwoPageRight" 
                    && entrypagelayout != null)
                {
                    validation.ReportIncorrectEntryValue(entrypagelayout);
                }

                // PageMode - standard
                validation.Start("PageMode");
                string entrypagemode = this.EntryPageMode;
                // Same rule as PageLayout with the six page mode names: absent passes, "UseOC"
                // passes, and a name such as "UseThumbnails" is reported as incorrect.
                if (entrypagemode != "UseNone" && entrypagemode != "UseOutlines"
                    && entrypagemode != "UseThumbs" && entrypagemode != "FullScreen"
                    && entrypagemode != "UseOC" && entrypagemode != "UseAttachments"
                    && entrypagemode != null)
                {
                    validation.ReportIncorrectEntryValue(entrypagemode);
                }

                // Outlines - standard
                validation.Start("Outlines");
                OutlineElement entryoutlines = this.EntryOutlines;
                if (entryoutlines != null)
                {
                    // Like Pages, an Outlines element with a null Ref is reported as not indirect,
                    // and the outline is validated anyway.
                    if (entryoutlines.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entryoutlines.Validate(validation);
                }

                // Threads - standard
                validation.Start("Threads");
                ArrayElement<ThreadElement> entrythreads = this.EntryThreads;
                if (entrythreads != null)
                {
                    // The count is read once before the loop, and null items are skipped rather
                    // than reported.
                    int cnt = entrythreads.Count;
                    try
                    {
                        // entrythreads and mEntryThreads are the same object here, because the
                        // EntryThreads getter stores what it returns in that field; the array
                        // holds the catalog's context during the loop and the finally block clears
                        // it even if an item throws.
                        this.mEntryThreads.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < cnt; i++)
                        {
                            ThreadElement entrythreadsx = entrythreads[i];
                            if (entrythreadsx != null)
                            {
                                entrythreadsx.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryThreads.ValidationContext = null;
                    }
                }

                // OpenAction - standard
                validation.Start("OpenAction");
                // OpenAction may hold an action or a destination; the property has already chosen
                // the element type, and the virtual Validate runs the checks of whichever type was
                // created.
                Element entryopenaction = this.EntryOpenAction;
                if (entryopenaction != null)
                {
                    entryopenaction.Validate(validation);
                }

                // AA - standard
                validation.Start("AA");
                // Additional actions are validated only when the AA dictionary is present.
                DocumentCatalogAdditionalActionsElement entryaa = this.EntryAA;
                if (entryaa != null)
                {
                    entryaa.Validate(validation);
                }

                // URI - standard
                validation.Start("URI");
                CatalogUriElement entryuri = this.EntryURI;
                if (entryuri != null)
                {
                    entryuri.Validate(validation);
                }

                // AcroForm - standard
                validation.Start("AcroForm");
                // The interactive form dictionary, when present, validates its own fields.
                InteractiveFormElement entryacroform = this.EntryAcroForm;
                if (entryacroform != null)
                {
                    entryacroform.Validate(validation);
                }

                // Metadata - standard
                validation.Start("Metadata");
                MetadataStreamElement entrymetadata = this.EntryMetadata;
                if (entrymetadata != null)
                {
                    // Metadata follows the same indirectness rule as Pages and Outlines: a null
                    // Ref is reported before the stream itself is validated.
                    if (entrymetadata.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entrymetadata.Validate(validation);
                }

                // StructTreeRoot - standard
                validation.Start("StructTreeRoot");
                StructureTreeRootElement entrystructtreeroot = this.EntryStructTreeRoot;
                if (entrystructtreeroot != null)
                {
                    entrystructtreeroot.Validate(validation);
                }

                // MarkInfo - standard
                validation.Start("MarkInfo");
                MarkInformationElement entrymarkinfo = this.EntryMarkInfo;
                if (entrymarkinfo != null)
                {
                    entrymarkinfo.Validate(validation);
                }

                // Lang - standard
                validation.Start("Lang");
                // Lang is read as a text string inside its own step; there is no value check on it
                // in this method.
                string entrylang = this.EntryLang;

                // SpiderInfo - standard
                validation.Start("SpiderInfo");
                WebCaptureInformationElement entryspiderinfo = this.EntrySpiderInfo;
                if (entryspiderinfo != null)
                {
                    entryspiderinfo.Validate(validation);
                }

                // OutputIntents - standard
                validation.Start("OutputIntents");
                ArrayElement<OutputIntentElement> entryoutputintents = this.EntryOutputIntents;
                if (entryoutputintents != null)
                {
                    // Same loop as Threads: the count is fixed before iterating and null items are
                    // skipped.
                    int cnt = entryoutputintents.Count;
                    try
                    {
                        // The EntryOutputIntents getter stores its result in mEntryOutputIntents,
                        // so this sets the context on the array being iterated, and finally
                        // removes it again.
                        this.mEntryOutputIntents.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < cnt; i++)
                        {
                            OutputIntentElement entryoutputintentsx = entryoutputintents[i];
                            if (entryoutputintentsx != null)
                            {
                                entryoutputintentsx.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryOutputIntents.ValidationContext = null;
                    }
                }

                // PieceInfo - standard
                validation.Start("PieceInfo");
                // PieceInfo is loaded as a plain Element, so only the checks of the runtime type
                // that GetElement produced are applied.
                Element entrypieceinfo = this.EntryPieceInfo;
                if (entrypieceinfo != null)
                {
                    entrypieceinfo.Validate(validation);
                }

                // OCProperties - standard
                validation.Start("OCProperties");
                OptionalContentPropertiesElement entryocproperties = this.EntryOCProperties;
                if (entryocproperties != null)
                {
                    entryocproperties.Validate(validation);
                }

                // Perms - standard
                validation.Start("Perms");
                PermissionsElement entryperms = this.EntryPerms;
                if (entryperms != null)
                {
                    entryperms.Validate(validation);
                }

                // Legal - standard
                validation.Start("Legal");
                // Legal is likewise held as a plain Element and validated only when present.
                Element entrylegal = this.EntryLegal;
                if (entrylegal != null)
                {
                    entrylegal.Validate(validation);
                }

                // Requirements - standard
                validation.Start("Requirements");
                ArrayElement<RequirementElement> entryrequirements = this.EntryRequirements;
                if (entryrequirements != null)
                {
                    int cnt = entryrequirements.Count;
                    try
                    {
                        // Same context handling as the other arrays: set on the cached array for
                        // the loop and cleared in finally.
                        this.mEntryRequirements.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < cnt; i++)
                        {
                            RequirementElement entryrequirementsx = entryrequirements[i];
                            if (entryrequirementsx != null)
                            {
                                entryrequirementsx.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryRequirements.ValidationContext = null;
                    }
                }

                // Collection - standard
                validation.Start("Collection");
                CollectionElement entrycollection = this.EntryCollection;
                if (entrycollection != null)
                {
                    entrycollection.Validate(validation);
                }

                // NeedsRendering - standard
                validation.Start("NeedsRendering");
                // NeedsRendering is read as a nullable bool in its own step; null means the entry
                // is absent, and no further check is applied here.
                bool? entryneedsrendering = this.EntryNeedsRendering;

                // DSS - standard
                validation.Start("DSS");
                DocumentSecurityStoreElement entrydss = this.EntryDSS;
                if (entrydss != null)
                {
                    entrydss.Validate(validation);
                }

                // AF - standard
                validation.Start("AF");
                ArrayElement<FileSpecificationElement> entryaf = this.EntryAF;
                if (entryaf != null)
                {
                    int cnt = entryaf.Count;
                    try
                    {
                        // The AF items were built by FileSpecificationFactory in the getter, so
                        // each one validates as a file specification; the context is cleared in
                        // finally.
                        this.mEntryAF.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < cnt; i++)
                        {
                            FileSpecificationElement entryafx = entryaf[i];
                            if (entryafx != null)
                            {
                                entryafx.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryAF.ValidationContext = null;
                    }
                }

                // DPartRoot - standard
                validation.Start("DPartRoot");
                DocumentPartRootElement entrydpartroot = this.EntryDPartRoot;
                if (entrydpartroot != null)
                {
                    entrydpartroot.Validate(validation);
                }

                // FDF - standard
                validation.Start("FDF");
                // FDF is the last entry in the fixed order; an exception anywhere above skips it,
                // because the catch ends the whole try block.
                FDFElement entryfdf = this.EntryFDF;
                if (entryfdf != null)
                {
                    entryfdf.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // an error, most likely a structure error or recursion that is too deep
                // set up to continue validation of other parts
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared before Finish so the context never outlives this call, whether the
                // method ends normally, returns early or catches an exception.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        // --- standard entries ---

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ExtensionsElement mEntryExtensions;

        /// <summary>
        /// Cache for the Pages entry; null means either not loaded yet or absent from the
        /// dictionary, so an absent entry is looked up again on every access. Every cache field
        /// below follows the same rule.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageTreeNodeElement mEntryPages;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameDictionaryElement mEntryNames;

        /// <summary>
        /// Holds the Dests dictionary with values typed as plain Element, because they are produced
        /// by NamedDestinationFactory rather than a fixed subclass.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<Element> mEntryDests;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ViewerPreferencesElement mEntryViewerPreferences;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineElement mEntryOutlines;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<ThreadElement> mEntryThreads;

        /// <summary>
        /// Holds whatever the OpenAction getter or setter produced: an ActionElement, a
        /// DestinationElement, or any other Element passed to the setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOpenAction;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentCatalogAdditionalActionsElement mEntryAA;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CatalogUriElement mEntryURI;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected InteractiveFormElement mEntryAcroForm;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StructureTreeRootElement mEntryStructTreeRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MarkInformationElement mEntryMarkInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected WebCaptureInformationElement mEntrySpiderInfo;

        /// <summary>
        /// Array caches such as this one are also the objects whose ValidationContext Validate sets
        /// and clears during its loops.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OutputIntentElement> mEntryOutputIntents;

        /// <summary>
        /// PieceInfo and Legal are cached as plain Element, with no specific subclass chosen.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryPieceInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentPropertiesElement mEntryOCProperties;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PermissionsElement mEntryPerms;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryLegal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<RequirementElement> mEntryRequirements;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionElement mEntryCollection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentSecurityStoreElement mEntryDSS;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentPartRootElement mEntryDPartRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FDFElement mEntryFDF;

        // --- standard

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Type dictionary entry.
        /// </summary>
        public string EntryType
        {
            get
            {
                // Type is a name read directly on every access and has no cache field, so
                // ClearCache has nothing to reset for it.
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Version dictionary entry.
        /// </summary>
        public string EntryVersion
        {
            get
            {
                return GetName("Version");
            }
            set
            {
                SetName("Version", value);
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Extensions dictionary entry.
        /// </summary>
        public ExtensionsElement EntryExtensions
        {
            get
            {
                ExtensionsElement result;
                // Lazy load: on first access the element is fetched from the dictionary and
                // cached; while the entry is absent the result is null, nothing is cached, and
                // later reads try again.
                if (this.mEntryExtensions == null)
                {
                    result = (this.mEntryExtensions = (base.GetElement<ExtensionsElement>("Extensions", false)));
                }
                else
                {
                    result = this.mEntryExtensions;
                }
                return result;
            }
            set
            {
                // The setter caches whatever SetElement returns, so the field stays in step with
                // the dictionary entry rather than holding the caller's object.
                this.mEntryExtensions = (base.SetElement<ExtensionsElement>("Extensions", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Pages dictionary entry.
        /// </summary>
        public PageTreeNodeElement EntryPages
        {
            get
            {
                PageTreeNodeElement result;
                if (this.mEntryPages == null)
                {
                    // Pages is fetched with the boolean argument true, the same value the setter
                    // passes; Outlines is the only other single element here that passes true.
                    result = (this.mEntryPages = (base.GetElement<PageTreeNodeElement>("Pages", true)));
                }
                else
                {
                    result = this.mEntryPages;
                }
                return result;
            }
            set
            {
                this.mEntryPages = (base.SetElement<PageTreeNodeElement>("Pages", true, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the PageLabels dictionary entry.
        /// </summary>
        public NumberTreeNodeElement<PageLabelElement> EntryPageLabels
        {
            get
            {
                NumberTreeNodeElement<PageLabelElement> result;
                if (this.mEntryPageLabels == null)
                {
                    // The factory is cleared only on this fresh-load path; a later cached read
                    // returns the same object without touching it again, and the setter path does
                    // not clear it.
                    result = (this.mEntryPageLabels = (base.GetElement<NumberTreeNodeElement<PageLabelElement>>("PageLabels", false)));
                    if (this.mEntryPageLabels != null)
                    {
                        this.mEntryPageLabels.ElementFactory = null;
                    }
                }
                else
                {
                    result = this.mEntryPageLabels;
                }
                return result;
            }
            set
            {
                this.mEntryPageLabels = (base.SetElement<NumberTreeNodeElement<PageLabelElement>>("PageLabels", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Names dictionary entry.
        /// </summary>
        public NameDictionaryElement EntryNames
        {
            get
            {
                NameDictionaryElement result;
                if (this.mEntryNames == null)
                {
                    result = (this.mEntryNames = (base.GetElement<NameDictionaryElement>("Names", false)));
                }
                else
                {
                    result = this.mEntryNames;
                }
                return result;
            }
            set
            {
                this.mEntryNames = (base.SetElement<NameDictionaryElement>("Names", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Dests dictionary entry.
        /// </summary>
        public DictElement<Element> EntryDests
        {
            get
            {
                DictElement<Element> result;
                if (this.mEntryDests == null)
                {
                    // Values of the Dests dictionary are built by NamedDestinationFactory, the
                    // same factory the setter passes, so reads and writes agree on the element
                    // types.
                    result = (this.mEntryDests = (base.GetDictElement<Element>("Dests", false, ElementFactories.NamedDestinationFactory)));
                }
                else
                {
                    result = this.mEntryDests;
                }
                return result;
            }
            set
            {
                this.mEntryDests = (base.SetDictElement<Element>("Dests", false, ElementFactories.NamedDestinationFactory, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the ViewerPreferences dictionary entry.
        /// </summary>
        public ViewerPreferencesElement EntryViewerPreferences
        {
            get
            {
                ViewerPreferencesElement result;
                if (this.mEntryViewerPreferences == null)
                {
                    result = (this.mEntryViewerPreferences = (base.GetElement<ViewerPreferencesElement>("ViewerPreferences", false)));
                }
                else
                {
                    result = this.mEntryViewerPreferences;
                }
                return result;
            }
            set
            {
                this.mEntryViewerPreferences = (base.SetElement<ViewerPreferencesElement>("ViewerPreferences", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the PageLayout dictionary entry.
        /// </summary>
        public string EntryPageLayout
        {
            get
            {
                // PageLayout is a name read straight from the dictionary; Validate checks it
                // against the six allowed layouts.
                return GetName("PageLayout");
            }
            set
            {
                SetName("PageLayout", value);
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the PageMode dictionary entry.
        /// </summary>
        public string EntryPageMode
        {
            get
            {
                return GetName("PageMode");
            }
            set
            {
                SetName("PageMode", value);
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Outlines dictionary entry.
        /// </summary>
        public OutlineElement EntryOutlines
        {
            get
            {
                OutlineElement result;
                if (this.mEntryOutlines == null)
                {
                    // Outlines is fetched with the boolean argument true, matching its setter and
                    // the Pages entry.
                    result = (this.mEntryOutlines = (base.GetElement<OutlineElement>("Outlines", true)));
                }
                else
                {
                    result = this.mEntryOutlines;
                }
                return result;
            }
            set
            {
                this.mEntryOutlines = (base.SetElement<OutlineElement>("Outlines", true, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Threads dictionary entry.
        /// </summary>
        public ArrayElement<ThreadElement> EntryThreads
        {
            get
            {
                ArrayElement<ThreadElement> result;
                if (this.mEntryThreads == null)
                {
                    // Threads is the only array here fetched with its first flag true; the other
                    // arrays pass false for all three flags.
                    result = (this.mEntryThreads = (base.GetArrayElement<ThreadElement>("Threads", true, false, false)));
                }
                else
                {
                    result = this.mEntryThreads;
                }
                return result;
            }
            set
            {
                this.mEntryThreads = (base.SetArrayElement<ThreadElement>("Threads", true, false, false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the OpenAction dictionary entry.
        /// </summary>
        public Element EntryOpenAction
        {
            get
            {
                if (this.mEntryOpenAction == null)
                {
                    // The raw entry is read from DictAtom and resolved through Host before its
                    // type is examined, so this getter needs a host, and an indirect reference is
                    // followed to its target object.
                    Atom atom = base.DictAtom["OpenAction"];
                    Atom atom2 = base.Host.Resolve(atom);
                    // If the entry is absent or resolves to null, nothing is cached and the getter
                    // returns null, so the lookup repeats on the next access.
                    if (atom2 != null)
                    {
                        // A resolved dictionary that contains the key returned by GetRef is loaded
                        // as an ActionElement; anything else, such as an array or a dictionary
                        // without that key, is loaded as a DestinationElement. Both loads use
                        // AutodetectFactory.
                        if ((atom2 is DictAtom) && ((DictAtom)atom2)[GetRef("HFml4+al68vIi/z+msg3g7s+IMM0Wsq2i1", 118146)] != null)
                        {
                            this.mEntryOpenAction = base.GetElement<ActionElement>("OpenAction", false, ElementFactories.AutodetectFactory);
                        }
                        else
                        {
                            this.mEntryOpenAction = base.GetElement<DestinationElement>("OpenAction", false, ElementFactories.AutodetectFactory);
                        }
                    }
                }
                return this.mEntryOpenAction;
            }
            set
            {
                // The setter writes with the value's most specific known type: actions first, then
                // destinations, then any other Element through the generic call.
                if (value is ActionElement)
                {
                    this.mEntryOpenAction = (base.SetElement<ActionElement>("OpenAction", false, ElementFactories.AutodetectFactory, value as ActionElement));
                }
                else if (value is DestinationElement)
                {
                    this.mEntryOpenAction = (base.SetElement<DestinationElement>("OpenAction", false, ElementFactories.AutodetectFactory, value as DestinationElement));
                }
                else if (value != null)
                {
                    this.mEntryOpenAction = (base.SetElement<Element>("OpenAction", false, ElementFactories.AutodetectFactory, value));
                }
                else
                {
                    // A null value is written with no factory, and the cache receives whatever
                    // SetElement returns for that null.
                    this.mEntryOpenAction = (base.SetElement<Element>("OpenAction", false, null, null));
                }
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the AA dictionary entry.
        /// </summary>
        public DocumentCatalogAdditionalActionsElement EntryAA
        {
            get
            {
                DocumentCatalogAdditionalActionsElement result;
                if (this.mEntryAA == null)
                {
                    result = (this.mEntryAA = (base.GetElement<DocumentCatalogAdditionalActionsElement>("AA", false)));
                }
                else
                {
                    result = this.mEntryAA;
                }
                return result;
            }
            set
            {
                this.mEntryAA = (base.SetElement<DocumentCatalogAdditionalActionsElement>("AA", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the URI dictionary entry.
        /// </summary>
        public CatalogUriElement EntryURI
        {
            get
            {
                CatalogUriElement result;
                if (this.mEntryURI == null)
                {
                    result = (this.mEntryURI = (base.GetElement<CatalogUriElement>("URI", false)));
                }
                else
                {
                    result = this.mEntryURI;
                }
                return result;
            }
            set
            {
                this.mEntryURI = (base.SetElement<CatalogUriElement>("URI", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the AcroForm dictionary entry.
        /// </summary>
        public InteractiveFormElement EntryAcroForm
        {
            get
            {
                InteractiveFormElement result;
                if (this.mEntryAcroForm == null)
                {
                    result = (this.mEntryAcroForm = (base.GetElement<InteractiveFormElement>("AcroForm", false)));
                }
                else
                {
                    result = this.mEntryAcroForm;
                }
                return result;
            }
            set
            {
                this.mEntryAcroForm = (base.SetElement<InteractiveFormElement>("AcroForm", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the StructTreeRoot dictionary entry.
        /// </summary>
        public StructureTreeRootElement EntryStructTreeRoot
        {
            get
            {
                StructureTreeRootElement result;
                if (this.mEntryStructTreeRoot == null)
                {
                    result = (this.mEntryStructTreeRoot = (base.GetElement<StructureTreeRootElement>("StructTreeRoot", false)));
                }
                else
                {
                    result = this.mEntryStructTreeRoot;
                }
                return result;
            }
            set
            {
                this.mEntryStructTreeRoot = (base.SetElement<StructureTreeRootElement>("StructTreeRoot", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the MarkInfo dictionary entry.
        /// </summary>
        public MarkInformationElement EntryMarkInfo
        {
            get
            {
                MarkInformationElement result;
                if (this.mEntryMarkInfo == null)
                {
                    result = (this.mEntryMarkInfo = (base.GetElement<MarkInformationElement>("MarkInfo", false)));
                }
                else
                {
                    result = this.mEntryMarkInfo;
                }
                return result;
            }
            set
            {
                this.mEntryMarkInfo = (base.SetElement<MarkInformationElement>("MarkInfo", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Lang dictionary entry.
        /// </summary>
        public string EntryLang
        {
            get
            {
                // Lang is read with GetString as a text string, unlike Type, Version, PageLayout
                // and PageMode, which are read as names.
                return GetString("Lang");
            }
            set
            {
                SetString("Lang", value);
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the SpiderInfo dictionary entry.
        /// </summary>
        public WebCaptureInformationElement EntrySpiderInfo
        {
            get
            {
                WebCaptureInformationElement result;
                if (this.mEntrySpiderInfo == null)
                {
                    result = (this.mEntrySpiderInfo = (base.GetElement<WebCaptureInformationElement>("SpiderInfo", false)));
                }
                else
                {
                    result = this.mEntrySpiderInfo;
                }
                return result;
            }
            set
            {
                this.mEntrySpiderInfo = (base.SetElement<WebCaptureInformationElement>("SpiderInfo", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the OutputIntents dictionary entry.
        /// </summary>
        public ArrayElement<OutputIntentElement> EntryOutputIntents
        {
            get
            {
                ArrayElement<OutputIntentElement> result;
                if (this.mEntryOutputIntents == null)
                {
                    // OutputIntents passes false for all three array flags, the same values its
                    // setter uses.
                    result = (this.mEntryOutputIntents = (base.GetArrayElement<OutputIntentElement>("OutputIntents", false, false, false)));
                }
                else
                {
                    result = this.mEntryOutputIntents;
                }
                return result;
            }
            set
            {
                this.mEntryOutputIntents = (base.SetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the PieceInfo dictionary entry.
        /// </summary>
        public Element EntryPieceInfo
        {
            get
            {
                Element result;
                if (this.mEntryPieceInfo == null)
                {
                    // PieceInfo is fetched as a plain Element, so no catalog-specific subclass is
                    // chosen for it.
                    result = (this.mEntryPieceInfo = (base.GetElement<Element>("PieceInfo", false)));
                }
                else
                {
                    result = this.mEntryPieceInfo;
                }
                return result;
            }
            set
            {
                this.mEntryPieceInfo = (base.SetElement<Element>("PieceInfo", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the OCProperties dictionary entry.
        /// </summary>
        public OptionalContentPropertiesElement EntryOCProperties
        {
            get
            {
                OptionalContentPropertiesElement result;
                if (this.mEntryOCProperties == null)
                {
                    result = (this.mEntryOCProperties = (base.GetElement<OptionalContentPropertiesElement>("OCProperties", false)));
                }
                else
                {
                    result = this.mEntryOCProperties;
                }
                return result;
            }
            set
            {
                this.mEntryOCProperties = (base.SetElement<OptionalContentPropertiesElement>("OCProperties", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Perms dictionary entry.
        /// </summary>
        public PermissionsElement EntryPerms
        {
            get
            {
                PermissionsElement result;
                if (this.mEntryPerms == null)
                {
                    result = (this.mEntryPerms = (base.GetElement<PermissionsElement>("Perms", false)));
                }
                else
                {
                    result = this.mEntryPerms;
                }
                return result;
            }
            set
            {
                this.mEntryPerms = (base.SetElement<PermissionsElement>("Perms", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Legal dictionary entry.
        /// </summary>
        public Element EntryLegal
        {
            get
            {
                Element result;
                if (this.mEntryLegal == null)
                {
                    result = (this.mEntryLegal = (base.GetElement<Element>("Legal", false)));
                }
                else
                {
                    result = this.mEntryLegal;
                }
                return result;
            }
            set
            {
                this.mEntryLegal = (base.SetElement<Element>("Legal", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Requirements dictionary entry.
        /// </summary>
        public ArrayElement<RequirementElement> EntryRequirements
        {
            get
            {
                ArrayElement<RequirementElement> result;
                if (this.mEntryRequirements == null)
                {
                    // Requirements is loaded lazily like the other arrays; the loaded array is the
                    // one whose context Validate sets during its loop.
                    result = (this.mEntryRequirements = (base.GetArrayElement<RequirementElement>("Requirements", false, false, false)));
                }
                else
                {
                    result = this.mEntryRequirements;
                }
                return result;
            }
            set
            {
                this.mEntryRequirements = (base.SetArrayElement<RequirementElement>("Requirements", false, false, false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the Collection dictionary entry.
        /// </summary>
        public CollectionElement EntryCollection
        {
            get
            {
                CollectionElement result;
                if (this.mEntryCollection == null)
                {
                    result = (this.mEntryCollection = (base.GetElement<CollectionElement>("Collection", false)));
                }
                else
                {
                    result = this.mEntryCollection;
                }
                return result;
            }
            set
            {
                this.mEntryCollection = (base.SetElement<CollectionElement>("Collection", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the NeedsRendering dictionary entry.
        /// </summary>
        public bool? EntryNeedsRendering
        {
            get
            {
                // Returns null when NeedsRendering is absent, and the setter passes a null value
                // straight through to SetBool.
                return GetBool("NeedsRendering");
            }
            set
            {
                SetBool("NeedsRendering", value);
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the DSS dictionary entry.
        /// </summary>
        public DocumentSecurityStoreElement EntryDSS
        {
            get
            {
                DocumentSecurityStoreElement result;
                if (this.mEntryDSS == null)
                {
                    result = (this.mEntryDSS = (base.GetElement<DocumentSecurityStoreElement>("DSS", false)));
                }
                else
                {
                    result = this.mEntryDSS;
                }
                return result;
            }
            set
            {
                this.mEntryDSS = (base.SetElement<DocumentSecurityStoreElement>("DSS", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the AF dictionary entry.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                ArrayElement<FileSpecificationElement> result;
                if (this.mEntryAF == null)
                {
                    // AF items are created by FileSpecificationFactory, the same factory the
                    // setter passes, so reads and writes produce the same item type.
                    result = (this.mEntryAF = (base.GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory)));
                }
                else
                {
                    result = this.mEntryAF;
                }
                return result;
            }
            set
            {
                this.mEntryAF = (base.SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the DPartRoot dictionary entry.
        /// </summary>
        public DocumentPartRootElement EntryDPartRoot
        {
            get
            {
                DocumentPartRootElement result;
                if (this.mEntryDPartRoot == null)
                {
                    result = (this.mEntryDPartRoot = (base.GetElement<DocumentPartRootElement>("DPartRoot", false)));
                }
                else
                {
                    result = this.mEntryDPartRoot;
                }
                return result;
            }
            set
            {
                this.mEntryDPartRoot = (base.SetElement<DocumentPartRootElement>("DPartRoot", false, value));
            }
        }

        /// <summary>
        /// Gets or sets the element corresponding specifically to the FDF dictionary entry.
        /// </summary>
        public FDFElement EntryFDF
        {
            get
            {
                FDFElement result;
                if (this.mEntryFDF == null)
                {
                    result = (this.mEntryFDF = (base.GetElement<FDFElement>("FDF", false)));
                }
                else
                {
                    result = this.mEntryFDF;
                }
                return result;
            }
            set
            {
                this.mEntryFDF = (base.SetElement<FDFElement>("FDF", false, value));
            }
        }

        /// <inheritdoc />
        public override void ClearCache()
        {
            // The base cache is cleared first, then each cached entry field, so the next access to
            // every property reloads from the current dictionary; a new cached entry field needs
            // its own line here, or it keeps an element loaded from the previous atom.
            base.ClearCache();
            this.mEntryExtensions = null;
            this.mEntryPages = null;
            this.mEntryPageLabels = null;
            this.mEntryNames = null;
            this.mEntryDests = null;
            this.mEntryViewerPreferences = null;
            this.mEntryOutlines = null;
            this.mEntryThreads = null;
            this.mEntryOpenAction = null;
            this.mEntryAA = null;
            this.mEntryURI = null;
            this.mEntryAcroForm = null;
            this.mEntryStructTreeRoot = null;
            this.mEntryMarkInfo = null;
            this.mEntrySpiderInfo = null;
            this.mEntryOutputIntents = null;
            this.mEntryPieceInfo = null;
            this.mEntryOCProperties = null;
            this.mEntryPerms = null;
            this.mEntryLegal = null;
            this.mEntryRequirements = null;
            this.mEntryCollection = null;
            this.mEntryDSS = null;
            this.mEntryAF = null;
            this.mEntryDPartRoot = null;
            this.mEntryFDF = null;
        }
    }
}
