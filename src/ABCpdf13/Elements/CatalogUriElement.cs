using System;
using System.Security;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Element class for PDF URI catalogs(13.1.1).
    /// </summary>
    public class CatalogUriElement : Element
    {
        #region Constructors
        /// <summary>
        /// Creates the element.
        /// </summary>
        public CatalogUriElement()
        {
        }
        #endregion

        #region Parsing
        /// <summary>
        /// Associates the element with a PDF atom.
        /// </summary>
        /// <param name="atom">An atom associated with <see cref="Object" />.</param>
        /// <param name="host">Construction host.</param>
        /// <returns>Returns <b>true</b> if successful, <b>false</b> otherwise.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment succeeds only when the base accepts the atom and the atom is a
            // dictionary; any other atom type yields false, so the constructors that call this
            // throw.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }
        #endregion
        #region Creation
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="obj">An indirect object to supply the generation number and document host.</param>
        /// <para>S.3.1.1.1</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CatalogUriElement(IndirectObject obj) 
            : this()
        {
            // A failed assignment is turned into an exception so that no element is left
            // half-built with no dictionary behind it.
            if(!Assign(obj)) throw new ArgumentException(Localize.Mr("--AQN0RYkZk3VBcfvF2h06uXufvWz1"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="atom">An atom to contain the dictionary.</param>
        /// <param name="host">An object to supply the generation number.</param>
        /// <para>S.3.1.1.1</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CatalogUriElement(Atom atom, IndirectObject host) 
            : this()
        {
            if(!Assign(atom, host)) throw new ArgumentException(Localize.Mr("--AQN0RYk3RaDeFmoUCiuvtKG3"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="relation">An element to obtain context from.</param>
        /// <param name="options">Creation options.</param>
        /// <exception cref="System.ArgumentException">Construction failed.</exception><para>S.3.1.1.1</para>
        public CatalogUriElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the explicit Indirect and Direct options change the setting; Default leaves
            // whatever the parameterless constructor chose.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Create uses only the host of the relation, so the new dictionary belongs to the same
            // document as the relation.
            Create(relation.Host);
        }
        /// <summary>
        /// Clones the element.
        /// </summary>
        public override object Clone()
        {
            return Clone<CatalogUriElement>(this, Indirect);
        }
        #endregion
        #region Entry lookup
        /// <summary>
        /// Returns the PDF version for the element entry.
        /// </summary>
        /// <param name="entry">A dictionary key.</param>
        public override Atoms.PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retval = base.GetEntryVersion(entry);
            // An entry known to the base class keeps the base version; only when the base reports
            // Unknown is this class's own table consulted.
            if (retval != PDFVersion.Unknown) return retval;
            if (entry == "Base")
            {
                retval = PDFVersion.PDF10;
            }
            // Keys other than Base stay Unknown.
            return retval;
        }
        #endregion
        #region Entries
        /// <summary>
        /// Gets or sets the PDF object string of the URI entry.
        /// </summary>
        /// <remarks>The default value is <c>null</c>.</remarks>
        /// <para>S.3.9.1 Table 353</para>
        public string EntryBase
        {
            get
            {
                return GetString("Base");
            }
            set
            {
                SetString("Base", value);
            }
        }
        #endregion
        #region Validation
        #region VerifyGeneral
        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">Validation results.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                // The context is set only after the base has validated, and it is cleared in the
                // finally block, so it never outlives this call.
                ValidationContext = validation;

                validation.Start("Base");
                // Reading the entry is the only check; its value is not tested.
                string __EntryBase = EntryBase;//Entryopt

            }
            catch (Exception x)
            {
                // Any exception during validation is recorded as a result rather than thrown to
                // the caller.
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                // Finish runs even when Start returned false, so every Start is paired with a
                // Finish.
                validation.Finish(this);
            }
        }
        #endregion
        #endregion
        #region Clear Cache
        /// <summary>
        /// Clears cached elements and arrays.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }
}
