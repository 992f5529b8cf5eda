using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a Box Color Information dictionary in a PDF file.
    /// This class is PDF object wrapper and inherits from <see cref="Element" />.
    /// For all practical purposes, you can think of it as being equivalent to a PDF dictionary Atom, but with a friendly interface.
    /// <para>It lets you read from, write to and manipulate PDF dictionary objects,
    /// and access all the typical dictionary things like creating, cloning, querying, getting and setting values,
    /// but in addition it has a number of convenient properties, conversions and helper methods designed to 
    /// streamline the process of working with Box Color Information dictionary objects.</para>
    /// </summary>
    public class BoxColorInformationElement : Element
    {

        /// <summary>
        /// The four box-style caches are filled lazily by their getters and all reset together in
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryCropBox;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryBleedBox;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryTrimBox;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryArtBox;

        /// <summary>
        /// Construct a new instance of <c>BoxColorInformationElement</c> from nothing.
        /// </summary>
        public BoxColorInformationElement()
            : base()
        {
        }

        /// <summary>
        /// Construct a new instance of <c>BoxColorInformationElement</c> wrapping the supplied atom.
        /// </summary>
        /// <param name="atom">the PDF atom to wrap</param>
        /// <param name="host">the PDF containing the atom</param>
        public BoxColorInformationElement(Atom atom, IndirectObject host)
            : this()
        {
            // Construction throws when the atom is not a dictionary or does not belong to the
            // host.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Atom and host don't mix");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BoxColorInformationElement</c> wrapping the supplied indirect object.
        /// </summary>
        /// <param name="obj">the indirect PDF object to wrap</param>
        public BoxColorInformationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Invalid object");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BoxColorInformationElement</c> using the supplied relationship.
        /// </summary>
        /// <param name="relation">the relationship to use to create the new object</param>
        /// <param name="options">the creation options</param>
        public BoxColorInformationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves the base setting alone; the options must be set before Create makes
            // the object.
            if (options == CreationOptions.Indirect)
            {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Prepare the element for use with the supplied atom and PDF. 
        /// All explicit and implicit constructors end up here, and most methods funnel into it.
        /// Derived classes can use this hook to provide specialized initialization.
        /// </summary>
        /// <param name="atom">the atom to assign to this element</param>
        /// <param name="host">the PDF containing the atom</param>
        /// <returns>true if initialization was successful, false otherwise</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment only succeeds for dictionary atoms.
            return base.Assign(atom, host) && (this.Atom is DictAtom);
        }

        /// <summary>
        /// Create a copy of this element.
        /// Implementation of cloning that produces correct results in derived classes.
        /// </summary>
        /// <returns>the cloned element</returns>
        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        /// <summary>
        /// Get the version associated with the specified entry of the dictionary.
        /// </summary>
        /// <param name="entry">the entry to get the version for</param>
        /// <returns>the version this entry was introduced in</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base-known entries take priority; all four box entries here report the same version.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
            {
                return version;
            }
            if (entry == am.bkh(-420746865))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746759))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746776))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746790))
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Validate this element against its associated specification.
        /// </summary>
        /// <param name="validation">the validation to report to</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning early still reaches the finally block, which calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420746865));
                // Each absent box is skipped; present boxes are validated in full, nested inside
                // this element's run.
                BoxStyleElement element = this.EntryCropBox;
                if (element != null)
                {
                    element.Validate(validation);
                }
                // Start is called before each entry even when it is absent, so reports go under
                // the right entry name.
                validation.Start(am.bkh(-420746759));
                element = this.EntryBleedBox;
                if (element != null)
                {
                    element.Validate(validation);
                }
                validation.Start(am.bkh(-420746776));
                element = this.EntryTrimBox;
                if (element != null)
                {
                    element.Validate(validation);
                }
                validation.Start(am.bkh(-420746790));
                element = this.EntryArtBox;
                if (element != null)
                {
                    element.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // A failure in one nested box is reported and ends this element's checks without
                // throwing.
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is always cleared, even after an exception, so later reads do not
                // report into a finished run.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Entries

        /// <summary>
        /// The (optional) crop box style used for displaying or printing the page. 
        /// </summary>
        public BoxStyleElement EntryCropBox
        {
            get
            {
                if (mEntryCropBox == null)
                {
                    // No factory is passed, so the entry is always wrapped as a BoxStyleElement;
                    // the result is cached until ClearCache.
                    mEntryCropBox = base.GetElement<BoxStyleElement>(am.bkh(-420746865), isIndirect: false, factory: null);
                }
                return mEntryCropBox;
            }
            set
            {
                // The cache takes the setter's result so the wrapper and the stored entry match.
                mEntryCropBox = base.SetElement<BoxStyleElement>(am.bkh(-420746865), isIndirect: false, factory: null, value);
            }
        }

        /// <summary>
        /// The (optional) bleed box style used for displaying or printing the page. 
        /// </summary>
        public BoxStyleElement EntryBleedBox
        {
            get
            {
                if (mEntryBleedBox == null)
                {
                    mEntryBleedBox = base.GetElement<BoxStyleElement>(am.bkh(-420746759), isIndirect: false, factory: null);
                }
                return mEntryBleedBox;
            }
            set
            {
                mEntryBleedBox = base.SetElement<BoxStyleElement>(am.bkh(-420746759), isIndirect: false, factory: null, value);
            }
        }

        /// <summary>
        /// The (optional) trim box style used for displaying or printing the page. 
        /// </summary>
        public BoxStyleElement EntryTrimBox
        {
            get
            {
                if (mEntryTrimBox == null)
                {
                    mEntryTrimBox = base.GetElement<BoxStyleElement>(am.bkh(-420746776), isIndirect: false, factory: null);
                }
                return mEntryTrimBox;
            }
            set
            {
                mEntryTrimBox = base.SetElement<BoxStyleElement>(am.bkh(-420746776), isIndirect: false, factory: null, value);
            }
        }

        /// <summary>
        /// The (optional) art box style used for displaying or printing the page. 
        /// </summary>
        public BoxStyleElement EntryArtBox
        {
            get
            {
                if (mEntryArtBox == null)
                {
                    mEntryArtBox = base.GetElement<BoxStyleElement>(am.bkh(-420746790), isIndirect: false, factory: null);
                }
                return mEntryArtBox;
            }
            set
            {
                mEntryArtBox = base.SetElement<BoxStyleElement>(am.bkh(-420746790), isIndirect: false, factory: null, value);
            }
        }
        #endregion

        #region Caching

        /// <summary>
        /// Flush any locally cached state.
        /// This is needed to keep wrappers consistent with each other 
        /// and reflecting the state of the underlying PDF.
        /// Derived versions should ensure the base method is also called.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Each box cache is reset so the next read rewraps the current PDF entries instead of
            // returning stale wrappers.
            mEntryCropBox = null;
            mEntryBleedBox = null;
            mEntryTrimBox = null;
            mEntryArtBox = null;
        }
        #endregion

    }


}
