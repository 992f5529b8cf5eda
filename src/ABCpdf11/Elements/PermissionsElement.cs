using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// A class that wraps a dictionary holding a Permissions.
    /// </summary>
    public class PermissionsElement : Element
    {
        #region Object

        ///<summary>
        /// Default constructor.
        ///</summary>
        public PermissionsElement ()
            : base ()
        {
        }

        #endregion

        #region Atom

        /// <summary>
        /// Assigns a dictionary atom in the form of a dictionary object.
        /// </summary>
        /// <param name="atom">Dictionary atom.</param>
        /// <param name="host">Host document object.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment succeeds only if the base accepts the atom and the wrapped atom is a
            // dictionary. Any other atom type returns false, which the constructors turn into an
            // ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // The copy keeps the current Indirect setting, so it is stored the same way as the
            // original.
            return Clone<PermissionsElement>(this, Indirect);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionsElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (atom must be a dictionary atom object).</exception>
        public PermissionsElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Helper.AtomParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionsElement"/> class.
        /// </summary>
        /// <param name="obj">The object to assign.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (obj must be a dictionary atom object).</exception>
        public PermissionsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Helper.AtomParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionsElement"/> class.
        /// </summary>
        /// <param name="relation">The relative document.</param>
        /// <param name="options">Object creation options.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (obj must be a dictionary atom object).</exception>
        public PermissionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves Indirect as the base constructor set it. Only an explicit option
            // overrides it, and it must be set before Create so the new dictionary is stored
            // accordingly.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Validation

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, return at once. The finally block still runs,
                // so Finish is always paired with a successful or declined Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context is set only after the base checks have run, and the finally block
                // clears it so it never outlives this call.
                ValidationContext = validation;

                // Type: Dictionary
                // Required: No
                // Inheritable: No

                validation.Start("DocMDP");
                SignatureElement cc0 = EntryDocMDP;
                if (cc0 != null)
                {
                    // A DocMDP signature stored directly in this dictionary is reported. Only this
                    // entry is checked this way; UR3 is not.
                    if (cc0.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    cc0.Validate(validation);
                }

                //UR3

                validation.Start("UR3");
                SignatureElement cc1 = EntryUR3;
                if (cc1 != null)
                {
                    cc1.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // Any exception during checking is recorded against this element instead of
                // escaping, so validation of the rest of the document can continue.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        #region DocMDP

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SignatureElement mEntryDocMDP;

        public SignatureElement EntryDocMDP
        {
            get
            {
                // The wrapper is cached after the first read. ClearCache drops it so the next read
                // goes back to the dictionary.
                if (mEntryDocMDP != null) return mEntryDocMDP;
                mEntryDocMDP = (SignatureElement) GetElement<SignatureElement>("DocMDP", true, null);
                return mEntryDocMDP;
            }
            set { mEntryDocMDP = SetElement<SignatureElement>("DocMDP", true, null, value); }
        }

        #endregion

        #region UR3

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SignatureElement mEntryUR3;

        public SignatureElement EntryUR3
        {
            get
            {
                if (mEntryUR3 != null) return mEntryUR3;
                mEntryUR3 = (SignatureElement) GetElement<SignatureElement>("UR3", false, null);
                return mEntryUR3;
            }
            set { mEntryUR3 = SetElement<SignatureElement>("UR3", false, null, value); }
        }

        #endregion

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A nonzero version from the base class wins. The entries below are answered only when
            // the base does not know the name.
            if ((int) version != 0) return version;

            switch (entry)
            {
                case "DocMDP":
                    return PDFVersion.PDF10;

                case "UR3":
                    // The flags are combined: the entry is reported as present from PDF 1.0 and
                    // deprecated in PDF 2.0.
                    return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            }

            // Unknown entry names fall through with the zero version from the base.
            return version;
        }

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryDocMDP = null;
            mEntryUR3 = null;
        }

        #endregion
    }
}
