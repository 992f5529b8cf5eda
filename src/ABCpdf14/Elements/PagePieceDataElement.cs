#region Using directives

using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Page-piece dictionary as defined in PDF 1.3 section 8.12.
    ///
    /// This dictionary defines for the application program, exactly what
    /// part of a page a particular application has modified. It is useful in certain environments
    /// such as document management systems and web capture programs that preserve the original content
    /// of a PDF file and wish to add to it without deleting information.
    /// </summary>
    public class PagePieceDataElement : Element
    {
        /// <summary>
        /// Cached wrapper for the Private entry, filled lazily by EntryPrivate and dropped by
        /// ClearCache so a re-read sees the current dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryPrivate;

        #region Constructor & Destructor Members

        /// <summary>
        /// Creates a new instance of PagePieceDataElement
        /// </summary>
        public PagePieceDataElement() : base() {}

        /// <summary>
        /// Creates a new instance of PagePieceDataElement
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        public PagePieceDataElement(Atom atom, IndirectObject host) : this()
        {
            // Assign fails unless the atom is a dictionary, so a non-dictionary atom throws here
            // rather than giving a half-built element.
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }

        /// <summary>
        /// Creates a new instance of PagePieceDataElement
        /// </summary>
        /// <param name="obj">Indirect object to associate with this element.</param>
        public PagePieceDataElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }

        /// <summary>
        /// Creates a new instance of PagePieceDataElement
        /// </summary>
        /// <param name="relation">Element to use to locate host document</param>
        /// <param name="options">Determines if a new object should be created for this element</param>
        public PagePieceDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the base class set it; only the explicit options override
            // it before Create allocates the object.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns this element to an underlying PDF atom and host document.
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        /// <returns>Whether the element was successfully assigned.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment must succeed first; the atom is then accepted only if it is a
            // dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of this element object
        /// </summary>
        /// <returns>A copy of this object</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// LastModified is the only entry this element adds to the base required list.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] {"LastModified"});
        }

        /// <summary>
        /// Returns the PDFVersion when the specified entry was introduced into the PDF specification.
        /// </summary>
        /// <param name="entry">Name of entry.</param>
        /// <returns>The PDFVersion when the specified entry was introduced into the PDF specification</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class keep the base version; only unknown ones fall
            // through to this switch.
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            switch (entry)
            {
            case "LastModified": return PDFVersion.PDF10;
            case "Private": return PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Validates the element
        /// </summary>
        /// <param name="validation">Validation set</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element is already being or has been validated,
                // which stops cycles in the object graph.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set only for the body of the check and cleared in finally,
                // so an exception cannot leave it attached.
                ValidationContext = validation;

                validation.Start("LastModified");
                if (this.EntryLastModified == null) validation.ReportMissingRequiredEntry();

                validation.Start("Private");
                var entryPrivate_ = this.EntryPrivate;
                // Private holds arbitrary data, so it is only marked as seen, not validated
                // against any schema.
                if (entryPrivate_ != null && ValidationContext != null) ValidationContext.Seen(entryPrivate_.Ref);
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        #endregion

        #region Public Entry Properties

        /// <summary>
        /// Text string of move.Valid for all entries.
        /// </summary>
        public string EntryLastModified
        {
            get { return GetString("LastModified"); }
            set { SetString("LastModified", value); }
        }

        /// <summary>
        /// Other private data maintained by the application.Valid for all entries.
        /// </summary>
        public Element EntryPrivate
        {
            get
            {
                // Null is also the value for a missing entry, so a missing Private is looked up
                // again on every read.
                if (mEntryPrivate == null) mEntryPrivate = GetElement<Element>("Private", false, null);
                return mEntryPrivate;
            }
            set { mEntryPrivate = SetElement("Private", false, null, value); }
        }
        #endregion

        /// <summary>
        /// Every cached wrapper must be reset here, or a later get returns a wrapper for stale
        /// data.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryPrivate = null;
        }
    }
}
