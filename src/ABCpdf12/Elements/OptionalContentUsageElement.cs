/*
 * Wraps a PDF optional content usage dictionary and exposes eight optional sub-dictionaries as
 * typed elements: creator info, language, export, zoom, print, view, user and page element. Each
 * sub-dictionary is looked up on the first read of its property and cached in a matching field,
 * and ClearCache clears all eight. Validate visits them in a fixed order and delegates to each one
 * that is present, so a single call checks the whole usage tree within one Validation run. None of
 * the entries is required, and GetRequiredEntries is not overridden, so the required list is
 * whatever the base reports.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    public class OptionalContentUsageElement : Element {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageCreatorElement mEntryCreatorInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageLanguageElement mEntryLanguage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageExportElement mEntryExport;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageZoomElement mEntryZoom;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsagePrintElement mEntryPrint;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageViewElement mEntryView;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageUserElement mEntryUser;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsagePageElement mEntryPageElement;

        /// <summary>
        /// This constructor leaves Indirect at the base default; only the relation constructor's
        /// explicit options change it in this class.
        /// </summary>
        public OptionalContentUsageElement() { }

        public OptionalContentUsageElement(Atom atom, IndirectObject host) : this() {
            // If Assign fails, construction stops with an ArgumentException carrying the
            // constructor's name.
            if (!Assign(atom, host))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentUsageElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            // Only the relation's Host is used, as the place where the new dictionary is created.
            Create(relation.Host);
        }

        /// <summary>
        /// Binding requires a dictionary atom in addition to the base's approval.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
        public override object Clone() => Element.Clone<OptionalContentUsageElement>(this, Indirect);


        // Configuration Methods 
        ////////////////////////

        public override PDFVersion GetEntryVersion(string entry) {
            // A version the base already knows is returned as is; the switch is consulted only
            // when the base gives PDF00.
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDF00)
                return version;
            switch (entry) {

                case "CreatorInfo": // optional; dictionary
                case "Language":    // optional; dictionary
                case "Export":      // optional; dictionary
                case "Zoom":        // optional; dictionary
                case "Print":       // optional; dictionary
                case "View":        // optional; dictionary
                case "User":        // optional; dictionary
                case "PageElement": // optional; dictionary
                // All eight keys share this single return through case fall-through, so each maps
                // to PDF 1.0; a key needing a different version would need its own case.
                return PDFVersion.PDF10;


                default:
                // Any other key returns the base's PDF00 unchanged.
                return version;
            }
        }


        /*
        Setup and Clean up Methods
        */

        public override void ClearCache() {
            base.ClearCache();

            // Each cached wrapper is dropped, so the next property read looks the entry up again
            // in the current dictionary.
            mEntryCreatorInfo = null;
            mEntryLanguage = null;
            mEntryExport = null;
            mEntryZoom = null;
            mEntryPrint = null;
            mEntryView = null;
            mEntryUser = null;
            mEntryPageElement = null;
        }

        public override void Validate(Validation validation) {
            try {
                // An early return still runs the finally block, so Finish(this) is called and
                // ValidationContext is cleared.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                //	CreatorInfo, oc unknown dictionary, optional
                validation.Start("CreatorInfo");
                // Reading the property fills its cache, so after validation every present
                // sub-dictionary is left wrapped.
                OptionalContentUsageCreatorElement p_EntryCreatorInfo = EntryCreatorInfo;
                // An absent entry is skipped without a report; a present CreatorInfo runs its own
                // Validate, which reports a missing Creator or Subtype.
                if (p_EntryCreatorInfo != null)
                    p_EntryCreatorInfo.Validate(validation);

                //	Language, oc unknown dictionary, optional
                validation.Start("Language");
                OptionalContentUsageLanguageElement p_EntryLanguage = EntryLanguage;
                // Language and each entry after it follow the same present-then-validate rule,
                // each within its own scope under the same Validation run.
                if (p_EntryLanguage != null)
                    p_EntryLanguage.Validate(validation);

                //	Export, oc unknown dictionary, optional
                validation.Start("Export");
                OptionalContentUsageExportElement p_EntryExport = EntryExport;
                if (p_EntryExport != null)
                    p_EntryExport.Validate(validation);

                //	Zoom, oc unknown dictionary, optional
                validation.Start("Zoom");
                OptionalContentUsageZoomElement p_EntryZoom = EntryZoom;
                // The zoom, print and view checks belong to their own element classes, so this
                // method adds nothing beyond calling each one.
                if (p_EntryZoom != null)
                    p_EntryZoom.Validate(validation);

                //	Print, oc unknown dictionary, optional
                validation.Start("Print");
                OptionalContentUsagePrintElement p_EntryPrint = EntryPrint;
                if (p_EntryPrint != null)
                    p_EntryPrint.Validate(validation);

                //	View, oc unknown dictionary, optional
                validation.Start("View");
                OptionalContentUsageViewElement p_EntryView = EntryView;
                if (p_EntryView != null)
                    p_EntryView.Validate(validation);

                //	User, oc unknown dictionary, optional
                validation.Start("User");
                OptionalContentUsageUserElement p_EntryUser = EntryUser;
                if (p_EntryUser != null)
                    p_EntryUser.Validate(validation);

                //	PageElement, oc unknown dictionary, optional
                validation.Start("PageElement");
                OptionalContentUsagePageElement p_EntryPageElement = EntryPageElement;
                if (p_EntryPageElement != null)
                    p_EntryPageElement.Validate(validation);
            } catch (Exception ex) {
                // An exception thrown here, for example while reading a sub-entry, skips the
                // checks that follow it and is recorded against this usage element.
                validation.ReportException(this, ex);
            } finally {
                // The context is cleared even after an exception, so this element does not keep a
                // reference to a finished run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public OptionalContentUsageCreatorElement EntryCreatorInfo { // Optional
            get {
                if (mEntryCreatorInfo == null)
                    mEntryCreatorInfo = GetElement<OptionalContentUsageCreatorElement>("CreatorInfo", false);
                return mEntryCreatorInfo;
            }
            // The setter caches the wrapper that SetElement returns rather than the value passed
            // in, so later reads see that returned object.
            set => mEntryCreatorInfo = SetElement<OptionalContentUsageCreatorElement>("CreatorInfo", false, value);
        }

        public OptionalContentUsageLanguageElement EntryLanguage { // Optional
            get {
                if (mEntryLanguage == null)
                    mEntryLanguage = GetElement<OptionalContentUsageLanguageElement>("Language", false);
                return mEntryLanguage;
            }
            set => mEntryLanguage = SetElement<OptionalContentUsageLanguageElement>("Language", false, value);
        }

        public OptionalContentUsageExportElement EntryExport { // Optional
            get {
                if (mEntryExport == null)
                    mEntryExport = GetElement<OptionalContentUsageExportElement>("Export", false);
                return mEntryExport;
            }
            set => mEntryExport = SetElement<OptionalContentUsageExportElement>("Export", false, value);
        }

        public OptionalContentUsageZoomElement EntryZoom { // Optional
            get {
                if (mEntryZoom == null)
                    mEntryZoom = GetElement<OptionalContentUsageZoomElement>("Zoom", false);
                return mEntryZoom;
            }
            set => mEntryZoom = SetElement<OptionalContentUsageZoomElement>("Zoom", false, value);
        }

        public OptionalContentUsagePrintElement EntryPrint { // Optional
            get {
                if (mEntryPrint == null)
                    mEntryPrint = GetElement<OptionalContentUsagePrintElement>("Print", false);
                return mEntryPrint;
            }
            set => mEntryPrint = SetElement<OptionalContentUsagePrintElement>("Print", false, value);
        }

        public OptionalContentUsageViewElement EntryView { // Optional
            get {
                if (mEntryView == null)
                    mEntryView = GetElement<OptionalContentUsageViewElement>("View", false);
                return mEntryView;
            }
            set => mEntryView = SetElement<OptionalContentUsageViewElement>("View", false, value);
        }

        public OptionalContentUsageUserElement EntryUser { // Optional
            get {
                if (mEntryUser == null)
                    mEntryUser = GetElement<OptionalContentUsageUserElement>("User", false);
                return mEntryUser;
            }
            set => mEntryUser = SetElement<OptionalContentUsageUserElement>("User", false, value);
        }

        public OptionalContentUsagePageElement EntryPageElement { // Optional
            get {
                if (mEntryPageElement == null)
                    mEntryPageElement = GetElement<OptionalContentUsagePageElement>("PageElement", false);
                return mEntryPageElement;
            }
            // The dictionary key is PageElement, matching the mEntryPageElement field, and setting
            // it replaces the cached wrapper at once.
            set => mEntryPageElement = SetElement<OptionalContentUsagePageElement>("PageElement", false, value);
        }

    }
}
