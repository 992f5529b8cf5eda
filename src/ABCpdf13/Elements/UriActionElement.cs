namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// URI Actions
    /// </summary>
    public class UriActionElement : ActionElement
    {
        /// <summary>
        /// Create a new UriActionElement object without any associated atom or data
        /// interpretation. Call the various Assign methods to set the underlying atom and
        /// data interpretation at a later time.
        /// </summary>
        public UriActionElement() { }
        /// <summary>
        /// Create a new UriActionElement object from an atom and IndirectObject.
        /// </summary>
        /// <param name="atom">The atom to relate to.</param>
        /// <param name="host">The IndirectObject instance to assign to the new object.</param>
        public UriActionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this()
        {
            // Assign can refuse an atom this element cannot interpret; the constructor turns that
            // refusal into an exception so no half-bound element escapes.
            if (!Assign(atom, host))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }
        /// <summary>
        /// Create a new UriActionElement from an IndirectObject.
        /// </summary>
        /// <param name="obj">The object to relate to.</param>
        public UriActionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(ResourceManager.GetString("Arg_AtomNotSupported"));
        }

        /// <summary>
        /// Create a new UriActionElement in the specified document.
        /// </summary>
        /// <param name="relation">An element to specify the relation document and direct/indirect linkage.</param>
        /// <param name="options">Creation options.</param>
        public UriActionElement(WebAlvetor.ABCpdf13.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only an explicit Indirect or Direct choice overrides the Indirect setting; any other
            // option leaves it as it was before Create runs.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Create must come after Indirect is set, since the new atom is made direct or
            // indirect according to that flag in the document of relation.
            Create(relation.Host);
        }

        /// <summary>
        /// Overridden to return a logical clone of the Element.
        /// </summary>
        public override object Clone()
        {
            // The clone keeps the same Indirect setting as this element.
            return Element.Clone<UriActionElement>(this, Indirect);
        }

        // -----------------------------------------------------------------------------------
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base entries come first; S and URI are appended, and IsMap stays optional.
            entries.AddRange(new string[] { "S", "URI" });
        }
        // -----------------------------------------------------------------------------------
        /// <summary>
        /// Overridden to return an applicable version for an Entry.
        /// </summary>
        /// <param name="entry">The entry to ask about.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; the entries of this class are consulted only
            // when the base returns None, and an unknown entry still yields None.
            PDFVersion lversion = base.GetEntryVersion(entry);
            if (lversion != PDFVersion.None)
                return lversion;
            if (entry == "S") { lversion = PDFVersion.PDF10; }
            if (entry == "URI") { lversion = PDFVersion.PDF10; }
            if (entry == "IsMap") { lversion = PDFVersion.PDF10; }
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
                // A false result from Start means this element must not be walked again; Finish
                // still runs in the finally block, so Start and Finish stay paired.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // ValidationContext is set only after the base has validated, and it is cleared in
                // the finally block whether validation ends normally, early or by exception.
                ValidationContext = validation;

                validation.Start("S");
                string valueS = EntryS;
                // A missing S and a wrong S are reported separately, so a null value never also
                // counts as an incorrect value.
                if (valueS == null)
                    validation.ReportMissingRequiredEntry();
                if (valueS != "URI" && valueS != null)
                    validation.ReportIncorrectEntryValue(valueS);

                validation.Start("URI");
                if (EntryURI == null)
                    validation.ReportMissingRequiredEntry();

                validation.Start("IsMap");
                // IsMap is read only so that a failure to interpret it is caught below and
                // reported as an exception.
                bool? valueIsMap = EntryIsMap;

                return;
            }
            catch (System.Exception exception)
            {
                // Any exception is reported against this element rather than thrown, so the
                // validation of sibling elements carries on.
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
        /// (Required) The uniform resource identifier to resolve
        /// </summary>
        public string EntryURI
        {
            get { return GetString("URI"); }
            set { SetString("URI", value); }
        }
        /// <summary>
        /// (Optional) A flag specifying whether to track the mouse posistion when
        /// the URI is resolved. Default value: false
        /// </summary>
        public bool? EntryIsMap
        {
            get { return GetBool("IsMap"); }
            set { SetBool("IsMap", value); }
        }
        /// <summary>
        /// Overridden to clear internal caches.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
