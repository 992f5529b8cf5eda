using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A SlideshowElement is a wrapper for a Slide Show dictionary.
    /// As defined in PDF 1.7 (ISO 32000-1:2008) section 13.2.4.
    /// </summary>
    public class SlideshowElement : Element
    {
        /// <summary>
        /// Creates an unconfigured SlideshowElement.
        /// </summary>
        public SlideshowElement() : base() { }

        /// <summary>
        /// Creates a SlideshowElement from an atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        public SlideshowElement(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            // Assign returns false for a non-dictionary atom, and this constructor turns that into
            // an exception.
            if (!Assign(atom, host))
                throw new System.ArgumentException("Can't create \"SlideshowElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a SlideshowElement from an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object.</param>
        public SlideshowElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException("Can't create \"SlideshowElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a new SlideshowElement from another Element.
        /// </summary>
        /// <param name="relation">The parent being created for.</param>
        /// <param name="options">The options.</param>
        public SlideshowElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default sets neither branch and keeps the Indirect value from the parameterless
            // constructor.
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Indirect) Indirect = true;
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #region Element Override(s)

        /// <summary>
        /// Configures this SlideshowElement using supplied atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The master PDF object.</param>
        /// <returns>Returns true on success.</returns>
        public override bool Assign(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
        {
            return base.Assign(atom, host)
                && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of this element.
        /// The copy will share no linked elements but any elements that this element links to will be shared with the original.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            return Clone<SlideshowElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // All four entries are required, and Validate reports each of them when it is absent.
            entries.AddRange(new string[] { "Type", "Subtype", "Resources", "StartResource" });
        }

        /// <summary>
        /// Gets the PDF specification version describing when the given entry
        /// was added to the PDF specification.
        /// </summary>
        /// <param name="entry">Entry to seek.</param>
        /// <returns>PDF specification version where entry was added.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // The base decides first; only names it reports as None fall through to this table.
            if (version != PDFVersion.None) return version;
            switch (entry)
            {
                case "Type":
                    return PDFVersion.PDF14;
                case "Subtype":
                    return PDFVersion.PDF14;
                case "Resources":
                    return PDFVersion.PDF14;
                case "StartResource":
                    return PDFVersion.PDF14;
            }
            return version;
        }

        /// <summary>
        /// Performs PDF compliance validation on this element.
        /// </summary>
        /// <param name="validation">The validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false nothing is checked, but the finally block still runs
                // Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start("Type");
                // (Required) The type of PDF object that this dictionary describes; shall be SlideShow
                switch (EntryType)
                {
                    // A missing Type is a missing-entry report, separate from a wrong value such
                    // as any name other than SlideShow.
                    case null: validation.ReportMissingRequiredEntry();
                        break;
                    case "SlideShow":
                        break;
                    default: validation.ReportIncorrectEntryValue(EntryType);
                        break;
                }

                validation.Start("Subtype");
                // (Required) The subtype of the object described by this dictionary; shall be Embedded
                switch (EntrySubtype)
                {
                    case null: validation.ReportMissingRequiredEntry();
                        break;
                    // Embedded is the only subtype accepted, so any other name is reported as
                    // incorrect.
                    case "Embedded":
                        break;
                    default: validation.ReportIncorrectEntryValue(EntrySubtype);
                        break;
                }

                validation.Start("Resources");
                // (Required) A name tree mapping resource name to media renditions
                NameTreeNodeElement<Element> entry = EntryResources;
                // A missing Resources tree is reported, and the following check skips validation
                // of the absent tree.
                if (entry == null) validation.ReportMissingRequiredEntry();
                if (entry != null)
                {
                    entry.Validate(validation);
                }

                validation.Start("StartResource");
                // (Required) The resource name of the initial media rendition
                if (EntryStartResource == null) validation.ReportMissingRequiredEntry();

            }
            catch (System.Exception ex)
            {
                // Exceptions are reported against this element, so a failure ends the remaining
                // checks without propagating.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;

                validation.Finish(this);
            }
        }
        	#endregion Element Override(s)

        /// <summary>
        /// Gets or sets the Type entry in this element.
        ///  Type: Name
        ///  Required: Yes
        ///  Version: PDF14
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Gets or sets the Subtype entry in this element.
        ///  Type: Name
        ///  Required: Yes
        ///  Version: PDF14
        /// </summary>
        public string EntrySubtype
        {
            get { return GetName("Subtype"); }
            set { SetName("Subtype", value); }
        }

        /// <summary>
        /// Gets or sets the Resources entry in this element.
        ///  Type: NameTreeNode
        ///  Required: Yes
        ///  Version: PDF14
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<Element> mEntryResources;
        public NameTreeNodeElement<Element> EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
                    mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources", false, null);
                    // The factory is cleared after the tree is fetched, so values found in the
                    // tree are not built through the factory into typed elements.
                    if (mEntryResources != null) mEntryResources.ElementFactory = null;
                }
                return mEntryResources;
            }
            // The setter does not clear the factory the way the getter does, so the stored wrapper
            // keeps whatever factory the passed tree had.
            set { mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources", false, null, value); }
        }

        /// <summary>
        /// Gets or sets the StartResource entry in this element.
        ///  Type: String
        ///  Required: Yes
        ///  Version: PDF14
        /// </summary>
        public string EntryStartResource
        {
            get { return GetString("StartResource"); }
            set { SetString("StartResource", value); }
        }

        /// <summary>
        /// Reset all internal caches.
        /// </summary>
        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "Stores result within Element that calls it")]
        public override void ClearCache()
        {
            base.ClearCache();

            // Resources is the only cached wrapper here; the other entries are read fresh from the
            // dictionary each time.
            mEntryResources = null;
        }

    }
}
