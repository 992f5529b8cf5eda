using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for the Objects type of ElementFactories.OpiFactory.
    /// </summary>
    public class OpiElement : Element
    {
        /// <summary>
        /// OpiElement constructor
        /// </summary>
        public OpiElement()
        {
        }

        /// <summary>
        /// OpiElement constructor
        /// </summary>
        /// <param name="atom">An Atom</param>
        /// <param name="host">Host object</param>
        public OpiElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                // Assign returns false on a non-dictionary atom; this constructor converts that
                // into an exception.
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// OpiElement constructor
        /// </summary>
        /// <param name="obj">An object</param>
        public OpiElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// OpiElement constructor
        /// </summary>
        /// <param name="relation">A related element</param>
        /// <param name="options">A CreationOptions value</param>
        public OpiElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            // Indirect is set before Create so the new dictionary is made direct or indirect as
            // requested.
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
            // Assignment only succeeds when the base call succeeds and the atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Override of Clone().
        /// </summary>
        /// <returns>A new element</returns>
        public override object Clone()
        {
            return Clone<OpiElement>(this, Indirect);
        }

        /// <summary>
        /// Only EntryVersion is added to the required keys; EntryType is optional for this
        /// dictionary.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            string[] misc = new[] {
                am.bkh(-420746712),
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
            // Entries known to the base class are answered first; only Unknown entries fall
            // through to this table.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Unknown) { return ver; }
            if (entry == am.bkh(-420760090)) { return PDFVersion.PDF10; } // EntryType
            if (entry == am.bkh(-420746712)) { return PDFVersion.PDF10; } // EntryVersion : Required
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
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation; // so that we can operate on arrays

                validation.Start(am.bkh(-420760090)); // EntryType                                                                                -
                string entrytype = EntryType;
                // Unlike the other wrappers, a missing type is not reported here because the entry
                // is optional. Only a present value that differs from the fixed name is flagged.
                if (entrytype != am.bkh(-420795699) && entrytype != null) // Check required fixed value
                {
                    validation.ReportIncorrectEntryValue(entrytype);
                }

                validation.Start(am.bkh(-420746712)); // EntryVersion                                                                              m
                // Only the presence of the version number is checked; its value is not compared
                // with anything.
                if (EntryVersion == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown while reading entries are reported against this element
                // instead of being propagated.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        #region PDF Entries

        /// <remarks>
        /// The only supported value is OPI 1.6 [Page 820,823].
        /// </remarks>
        public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
        /// <summary>
        /// Required
        /// </summary>
        /// <remarks>
        /// May not be null.
        /// </remarks>
        public double? EntryVersion { get { return GetReal(am.bkh(-420746712)); } set { SetReal(am.bkh(-420746712), value); } }

        #endregion

        /// <summary>
        /// ClearCache
        /// </summary>
        public override void ClearCache()
        {
            // This type holds no cached wrappers of its own, so only the base cache is cleared.
            base.ClearCache();
        }

    }
}
