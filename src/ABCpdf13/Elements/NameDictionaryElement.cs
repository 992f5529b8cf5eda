/*
 * Wraps a PDF name dictionary and exposes each of its eleven known keys as a typed name tree node.
 * Each node is read lazily from the underlying dictionary and cached in a protected field; setters
 * write through SetElement and cache what it returns. ClearCache drops every cached node, so the
 * next read goes back to the dictionary. Validate visits the keys in a fixed order inside one
 * validation session, and GetEntryVersion maps each key to the PDF version it belongs to. A small
 * generic debugger view snapshots any collection into an array for display.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// NameDictionaryElement Class
    /// </summary>
    public class NameDictionaryElement : Element
    {
        /// <summary>
        /// Cache for the Dests node. Null means either not yet read or absent from the dictionary,
        /// so while the key is missing every getter call repeats the lookup. The fields below
        /// follow the same rule for their own keys.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<Element> mEntryDests;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<FormXObjectElement> mEntryAP;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<PageObjectElement> mEntryPages;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<PageObjectElement> mEntryTemplates;
        /// <summary>
        /// IDS and URLS share one node type, WebCaptureContentSetElement, and differ only in the
        /// dictionary key they read and write.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<RenditionElement> mEntryRenditions;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StreamElement> mEntryXFAResources;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public NameDictionaryElement()
        {
        }

        /// <summary>
        /// The non-default constructor.
        /// </summary>
        public NameDictionaryElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false when the base class rejects the atom or when the atom is not a
            // DictAtom (see the override below). Either case ends construction with an exception
            // instead of yielding an unusable element.
            if(!Assign(atom, host))
            {
                throw new ArgumentException("Atom cannot be assigned.");
            }
        }

        /// <summary>
        /// The non-default constructor.
        /// </summary>
        public NameDictionaryElement(IndirectObject obj)
            : this()
        {
            // A failed assignment throws, so a constructed instance is never left holding nothing.
            if(!Assign(obj))
            {
                throw new ArgumentException("Object cannot be assigned.");
            }
        }

        /// <summary>
        /// The non-default constructor.
        /// </summary>
        public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only an explicit Indirect or Direct option changes the Indirect flag; Default leaves
            // it as the base class set it.
            if(options == CreationOptions.Indirect) Indirect = true;
            if(options == CreationOptions.Direct) Indirect = false;

            // The new dictionary is created on the relation's host, so relation must not be null.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a PDF atom to this element.
        /// </summary>
        public override Boolean Assign(Atom atom, IndirectObject host)
        {
            // The check short-circuits: base.Assign runs first, and only if it succeeds is the
            // resulting Atom tested for being a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Clone this element.
        /// </summary>
        public override Object Clone()
        {
            // The current Indirect flag is passed along, so the clone keeps this element's direct
            // or indirect form.
            return Clone<NameDictionaryElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the PDF Version associated with a given entry.
        /// </summary>
        public override PDFVersion GetEntryVersion(String entry)
        {
            // A non-zero version from the base class takes precedence over the key table below.
            // Only keys the base class reports as 0 fall through to the switch.
            PDFVersion version = base.GetEntryVersion(entry);
            if(version != 0) return version;

            // An unknown key such as "Foo" matches no case and returns the base value, typically
            // 0.
            switch(entry)
            {
                case "Dests": return PDFVersion.PDF12;
                case "AP": return PDFVersion.PDF13;
                case "JavaScript": return PDFVersion.PDF13;
                case "Pages": return PDFVersion.PDF13;
                case "Templates": return PDFVersion.PDF13;
                case "IDS": return PDFVersion.PDF13;
                case "URLS": return PDFVersion.PDF13;
                case "Renditions": return PDFVersion.PDF15;
                case "EmbeddedFiles": return PDFVersion.PDF14;
                // Two flags are combined with bitwise OR. For "AlternatePresentations" the caller
                // gets PDF14 together with PDF20Deprecated in a single value.
                case "AlternatePresentations": return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
                case "XFAResources": return PDFVersion.PDF17Extension3;
            }

            return version;
        }


        /// <summary>
        /// Validates this element, reporting any issues via the given validation object.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines this element, the method returns early, but the finally block
                // still clears ValidationContext and calls Finish.
                if(!validation.Start(this)) return;
                base.Validate(validation);

                // Set only after base validation and cleared in finally, so it is non-null just
                // while this element's own entries are being checked.
                this.ValidationContext = validation;

                // Each key is announced to the validation object by name before its node is
                // checked. A key whose node is null is still announced, but nothing is validated
                // for it.
                validation.Start("Dests");
                {
                    // Reading through the property triggers the lazy load, so an entry that was
                    // never accessed is fetched from the dictionary here.
                    NameTreeNodeElement<Element> value = EntryDests;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("AP");
                {
                    NameTreeNodeElement<FormXObjectElement> value = EntryAP;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("JavaScript");
                {
                    NameTreeNodeElement<JavaScriptActionElement> value = EntryJavaScript;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("Pages");
                {
                    NameTreeNodeElement<PageObjectElement> value = EntryPages;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("Templates");
                {
                    NameTreeNodeElement<PageObjectElement> value = EntryTemplates;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("IDS");
                {
                    NameTreeNodeElement<WebCaptureContentSetElement> value = EntryIDS;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("URLS");
                {
                    NameTreeNodeElement<WebCaptureContentSetElement> value = EntryURLS;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("EmbeddedFiles");
                {
                    NameTreeNodeElement<FileSpecificationElement> value = EntryEmbeddedFiles;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("AlternatePresentations");
                {
                    NameTreeNodeElement<SlideshowElement> value = EntryAlternatePresentations;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("Renditions");
                {
                    NameTreeNodeElement<RenditionElement> value = EntryRenditions;
                    if(value != null) value.Validate(validation);
                }

                validation.Start("XFAResources");
                {
                    NameTreeNodeElement<StreamElement> value = EntryXFAResources;
                    if(value != null) value.Validate(validation);
                }
            }
            catch(Exception ex)
            {
                // Any exception thrown while loading or validating an entry is reported against
                // this element instead of propagating to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<Element> EntryDests
        {
            get
            {
                // The lookup runs only while the cache is empty. A found node stays cached until
                // ClearCache or the setter replaces it.
                if(mEntryDests == null)
                {
                    // Dests is the only entry here whose loaded node gets a non-null
                    // ElementFactory, NamedDestinationFactory; every other getter sets its factory
                    // to null.
                    mEntryDests = GetElement<NameTreeNodeElement<Element>>("Dests", false, (Element.Factory)null);
                    if(mEntryDests != null) mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
                }
                return mEntryDests;
            }
            set
            {
                // The cache keeps the value that SetElement returns, not necessarily the value
                // passed in, so later reads see what was actually stored.
                mEntryDests = SetElement<NameTreeNodeElement<Element>>("Dests", false, (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<FormXObjectElement> EntryAP
        {
            get
            {
                if(mEntryAP == null)
                {
                    // Same lazy pattern as Dests, except the loaded node has its ElementFactory
                    // cleared to null.
                    mEntryAP = GetElement<NameTreeNodeElement<FormXObjectElement>>("AP", false, (Element.Factory)null);
                    if(mEntryAP != null) mEntryAP.ElementFactory = null;
                }
                return mEntryAP;
            }
            set
            {
                // Write-through setter: the dictionary entry and the cache are updated together.
                mEntryAP = SetElement<NameTreeNodeElement<FormXObjectElement>>("AP", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript
        {
            get
            {
                if(mEntryJavaScript == null)
                {
                    // Loads the JavaScript name tree on first access; if the key is absent, the
                    // field stays null and the next read tries again.
                    mEntryJavaScript = GetElement<NameTreeNodeElement<JavaScriptActionElement>>("JavaScript", false, (Element.Factory)null);
                    if(mEntryJavaScript != null) mEntryJavaScript.ElementFactory = null;
                }
                return mEntryJavaScript;
            }
            set
            {
                mEntryJavaScript = SetElement<NameTreeNodeElement<JavaScriptActionElement>>("JavaScript", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<PageObjectElement> EntryPages
        {
            get
            {
                if(mEntryPages == null)
                {
                    // Pages and Templates both hold PageObjectElement values and are read from
                    // separate keys.
                    mEntryPages = GetElement<NameTreeNodeElement<PageObjectElement>>("Pages", false, (Element.Factory)null);
                    if(mEntryPages != null) mEntryPages.ElementFactory = null;
                }
                return mEntryPages;
            }
            set
            {
                mEntryPages = SetElement<NameTreeNodeElement<PageObjectElement>>("Pages", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<PageObjectElement> EntryTemplates
        {
            get
            {
                if(mEntryTemplates == null)
                {
                    // Loaded the same way as Pages, from the Templates key.
                    mEntryTemplates = GetElement<NameTreeNodeElement<PageObjectElement>>("Templates", false, (Element.Factory)null);
                    if(mEntryTemplates != null) mEntryTemplates.ElementFactory = null;
                }
                return mEntryTemplates;
            }
            set
            {
                mEntryTemplates = SetElement<NameTreeNodeElement<PageObjectElement>>("Templates", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS
        {
            get
            {
                if(mEntryIDS == null)
                {
                    mEntryIDS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("IDS", false, (Element.Factory)null);
                    if(mEntryIDS != null) mEntryIDS.ElementFactory = null;
                }
                return mEntryIDS;
            }
            set
            {
                mEntryIDS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("IDS", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS
        {
            get
            {
                if(mEntryURLS == null)
                {
                    // Same lookup as IDS, but against the URLS key.
                    mEntryURLS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("URLS", false, (Element.Factory)null);
                    if(mEntryURLS != null) mEntryURLS.ElementFactory = null;
                }
                return mEntryURLS;
            }
            set
            {
                mEntryURLS = SetElement<NameTreeNodeElement<WebCaptureContentSetElement>>("URLS", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles
        {
            get
            {
                if(mEntryEmbeddedFiles == null)
                {
                    // EmbeddedFiles nodes hold FileSpecificationElement values; as elsewhere, the
                    // factory is set to null after loading.
                    mEntryEmbeddedFiles = GetElement<NameTreeNodeElement<FileSpecificationElement>>("EmbeddedFiles", false, (Element.Factory)null);
                    if(mEntryEmbeddedFiles != null) mEntryEmbeddedFiles.ElementFactory = null;
                }
                return mEntryEmbeddedFiles;
            }
            set
            {
                mEntryEmbeddedFiles = SetElement<NameTreeNodeElement<FileSpecificationElement>>("EmbeddedFiles", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations
        {
            get
            {
                if(mEntryAlternatePresentations == null)
                {
                    // A missing key leaves the cache null, so Validate and later reads query the
                    // dictionary again.
                    mEntryAlternatePresentations = GetElement<NameTreeNodeElement<SlideshowElement>>("AlternatePresentations", false, (Element.Factory)null);
                    if(mEntryAlternatePresentations != null) mEntryAlternatePresentations.ElementFactory = null;
                }
                return mEntryAlternatePresentations;
            }
            set
            {
                mEntryAlternatePresentations = SetElement<NameTreeNodeElement<SlideshowElement>>("AlternatePresentations", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<RenditionElement> EntryRenditions
        {
            get
            {
                if(mEntryRenditions == null)
                {
                    // Renditions is loaded the same way as the other entries that take no factory.
                    mEntryRenditions = GetElement<NameTreeNodeElement<RenditionElement>>("Renditions", false, (Element.Factory)null);
                    if(mEntryRenditions != null) mEntryRenditions.ElementFactory = null;
                }
                return mEntryRenditions;
            }
            set
            {
                mEntryRenditions = SetElement<NameTreeNodeElement<RenditionElement>>("Renditions", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of an entry.
        /// </summary>
        public NameTreeNodeElement<StreamElement> EntryXFAResources
        {
            get
            {
                if(mEntryXFAResources == null)
                {
                    // XFAResources nodes hold StreamElement values and are fetched from the
                    // dictionary only on first access.
                    mEntryXFAResources = GetElement<NameTreeNodeElement<StreamElement>>("XFAResources", false, (Element.Factory)null);
                    if(mEntryXFAResources != null) mEntryXFAResources.ElementFactory = null;
                }
                return mEntryXFAResources;
            }
            set
            {
                mEntryXFAResources = SetElement<NameTreeNodeElement<StreamElement>>("XFAResources", false,  (Element.Factory)null, value);
            }
        }

        /// <summary>
        /// Clears the cached key/value pairs.
        /// </summary>
        public override void ClearCache()
        {
            // The base cache is cleared first, then each of the eleven typed caches is nulled, so
            // every getter re-reads its key on the next access.
            base.ClearCache();
            mEntryDests = null;
            mEntryAP = null;
            mEntryJavaScript = null;
            mEntryPages = null;
            mEntryTemplates = null;
            mEntryIDS = null;
            mEntryURLS = null;
            mEntryEmbeddedFiles = null;
            mEntryAlternatePresentations = null;
            mEntryRenditions = null;
            mEntryXFAResources = null;
        }
    }

    /// <summary>
    /// Extra collections debugger view
    /// </summary>
    public class NameOrNumberTreeDebugView<TVal>
    {
        /// <summary>
        /// Holds the wrapped collection itself; Items reads from it each time, so the view reflects
        /// its current contents.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.ICollection<TVal> mCollection;

        /// <summary>
        /// non-default constructor
        /// </summary>
        public NameOrNumberTreeDebugView(System.Collections.Generic.ICollection<TVal> collection)
        {
            // A null collection is rejected at construction, so Items never has to handle a
            // missing collection.
            if(collection == null)
            {
                throw new System.ArgumentNullException("Collection may not be null.");
            }
            mCollection = collection;
        }

        /// <summary>
        /// formatted content
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
        public TVal[] Items
        {
            // RootHidden makes the debugger list the array's elements directly in place of an
            // Items node.
            get
            {
                // The array is sized to the current Count and filled from index 0. For example, a
                // collection of 3 values yields a new 3-element array on every read.
                TVal[] items = new TVal[mCollection.Count];
                mCollection.CopyTo(items, 0);
                return items;
            }
        }
    }
}
