namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// User Properties Attributes Dictionary
    /// </summary>
    public class UserPropertiesAttributesElement : AttributesElement
    {
        /// <summary>
        /// Create a new UserPropertiesAttributesElement object without any associated atom or data
        /// interpretation. Call the various Assign methods to set the underlying atom and
        /// data interpretation at a later time.
        /// </summary>
        public UserPropertiesAttributesElement() { }
        /// <summary>
        /// Create a new UserPropertiesAttributesElement object from an atom and IndirectObject.
        /// </summary>
        /// <param name="atom">The atom to relate to.</param>
        /// <param name="host">The IndirectObject instance to assign to the new object.</param>
        public UserPropertiesAttributesElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign can refuse an atom this element cannot interpret; the constructor turns that
            // refusal into an exception.
            if (!Assign(atom, host))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }
        /// <summary>
        /// Create a new UserPropertiesAttributesElement from an IndirectObject.
        /// </summary>
        /// <param name="obj">The object to relate to.</param>
        public UserPropertiesAttributesElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }

        /// <summary>
        /// Create a new UserPropertiesAttributesElement in the specified document.
        /// </summary>
        /// <param name="relation">An element to specify the relation document and direct/indirect linkage.</param>
        /// <param name="options">Creation options.</param>
        public UserPropertiesAttributesElement(WebAlvetor.ABCpdf13.Elements.Element relation, CreationOptions options = CreationOptions.Default)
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
        /// Overridden to return a logical clone of the Element.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<UserPropertiesAttributesElement>(this, Indirect);
        }

        // -----------------------------------------------------------------------------------
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // O and P are added after the entries the base class requires.
            entries.AddRange(new string[] { "O", "P" });
        }
        // -----------------------------------------------------------------------------------
        /// <summary>
        /// Overridden to return an applicable version for an Entry.
        /// </summary>
        /// <param name="entry">The entry to ask about.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; O and P are consulted only when the base
            // returns None.
            PDFVersion lversion = base.GetEntryVersion(entry);
            if (lversion != PDFVersion.None)
                return lversion;
            if (entry == "O") { lversion = PDFVersion.PDF10; }
            if (entry == "P") { lversion = PDFVersion.PDF10; }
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

                validation.Start("O");
                string valueO = EntryO;
                if (valueO == null)
                    validation.ReportMissingRequiredEntry();
                // O must be User; a missing O is reported once as missing and never also as an
                // incorrect value.
                if (valueO != "User" && valueO != null)
                    validation.ReportIncorrectEntryValue(valueO);

                validation.Start("P");
                ArrayElement<UserPropertyElement> valueP = EntryP;
                // P is required, so a missing array is reported; an empty array passes, since only
                // null is checked.
                if (valueP == null)
                    validation.ReportMissingRequiredEntry();
                if (valueP != null)
                {
                    int count = valueP.Count;
                    try
                    {
                        // Reading EntryP has filled mEntryP, so the context goes on the array just
                        // read; it is cleared in the finally block even if an item throws.
                        mEntryP.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            UserPropertyElement el = valueP[i];
                            // Null items are skipped; each property present validates its own
                            // entries.
                            if (el != null)
                            {
                                el.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryP.ValidationContext = null;
                    }
                }

                return;
            }
            catch (System.Exception exception)
            {
                // Exceptions are reported against this element and not rethrown, so sibling
                // elements are still validated.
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
        /// (Required) An array of dictionaries, one for each user property. Not null
        /// </summary>
        public ArrayElement<UserPropertyElement> EntryP
        {
            get
            {
                if (mEntryP == null)
                {
                    // The array is read once and cached until ClearCache or the setter replaces
                    // it.
                    mEntryP = GetArrayElement<UserPropertyElement>("P", false, false, false, null);
                }
                return mEntryP;
            }
            set { mEntryP = SetArrayElement<UserPropertyElement>("P", false, false, false, null, value); }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        /// <summary>
        /// (Required) An array of dictionaries, one for each user property. Not null
        /// </summary>
        protected ArrayElement<UserPropertyElement> mEntryP;
        /// <summary>
        /// Overridden to clear internal caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached array makes the next read of EntryP interpret the P entry
            // afresh.
            mEntryP = null;
        }
    }
}
