using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Represents a collection of attributes of a PDF artifact.
    /// </summary>
    public class ArtifactAttributesElement : AttributesElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;

        /// <summary>
        /// Initializes a new ArtifactAttributesElement.
        /// </summary>
        public ArtifactAttributesElement() { }

        /// <summary>
        /// Initializes a new ArtifactAttributesElement wrapping an existing Atom.
        /// </summary>
        /// <param name="atom">Atom</param>
        /// <param name="host">Host</param>
        /// <returns>New ArtifactAttributesElement</returns>
        public ArtifactAttributesElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("Cannot assign element to atom");
            }
        }

        /// <summary>
        /// Initializes a new ArtifactAttributesElement wrapping an existing indirect Atom.
        /// </summary>
        /// <param name="obj">Indirect Object</param>
        /// <returns>New ArtifactAttributesElement</returns>
        public ArtifactAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("Cannot assign element to object");
            }
        }

        /// <summary>
        /// Initializes a new ArtifactAttributesElement in a given Document.
        /// </summary>
        /// <param name="relation">Related Element</param>
        /// <param name="options">Options</param>
        /// <returns>New ArtifactAttributesElement</returns>
        public ArtifactAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            Create(relation.Host);
        }

        /// <summary>
        /// Creates a copy of the Element.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clones keep the same direct or indirect form as this element.
            return Element.Clone(this, this.Indirect);
        }

        /// <summary>
        /// Adds O to the required keys inherited from the base attributes.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                "O",
            });
        }

        /// <summary>
        /// Gets the PDF version at which an optional entry was added, 
        /// or PDFVersion.Undefined if an optional entry is not supported.
        /// </summary>
        /// <param name="entry">Entry key</param>
        /// <returns>PDF version</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Keys known to the base class keep its version; only the artifact-specific keys fall
            // through to the switch.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Undefined)
            {
                return ver;
            }
            // Any key not listed stays Undefined, marking it as unsupported.
            switch (entry)
            {
                case "O": ver = PDFVersion.PDF20; break;
                case "Type": ver = PDFVersion.PDF20; break;
                case "BBox": ver = PDFVersion.PDF20; break;
                case "Subtype": ver = PDFVersion.PDF20; break;
            }
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {

                // Start returns false when this element should not be validated again, such as one
                // already visited.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);

                // Set after the base pass so element lookups made while checking entries can
                // report into this validation.
                this.ValidationContext = validation;

                validation.Start("O");
                string entryO = this.EntryO;
                if (entryO == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A missing O is reported once as missing, not again as an incorrect value.
                if (entryO != "Layout" && entryO != "Table" && entryO != "List" && entryO != "Page" && entryO != "Inline" && entryO != null)
                {
                    validation.ReportIncorrectEntryValue(entryO);
                }

                validation.Start("Type");
                string entryType = this.EntryType;
                // Type, BBox and Subtype are optional, so null passes these checks.
                if (entryType != "Pagination" && entryType != "Layout" && entryType != "Page" && entryType != "Inline" && entryType != "Background" && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }

                validation.Start("BBox");
                var bbox = this.EntryBBox;
                if (bbox != null)
                {
                    bbox.Validate(validation);
                }

                validation.Start("Subtype");
                string subtype = this.EntrySubtype;
                if (subtype != "Header" && subtype != "Footer" && subtype != "Watermark" && subtype != "PageNum" && subtype != "Bates" && subtype != "LineNum" && subtype != "Redaction" && subtype != null)
                {
                    validation.ReportIncorrectEntryValue(subtype);
                }
            }

            catch(Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                // Always cleared and finished, even after an exception, so later reads outside
                // validation do not report.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the Type entry.
        /// </summary>
        public string EntryType
        {
            get { return this.GetName("Type"); }
            set { this.SetName("Type", value); }
        }

        /// <summary>
        /// Gets or sets the BBox entry.
        /// </summary>
        public RectangleElement EntryBBox
        {
            get
            {
                // The rectangle wrapper is created lazily on first read and kept until ClearCache.
                if (this.mEntryBBox == null)
                {
                    this.mEntryBBox = this.GetElement<RectangleElement>("BBox", false, null);
                }
                return this.mEntryBBox;
            }
            // The cache takes the element returned by SetElement, which may differ from the value
            // passed in.
            set { this.mEntryBBox = this.SetElement("BBox", false, null, value); }
        }

        /// <summary>
        /// Gets or sets the Subtype entry.
        /// </summary>
		public string EntrySubtype
        {
            get { return this.GetName("Subtype"); }
            set { this.SetName("Subtype", value); }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Drops the cached rectangle so the next read rewraps the current BBox entry.
            this.mEntryBBox = null;
        }
    }
}
