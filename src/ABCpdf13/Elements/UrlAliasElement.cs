namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// URL Alias
    /// </summary>
    public class UrlAliasElement : Element
    {
        /// <summary>
        /// Create a new UrlAliasElement object without any associated atom or data
        /// interpretation. Call the various Assign methods to set the underlying atom and
        /// data interpretation at a later time.
        /// </summary>
        public UrlAliasElement() { }
        /// <summary>
        /// Create a new UrlAliasElement object from an atom and IndirectObject.
        /// </summary>
        /// <param name="atom">The atom to relate to.</param>
        /// <param name="host">The IndirectObject instance to assign to the new object.</param>
        public UrlAliasElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign can refuse an atom this element cannot interpret; the constructor turns that
            // refusal into an exception.
            if (!Assign(atom, host))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }
        /// <summary>
        /// Create a new UrlAliasElement from an IndirectObject.
        /// </summary>
        /// <param name="obj">The object to relate to.</param>
        public UrlAliasElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }

        /// <summary>
        /// Create a new UrlAliasElement in the specified document.
        /// </summary>
        /// <param name="relation">An element to specify the relation document and direct/indirect linkage.</param>
        /// <param name="options">Creation options.</param>
        public UrlAliasElement(WebAlvetor.ABCpdf13.Elements.Element relation, CreationOptions options = CreationOptions.Default)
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
            // Only a dictionary atom is accepted; the base assignment runs first, and an atom of
            // any other kind makes Assign return false.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }
        /// <summary>
        /// Overridden to return a logical clone of the Element.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<UrlAliasElement>(this, Indirect);
        }

        // -----------------------------------------------------------------------------------
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only U is required; C is optional and its absence is not reported.
            entries.AddRange(new string[] { "U" });
        }
        // -----------------------------------------------------------------------------------
        /// <summary>
        /// Overridden to return an applicable version for an Entry.
        /// </summary>
        /// <param name="entry">The entry to ask about.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; U and C are consulted only when the base
            // returns None.
            PDFVersion lversion = base.GetEntryVersion(entry);
            if (lversion != PDFVersion.None)
                return lversion;
            if (entry == "U") { lversion = PDFVersion.PDF10; }
            if (entry == "C") { lversion = PDFVersion.PDF10; }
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

                validation.Start("U");
                // A missing U is reported, but its content is not checked.
                if (EntryU == null)
                    validation.ReportMissingRequiredEntry();

                validation.Start("C");
                ArrayElement<Element> valueC = EntryC;
                // An absent C is acceptable, so the loop runs only when the array exists; an empty
                // array validates nothing.
                if (valueC != null)
                {
                    int count = valueC.Count;
                    try
                    {
                        // Reading EntryC has filled the mEntryC cache, so mEntryC is the same
                        // array as valueC; its context is cleared in the finally block even if an
                        // item throws.
                        mEntryC.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            Element el = valueC[i];
                            // Null items are skipped rather than reported.
                            if (el != null)
                            {
                                el.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }

                return;
            }
            catch (System.Exception exception)
            {
                // Exceptions are reported against this element and not rethrown, so the caller's
                // walk continues.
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
        /// (Required) The alias for the URL
        /// </summary>
        public string EntryU
        {
            get { return GetString("U"); }
            set { SetString("U", value); }
        }
        /// <summary>
        /// (Optional) The array of elements held in the C entry.
        /// </summary>
        public ArrayElement<Element> EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    // The array is read once and cached until ClearCache or the setter replaces
                    // it; items are typed by the autodetect factory.
                    mEntryC = GetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryC;
            }
            // The setter stores the array it wrote, so the cache never holds a stale value.
            set { mEntryC = SetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        /// <summary>
        /// Cached C entry.
        /// </summary>
        protected ArrayElement<Element> mEntryC;
        /// <summary>
        /// Overridden to clear internal caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached array makes the next read of EntryC interpret the C entry
            // afresh.
            mEntryC = null;
        }
    }
}
