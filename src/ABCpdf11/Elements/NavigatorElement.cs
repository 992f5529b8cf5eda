/*
 * Wraps a PDF navigator dictionary and exposes each of its entries as a typed property that reads
 * or writes the dictionary through the base Element helpers. Simple string and name entries are
 * read fresh on every access. The Strings, InitialFields, Resources and Layout wrappers are cached
 * in fields on first read and dropped again by ClearCache. Validate walks the entries in a fixed
 * order, marks each with validation.Start before checking it, reports missing required entries and
 * wrong values, and recurses into the nested elements. GetRequiredEntries gives the required keys
 * and GetEntryVersion gives the PDF version each key needs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

    //  Navigator Element

    public class NavigatorElement : Element {

        #region Setup

        /// <summary>
        /// Cached wrapper for the Strings entry; it is null until EntryStrings is first read or
        /// set, and ClearCache resets it so the next read rebuilds it from the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<Element> mEntryStrings;
        /// <summary>
        /// Cached wrapper for InitialFields, filled and cleared in the same way as mEntryStrings.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CollectionSchemaElement mEntryInitialFields;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<StreamElement> mEntryResources;
        /// <summary>
        /// Cached view of the Layout names array; Validate sets its ValidationContext directly, so
        /// EntryLayout must have been read first to fill it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<String> mEntryLayout;


        /// <summary>
        /// New navigators default to indirect objects; the relation constructor can still override
        /// this through its options.
        /// </summary>
        public NavigatorElement(): base(){
            Indirect = true;
        }

        /// <summary>
        /// Wraps an existing atom; Assign accepts only a dictionary atom, so an array atom, for
        /// example, makes this throw ArgumentException.
        /// </summary>
        public NavigatorElement(Atom atom, IndirectObject host): this(){
            if (!Assign(atom, host)){
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Wraps an existing indirect object and throws ArgumentException if Assign rejects it.
        /// </summary>
        public NavigatorElement(IndirectObject obj): this(){
            if (!Assign(obj)){
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Creates a fresh navigator in the same host as relation. CreationOptions.Default keeps
        /// the indirect setting from the default constructor, while Indirect or Direct override it
        /// before Create runs.
        /// </summary>
        public NavigatorElement(Element relation, CreationOptions options = CreationOptions.Default): this(){
            if (options == CreationOptions.Indirect){ Indirect = true; }
            if (options == CreationOptions.Direct){ Indirect = false; }
            Create(relation.Host);
        }

        //  Can construct from a DictAtom

        public override bool Assign(Atom atom, IndirectObject host){
            // Succeeds only when the base accepts the atom and the resulting Atom is a DictAtom,
            // so every other atom type is rejected.
            return (base.Assign(atom, host) && (Atom as DictAtom) != null);
        }

        //  Clone the object

        public override object Clone(){
            // The copy keeps the same Indirect setting as this element.
            return Element.Clone<NavigatorElement>(this, Indirect);
        }

        //  Check required entries

        internal override void GetRequiredEntries(List<string> entries){
            base.GetRequiredEntries(entries);

            // These six keys are the ones Validate reports as missing when absent; Type, Desc,
            // Category, Version, LoadType, Icon, Locale, Strings and InitialFields are optional.
            entries.AddRange(new string[]{
                "SWF",
                "Name",
                "ID",
                "APIVersion",
                "Resources",
                "Layout",
            });
        }

        //  Return the version in which an entry was introduced

        public override PDFVersion GetEntryVersion(string entry){
            // A version known to the base class wins, so only keys the base does not handle reach
            // the switch below.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch (entry){
                // Type and Layout need PDF 2.0, while every other navigator key here needs PDF 1.7
                // extension level 3; unknown keys return None.
                case "Type": return PDFVersion.PDF20;
                case "SWF": return PDFVersion.PDF17Extension3;
                case "Name": return PDFVersion.PDF17Extension3;
                case "Desc": return PDFVersion.PDF17Extension3;
                case "Category": return PDFVersion.PDF17Extension3;
                case "ID": return PDFVersion.PDF17Extension3;
                case "Version": return PDFVersion.PDF17Extension3;
                case "APIVersion": return PDFVersion.PDF17Extension3;
                case "LoadType": return PDFVersion.PDF17Extension3;
                case "Icon": return PDFVersion.PDF17Extension3;
                case "Locale": return PDFVersion.PDF17Extension3;
                case "Strings": return PDFVersion.PDF17Extension3;
                case "InitialFields": return PDFVersion.PDF17Extension3;
                case "Resources": return PDFVersion.PDF17Extension3;
                case "Layout": return PDFVersion.PDF20;
            }

            return PDFVersion.None;
        }

        //  Key validation logic.

        public override void Validate(Validation validation){
            try {
                // If Start refuses this element the method returns at once, but the finally block
                // still clears ValidationContext and calls Finish.
                if (!validation.Start(this)){ return; }
                base.Validate(validation);

                // While this is set, getters can report problems into the same validation run; the
                // finally block clears it.
                ValidationContext = validation;

                validation.Start("Type");

                string v = EntryType;
                // Type is optional, so null passes; any value other than Navigator, such as Annot,
                // is reported.
                if (v != "Navigator" && v != null){
                    validation.ReportIncorrectEntryValue(v);
                }

                validation.Start("SWF");

                if (EntrySWF == null){
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("Name");

                if (EntryName == null){
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("Desc");

                // Optional entries are only read, so a failure while reading one reaches the catch
                // block and is reported, and every entry after it is skipped.
                string desc = EntryDesc;

                validation.Start("Category");

                string cat = EntryCategory;

                validation.Start("ID");

                if (EntryID == null){
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("Version");

                string ver = EntryVersion;

                validation.Start("APIVersion");

                if (EntryAPIVersion == null){
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("LoadType");

                v = EntryLoadType;
                // LoadType is optional, but when present it must be full or request; a value of
                // partial, for example, is reported.
                if (
                    v != "full" &&
                    v != "request" &&
                    v != null
                ){
                    validation.ReportIncorrectEntryValue(v);
                }

                validation.Start("Icon");

                string icon = EntryIcon;

                validation.Start("Locale");

                string locale = EntryLocale;

                validation.Start("Strings");

                // Nested elements are validated with the same Validation object, so their problems
                // are reported alongside this element's.
                NameTreeNodeElement<Element> strings = EntryStrings;
                if (strings != null){
                    strings.Validate(validation);
                }

                validation.Start("InitialFields");

                CollectionSchemaElement fields = EntryInitialFields;
                if (fields != null){
                    fields.Validate(validation);
                }

                validation.Start("Resources");

                NameTreeNodeElement<StreamElement> resources = EntryResources;
                // Resources is required: a missing tree is reported, and a present one is
                // validated in turn.
                if (resources == null){
                    validation.ReportMissingRequiredEntry();
                }
                if (resources != null){
                    resources.Validate(validation);
                }

                validation.Start("Layout");

                IList<string> layout = EntryLayout;
                if (layout == null){
                    validation.ReportMissingRequiredEntry();
                }
                if (layout != null){
                    // Each item is read under the array's validation context so that read problems
                    // are reported; the values themselves need no further checks.
                    int layoutCount = layout.Count;
                    try {
                        // mEntryLayout is the same array that the EntryLayout getter just
                        // returned, so it is non-null here.
                        mEntryLayout.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < layoutCount; i ++){
                            _ = layout[i];
                            // Not required to validate further
                        }
                    } finally {
                        // Cleared in finally so the cached array stops reporting into this
                        // validation even after an exception.
                        mEntryLayout.ValidationContext = null;
                    }
                }
            } catch (Exception e){
                // Any exception from a getter or a nested validation is reported against this
                // element instead of reaching the caller.
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region API (Type)

        //  Navigator Element Type

        public string EntryType {
            // Type is stored as a PDF name, not as a string like most other entries here.
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        #endregion

        #region API (SWF)
        //  Navigator SWF

        public string EntrySWF {
            // Required; Validate reports a null value here as a missing entry.
            get { return GetString("SWF"); }
            set { SetString("SWF", value); }
        }
        #endregion

        #region API (Name)
        //  Navigator Name

        public string EntryName {
            get { return GetString("Name"); }
            set { SetString("Name", value); }
        }
        #endregion

        #region API (Desc)
        //  Navigator Desc

        public string EntryDesc {
            get { return GetString("Desc"); }
            set { SetString("Desc", value); }
        }
        #endregion

        #region API (Category)
        //  Navigator Category

        public string EntryCategory {
            get { return GetString("Category"); }
            set { SetString("Category", value); }
        }
        #endregion

        #region API (ID)
        //  Navigator ID

        public string EntryID {
            get { return GetString("ID"); }
            set { SetString("ID", value); }
        }
        #endregion

        #region API (Version)
        //  Navigator Version

        public string EntryVersion {
            get { return GetString("Version"); }
            set { SetString("Version", value); }
        }
        #endregion

        #region API (APIVersion)
        //  Navigator API Version

        public string EntryAPIVersion {
            get { return GetString("APIVersion"); }
            set { SetString("APIVersion", value); }
        }
        #endregion

        #region API (LoadType)
        //  Navigator Load Type

        public string EntryLoadType {
            // Stored as a name; Validate accepts only full, request or absent.
            get { return GetName("LoadType"); }
            set { SetName("LoadType", value); }
        }
        #endregion

        #region API (Icon)
        //  Navigator Icon

        public string EntryIcon {
            get { return GetString("Icon"); }
            set { SetString("Icon", value); }
        }
        #endregion

        #region API (Locale)
        //  Navigator Locale

        public string EntryLocale {
            get { return GetString("Locale"); }
            set { SetString("Locale", value); }
        }
        #endregion

        #region API (Strings)
        //  Navigator Strings

        public NameTreeNodeElement<Element> EntryStrings {
            get {
                // Reads the tree once and caches it, and clears the cached node's ElementFactory
                // so it carries no custom factory. Later reads return the cached node until the
                // setter or ClearCache replaces it.
                if (mEntryStrings == null){ mEntryStrings = GetElement<NameTreeNodeElement<Element>>("Strings", true, null); if (mEntryStrings != null){ mEntryStrings.ElementFactory = null; } }
                return mEntryStrings;
            }
            // Stores the value in the dictionary and caches what SetElement returns, so the next
            // read gives back that element.
            set { mEntryStrings = SetElement<NameTreeNodeElement<Element>>("Strings", true, null, value); }
        }
        #endregion

        #region API (InitialFields)
        //  Navigator Initial Fields

        public CollectionSchemaElement EntryInitialFields {
            get {
                // Read once and cached until ClearCache or the setter replaces it.
                if (mEntryInitialFields == null){ mEntryInitialFields = this.GetElement<CollectionSchemaElement>("InitialFields", false, null); }
                return mEntryInitialFields;
            }
            set { mEntryInitialFields = SetElement<CollectionSchemaElement>("InitialFields", false, null, value); }
        }
        #endregion

        #region API (Resources)
        //  Navigator Resources

        public NameTreeNodeElement<StreamElement> EntryResources {
            get {
                // Same caching and factory clearing as EntryStrings.
                if (mEntryResources == null){ mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>("Resources", true, null); if (mEntryResources != null){ mEntryResources.ElementFactory = null; } }
                return mEntryResources;
            }
            set { mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>("Resources", true, null, value); }
        }
        #endregion

        #region API (Layout)
        //  Navigator Layout

        public IList<string> EntryLayout {
            get {
                // The array is read as PDF names and cached; the getter returns the cached array,
                // which Validate relies on.
                if (mEntryLayout == null){ mEntryLayout = GetAtomicArrayElement<string>("Layout", true, AtomicTypes.Names); }
                return mEntryLayout;
            }
            // The current cached array is passed to SetAtomicArrayElement along with the new
            // value, and the result becomes the new cache.
            set { mEntryLayout = SetAtomicArrayElement<string>("Layout", AtomicTypes.Names, mEntryLayout, value); }
        }
        #endregion

        #region Additional API

        //  Clear element cache

        public override void ClearCache(){
            // After the base cache is cleared, all four cached wrappers are dropped so the next
            // property read rebuilds them from the dictionary.
            base.ClearCache();

            mEntryStrings = null;
            mEntryInitialFields = null;
            mEntryResources = null;
            mEntryLayout = null;
        }

        #endregion
    }
}
