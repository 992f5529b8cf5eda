using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Wraps the portfolio (collection) dictionary and links its schema, sort, navigator,
    /// resources, colours, folders and split settings.
    /// </summary>
    public class CollectionElement: Element {
        #region entries
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSchemaElement mEntrySchema;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSortElement mEntrySort;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NavigatorElement mEntryNavigator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StreamElement> mEntryResources;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionColorsElement mEntryColors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FolderElement mEntryFolders;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSplitElement mEntrySplit;
        #endregion

        #region Construction
        public CollectionElement(): base() { }
        public CollectionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
        public CollectionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
        public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() { return Element.Clone(this, Indirect); }
        #endregion
        /// <summary>
        /// Navigator and Folders are optional, so nothing is added to the base list.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
        }
        public const string kEntryType = "Type";
        public const string kEntrySchema = "Schema";
        public const string kEntryD = "D";
        public const string kEntrySort = "Sort";
        public const string kEntryView = "View";
        public const string kEntryNavigator = "Navigator";
        public const string kEntryResources = "Resources";
        public const string kEntryColors = "Colors";
        public const string kEntryFolders = "Folders";
        public const string kEntrySplit = "Split";

        #region Entry access
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;

            // Dispatches first on length and then on the first letter so each name is compared
            // with at most one string; a null entry skips straight to returning the base result.
            if (entry != null) switch (entry.Length) {
                    case 4:
                        switch (entry[0]) {
                            case 'S': if (entry == am.bkh(-420745228)) return PDFVersion.PDF10; //"Sort"
                                break;
                            case 'T': if (entry == am.bkh(-420760090)) return PDFVersion.PDF10; //"Type"
                                break;
                            case 'V': if (entry == am.bkh(-420745245)) return PDFVersion.PDF10; //"View"
                                break;
                        }
                        break;
                    case 6:
                        switch (entry[0]) {
                            case 'C': if (entry == am.bkh(-420745269)) return PDFVersion.PDF17Extension3; //"Colors"
                                break;
                            case 'S': if (entry == am.bkh(-420745250)) return PDFVersion.PDF10; //"Schema"
                                break;
                        }
                        break;
                    case 9:
                        switch (entry[0]) {
                            case 'N': if (entry == am.bkh(-420745334)) return PDFVersion.PDF17Extension3;  //"Navigator"
                                break;
                            case 'R': if (entry == am.bkh(-420760626)) return PDFVersion.PDF17Extension3;  //"Resources"
                                break;
                        }
                        break;
                    case 1:
                        if (entry == am.bkh(-420743909)) return PDFVersion.PDF10;  //"D"
                        break;
                    case 7:
                        if (entry == am.bkh(-420745222)) return PDFVersion.PDF17Extension3;  //"Folders"
                        break;
                    case 5:
                        if (entry == am.bkh(-420745276)) return PDFVersion.PDF17Extension3;  //"Split"
                        break;
                }

            return ver;
        }

        #region Validation
        /// <summary>
        /// Child dictionaries are validated through their own Validate calls after their entry is
        /// started, so their reports nest under this element.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090)); //"Type"
                {
                    var EntryType = this.EntryType;
                    if (EntryType != am.bkh(-420746311) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType); //"Collection"
                }

                validation.Start(am.bkh(-420745250)); //"Schema"
                {
                    var entrySchema = EntrySchema;
                    if (entrySchema != null) entrySchema.Validate(validation);
                }

                validation.Start(am.bkh(-420743909)); //"D"
                {
                    // D is read so a malformed value surfaces during validation, but its content
                    // is not checked further.
                    var EntryD = this.EntryD;
                }

                validation.Start(am.bkh(-420745228)); //"Sort"
                {
                    var entrySort = EntrySort;
                    if (entrySort != null) entrySort.Validate(validation);
                }


                validation.Start(am.bkh(-420745245)); //"View"
                {
                    var entryView = EntryView;
                    // Any View name outside the four accepted values is reported; an absent View
                    // is allowed.
                    if (entryView != am.bkh(-420743909) && entryView != am.bkh(-420746848) && entryView != am.bkh(-420745424) && entryView != am.bkh(-420743548) && entryView != null) validation.ReportIncorrectEntryValue(entryView);
                }

                validation.Start(am.bkh(-420745334)); //"Navigator"
                {
                    var entryNavigator = EntryNavigator;
                    if (entryNavigator != null) {
                        // Navigator must be stored as an indirect object; a direct dictionary is
                        // reported but still validated.
                        if (entryNavigator.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        entryNavigator.Validate(validation);
                    }
                }

                validation.Start(am.bkh(-420760626)); //"Resources"
                {
                    var entryResources = EntryResources;
                    if (entryResources != null) entryResources.Validate(validation);
                }

                validation.Start(am.bkh(-420745269)); //"Colors"
                {
                    var entryColors = EntryColors;
                    if (entryColors != null) entryColors.Validate(validation);
                }

                validation.Start(am.bkh(-420745222)); //"Folders"
                {
                    var entryFolders = EntryFolders;
                    if (entryFolders != null) {
                        // Folders has the same indirect-object rule as Navigator.
                        if (entryFolders.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        entryFolders.Validate(validation);
                    }
                }

                validation.Start(am.bkh(-420745276)); //"Split"
                {
                    var entrySplit = EntrySplit;
                    if (entrySplit != null) entrySplit.Validate(validation);
                }

            } catch (Exception exception) { // shouldn't throw (other than host null), but just in case
                validation.ReportException(this, exception); 
            } finally {
                ValidationContext = null;
                validation.Finish(this); 
            }
        }
        #endregion

        #region Entry definitions

        /// <summary>
        /// (Optional) The type of PDF object that this dictionary describes;
        /// if present, must be Collection for a portfolio dictionary.
        /// </summary>
        public string EntryType {
            get {
                return GetName(am.bkh(-420760090)); //"Type"
            }
            set {
                SetName(am.bkh(-420760090), value);
            }
        }

        /// <summary>
        /// (Optional) A collection schema dictionary (see Table 3.60) containing information about each piece of
        /// metadata included for each member of the collection.
        /// </summary>
        public CollectionSchemaElement EntrySchema {
            get {
                if (mEntrySchema == null) mEntrySchema = GetElement<CollectionSchemaElement>(am.bkh(-420745250), false); //"Schema"
                    return mEntrySchema; }
            set {
                mEntrySchema = SetElement<CollectionSchemaElement>(am.bkh(-420745250), false, null, value);
            }
        }

        /// <summary>
        /// (Optional) To support portfolios with digital identities, a reference to the document
        /// catalog dictionary of the PDF that has information about this object. The document
        /// catalog's Collection entry stores information about the portfolio as a whole.
        /// When the creator of a portfolio attaches a digital identity to the complete portfolio
        /// that signature covers the root document and all of its embedded files. The embedded
        /// documents might also contain collection catalog dictionaries within themselves, but since
        /// the overall integrity of the portfolio must be vouched for as a whole, the digital signature is
        /// attached to the root document's catalog. This entry provides the link about which catalog
        /// contains information about the parent portfolio.
        /// </summary>
        public string EntryD {
            get {
                return GetString(am.bkh(-420743909)); //"D"
            }
            set {
                SetString(am.bkh(-420743909), value);
            }
        }

        /// <summary>
        /// (Optional) A dictionary that tells how the collection’s items are currently sorted. Readers should
        /// clear this entry when a portfolio’s membership, schema, or member data changes at a level that
        /// could confuse such a sort.
        /// </summary>
        public CollectionSortElement EntrySort {
            get {
                if (mEntrySort == null) mEntrySort = GetElement<CollectionSortElement>(am.bkh(-420745228), false);//"Sort"
                    return mEntrySort; }
            set {
                mEntrySort = SetElement<CollectionSortElement>(am.bkh(-420745228), false, null, value);
            }
        }

        /// <summary>
        /// (Optional) The variation of the portfolio that shall be presented by default. If none of the customized
        /// forms are understood or specified, the document viewer’s preference should be respected.
        /// </summary>
        public string EntryView {
            get {
                return GetName(am.bkh(-420745245));//"View" 
            }
            set {
                SetName(am.bkh(-420745245), value);
            }
        }

        /// <summary>
        /// (Required if View is H or T; otherwise it is optional) The name of a JavaScript navigator dictionary
        /// that defines a custom navigator for the collection.
        /// </summary>
        public NavigatorElement EntryNavigator {
            get {
                // The true argument marks this entry as held indirectly, matching the check in
                // Validate.
                if (mEntryNavigator == null) mEntryNavigator = GetElement<NavigatorElement>(am.bkh(-420745334), true); //"Navigator"
                    return mEntryNavigator; }
            set {
                mEntryNavigator = SetElement<NavigatorElement>(am.bkh(-420745334), true, null, value);
            }
        }

        /// <summary>
        /// (Optional) The name of the network node in the root EmbeddedFiles dictionary that contains the
        /// portable collections navigator resources described in Table 3.61 and its associated files. The
        /// default name is RN
        /// </summary>
        public NameTreeNodeElement<StreamElement> EntryResources {
            get {
                if (mEntryResources == null) {
                    // Resources is also fetched as indirect, unlike Schema, Sort, Colors and
                    // Split.
                    mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626), true); //"Resources"
                    // Clearing the factory keeps the name tree leaves as plain streams instead of
                    // wrapping them as other element types.
                    if (mEntryResources != null) mEntryResources.ElementFactory = null; //these are streams
                }
                return mEntryResources; }
            set {
                mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>(am.bkh(-420760626), true, null, value);
            }
        }

        /// <summary>
        /// (Optional) The name of the color scheme dictionary to be used in the navigator interface.
        /// </summary>
        public CollectionColorsElement EntryColors {
            get {
                if (mEntryColors == null) mEntryColors = GetElement<CollectionColorsElement>(am.bkh(-420745269), false); //"Colors"
                    return mEntryColors; }
            set {
                mEntryColors = SetElement<CollectionColorsElement>(am.bkh(-420745269), false, null, value);
            }
        }

        /// <summary>
        /// (Optional) The name of the root folder dictionary.
        /// </summary>
        public FolderElement EntryFolders {
            get {
                if (mEntryFolders == null) mEntryFolders = GetElement<FolderElement>(am.bkh(-420745222), true); //"Folders"
                    return mEntryFolders; }
            set {
                mEntryFolders = SetElement<FolderElement>(am.bkh(-420745222), true, null, value);
            }
        }

        /// <summary>
        /// (Optional) The split settings for the split view.
        /// </summary>
        public CollectionSplitElement EntrySplit {
            get {
                if (mEntrySplit == null) mEntrySplit = GetElement<CollectionSplitElement>(am.bkh(-420745276), false); //"Split"
                    return mEntrySplit; }
            set {
                mEntrySplit = SetElement<CollectionSplitElement>(am.bkh(-420745276), false, null, value);
            }
        }
        #endregion Entry definitions
        #endregion Entry access

        /// <summary>
        /// Resets every cached child element so stale wrappers are rebuilt from the dictionary on
        /// next access.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntrySchema = null;
            mEntrySort = null;
            mEntryNavigator = null;
            mEntryResources = null;
            mEntryColors = null;
            mEntryFolders = null;
            mEntrySplit = null;
        }

    }
}
