namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    /// <summary>
    /// Represents a 'CIDSystemInfo' dictionary entries of which are defined in the PDF reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A dictionary defines the character collection of the CIDFont, whose contents are dependent on the implementation of the conforming reader. This dictionary is referenced from 'CIDFontType0', 'CIDFontType2', and 'CMapStream' dictionaries.' This dictionary shall not be referenced from 'Type0Font' dictionaries.</para>
    /// </remarks>
    public class CIDSystemInfoElement : Element
    {
        #region Internal

        /// <summary>
        /// Create an empty <see cref="CIDSystemInfoElement"/>.
        /// </summary>
        public CIDSystemInfoElement()
        {
        }

        /// <summary>
        /// Create a <see cref="CIDSystemInfoElement"/> given an atom a host (mandatory).
        /// </summary>
        /// <param name="atom">An atom to assign from.</param>
        /// <param name="host">The host document.</param>
        public CIDSystemInfoElement(Atom atom, IndirectObject host) : this()
        {
            // The constructor throws when Assign rejects the atom, for example when it is not a
            // dictionary.
            if (!this.Assign(atom, host))
                throw new ArgumentException(kAssignFromDifferentType);
        }

        /// <summary>
        /// Create a <see cref="CIDSystemInfoElement"/> from an indirect object.
        /// </summary>
        /// <param name="obj">The source indirect object.</param>
        public CIDSystemInfoElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj))
                throw new ArgumentException(kAssignFromObjectOfDiffType);
        }

        /// <summary>
        /// Create a <see cref="CIDSystemInfoElement"/> from a relationship.
        /// </summary>
        /// <param name="relation">An existing element in a hierarchy on which to base the new instance.</param>
        /// <param name="options">Control how the new item is created.</param>
        /// <remarks>Use options to control whether the created instance has a direct or indirect relationship to the given element. The default is indirect.</remarks>
        public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit Indirect or Direct options change the flag. Unlike CIDFontElement, the
            // parameterless constructor here leaves Indirect at the base default.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            this.Create(relation.Host);
        }

        /// <summary>
        /// Assign the Element from an atom in some host document.
        /// </summary>
        /// <param name="atom">The atom (of the correct type) that represents the element on file.</param>
        /// <param name="host">Then host document to which the atom belongs.</param>
        /// <returns>True if assignment was successful.</returns>
        /// <remarks>
        /// <paramref name="atom">atom</paramref> is passed to a substantiator to build the element hierarchy from.  If the element hierarchy can be successfully initialised from the atom, then the assignment is successful. This method will never throw an exception if passed bad data, instead it will return false. Only pass atoms that are present in the host, do not attempt to insert atoms from some other context - if you want to do that you will have to import the atom first.
        /// </remarks>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base assignment must succeed and the atom must be a dictionary, so arrays or scalars
            // are rejected without throwing.
            return base.Assign(atom, host)
                && this.Atom is DictAtom;
        }

        /// <summary>
        /// Copy an element and everything it contains. 
        /// </summary>
        /// <remarks>This is as 'Deep' a clone as you can get. The new element is not tied to any parent.</remarks>
        public override object Clone()
        {
            // The clone keeps whether this element is direct or indirect.
            return Element.Clone<CIDSystemInfoElement>(this, this.Indirect);
        }
        #endregion

        #region Validation

        /// <summary>
        /// Get required entries as indicated by the PDF reference.
        /// </summary>
        /// <param name="entries">The list of required entries (collect them here).</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // All three entries are required, and Validate reports each one separately when it is
            // missing.
            entries.AddRange(new string[] { @"Registry", @"Ordering", @"Supplement" });
        }

        /// <summary>
        /// Find the PDF version in which an entry was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base-class entries win; this table covers only the three CIDSystemInfo keys.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.PDF00)
                return result;

            switch (entry ?? string.Empty)
            {
                case @"Registry": return PDFVersion.PDF10;
                case @"Ordering": return PDFVersion.PDF10;
                case @"Supplement": return PDFVersion.PDF10;
            }

            return result;
        }

        /// <summary>
        /// Validate the element.
        /// </summary>
        /// <param name="validation">Indicate problems here.</param>
        /// <remarks>
        /// This non-static method will check the validity of the element, logging any abnormalities through the `Validation` class.
        /// If any internal elements are invalid, the method will call validation.RegisterFail() to indicate that the element is invalid.  Sub-elements will be validated by calling <see cref="Element.Validate(Validation)"/>.
        /// </remarks>
        /// <seealso cref="Element.Validate(Validation)"/>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines, for example when the element was already validated, the
                // method returns early and Finish still runs in the finally block.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start(@"Registry");
                {
                    string entryRegistry = this.EntryRegistry;
                    if (entryRegistry == null)
                        validation.ReportMissingRequiredEntry();
                }

                validation.Start(@"Ordering");
                {
                    string entryOrdering = this.EntryOrdering;
                    if (entryOrdering == null)
                        validation.ReportMissingRequiredEntry();
                }

                validation.Start(@"Supplement");
                {
                    // Supplement is read as an integer; a missing value and a value that does not
                    // read as a number both come back null and are reported as missing.
                    int? entrySupplement = this.EntrySupplement;
                    if (entrySupplement == null)
                        validation.ReportMissingRequiredEntry();
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged against this dictionary so that validation of the parent
                // font can continue.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is reset before Finish so the element is not left bound to a
                // completed validation.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Element Entries

        /// <summary>
        /// Entry 'Registry'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) A string identifying an issuer of character collections.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public string EntryRegistry
        {
            get { return this.GetString(@"Registry"); }
            set { this.SetString(@"Registry", value); }
        }

        /// <summary>
        /// Entry 'Ordering'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) A string that uniquely names a character collection issued by a specific registry.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public string EntryOrdering
        {
            get { return this.GetString(@"Ordering"); }
            set { this.SetString(@"Ordering", value); }
        }

        /// <summary>
        /// Entry 'Supplement'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) The supplement number of the character collection. An original character collection has number 0. Each time additional CIDs are assigned in a character collection, either by adding more characters or by adding new relationships among CIDs, the supplement number shall be increased
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public int? EntrySupplement
        {
            get { return this.GetNum(@"Supplement"); }
            set { this.SetNum(@"Supplement", value); }
        }
        #endregion

        #region Internal fields and properties

        /// <summary>
        /// Clear all cached entries.
        /// </summary>
        /// <remarks>
        /// This is an internal method with no public use.  Elements may cache their entries in member fields.  It is only necessary to call ClearCache() if you modify objects in an abnormal way outside of the object model.
        /// Most use of the API are read-only, and will neither require caching, nor any need to call this method.
        /// </remarks>
        public override void ClearCache()
        {
            // There are no cached entry fields here because every entry is read directly from the
            // dictionary each time.
            base.ClearCache();
        }
        #endregion
    }
}
