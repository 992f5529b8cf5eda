using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Provides the low-level element wrapper for font subtypes, built-in, TrueType, OpenType, and others.
    /// For additional information refer to ISO 3200-1:2008(E) Section 9.6.
    /// </summary>
    public class FontElement : Element
    {
        #region ** ctor/dtor

        /// <summary>
        /// Initializes a new uninitialized instance.
        /// </summary>
        public FontElement()
        {
            // New font dictionaries default to indirect objects, unless the relation constructor
            // is given the Direct option.
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance with the given assignment values.
        /// </summary>
        /// <param name="atom">An Atom.</param>
        /// <param name="host">An indirect object host.</param>
        public FontElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails when the atom is not a dictionary. The failure becomes an
            // ArgumentException here.
            if (!this.Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Initializes a new instance with the given indirect object.  The
        /// object is checked for correct type, and exception is raised
        /// on mismatch.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public FontElement(IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Initializes a new instance with the containment hierarchy
        /// obtained from given relation, with default or specified creation
        /// options.
        /// </summary>
        /// <param name="relation">An element from a compatible document.</param>
        /// <param name="options">Creation options.</param>
        public FontElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            // The new atom is created in the relation's host document, so the font belongs to the
            // same document as the relation.
            this.Create(relation.Host);
        }

        #endregion

        #region ** Element interface

        /// <summary>
        /// Initializes an element and its containment hierarchy to wrap given atom.
        /// This method will return false, if atom type is incompatible.  If specified
        /// atom is null, then a new atom is created, and all sub structures are initialized
        /// to or created recursively to default values. In this case the host argument
        /// must not be null.
        /// </summary>
        /// <param name="atom">An atom or null</param>
        /// <param name="host">A host or null if atom is not null.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The dictionary check runs only after the base assignment has set this.Atom.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Makes a deep copy of this object and its underlying structures.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the Type key is required at this level. The subtype-specific keys are left to
            // other classes.
            entries.AddRange(new string[] {
                    am.bkh(-420760090),
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion vers = base.GetEntryVersion(entry);
            // A version reported by the base class wins over the local table. Keys unknown here
            // return 0.
            if (vers != 0)
                return vers;
            if (entry == am.bkh(-420760090))
                vers = PDFVersion.PDF10;
            return vers;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The context is set only for the span of this call and is cleared in the finally
                // block.
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string entryType = this.EntryType;
                if (entryType == null)
                    validation.ReportMissingRequiredEntry();
                // A missing type is reported once, as missing, and is not also reported as an
                // incorrect value.
                if (entryType != am.bkh(-420770329) && entryType != null)
                    validation.ReportIncorrectEntryValue(entryType);
            }
            catch (Exception ex)
            {
                // An exception becomes a validation report instead of propagating, and Finish
                // still runs in the finally block.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region ** Entries

        /// <summary>
        /// Required[PDF1.0]. (Required; shall be indirect in a PDF 1.0 file) The type of PDF object that this
        /// dictionary describes; shall be Font for a font dictionary.
        /// </summary>
        public string EntryType
        {
            get { return this.GetName(am.bkh(-420760090)); }
            set { this.SetName(am.bkh(-420760090), value); }
        }
        #endregion

        #region ** Cached Entries
        /// <summary>
        /// Internal.Clears the underlying element's cache.
        /// </summary>
        public override void ClearCache()
        {
            // This class caches no sub-elements, so clearing the base cache is enough.
            base.ClearCache();
        }
        #endregion
    }
}
