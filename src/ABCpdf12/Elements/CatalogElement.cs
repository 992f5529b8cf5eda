using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a document catalog element.
    /// </summary>
    public class CatalogElement : Element
    {
        /// <summary>
        /// Backing store for extensions N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ExtensionsElement mEntryExtensions;

        /// <summary>
        /// Backing store for pages N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected PageTreeNodeElement mEntryPages;

        /// <summary>
        /// Backing store for page labels N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels;

        /// <summary>
        /// Backing store for names N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected NameDictionaryElement mEntryNames;

        /// <summary>
        /// Backing store for destinations N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected DictElement<Element> mEntryDests;
        
        /// <summary>
        /// Backing store for viewer preferences N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ViewerPreferencesElement mEntryViewerPreferences;

        /// <summary>
        /// Backing store for outlines N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected OutlineElement mEntryOutlines;

        /// <summary>
        /// Backing store for threads N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<ThreadElement> mEntryThreads;
        
        /// <summary>
        /// Backing store for open action N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected Element mEntryOpenAction;

        /// <summary>
        /// Backing store for AA N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected DocumentCatalogAdditionalActionsElement mEntryAA;

        /// <summary>
        /// Backing store for URI N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected CatalogUriElement mEntryURI;

        /// <summary>
        /// Backing store for acro form N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected InteractiveFormElement mEntryAcroForm;

        /// <summary>
        /// Backing store for struct tree root N  element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected StructureTreeRootElement mEntryStructTreeRoot;

        /// <summary>
        /// Backing store for mark info N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected MarkInformationElement mEntryMarkInfo;
        
        /// <summary>
        /// Backing store for spider info N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected WebCaptureInformationElement mEntrySpiderInfo;

        /// <summary>
        /// Backing store for output intents N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<OutputIntentElement> mEntryOutputIntents;

        /// <summary>
        /// Backing store for piece info N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected Element mEntryPieceInfo;

        /// <summary>
        /// Backing store for optional content N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected OptionalContentPropertiesElement mEntryOCProperties;

        /// <summary>
        /// Backing store for permissions N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected PermissionsElement mEntryPerms;

        /// <summary>
        /// Backing store for legal N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected Element mEntryLegal;

        /// <summary>
        /// Backing store for requirements N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<RequirementElement> mEntryRequirements;

        /// <summary>
        /// Backing store for collection N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected CollectionElement mEntryCollection;

        /// <summary>
        /// Backing store for dss N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected DocumentSecurityStoreElement mEntryDSS;
        
        /// <summary>
        /// Backing store for af N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
        
        /// <summary>
        /// Backing store for dpart root N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected DocumentPartRootElement mEntryDPartRoot;

        /// <summary>
        /// Backing store for fdf N element.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected FDFElement mEntryFDF;

        /// <summary>
        /// Initializes a new instance of the CatalogElement class.
        /// </summary>
        public CatalogElement() { Indirect = true; }

        /// <summary>
        /// Initializes a new instance of the CatalogElement class.
        /// </summary>
        /// <param name="atom">Some Atom.</param>
        /// <param name="host">Some IndirectObject.</param>
        public CatalogElement( Atom atom, IndirectObject host ) : this() { if ( !Assign( atom, host ) ) throw new System.ArgumentException( Helpers.GetString( "CatalogElement.InvalidArgs" ) ); }

        /// <summary>
        /// Initializes a new instance of the CatalogElement class.
        /// </summary>
        public CatalogElement( IndirectObject obj ) : this() { if ( !Assign( obj ) ) throw new System.ArgumentException( Helpers.GetString( "CatalogElement.FromIndirectObjectNotCatalog" ) ); }

        /// <summary>
        /// Initializes a new instance of the CatalogElement class.
        /// </summary>
        /// <param name="relation">Some Element.</param>
        /// <param name="options">Some CreationOptions.</param>
        public CatalogElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
        {
            // Default leaves the indirect flag as the parameterless constructor set it, so a
            // catalog made with Default is indirect.
            if ( options == CreationOptions.Indirect ) { Indirect = true; }
            if ( options == CreationOptions.Direct ) { Indirect = false; }
            // The new catalog is created in the same host as the related element, so references
            // between them resolve in one document.
            Create( relation.Host );
        }

        /// <summary>
        /// Attach a catalog element to an Atom in a host.
        /// </summary>
        /// <param name="atom">The Atom to attach to, this requires a DictAtom Atom.</param>
        /// <param name="host">The host to use for any subsequently required dereferencing.</param>
        /// <returns>Returns true on success.</returns>
        public override bool Assign( Atom atom, IndirectObject host ) { return base.Assign( atom, host ) && Atom is DictAtom; }
        /// <summary>
        /// Creates a duplicate catalog element disconnected from the original.
        /// </summary>
        /// <returns>Returns a shallow clone of the catalog element.</returns>
        public override object Clone() { return Clone<CatalogElement>( this, Indirect ); }

        /// <summary>
        /// Gets the list of required entry strings.
        /// </summary>
        /// <param name="entries">The list to which to append the required entry strings.</param>
        internal override void GetRequiredEntries( List<string> entries )
        {
            // Type and Pages are appended after the base entries. Validate reports both as missing
            // required entries when absent.
            base.GetRequiredEntries( entries );
            entries.AddRange( new string[] { "Type", "Pages" } );
        }

        /// <summary>
        /// Gets the PDF version in which the given entry first appeared.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>Returns the version.</returns>
        public override PDFVersion GetEntryVersion( string entry )
        {
            // A version known to the base class takes precedence. Zero means the base class does
            // not know the entry.
            PDFVersion sup = base.GetEntryVersion( entry );
            if ( sup != 0 ) { return sup; }

            switch ( entry )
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
                // NeedsRendering combines its first version with a flag marking it deprecated in
                // PDF 2.0, so callers must test this value as flags rather than compare it for
                // equality.
                case "NeedsRendering": return PDFVersion.PDF17 | PDFVersion.PDF20Deprecated;
                case "DSS": return PDFVersion.PDF20;
                case "AF": return PDFVersion.PDF20;
                case "DPartRoot": return PDFVersion.PDF20;
                case "FDF": return PDFVersion.PDF10;

            }
            // Reached only for unknown entries, where sup is zero, so callers get zero for any key
            // not listed.
            return sup;
        }

        /// <summary>
        /// Validates the element and all its subelements.
        /// </summary>
        /// <param name="validation">The validation state and options.</param>
        public override void Validate( Validation validation )
        {
            try
            {
                // Start returning false means this element is already being validated or has been,
                // which stops loops through shared objects.
                if ( !validation.Start( this ) ) { return; }

                // validate base
                base.Validate( validation );
                // ValidationContext stays set for the whole walk so children can report against
                // this catalog. The finally block clears it even when an exception is caught.
                ValidationContext = validation;

                // all catalog
                validation.Start( "Type" );
                // A missing Type is reported once as missing. Any present value other than Catalog
                // is reported as incorrect, never both.
                string entryType = this.EntryType;
                if ( entryType == null ) { validation.ReportMissingRequiredEntry(); }
                if ( entryType != "Catalog" && entryType != null ) { validation.ReportIncorrectEntryValue( entryType ); }
                // Version, Lang and NeedsRendering are read so that a malformed value throws
                // inside the try and is reported, but no further check is made on them.
                validation.Start( "Version" );
                string entryVersion = this.EntryVersion;
                validation.Start( "Extensions" );
                ExtensionsElement entryExtensions = this.EntryExtensions;
                if ( entryExtensions != null ) { entryExtensions.Validate( validation ); }
                validation.Start( "Pages" );
                PageTreeNodeElement entryPages = this.EntryPages;
                if ( entryPages == null ) { validation.ReportMissingRequiredEntry(); }
                if ( entryPages != null )
                {
                    // Only the page tree reached from the catalog is validated as the root node,
                    // so it is checked against the rules for the top of the tree.
                    entryPages.ValidateAsRoot = true;
                    // The page tree must be an indirect object. A direct dictionary has no Ref and
                    // is reported, but its contents are still validated.
                    if ( entryPages.Ref == null && ValidationContext != null )
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entryPages.Validate( validation );
                }
                validation.Start( "PageLabels" );
                NumberTreeNodeElement<PageLabelElement> entryPageLabels = this.EntryPageLabels;
                if ( entryPageLabels != null ) { entryPageLabels.Validate( validation ); }
                validation.Start( "Names" );
                NameDictionaryElement entryNames = this.EntryNames;
                if ( entryNames != null ) { entryNames.Validate( validation ); }
                validation.Start( "Dests" );
                DictElement<Element> entryDests = this.EntryDests;
                if ( entryDests != null ) {
                    // Null destination values are skipped rather than reported, so a destination
                    // that cannot be built passes without a message.
                    foreach ( KeyValuePair<string, Element> kvp in entryDests ) { if ( kvp.Value != null ) { kvp.Value.Validate( validation ); } }
                }
                validation.Start( "ViewerPreferences" );
                ViewerPreferencesElement entryViewerPreferences = this.EntryViewerPreferences;
                if ( entryViewerPreferences != null ) { entryViewerPreferences.Validate( validation ); }
                validation.Start( "PageLayout" );
                string entryPageLayout = this.EntryPageLayout;
                // Absent is allowed. Any name outside the six listed layouts is reported with its
                // value.
                if ( entryPageLayout != "SinglePage" && entryPageLayout != "OneColumn" && entryPageLayout != "TwoColumnLeft" && entryPageLayout != "TwoColumnRight" && entryPageLayout != "TwoPageLeft" && entryPageLayout != "TwoPageRight" && entryPageLayout != null ) { validation.ReportIncorrectEntryValue( entryPageLayout ); }
                validation.Start( "PageMode" );
                string entryPageMode = this.EntryPageMode;
                // Absent is allowed. Any name outside the six listed modes is reported with its
                // value.
                if ( entryPageMode != "UseNone" && entryPageMode != "UseOutlines" && entryPageMode != "UseThumbs" && entryPageMode != "FullScreen" && entryPageMode != "UseOC" && entryPageMode != "UseAttachments" && entryPageMode != null ) { validation.ReportIncorrectEntryValue( entryPageMode ); }
                validation.Start( "Outlines" );
                OutlineElement entryOutlines = this.EntryOutlines;
                if ( entryOutlines != null )
                {
                    // Outlines, like Pages and Metadata, must be held by reference. A direct one
                    // is reported and then still validated.
                    if ( entryOutlines.Ref == null && ValidationContext != null )
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entryOutlines.Validate( validation );
                }
                validation.Start( "Threads" );
                ArrayElement<ThreadElement> entryThreads = this.EntryThreads;
                if ( entryThreads != null )
                {
                    int cnt = entryThreads.Count;
                    try
                    {
                        // The array borrows the catalog's context so problems in its items are
                        // reported against the catalog. The finally block always detaches it, even
                        // when an item throws. The backing field is used here because the getter
                        // above has just filled it.
                        mEntryThreads.ValidationContext = ValidationContext;
                        for ( int i = 0; i < cnt; i++ ) { ThreadElement subelement = entryThreads[i]; if ( subelement != null ) { subelement.Validate( validation ); } }
                    }
                    finally
                    {
                        mEntryThreads.ValidationContext = null;
                    }
                }
                validation.Start( "OpenAction" );
                Element entryOpenAction = this.EntryOpenAction;
                if ( entryOpenAction != null ) { entryOpenAction.Validate( validation ); }
                validation.Start( "AA" );
                DocumentCatalogAdditionalActionsElement entryAA = this.EntryAA;
                if ( entryAA != null ) { entryAA.Validate( validation ); }
                validation.Start( "URI" );
                CatalogUriElement entryURI = this.EntryURI;
                if ( entryURI != null ) { entryURI.Validate( validation ); }
                validation.Start( "AcroForm" );
                InteractiveFormElement entryAcroForm = this.EntryAcroForm;
                if ( entryAcroForm != null ) { entryAcroForm.Validate( validation ); }
                validation.Start( "Metadata" );
                MetadataStreamElement entryMetadata = this.EntryMetadata;
                if ( entryMetadata != null )
                {
                    // The metadata stream must be indirect. A direct stream is reported here
                    // before its own checks run.
                    if ( entryMetadata.Ref == null && ValidationContext != null )
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entryMetadata.Validate( validation );
                }
                validation.Start( "StructTreeRoot" );
                StructureTreeRootElement entryStructTreeRoot = this.EntryStructTreeRoot;
                if ( entryStructTreeRoot != null ) { entryStructTreeRoot.Validate( validation ); }
                validation.Start( "MarkInfo" );
                MarkInformationElement entryMarkInfo = this.EntryMarkInfo;
                if ( entryMarkInfo != null ) { entryMarkInfo.Validate( validation ); }
                validation.Start( "Lang" );
                string entryLang = this.EntryLang;
                validation.Start( "SpiderInfo" );
                WebCaptureInformationElement entrySpiderInfo = this.EntrySpiderInfo;
                if ( entrySpiderInfo != null ) { entrySpiderInfo.Validate( validation ); }
                validation.Start( "OutputIntents" );
                ArrayElement<OutputIntentElement> entryOutputIntents = this.EntryOutputIntents;
                if ( entryOutputIntents != null )
                {
                    int cnt = entryOutputIntents.Count;
                    try
                    {
                        // This uses the same borrow and release of the context as Threads. Array
                        // items that are null are skipped without a report.
                        mEntryOutputIntents.ValidationContext = ValidationContext;
                        for ( int i = 0; i < cnt; i++ ) { OutputIntentElement subelement = entryOutputIntents[i]; if ( subelement != null ) { subelement.Validate( validation ); } }
                    }
                    finally
                    {
                        mEntryOutputIntents.ValidationContext = null;
                    }
                }
                validation.Start( "PieceInfo" );
                Element entryPieceInfo = this.EntryPieceInfo;
                if ( entryPieceInfo != null ) { entryPieceInfo.Validate( validation ); }
                validation.Start( "OCProperties" );
                OptionalContentPropertiesElement entryOCProperties = this.EntryOCProperties;
                if ( entryOCProperties != null ) { entryOCProperties.Validate( validation ); }
                validation.Start( "Perms" );
                PermissionsElement entryPerms = this.EntryPerms;
                if ( entryPerms != null ) { entryPerms.Validate( validation ); }
                validation.Start( "Legal" );
                Element entryLegal = this.EntryLegal;
                if ( entryLegal != null ) { entryLegal.Validate( validation ); }
                validation.Start( "Requirements" );
                ArrayElement<RequirementElement> entryRequirements = this.EntryRequirements;
                if ( entryRequirements != null )
                {
                    int cnt = entryRequirements.Count;
                    try
                    {
                        mEntryRequirements.ValidationContext = ValidationContext;
                        for ( int i = 0; i < cnt; i++ ) { RequirementElement subelement = entryRequirements[i]; if ( subelement != null ) { subelement.Validate( validation ); } }
                    }
                    finally
                    {
                        mEntryRequirements.ValidationContext = null;
                    }
                }
                validation.Start( "Collection" );
                CollectionElement entryCollection = this.EntryCollection;
                if ( entryCollection != null ) { entryCollection.Validate( validation ); }
                validation.Start( "NeedsRendering" );
                bool? entryNeedsRendering = this.EntryNeedsRendering;
                validation.Start( "DSS" );
                DocumentSecurityStoreElement entryDSS = this.EntryDSS;
                if ( entryDSS != null ) { entryDSS.Validate( validation ); }
                validation.Start( "AF" );
                ArrayElement<FileSpecificationElement> entryAF = this.EntryAF;
                if ( entryAF != null )
                {
                    int cnt = entryAF.Count;
                    try
                    {
                        mEntryAF.ValidationContext = ValidationContext;
                        for ( int i = 0; i < cnt; i++ ) { FileSpecificationElement subelement = entryAF[i]; if ( subelement != null ) { subelement.Validate( validation ); } }
                    }
                    finally
                    {
                        mEntryAF.ValidationContext = null;
                    }
                }
                validation.Start( "DPartRoot" );
                DocumentPartRootElement entryDPartRoot = this.EntryDPartRoot;
                if ( entryDPartRoot != null ) { entryDPartRoot.Validate( validation ); }
                validation.Start( "FDF" );
                FDFElement entryFDF = this.EntryFDF;
                if ( entryFDF != null ) { entryFDF.Validate( validation ); }
            }
            catch ( Exception exp ) { validation.ReportException( this, exp ); }
            finally { ValidationContext = null; validation.Finish( this ); }
        }

        /// <summary>
        /// Gets or sets the element type.
        /// </summary>
        public string EntryType
        {
            get { return GetName( "Type" ); }
            set { SetName( "Type", value ); }
        }

        /// <summary>
        /// Gets or sets the element version.
        /// </summary>
        public string EntryVersion
        {
            get { return GetName( "Version" ); }
            set { SetName( "Version", value ); }
        }

        /// <summary>
        /// Gets or sets the entry extensions.
        /// </summary>
        public ExtensionsElement EntryExtensions
        {
            // Each structured entry is read once and cached in its backing field. Any direct
            // change to the underlying dictionary must be followed by ClearCache, or the getter
            // returns the stale element.
            get { if ( mEntryExtensions == null ) { mEntryExtensions = GetElement<ExtensionsElement>( "Extensions", false, null ); } return mEntryExtensions; }
            set { mEntryExtensions = SetElement<ExtensionsElement>( "Extensions", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry pages.
        /// </summary>
        public PageTreeNodeElement EntryPages
        {
            // The second argument is true only for Pages, Outlines and Threads, the entries that
            // Validate also checks must be indirect objects.
            get { if ( mEntryPages == null ) { mEntryPages = GetElement<PageTreeNodeElement>( "Pages", true, null ); } return mEntryPages; }
            set { mEntryPages = SetElement<PageTreeNodeElement>( "Pages", true, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry page labels.
        /// </summary>
        public NumberTreeNodeElement<PageLabelElement> EntryPageLabels
        {
            // The element factory is cleared on a freshly read page label tree, so its leaves are
            // built as the declared PageLabelElement type.
            get { if ( mEntryPageLabels == null ) { mEntryPageLabels = GetElement<NumberTreeNodeElement<PageLabelElement>>( "PageLabels", false, null ); if ( mEntryPageLabels != null ) mEntryPageLabels.ElementFactory = null; } return mEntryPageLabels; }
            set { mEntryPageLabels = SetElement<NumberTreeNodeElement<PageLabelElement>>( "PageLabels", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry names.
        /// </summary>
        public NameDictionaryElement EntryNames
        {
            get { if ( mEntryNames == null ) { mEntryNames = GetElement<NameDictionaryElement>( "Names", false, null ); } return mEntryNames; }
            set { mEntryNames = SetElement<NameDictionaryElement>( "Names", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry dests.
        /// </summary>
        public DictElement<Element> EntryDests
        {
            // Named destinations may be arrays or dictionaries, so each value is built through the
            // named destination factory rather than as one fixed type.
            get { if ( mEntryDests == null ) { mEntryDests = GetDictElement<Element>( "Dests", false, ElementFactories.NamedDestinationFactory ); } return mEntryDests; }
            set { mEntryDests = SetDictElement<Element>( "Dests", false, ElementFactories.NamedDestinationFactory, value ); }
        }

        /// <summary>
        /// Gets or sets the entry viewer preferences.
        /// </summary>
        public ViewerPreferencesElement EntryViewerPreferences
        {
            get { if ( mEntryViewerPreferences == null ) { mEntryViewerPreferences = GetElement<ViewerPreferencesElement>( "ViewerPreferences", false, null ); } return mEntryViewerPreferences; }
            set { mEntryViewerPreferences = SetElement<ViewerPreferencesElement>( "ViewerPreferences", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry page layout.
        /// </summary>
        public string EntryPageLayout
        {
            get { return GetName( "PageLayout" ); }
            set { SetName( "PageLayout", value ); }
        }

        /// <summary>
        /// Gets or sets the entry page mode.
        /// </summary>
        public string EntryPageMode
        {
            get { return GetName( "PageMode" ); }
            set { SetName( "PageMode", value ); }
        }

        /// <summary>
        /// Gets or sets the entry outlines.
        /// </summary>
        public OutlineElement EntryOutlines
        {
            get { if ( mEntryOutlines == null ) { mEntryOutlines = GetElement<OutlineElement>( "Outlines", true, null ); } return mEntryOutlines; }
            set { mEntryOutlines = SetElement<OutlineElement>( "Outlines", true, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry threads.
        /// </summary>
        public ArrayElement<ThreadElement> EntryThreads
        {
            // Thread array items are requested as indirect, matching the entries elsewhere in this
            // class that are held by reference.
            get { if ( mEntryThreads == null ) { mEntryThreads = GetArrayElement<ThreadElement>( "Threads", true, false, false, null ); } return mEntryThreads; }
            set { mEntryThreads = SetArrayElement<ThreadElement>( "Threads", true, false, false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry open action.
        /// </summary>
        public Element EntryOpenAction
        {
            get
            {
                // The cache is filled only when the entry resolves to something, so a catalog with
                // no OpenAction re-reads the dictionary on every get.
                if ( mEntryOpenAction == null )
                {
                    // The entry may be a direct dictionary or an indirect reference, so it is
                    // resolved through the host before its shape is tested; testing the raw atom
                    // would miss an action that sits behind a reference.
                    Atom oaAtom = DictAtom["OpenAction"];
                    Atom oaObj = this.Host.Resolve( oaAtom );
                    if ( oaObj != null )
                    {
                        // An action dictionary is told apart from a destination by the presence of
                        // an S key. Anything else that resolves, such as an array or a name, is
                        // read as a destination.
                        if ( oaObj is DictAtom && ( (DictAtom)oaObj )["S"] != null )
                            mEntryOpenAction = GetElement<ActionElement>( "OpenAction", false, ElementFactories.AutodetectFactory );
                        else
                            mEntryOpenAction = GetElement<DestinationElement>( "OpenAction", false, ElementFactories.AutodetectFactory );
                    }
                }

                return mEntryOpenAction;
            }
            set
            {
                // The setter keeps the specific type when it can, so the cached element matches
                // what the getter would build from the same value. Setting null removes the entry
                // and clears the cache.
                if ( value is ActionElement ) { mEntryOpenAction = SetElement<ActionElement>( "OpenAction", false, ElementFactories.AutodetectFactory, value as ActionElement ); }
                else if ( value is DestinationElement ) { mEntryOpenAction = SetElement<DestinationElement>( "OpenAction", false, ElementFactories.AutodetectFactory, value as DestinationElement ); }
                else if ( value != null ) { mEntryOpenAction = SetElement<Element>( "OpenAction", false, ElementFactories.AutodetectFactory, value ); }
                else { mEntryOpenAction = SetElement<Element>( "OpenAction", false, null, null ); }
            }
        }

        /// <summary>
        /// Gets or sets the entry aa.
        /// </summary>
        public DocumentCatalogAdditionalActionsElement EntryAA
        {
            get { if ( mEntryAA == null ) { mEntryAA = GetElement<DocumentCatalogAdditionalActionsElement>( "AA", false, null ); } return mEntryAA; }
            set { mEntryAA = SetElement<DocumentCatalogAdditionalActionsElement>( "AA", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry URI.
        /// </summary>
        public CatalogUriElement EntryURI
        {
            get { if ( mEntryURI == null ) { mEntryURI = GetElement<CatalogUriElement>( "URI", false, null ); } return mEntryURI; }
            set { mEntryURI = SetElement<CatalogUriElement>( "URI", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry acro form.
        /// </summary>
        public InteractiveFormElement EntryAcroForm
        {
            get { if ( mEntryAcroForm == null ) { mEntryAcroForm = GetElement<InteractiveFormElement>( "AcroForm", false, null ); } return mEntryAcroForm; }
            set { mEntryAcroForm = SetElement<InteractiveFormElement>( "AcroForm", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry struct tree root.
        /// </summary>
        public StructureTreeRootElement EntryStructTreeRoot
        {
            get { if ( mEntryStructTreeRoot == null ) { mEntryStructTreeRoot = GetElement<StructureTreeRootElement>( "StructTreeRoot", false, null ); } return mEntryStructTreeRoot; }
            set { mEntryStructTreeRoot = SetElement<StructureTreeRootElement>( "StructTreeRoot", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry mark info.
        /// </summary>
        public MarkInformationElement EntryMarkInfo
        {
            get { if ( mEntryMarkInfo == null ) { mEntryMarkInfo = GetElement<MarkInformationElement>( "MarkInfo", false, null ); } return mEntryMarkInfo; }
            set { mEntryMarkInfo = SetElement<MarkInformationElement>( "MarkInfo", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry lang.
        /// </summary>
        public string EntryLang
        {
            get { return GetString( "Lang" ); }
            set { SetString( "Lang", value ); }
        }

        /// <summary>
        /// Gets or sets the entry spider info.
        /// </summary>
        public WebCaptureInformationElement EntrySpiderInfo
        {
            get { if ( mEntrySpiderInfo == null ) { mEntrySpiderInfo = GetElement<WebCaptureInformationElement>( "SpiderInfo", false, null ); } return mEntrySpiderInfo; }
            set { mEntrySpiderInfo = SetElement<WebCaptureInformationElement>( "SpiderInfo", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry output intents.
        /// </summary>
        public ArrayElement<OutputIntentElement> EntryOutputIntents
        {
            get { if ( mEntryOutputIntents == null ) { mEntryOutputIntents = GetArrayElement<OutputIntentElement>( "OutputIntents", false, false, false, null ); } return mEntryOutputIntents; }
            set { mEntryOutputIntents = SetArrayElement<OutputIntentElement>( "OutputIntents", false, false, false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry piece info.
        /// </summary>
        public Element EntryPieceInfo
        {
            get { if ( mEntryPieceInfo == null ) { mEntryPieceInfo = GetElement<Element>( "PieceInfo", false, null ); } return mEntryPieceInfo; }
            set { mEntryPieceInfo = SetElement<Element>( "PieceInfo", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry optional content.
        /// </summary>
        public OptionalContentPropertiesElement EntryOCProperties
        {
            get { if ( mEntryOCProperties == null ) { mEntryOCProperties = GetElement<OptionalContentPropertiesElement>( "OCProperties", false, null ); } return mEntryOCProperties; }
            set { mEntryOCProperties = SetElement<OptionalContentPropertiesElement>( "OCProperties", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry permissions.
        /// </summary>
        public PermissionsElement EntryPerms
        {
            get { if ( mEntryPerms == null ) { mEntryPerms = GetElement<PermissionsElement>( "Perms", false, null ); } return mEntryPerms; }
            set { mEntryPerms = SetElement<PermissionsElement>( "Perms", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry legal.
        /// </summary>
        public Element EntryLegal
        {
            get { if ( mEntryLegal == null ) { mEntryLegal = GetElement<Element>( "Legal", false, null ); } return mEntryLegal; }
            set { mEntryLegal = SetElement<Element>( "Legal", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry requirements.
        /// </summary>
        public ArrayElement<RequirementElement> EntryRequirements
        {
            get { if ( mEntryRequirements == null ) { mEntryRequirements = GetArrayElement<RequirementElement>( "Requirements", false, false, false, null ); } return mEntryRequirements; }
            set { mEntryRequirements = SetArrayElement<RequirementElement>( "Requirements", false, false, false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry collection.
        /// </summary>
        public CollectionElement EntryCollection
        {
            get { if ( mEntryCollection == null ) { mEntryCollection = GetElement<CollectionElement>( "Collection", false, null ); } return mEntryCollection; }
            set { mEntryCollection = SetElement<CollectionElement>( "Collection", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry needs rendering.
        /// </summary>
        public bool? EntryNeedsRendering
        {
            get { return GetBool( "NeedsRendering" ); }
            set { SetBool( "NeedsRendering", value ); }
        }

        /// <summary>
        /// Gets or sets the entry dss.
        /// </summary>
        public DocumentSecurityStoreElement EntryDSS
        {
            get { if ( mEntryDSS == null ) { mEntryDSS = GetElement<DocumentSecurityStoreElement>( "DSS", false, null ); } return mEntryDSS; }
            set { mEntryDSS = SetElement<DocumentSecurityStoreElement>( "DSS", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry af.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            // Associated files are built through the file specification factory, because a file
            // specification can take more than one form.
            get { if ( mEntryAF == null ) { mEntryAF = GetArrayElement<FileSpecificationElement>( "AF", false, false, false, ElementFactories.FileSpecificationFactory ); } return mEntryAF; }
            set { mEntryAF = SetArrayElement<FileSpecificationElement>( "AF", false, false, false, ElementFactories.FileSpecificationFactory, value ); }
        }

        /// <summary>
        /// Gets or sets the entry d part root.
        /// </summary>
        public DocumentPartRootElement EntryDPartRoot
        {
            get { if ( mEntryDPartRoot == null ) { mEntryDPartRoot = GetElement<DocumentPartRootElement>( "DPartRoot", false, null ); } return mEntryDPartRoot; }
            set { mEntryDPartRoot = SetElement<DocumentPartRootElement>( "DPartRoot", false, null, value ); }
        }

        /// <summary>
        /// Gets or sets the entry fdf.
        /// </summary>
        public FDFElement EntryFDF
        {
            get { if ( mEntryFDF == null ) { mEntryFDF = GetElement<FDFElement>( "FDF", false, null ); } return mEntryFDF; }
            set { mEntryFDF = SetElement<FDFElement>( "FDF", false, null, value ); }
        }

        /// <summary>
        /// Clears all cachable state.
        /// </summary>
        public override void ClearCache()
        {
            // Every backing field must be listed here. A field left out would survive a reload and
            // keep pointing at an element from the old dictionary.
            base.ClearCache();
            mEntryExtensions = null;
            mEntryPages = null;
            mEntryPageLabels = null;
            mEntryNames = null;
            mEntryDests = null;
            mEntryViewerPreferences = null;
            mEntryOutlines = null;
            mEntryThreads = null;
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
    }
}
