namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// User Property Dictionary
    /// </summary>
    public class UserPropertyElement : Element
    {
        /// <summary>
        /// Create a new UserPropertyElement object without any associated atom or data
        /// interpretation. Call the various Assign methods to set the underlying atom and
        /// data interpretation at a later time.
        /// </summary>
        public UserPropertyElement() { }
        /// <summary>
        /// Create a new UserPropertyElement object from an atom and IndirectObject.
        /// </summary>
        /// <param name="atom">The atom to relate to.</param>
        /// <param name="host">The IndirectObject instance to assign to the new object.</param>
        public UserPropertyElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign can refuse an atom this element cannot interpret; the constructor turns that
            // refusal into an exception.
            if (!Assign(atom, host))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }
        /// <summary>
        /// Create a new UserPropertyElement from an IndirectObject.
        /// </summary>
        /// <param name="obj">The object to relate to.</param>
        public UserPropertyElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }

        /// <summary>
        /// Create a new UserPropertyElement in the specified document.
        /// </summary>
        /// <param name="relation">An element to specify the relation document and direct/indirect linkage.</param>
        /// <param name="options">Creation options.</param>
        public UserPropertyElement(WebAlvetor.ABCpdf13.Elements.Element relation, CreationOptions options = CreationOptions.Default)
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
            // Only a dictionary atom is accepted; any other kind makes Assign return false.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }
        /// <summary>
        /// Overridden to return a logical clone of the Element.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<UserPropertyElement>(this, Indirect);
        }

        // -----------------------------------------------------------------------------------
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // N and V are required; F and H stay optional.
            entries.AddRange(new string[] { "N", "V" });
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
            if (entry == "N") { lversion = PDFVersion.PDF10; }
            if (entry == "V") { lversion = PDFVersion.PDF10; }
            if (entry == "F") { lversion = PDFVersion.PDF10; }
            if (entry == "H") { lversion = PDFVersion.PDF10; }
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
                // Finish so the validation stack stays balanced.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("N");
                if (EntryN == null)
                    validation.ReportMissingRequiredEntry();

                validation.Start("V");
                Element valueV = EntryV;
                if (valueV == null)
                    validation.ReportMissingRequiredEntry();
                // V can be any kind of object, so it is not validated as an element; its reference
                // is only recorded as seen, which keeps it from counting as unvisited.
                if (valueV != null && ValidationContext != null)
                    ValidationContext.Seen(valueV.Ref);

                validation.Start("F");
                // F and H are read only so that a failure to interpret them is caught and reported
                // as an exception.
                string valueF = EntryF;

                validation.Start("H");
                bool? valueH = EntryH;

                return;
            }
            catch (System.Exception exception)
            {
                // Exceptions are reported against this element and not rethrown, so the walk
                // continues.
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
        /// (Required) The name to display for this property in the document's viewer
        /// user interface, not null
        /// </summary>
        public string EntryN
        {
            get { return GetString("N"); }
            set { SetString("N", value); }
        }
        /// <summary>
        /// (Required) The value of this property
        /// </summary>
        public Element EntryV
        {
            get
            {
                if (mEntryV == null)
                {
                    // V is read through no factory, as a plain Element, and cached until
                    // ClearCache or the setter replaces it.
                    mEntryV = GetElement<Element>("V", false, null);
                }
                return mEntryV;
            }
            set { mEntryV = SetElement<Element>("V", false, null, value); }
        }
        /// <summary>
        /// (Optional) A string describing the format to use for presenting property values to the user
        /// </summary>
        public string EntryF
        {
            get { return GetString("F"); }
            set { SetString("F", value); }
        }
        /// <summary>
        /// (Optional) A flag indicating whether the property should be hidden from
        /// the user, rather than being displayed in the document's viewer user interface. Default value: false.
        /// </summary>
        public bool? EntryH
        {
            get { return GetBool("H"); }
            set { SetBool("H", value); }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        /// <summary>
        /// (Required) The value of this property
        /// </summary>
        protected Element mEntryV;
        /// <summary>
        /// Overridden to clear internal caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached value makes the next read of EntryV interpret the V entry
            // afresh.
            mEntryV = null;
        }
    }
}
