/*
 * Wraps a PDF dictionary atom and exposes six of its entries as typed properties. Four are read
 * and written directly through GetString/SetString, while the two array entries are cached in
 * protected fields on first read and dropped again by ClearCache. GetRequiredEntries and
 * GetEntryVersion cover the same six keys. Validate walks the keys in a fixed order, reading each
 * property while ValidationContext is set and recursing into every non-null file specification in
 * the URL array.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Defines the OutputProfilesElement class.
    /// </summary>
    public class OutputProfilesElement : Element
    {
        /// <summary>
        /// Creates a new OutputProfilesElement. The element is not added to the Doc until it is needed.
        /// </summary>
        public OutputProfilesElement()
        {
        }

        /// <summary>
        /// Creates a new OutputProfilesElement encapsulating the supplied Atom.
        /// </summary>
        /// <param name="atom">The atom to encapsulate.</param>
        /// <param name="host">The IndirectObject host of the Element.</param>
        public OutputProfilesElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
        {
            // Assign is the override below, so an atom that is not a DictAtom is rejected here
            // even when the base class would accept it.
            if (!this.Assign(atom, host))
            {
                // Construction fails outright rather than leaving an element with no usable atom.
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Creates a new OutputProfilesElement encapsulating the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to encapsulate.</param>
        public OutputProfilesElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
        {
            if (!this.Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Creates an OutputProfilesElement from a relation. This can be an indirect reference, an action or stream.
        /// </summary>
        /// <param name="relation">The element to construct from.</param>
        /// <param name="options">
        /// If this is CreationOptions.Indirect, the new OutputProfilesElement will be portably created underneath the relation.
        /// </param>
        public OutputProfilesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default matches neither test, so Indirect keeps whatever value the
            // parameterless constructor left.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            // Only relation.Host is used, so a null relation throws NullReferenceException before
            // anything is created.
            this.Create(relation.Host);
        }

        public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
        {
            // The && short-circuits, so the DictAtom test runs only after the base assignment has
            // succeeded.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Clones the element. 
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // The clone is made with the current Indirect flag, so it is indirect exactly when
            // this element is.
            return Clone<OutputProfilesElement>(this, this.Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These six keys are the same ones the property accessors and GetEntryVersion use,
            // added after whatever the base class contributes.
            entries.AddRange(new string[] { am.bkh(-420793029), am.bkh(-420783653), am.bkh(-420783665), am.bkh(-420783812), am.bkh(-420783828), am.bkh(-420783854) });
        }

        /// <summary>
        /// Returns the PDF version the specified entry was introduced.
        /// </summary>
        /// <returns>The PDF version the specified entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version known to the base class takes precedence over the table below.
            if (ver != PDFVersion.Undefined) return ver;
            // All six keys map to PDF10. For any other key, ver is still the Undefined value from
            // the base and is returned as is.
            if (entry == am.bkh(-420793029)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783653)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783665)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783812)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783828)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783854)) ver = PDFVersion.PDF10;
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block, so Finish is called and the
                // context is cleared.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                this.ValidationContext = validation;
                // Each Start names the entry about to be read. Reading a value into an unused
                // local forces its getter to run, and any exception from it goes to the catch
                // below.
                validation.Start(am.bkh(-420793029));
                { string value = this.EntryCheckSum; }
                validation.Start(am.bkh(-420783653));
                {
                    // The getter fills mEntryColorantTable whenever it returns non-null, so the
                    // field used on the next lines is never null in this branch.
                    IList<string> ecttmp = this.EntryColorantTable;
                    if (ecttmp != null)
                    {
                        int count = ecttmp.Count;
                        try
                        {
                            // The context is set on the array only while its items are read. The
                            // finally resets it even if an item read throws.
                            this.mEntryColorantTable.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++) { string value = ecttmp[i]; }
                        }
                        finally
                        {
                            this.mEntryColorantTable.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkh(-420783665));
                { string value = this.EntryICCVersion; }
                validation.Start(am.bkh(-420783812));
                { string value = this.EntryProfileCS; }
                validation.Start(am.bkh(-420783828));
                { string value = this.EntryProfileName; }
                validation.Start(am.bkh(-420783854));
                {
                    ArrayElement<WebAlvetor.ABCpdf11.Elements.FileSpecificationElement> _earruf = this.EntryURLs;
                    if (_earruf != null)
                    {
                        int count = _earruf.Count;
                        try
                        {
                            this.mEntryURLs.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                WebAlvetor.ABCpdf11.Elements.FileSpecificationElement val = _earruf[i];
                                // Null items are skipped, and each file specification is validated
                                // with the same Validation object, so its findings go into the
                                // same report.
                                if (val != null) val.Validate(validation);
                            }
                        }
                        finally
                        {
                            this.mEntryURLs.ValidationContext = null;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception from the entry checks is reported against this element and not
                // rethrown.
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is cleared before Finish, so no entry reads after validation run
                // under a stale context.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// The factory is passed to both the array getter and setter so that URL items come back as
        /// FileSpecificationElement.
        /// </summary>
        static class Factories
        {
            // Element Factories
            internal static Element.Factory FileSpecification = ElementFactories.FileSpecificationFactory;
        }

        /// <summary>
        /// A null cache means the entry has not been read since construction, the last ClearCache,
        /// or a setter that returned null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryColorantTable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryURLs;
        public string EntryCheckSum
        {
            get
            {
                return this.GetString(am.bkh(-420793029));
            }
            set
            {
                this.SetString(am.bkh(-420793029), value);
            }
        }
        public IList<string> EntryColorantTable
        {
            get
            {
                // When the entry is absent and the getter yields null, nothing is cached and the
                // lookup is repeated on every access.
                if (this.mEntryColorantTable == null) this.mEntryColorantTable = this.GetAtomicArrayElement<string>(am.bkh(-420783653), false, AtomicTypes.Names);
                return this.mEntryColorantTable;
            }
            set
            {
                // The current cached array is passed in, and the setter's result becomes the new
                // cache.
                this.mEntryColorantTable = this.SetAtomicArrayElement<string>(am.bkh(-420783653), AtomicTypes.Names, this.mEntryColorantTable, value);
            }
        }
        public string EntryICCVersion
        {
            get
            {
                return this.GetString(am.bkh(-420783665));
            }
            set
            {
                this.SetString(am.bkh(-420783665), value);
            }
        }
        public string EntryProfileCS
        {
            get
            {
                return this.GetString(am.bkh(-420783812));
            }
            set
            {
                this.SetString(am.bkh(-420783812), value);
            }
        }
        public string EntryProfileName
        {
            get
            {
                return this.GetString(am.bkh(-420783828));
            }
            set
            {
                this.SetString(am.bkh(-420783828), value);
            }
        }
        public ArrayElement<FileSpecificationElement> EntryURLs
        {
            get
            {
                // This is lazily cached in the same way as EntryColorantTable. Repeated reads
                // return the same ArrayElement instance until ClearCache or the setter replaces
                // it.
                if (this.mEntryURLs == null) this.mEntryURLs = this.GetArrayElement<FileSpecificationElement>(am.bkh(-420783854), false, false, false, Factories.FileSpecification);
                return this.mEntryURLs;
            }
            set
            {
                this.mEntryURLs = this.SetArrayElement<FileSpecificationElement>(am.bkh(-420783854), false, false, false, Factories.FileSpecification, value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping both caches makes the next getter reread the arrays from the atom.
            this.mEntryColorantTable = null;
            this.mEntryURLs = null;
        }
    }
}
