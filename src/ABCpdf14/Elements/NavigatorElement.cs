using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Represents an <c>Navigator element object reference</c> (p. 92).
    /// </summary>
    public class NavigatorElement : Element
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <c>NavigatorElement</c> instance.
        /// </summary>
        public NavigatorElement()
        {
            // Navigator dictionaries default to being written as indirect objects; the creation
            // constructor can override this through its options.
            this.Indirect = true;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="atom">The atom this element uses.</param>
        /// <param name="host">The indirect object containing this element.</param>
        public NavigatorElement(Atom atom, Objects.IndirectObject host)
            : this()
        {
            // Assign fails when the atom is not a dictionary, so a wrapper is never built around
            // the wrong kind of object.
            if (!this.Assign(atom, host)) { throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.LanguageSupport.kill(-420744256)); }
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="obj">The indirect object containing this element.</param>
        public NavigatorElement(Objects.IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.LanguageSupport.kill(-420744436)); }
        }

        /// <summary>
        /// Creation Constructor.
        /// </summary>
        /// <param name="relation">An object with the correct relation to the target.</param>
        /// <param name="options">Creation options.</param>
        public NavigatorElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default options leave the indirect setting from the parameterless constructor
            // unchanged; only an explicit Indirect or Direct choice alters it.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            // The new dictionary is created in the same document host as the relation element, so
            // relation must not be null.
            this.Create(relation.Host);
        }

        #endregion

        #region Copy & Ass

        /// <summary>
        /// Copy to ourselves. Our underlying atom is set to <paramref name="atom"/>.
        /// This assumes the compat checks have already been performed.
        /// </summary>
        /// <param name="atom">The atom to link.</param>
        /// <param name="host">The indirect object containing this element.</param>
        /// <returns><c>true</c>, if the operation succeeded; <c>false</c>, otherwise.</returns>
        public override bool Assign(Atom atom, Objects.IndirectObject host)
        {
            // Both conditions must hold: the base link must succeed and the atom must be a
            // dictionary, otherwise the element is rejected.
            return base.Assign(atom, host) &&
                (this.Atom is DictAtom);
        }

        /// <summary>
        /// Creates a new element, and initializes them with ourselves'
        /// content.
        /// </summary>
        /// <returns>The new element.</returns>
        public override object Clone()
        {
            // Cloning keeps the current indirect setting, so a direct navigator clones as direct.
            return Clone<NavigatorElement>(this, Indirect);
        }

        #endregion

        #region Required Entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These names extend whatever the base class requires; Desc, Category, Version,
            // LoadType, Icon, Locale, Strings and InitialFields stay optional.
            entries.AddRange(new string[]
            {
				"SWF",
				"Name",
				"ID",
				"APIVersion",
				"Resources",
				"Layout",
            });
        }

        #endregion

        #region Key Version Information

        /// <summary>
        /// Retrieves the PDF version at which the given dictionary entry was added. If the element has no such entry or the
        /// PDF version is not important, <c>None</c> is returned.
        /// </summary>
        /// <param name="entry">The dictionary entry.</param>
        /// <returns>The PDF version at which the given dictionary entry was added.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version known to the base class takes precedence over the table below.
            if (version != PDFVersion.None) { return version; }
            switch (entry)
            {
                // Type and Layout are listed at PDF 2.0 while every other navigator entry dates
                // from the 1.7 extension level 3.
                case "Type": return PDFVersion.PDF20;
                case "SWF": return PDFVersion.PDF17Extension3;
                case "Name": return PDFVersion.PDF17Extension3;
                case "Desc": return PDFVersion.PDF17Extension3;
                case "Category": return PDFVersion.PDF17Extension3;
                case "ID": return PDFVersion.PDF17Extension3;
                case "Version": return PDFVersion.PDF17Extension3;
                case "APIVersion": return PDFVersion.PDF17Extension3;
                case "LoadType": return PDFVersion.PDF17Extension3;
                case "Icon": return PDFVersion.PDF17Extension3;
                case "Locale": return PDFVersion.PDF17Extension3;
                case "Strings": return PDFVersion.PDF17Extension3;
                case "InitialFields": return PDFVersion.PDF17Extension3;
                case "Resources": return PDFVersion.PDF17Extension3;
                case "Layout": return PDFVersion.PDF20;
            }
            return PDFVersion.None;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Implements validation.
        /// </summary>
        /// <param name="validation">Validation methods.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // The context is set only after the base validation, and the finally block clears
                // it even when an exception is reported.
                this.ValidationContext = validation;

                //discover if we have an incorrect Type entry
                validation.Start("Type");
                switch (this.EntryType)
                {
                    case "Navigator": { break; }
                    //null indicates no type entry
                    case null: { break; }
                    //anything else is wrong
                    default: { validation.ReportIncorrectEntryValue(this.EntryType); break; }
                }

                //discover presence of required SWF values
                validation.Start("SWF");
                if (this.EntrySWF == null) validation.ReportMissingRequiredEntry();

                //discover presence of required Name values
                validation.Start("Name");
                if (this.EntryName == null) validation.ReportMissingRequiredEntry();

                //parse optional Desc values
                validation.Start("Desc");
                // Reading an optional entry is enough to validate it, since any parse problem is
                // raised through the active validation context.
                _ = this.EntryDesc;

                //parse optional Category values
                validation.Start("Category");
                _ = this.EntryCategory;

                //discover presence of required ID values
                validation.Start("ID");
                if (this.EntryID == null) validation.ReportMissingRequiredEntry();

                //parse optional Version values
                validation.Start("Version");
                _ = this.EntryVersion;

                //discover presence of required APIVersion values
                validation.Start("APIVersion");
                if (this.EntryAPIVersion == null) validation.ReportMissingRequiredEntry();

                //discover if we have an incorrect LoadType entry
                validation.Start("LoadType");
                // LoadType is a name, and only the two listed values or an absent entry pass.
                switch (this.EntryLoadType)
                {
                    case "Asynchronous": { break; }
                    case "Synchronous": { break; }
                    //null is allowed
                    case null: { break; }
                    //anything else is wrong
                    default: { validation.ReportIncorrectEntryValue(this.EntryLoadType); break; }
                }

                //parse optional Icon values
                validation.Start("Icon");
                _ = this.EntryIcon;

                //parse optional Locale values
                validation.Start("Locale");
                _ = this.EntryLocale;

                //parse optional Strings values
                validation.Start("Strings");
                NameTreeNodeElement<Element> eStrings = this.EntryStrings;
                if (eStrings != null) eStrings.Validate(validation);

                //parse optional InitialFields values
                validation.Start("InitialFields");
                CollectionSchemaElement eInitialFields = this.EntryInitialFields;
                if (eInitialFields != null) eInitialFields.Validate(validation);

                //discover presence of required Resources values
                validation.Start("Resources");
                NameTreeNodeElement<StreamElement> eResources = this.EntryResources;
                // A missing Resources tree is reported, and a present one is validated in turn, so
                // both checks run independently.
                if (eResources == null) validation.ReportMissingRequiredEntry();
                if (eResources != null) eResources.Validate(validation);

                //discover presence of required Layout values
                validation.Start("Layout");
                IList<string> eLayout = this.EntryLayout;
                if (eLayout == null) validation.ReportMissingRequiredEntry();
                if (eLayout != null)
                {
                    int c = eLayout.Count;
                    try
                    {
                        // The Layout array gets the validation context only while its items are
                        // read, so each read reports bad entries against this element.
                        this.mEntryLayout.ValidationContext = ValidationContext;
                        for (int i = 0; i < c; i++)
                        {
                            // The item is discarded; reading it is what triggers parsing and
                            // reporting of malformed names.
                            var item = eLayout[i];
                        }
                    }
                    finally { this.mEntryLayout.ValidationContext = null; }
                }
            }
            catch (Exception e)
            {
                // Any exception is turned into a validation report instead of escaping, so one bad
                // entry does not abort validation of the document.
                validation.ReportException(this, e);
            }
            finally
            {
                this.ValidationContext = null;
                // Finish is always paired with Start, including when Start returned false and the
                // method returned early.
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        #region Type
        /// <summary>Type that is always Navigator</summary>
        public string EntryType
        {
            get { return this.GetName(am.kill(-420760090)); }
            set { this.SetName(am.kill(-420760090), value); }
        }
        #endregion

        #region SWF
        /// <summary>SWF portfolio to which this navigator element belongs</summary>
        public string EntrySWF
        {
            get { return this.GetString(am.kill(-420743086)); }
            set { this.SetString(am.kill(-420743086), value); }
        }
        #endregion

        #region Name
        /// <summary>User name for this element</summary>
        public string EntryName
        {
            get { return this.GetString(am.kill(-420805212)); }
            set { this.SetString(am.kill(-420805212), value); }
        }
        #endregion

        #region Desc
        /// <summary>User description for this element</summary>
        public string EntryDesc
        {
            get { return this.GetString(am.kill(-420745454)); }
            set { this.SetString(am.kill(-420745454), value); }
        }
        #endregion

        #region Category
        /// <summary>Category to which the element belongs</summary>
        public string EntryCategory
        {
            get { return this.GetString(am.kill(-420796693)); }
            set { this.SetString(am.kill(-420796693), value); }
        }
        #endregion

        #region ID
        /// <summary>ID used internally by the application</summary>
        public string EntryID
        {
            get { return this.GetString(am.kill(-420805436)); }
            set { this.SetString(am.kill(-420805436), value); }
        }
        #endregion

        #region Version
        /// <summary>Version of the SWF file to which this element belongs</summary>
        public string EntryVersion
        {
            get { return this.GetString(am.kill(-420746712)); }
            set { this.SetString(am.kill(-420746712), value); }
        }
        #endregion

        #region APIVersion
        /// <summary>Version of the API that is required</summary>
        public string EntryAPIVersion
        {
            get { return this.GetString(am.kill(-420796785)); }
            set { this.SetString(am.kill(-420796785), value); }
        }
        #endregion

        #region LoadType
        /// <summary>Type of loading desired</summary>
        public string EntryLoadType
        {
            get { return this.GetName(am.kill(-420796710)); }
            set { this.SetName(am.kill(-420796710), value); }
        }
        #endregion

        #region Icon
        /// <summary>Icon type for this element</summary>
        public string EntryIcon
        {
            get { return this.GetString(am.kill(-420796676)); }
            set { this.SetString(am.kill(-420796676), value); }
        }
        #endregion

        #region Locale
        /// <summary>Locale in the form "en-us" used to resolve strings</summary>
        public string EntryLocale
        {
            get { return this.GetString(am.kill(-420796729)); }
            set { this.SetString(am.kill(-420796729), value); }
        }
        #endregion

        #region Strings
        /// <summary>Localization strings</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<Element> mEntryStrings;
        /// <summary>Localization strings</summary>
        public NameTreeNodeElement<Element> EntryStrings
        {
            get
            {
                if (this.mEntryStrings == null)
                {
                    this.mEntryStrings = this.GetElement<NameTreeNodeElement<Element>>(am.kill(-420796715), true, null);
                    // Clearing the factory makes the tree build its values with its own default
                    // rules rather than an inherited factory.
                    if (this.mEntryStrings != null) { this.mEntryStrings.ElementFactory = null; }
                }
                return this.mEntryStrings;
            }
            set { this.mEntryStrings = this.SetElement<NameTreeNodeElement<Element>>(am.kill(-420796715), true, null, value); }
        }
        #endregion

        #region InitialFields
        /// <summary>Initial Fields values</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSchemaElement mEntryInitialFields;
        /// <summary>Initial Fields values</summary>
        public CollectionSchemaElement EntryInitialFields
        {
            get
            {
                if (this.mEntryInitialFields == null)
                {
                    this.mEntryInitialFields = this.GetElement<CollectionSchemaElement>(am.kill(-420796880), false, null);
                }
                return this.mEntryInitialFields;
            }
            set { this.mEntryInitialFields = this.SetElement<CollectionSchemaElement>(am.kill(-420796880), false, null, value); }
        }
        #endregion

        #region Resources
        /// <summary>Resources portable collection</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StreamElement> mEntryResources;
        /// <summary>Resources portable collection</summary>
        public NameTreeNodeElement<StreamElement> EntryResources
        {
            get
            {
                if (this.mEntryResources == null)
                {
                    this.mEntryResources = this.GetElement<NameTreeNodeElement<StreamElement>>(am.kill(-420760626), true, null);
                    if (this.mEntryResources != null) { this.mEntryResources.ElementFactory = null; }
                }
                return this.mEntryResources;
            }
            set { this.mEntryResources = this.SetElement<NameTreeNodeElement<StreamElement>>(am.kill(-420760626), true, null, value); }
        }
        #endregion

        #region Layout
        /// <summary>Paths used to access the root of the portfolio</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryLayout;
        /// <summary>Paths used to access the root of the portfolio</summary>
        public IList<string> EntryLayout
        {
            get
            {
                // The array is cached on first read; ClearCache must reset it so later reads see
                // changes to the underlying dictionary.
                if (this.mEntryLayout == null) { this.mEntryLayout = this.GetAtomicArrayElement<string>(am.kill(-420747097), true, AtomicTypes.Names); }
                return this.mEntryLayout;
            }
            // The current cached array is passed in so the setter can replace or reuse it.
            set { this.mEntryLayout = this.SetAtomicArrayElement<string>(am.kill(-420747097), AtomicTypes.Names, this.mEntryLayout, value); }
        }
        #endregion

        #endregion

        /// <summary>
        /// Preprocess an element (clear cache).
        /// </summary>
        public override void ClearCache()
        {
            // Every cached wrapper must be dropped here; otherwise reads would return stale
            // objects after the dictionary changes.
            base.ClearCache();
            this.mEntryStrings = null;
            this.mEntryInitialFields = null;
            this.mEntryResources = null;
            this.mEntryLayout = null;
        }
    }
}
