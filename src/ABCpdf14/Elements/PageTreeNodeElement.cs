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
    /// Page tree node dictionary; instances default to indirect because Parent and Kids refer to
    /// nodes by reference.
    /// </summary>
    public class PageTreeNodeElement : Element
    {
        #region Statics

        private static class Statics
        {
            public static Element.Factory Create;
        }
        #endregion

        /// <summary>
        /// Set by the caller before validation to choose between the root rule (no Parent) and the
        /// non-root rule (Parent required).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mValidateAsRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageTreeNodeElement mEntryParent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryKids;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryMediaBox;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryCropBox;

        #region Constructor & Destructor Members

        /// <summary>
        /// Creates a new instance of PageTreeNodeElement
        /// </summary>
        public PageTreeNodeElement() : base()
        {
            // Set before any Assign or Create, so the Element(relation) constructor can still
            // override it with Direct.
            Indirect = true;
        }

        /// <summary>
        /// Creates a new instance of PageTreeNodeElement
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        public PageTreeNodeElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }

        /// <summary>
        /// Creates a new instance of PageTreeNodeElement
        /// </summary>
        /// <param name="obj">Indirect object to associate with this element.</param>
        public PageTreeNodeElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }

        /// <summary>
        /// Creates a new instance of PageTreeNodeElement
        /// </summary>
        /// <param name="relation">Element to use to locate host document</param>
        /// <param name="options">Determines if a new object should be created for this element</param>
        public PageTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // MediaBox is not listed as required here because pages may also inherit it.
            entries.AddRange(new[] {"Type","Kids","Count"});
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
            case "Type": return PDFVersion.PDF10;
            // Every entry of this dictionary dates from PDF 1.0.
            case "Parent": return PDFVersion.PDF10;
            case "Kids": return PDFVersion.PDF10;
            case "Count": return PDFVersion.PDF10;
            case "Resources": return PDFVersion.PDF10;
            case "MediaBox": return PDFVersion.PDF10;
            case "CropBox": return PDFVersion.PDF10;
            case "Rotate": return PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Validates the element as the page tree root
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ValidateAsRoot
        {
            get { return mValidateAsRoot; }
            set { mValidateAsRoot = value; }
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
                if (entryType_ == null) validation.ReportMissingRequiredEntry();
                else if (entryType_ != "Pages") validation.ReportIncorrectEntryValue(entryType_);

                validation.Start("Parent");
                var entryParent_ = this.EntryParent;
                // For the root a Parent is reported as an unexpected entry; for any other node its
                // absence is reported as missing.
                if (ValidateAsRoot && entryParent_ != null) validation.ReportUnknownEntryName("Parent");
                else if (!ValidateAsRoot && entryParent_ == null) validation.ReportMissingRequiredEntry();
                if (entryParent_ != null) {
                    // Parent must be an indirect reference; a direct dictionary is reported but
                    // still validated below.
                    if (entryParent_.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    // Recursing into the parent is bounded because validation.Start refuses
                    // elements already started.
                    entryParent_.Validate(validation);
                }

                validation.Start("Kids");
                var entryKids_ = this.EntryKids;
                if (entryKids_ == null) validation.ReportMissingRequiredEntry();
                if (entryKids_ != null) {
                    var n = entryKids_.Count;
                    try {
                        // The Kids array shares this context so reports from children are
                        // attributed here; finally detaches it even when a kid throws.
                        this.mEntryKids.ValidationContext = ValidationContext;
                        for (var i = 0; i < n; ++i) {
                            var element = entryKids_[i];
                            // Null kids, such as unresolvable references, are skipped rather than
                            // reported.
                            if (element != null) element.Validate(validation);
                        }
                    }
                    finally { this.mEntryKids.ValidationContext = null; }
                }

                validation.Start("Count");
                // Only presence is checked; the value is not compared with the actual number of
                // descendant leaves.
                if (EntryCount == null) validation.ReportMissingRequiredEntry();

                validation.Start("Resources");
                var entryResources_ = this.EntryResources;
                if (entryResources_ != null) entryResources_.Validate(validation);

                validation.Start("MediaBox");
                var entryMediaBox_ = this.EntryMediaBox;
                if (entryMediaBox_ != null) entryMediaBox_.Validate(validation);

                validation.Start("CropBox");
                var entryCropBox_ = this.EntryCropBox;
                if (entryCropBox_ != null) entryCropBox_.Validate(validation);

                validation.Start("Rotate");
                // Rotate is read but its multiple-of-90 rule is not checked.
                var entryRotate_ = this.EntryRotate;
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        #endregion

        #region Public Entry Properties

        /// <summary>
        /// Name of the type of PDF object that this dictionary describes;must be Pages for a page tree node.Required.
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Page-tree node that is the immediate parent of this one.Optional for the root node or page tree nodes that are created directly off the root;this entry must point to the immediate parent for all other nodes.Encouraged.
        /// </summary>
        public PageTreeNodeElement EntryParent
        {
            get
            {
                // Parent is fetched as an indirect reference.
                if (mEntryParent == null) mEntryParent = GetElement<PageTreeNodeElement>("Parent", true, null);
                return mEntryParent;
            }
            set { mEntryParent = SetElement("Parent", true, null, value); }
        }

        /// <summary>
        /// Array of indirect references to the immediate children of this node.Children can be Page (leaf) objects or PageTreeNode (intermediate) objects.Nodes must be listed in the Kids array in order.If at least one descendant of a Page/PageTree node has resources that should be inherited,then that Page/PageTree node must have a Resources entry.
        /// </summary>
        public ArrayElement<Element> EntryKids
        {
            get
            {
                // Kids must be indirect, and each entry is wrapped by a factory that picks a page
                // or page-tree-node wrapper.
                if (mEntryKids == null) mEntryKids = GetArrayElement("Kids", true, false, false, ElementFactories.PageOrPageNodeFactory);
                return mEntryKids;
            }
            set { mEntryKids = SetArrayElement("Kids", true, false, false, ElementFactories.PageOrPageNodeFactory, value); }
        }

        /// <summary>
        /// Number of leaf (Page) objects that are descendants of this node within its page tree.Required.
        /// </summary>
        public int? EntryCount
        {
            get { return GetNum("Count"); }
            set { SetNum("Count", value); }
        }

        /// <summary>
        /// Resources required by all of the page's descendants.The resources that are required by all descendants of a page will begreater in number than those of any one page or those that may be present in a resource shared by all pages.This entry holds the greatest possible set of resources.The value of this entry is a dictionary;the keys in that dictionary shall be subclasses of PDFObject and the values shall be resource dictionaries.If this entry occurs in both a PageTreeNode and one of its PageObjects,the inner entry becomes the one that is used by that page.In other words,hte entry in the PageTreeNode is used only if that entry is absent for the page.Optional and inheritable.
        /// </summary>
        public ResourceElement EntryResources
        {
            get
            {
                if (mEntryResources == null) mEntryResources = GetElement<ResourceElement>("Resources", false, null);
                return mEntryResources;
            }
            set { mEntryResources = SetElement("Resources", false, null, value); }
        }

        /// <summary>
        /// Rectangle specifying the largest possible bounds of all the pieces of page content.A page that can be described with BBox shall not have any content that lies outside this rectangle.Every page shall have a MediaBox entry,either directly or by inheritance.
        /// </summary>
        public RectangleElement EntryMediaBox
        {
            get
            {
                if (mEntryMediaBox == null) mEntryMediaBox = GetElement<RectangleElement>("MediaBox", false, null);
                return mEntryMediaBox;
            }
            set { mEntryMediaBox = SetElement("MediaBox", false, null, value); }
        }

        /// <summary>
        /// Rectangle specifying the boundaries of where a print spoolerwill trim the page (like an industry standard saw).This rectangle (defined in default user space units) determines the default clip rectangle for the page when displayed or printed.If this entry is not present,it defaults to the value of MediaBox.For page tree nodes that are intermediate nodes created by a browser as part of a strategy for more efficient access of large Acrobat documents over the Web,the CropBox written to disk is implementation dependent and is possibly contrary to the restriction imposed on writers that the CropBox may not grow.
        /// </summary>
        public RectangleElement EntryCropBox
        {
            get
            {
                if (mEntryCropBox == null) mEntryCropBox = GetElement<RectangleElement>("CropBox", false, null);
                return mEntryCropBox;
            }
            set { mEntryCropBox = SetElement("CropBox", false, null, value); }
        }

        /// <summary>
        /// Number of degrees by which the page should be visually rotated clockwise when displayed or printed.The value must be a multiple of 90,and if a page has no Rotate entry,it defaults to the Rotate value of its parent in the page tree.
        /// </summary>
        public int? EntryRotate
        {
            get { return GetNum("Rotate"); }
            set { SetNum("Rotate", value); }
        }
        #endregion

        /// <summary>
        /// Resets all five cached wrappers; a newly cached entry property must be added here too.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryParent = null;
            mEntryKids = null;
            mEntryResources = null;
            mEntryMediaBox = null;
            mEntryCropBox = null;
        }
    }
}
