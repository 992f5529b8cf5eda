#region Using directives

using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Pattern dictionary; only the Type entry is declared here.
    /// </summary>
    public class PatternElement : Element
    {
        #region Constructor & Destructor Members

        /// <summary>
        /// Creates a new instance of PatternElement
        /// </summary>
        public PatternElement() : base() {}

        /// <summary>
        /// Creates a new instance of PatternElement
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        public PatternElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }

        /// <summary>
        /// Creates a new instance of PatternElement
        /// </summary>
        /// <param name="obj">Indirect object to associate with this element.</param>
        public PatternElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }

        /// <summary>
        /// Creates a new instance of PatternElement
        /// </summary>
        /// <param name="relation">Element to use to locate host document</param>
        /// <param name="options">Determines if a new object should be created for this element</param>
        public PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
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
            // Only a dictionary atom is accepted.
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
        /// Returns the PDFVersion when the specified entry was introduced into the PDF specification.
        /// </summary>
        /// <param name="entry">Name of entry.</param>
        /// <returns>The PDFVersion when the specified entry was introduced into the PDF specification</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            switch (entry)
            {
            // Type is the only entry versioned here; anything else not known to the base class
            // returns Unknown.
            case "Type": return PDFVersion.PDF10;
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
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Type");
                var entryType_ = this.EntryType;
                // Type is optional: absence is accepted, but any value other than Pattern is
                // reported.
                if (entryType_ != "Pattern" && entryType_ != null) validation.ReportIncorrectEntryValue(entryType_);
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        #endregion

        #region Public Entry Properties

        /// <summary>
        /// (Always works with implicit False)
        ///
        /// Name /Type /Pattern Value is always Pattern for a pattern dictionary.
        /// Inherited
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        #endregion

        /// <summary>
        /// There are no cached wrappers to reset beyond the base class.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
