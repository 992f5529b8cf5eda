using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for the Objects type of ElementFactories.OpiVersionFactory.
    /// </summary>
    public class OpiVersionElement : Element
    {
        /// <summary>
        /// OpiVersionElement constructor
        /// </summary>
        public OpiVersionElement()
        {
        }

        /// <summary>
        /// OpiVersionElement constructor
        /// </summary>
        /// <param name="atom">An Atom</param>
        /// <param name="host">Host object</param>
        public OpiVersionElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// OpiVersionElement constructor
        /// </summary>
        /// <param name="obj">An object</param>
        public OpiVersionElement(IndirectObject obj) : this()
        {
            // A rejected object leads to an ArgumentException, so callers never receive an
            // unassigned wrapper.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// OpiVersionElement constructor
        /// </summary>
        /// <param name="relation">A related element</param>
        /// <param name="options">A CreationOptions value</param>
        public OpiVersionElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            // Indirect is fixed before Create so the new dictionary is made as requested.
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
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Override of Clone().
        /// </summary>
        /// <returns>A new element</returns>
        public override object Clone()
        {
            return Clone<OpiVersionElement>(this, Indirect);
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
            // This type adds no required entries, so both version sub-dictionaries are optional.
            // Entries known to the base class take precedence over the table below.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Unknown) { return ver; }
            // Both the 1.3 and the 2.0 sub-dictionaries report PDF 1.2.
            if (entry == am.bkh(-420793275)) { return PDFVersion.PDF12; } // Entry13
            if (entry == am.bkh(-420792909)) { return PDFVersion.PDF12; } // Entry20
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
                // Finish is still called through finally when Start declines this element.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation; // so that we can operate on arrays

                validation.Start(am.bkh(-420793275)); // Entry13                                                                                  -
                Version13OpiElement e13 = Entry13;
                // Neither sub-dictionary is required, so an absent one is not reported. A present
                // one is validated as its own type.
                if (e13 != null) { e13.Validate(validation); }

                validation.Start(am.bkh(-420792909)); // Entry20                                                                                  -
                Version20OpiElement e20 = Entry20;
                if (e20 != null) { e20.Validate(validation); }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is reset before Finish even when a sub-validation throws.
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        #region PDF Entries

        /// <remarks>
        /// The only supported value is OPI 1.3 [Page 824].
        /// </remarks>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Version13OpiElement mEntry13;
        /// <summary>
        /// The wrapper is cached only once it is non-null, so an absent entry is looked up again on
        /// every read.
        /// </summary>
        public Version13OpiElement Entry13 { get { if (mEntry13 == null) { mEntry13 = GetElement<Version13OpiElement>(am.bkh(-420793275), false, null); } return mEntry13; } set { mEntry13 = SetElement<Version13OpiElement>(am.bkh(-420793275), false, null, value); } }
        /// <remarks>
        /// The only supported value is OPI 2.0 [Page 824].
        /// </remarks>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Version20OpiElement mEntry20;
        public Version20OpiElement Entry20 { get { if (mEntry20 == null) { mEntry20 = GetElement<Version20OpiElement>(am.bkh(-420792909), false, null); } return mEntry20; } set { mEntry20 = SetElement<Version20OpiElement>(am.bkh(-420792909), false, null, value); } }

        #endregion

        /// <summary>
        /// ClearCache
        /// </summary>
        public override void ClearCache()
        {
            // Both cached version wrappers are dropped so the next access re-reads the dictionary.
            base.ClearCache();
            mEntry13 = null;
            mEntry20 = null;
        }

    }
}
