using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for the Objects type of ElementFactories.ObjectReferenceFactory.
    /// </summary>
    /// <remarks>
    /// This element represents a reference to another page or object.
    /// </remarks>
    public class ObjectReferenceElement : Element
    {
        /// <summary>
        /// ObjectReferenceElement constructor
        /// </summary>
        public ObjectReferenceElement()
        {
        }

        /// <summary>
        /// ObjectReferenceElement constructor
        /// </summary>
        /// <param name="atom">An Atom</param>
        /// <param name="host">Host object</param>
        public ObjectReferenceElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign reports a mismatch by returning false rather than throwing, so this
            // constructor turns a rejected atom into an ArgumentException and never hands back a
            // half-assigned element.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// ObjectReferenceElement constructor
        /// </summary>
        /// <param name="obj">An object</param>
        public ObjectReferenceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// ObjectReferenceElement constructor
        /// </summary>
        /// <param name="relation">A related element</param>
        /// <param name="options">A CreationOptions value</param>
        public ObjectReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            // Indirect must be settled before Create runs so the new object is made direct or
            // indirect as asked; with Default, whatever the parameterless constructor left in
            // place is kept.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an object to the element
        /// </summary>
        /// <param name="atom">An atom</param>
        /// <param name="host">Host object</param>
        /// <returns>True if successful</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so Atom is only checked after the base assignment has
            // succeeded. Any atom that is not a dictionary is rejected, and the constructors then
            // throw.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Override of Clone().
        /// </summary>
        /// <returns>A new element</returns>
        public override object Clone()
        {
            // Passing Indirect makes the copy direct or indirect to match this element.
            return Clone<ObjectReferenceElement>(this, Indirect);
        }

        /// <summary>
        /// EntryType and EntryObj are added to the required keys collected by the base class.
        /// EntryPg is optional and is left out.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            string[] misc = new[] {
                am.bkh(-420760090), am.bkh(-420796923),
            };
            entries.AddRange(misc);
        }

        /// <summary>
        /// Determines the PDF version required for an entry to be
        /// properly used.  Depending on the specified entry other versions,
        /// au-delure the version intended for an entry may require this
        /// entry to be at another version as well.
        /// </summary>
        /// <param name="entry">the entry to check</param>
        /// <returns>A PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries the base class knows about take precedence. Only entries it reports as
            // Unknown fall through to this type's own table.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Unknown) { return ver; }
            if (entry == am.bkh(-420760090)) { return PDFVersion.PDF10; } // EntryType : Required
            if (entry == am.bkh(-420798387)) { return PDFVersion.PDF10; } // EntryPg
            if (entry == am.bkh(-420796923)) { return PDFVersion.PDF10; } // EntryObj : Required
            // Any entry not listed here stays Unknown.
            return ver;
        }

        /// <summary>
        /// Validates the element for subtle issues that might prevent
        /// this element from behaving as expected by the specification.
        /// </summary>
        /// <param name="validation">The validation to run</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the return still passes through finally, so
                // Finish is always paired with Start.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // This is cleared in finally, so it is only non-null while this method runs.
                ValidationContext = validation; // so that we can operate on arrays

                validation.Start(am.bkh(-420760090)); // EntryType                                                                                -
                string entrytype = EntryType;
                // A missing type is reported here. The fixed-value check below skips null, so an
                // absent entry is not reported twice.
                if (entrytype == null) { validation.ReportMissingRequiredEntry(); }

                if (entrytype != am.bkh(-420790398) && entrytype != null) // Check required fixed value
                {
                    validation.ReportIncorrectEntryValue(entrytype);
                }

                validation.Start(am.bkh(-420798387)); // EntryPg                                                                                   -
                PageObjectElement pg = EntryPg;
                if (pg != null)
                {
                    // The page must be an indirect object; a null Ref means it is stored directly
                    // in this dictionary.
                    if (pg.Ref == null && ValidationContext != null) // check if it's an indirect object
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    pg.Validate(validation);
                }

                validation.Start(am.bkh(-420796923)); // EntryObj                                                                                 m
                Element obj = EntryObj;
                if (obj == null) { validation.ReportMissingRequiredEntry(); }
                // Only the presence of the target is required. The target is marked as seen by its
                // Ref and is not validated in depth from here.
                if (obj != null && ValidationContext != null) { ValidationContext.Seen(obj.Ref); }
            }
            catch (Exception e)
            {
                // Any failure while reading entries is reported against this element instead of
                // escaping Validate.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is reset before Finish, even on exceptions, so no later array
                // operation uses a stale validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        #region PDF Entries

        /// <remarks>
        /// May not be null.
        /// The only supported value is PDF 1.0 [Page 386].      
        /// </remarks>
        public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryPg;
        /// <summary>
        /// The wrapper is cached after the first successful read. A null result is not cached, so
        /// an absent entry is looked up again on every access.
        /// </summary>
        public PageObjectElement EntryPg { get { if (mEntryPg == null) { mEntryPg = GetElement<PageObjectElement>(am.bkh(-420798387), true, null); } return mEntryPg; } set { mEntryPg = SetElement<PageObjectElement>(am.bkh(-420798387), true, null, value); } }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryObj;
        /// <summary>
        /// Required
        /// </summary>
        /// <remarks>
        /// May not be null.
        /// </remarks>
        public Element EntryObj { get { if (mEntryObj == null) { mEntryObj = GetElement<Element>(am.bkh(-420796923), false, null); } return mEntryObj; } set { mEntryObj = SetElement<Element>(am.bkh(-420796923), false, null, value); } }

        #endregion

        /// <summary>
        /// ClearCache
        /// </summary>
        public override void ClearCache()
        {
            // Dropping the cached wrappers forces the next read to go back to the dictionary, so
            // edits made directly on it are seen.
            base.ClearCache();
            mEntryPg = null;
            mEntryObj = null;
        }

    }
}
