namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Usage application entry, for describing associated External Application
    /// </summary>
    public class UsageApplicationElement : Element
    {
        /// <summary>
        /// Create a new UsageApplicationElement object without any associated atom or data
        /// interpretation. Call the various Assign methods to set the underlying atom and
        /// data interpretation at a later time.
        /// </summary>
        public UsageApplicationElement() { }
        /// <summary>
        /// Create a new UsageApplicationElement object from an atom and IndirectObject.
        /// </summary>
        /// <param name="atom">The atom to relate to.</param>
        /// <param name="host">The IndirectObject instance to assign to the new object.</param>
        public UsageApplicationElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign can refuse an atom this element cannot interpret; the constructor turns that
            // refusal into an exception.
            if (!Assign(atom, host))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }
        /// <summary>
        /// Create a new UsageApplicationElement from an IndirectObject.
        /// </summary>
        /// <param name="obj">The object to relate to.</param>
        public UsageApplicationElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }

        /// <summary>
        /// Create a new UsageApplicationElement in the specified document.
        /// </summary>
        /// <param name="relation">An element to specify the relation document and direct/indirect linkage.</param>
        /// <param name="options">Creation options.</param>
        public UsageApplicationElement(WebAlvetor.ABCpdf13.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only an explicit Indirect or Direct choice overrides the Indirect setting; it must
            // be set before Create so the new atom gets the chosen linkage.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Element specific assignment, so specialized attributes may be observed.
        /// </summary>
        public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
        {
            // Only a dictionary atom is accepted; any other kind of atom makes Assign return false
            // even when the base assignment succeeds.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }
        /// <summary>
        /// Overridden to return a logical clone of the Element.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<UsageApplicationElement>(this, Indirect);
        }

        // -----------------------------------------------------------------------------------
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Event and Category are required; OCGs stays optional.
            entries.AddRange(new string[] { "Event", "Category" });
        }
        // -----------------------------------------------------------------------------------
        /// <summary>
        /// Overridden to return an applicable version for an Entry.
        /// </summary>
        /// <param name="entry">The entry to ask about.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; the entries here are consulted only when the
            // base returns None.
            PDFVersion lversion = base.GetEntryVersion(entry);
            if (lversion != PDFVersion.None)
                return lversion;
            if (entry == "Event") { lversion = PDFVersion.PDF10; }
            if (entry == "OCGs") { lversion = PDFVersion.PDF10; }
            if (entry == "Category") { lversion = PDFVersion.PDF10; }
            return lversion;
        }
        // -----------------------------------------------------------------------------------
        /// <summary>
        /// Overridden to validate the Element against PDF specifications.
        /// </summary>
        /// <param name="validation">Validation delegate.</param>
        public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation)
        {
            try
            {
                // When Start returns false the walk stops here, but the finally block still calls
                // Finish so Start and Finish stay paired.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Event");
                string valueEvent = EntryEvent;
                // Event must be one of View, Print or Export; a missing Event is reported once as
                // missing and never also as incorrect.
                if (valueEvent == null)
                    validation.ReportMissingRequiredEntry();
                if (valueEvent != "View" && valueEvent != "Print" && valueEvent != "Export"
                    && valueEvent != null)
                    validation.ReportIncorrectEntryValue(valueEvent);

                validation.Start("OCGs");
                ArrayElement<OptionalContentGroupElement> valueOCGs = EntryOCGs;
                // An absent OCGs array is acceptable, and null items inside it are skipped.
                if (valueOCGs != null)
                {
                    int count = valueOCGs.Count;
                    try
                    {
                        // Reading EntryOCGs has filled the mEntryOCGs cache, so this sets the
                        // context on the same array; it is cleared in the finally block even if an
                        // item throws.
                        mEntryOCGs.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            OptionalContentGroupElement el = valueOCGs[i];
                            if (el != null)
                            {
                                el.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOCGs.ValidationContext = null;
                    }
                }

                validation.Start("Category");
                System.Collections.Generic.IList<string> valueCategory = EntryCategory;
                // A missing Category is reported, and the array is walked only when it exists.
                if (valueCategory == null)
                    validation.ReportMissingRequiredEntry();
                if (valueCategory != null)
                {
                    int count = valueCategory.Count;
                    try
                    {
                        // Reading EntryCategory has filled mEntryCategory, so the context goes on
                        // the array just read; each name is read so that a failure to interpret it
                        // surfaces as an exception.
                        mEntryCategory.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            string el = valueCategory[i];
                        }
                    }
                    finally
                    {
                        mEntryCategory.ValidationContext = null;
                    }
                }

                return;
            }
            catch (System.Exception exception)
            {
                // Exceptions are reported against this element and not rethrown, so validation of
                // the rest of the document continues.
                validation.ReportException(this, exception);
                return;
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (Required) The events to which this usage application will apply.
        /// </summary>
        public string EntryEvent
        {
            // Event is held as a PDF name, not a string, so it is read and written with the name
            // accessors.
            get { return GetName("Event"); }
            set { SetName("Event", value); }
        }
        /// <summary>
        /// (Optional) An array of optional content groups whose states should be
        /// altered in response to the event specified by the Event entry
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs
        {
            get
            {
                if (mEntryOCGs == null)
                {
                    // The array is read once and cached until ClearCache or the setter replaces
                    // it.
                    mEntryOCGs = GetArrayElement<OptionalContentGroupElement>("OCGs", false, false, false, null);
                }
                return mEntryOCGs;
            }
            set { mEntryOCGs = SetArrayElement<OptionalContentGroupElement>("OCGs", false, false, false, null, value); }
        }
        /// <summary>
        /// (Required) The categories of usage information returned by the external application, not null
        /// </summary>
        public System.Collections.Generic.IList<string> EntryCategory
        {
            get
            {
                if (mEntryCategory == null)
                {
                    // Category is an array of PDF names, read once and cached until ClearCache or
                    // the setter replaces it.
                    mEntryCategory = GetAtomicArrayElement<string>("Category", false, WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Names);
                }
                return mEntryCategory;
            }
            set
            {
                // The current cache is passed in along with the new value, and the array that was
                // written becomes the new cache.
                mEntryCategory = SetAtomicArrayElement<string>("Category", WebAlvetor.ABCpdf13.Atoms.AtomicTypes.Names, mEntryCategory, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        /// <summary>
        /// Cached OCGs entry.
        /// </summary>
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        /// <summary>
        /// Cached Category entry.
        /// </summary>
        protected AtomicArrayElement<string> mEntryCategory;
        /// <summary>
        /// Overridden to clear internal caches.
        /// </summary>
        public override void ClearCache()
        {
            // Both cached arrays are dropped, so the next reads interpret the OCGs and Category
            // entries afresh.
            base.ClearCache();
            mEntryOCGs = null;
            mEntryCategory = null;
        }
    }
}
