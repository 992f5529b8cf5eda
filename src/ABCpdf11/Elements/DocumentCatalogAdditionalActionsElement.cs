/*
 * Models a dictionary of five JavaScript action entries, none of which is reported when absent,
 * each exposed as a lazily cached JavaScriptActionElement. Getters look the entry up through
 * GetElement and keep the result in the matching protected field; setters write through SetElement
 * and store what it returns. GetEntryVersion marks all five keys as PDF14. Validate walks the
 * entries in a fixed order and validates each action that is present. ClearCache drops the five
 * cached fields so the next read goes back to the dictionary.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class DocumentCatalogAdditionalActionsElement : Element
    {
        /// <summary>
        /// Cache for EntryWC; null means either not yet looked up or absent, and ClearCache resets
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryWC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryWS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryDS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryWP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryDP;

        public DocumentCatalogAdditionalActionsElement() { }

        public DocumentCatalogAdditionalActionsElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public DocumentCatalogAdditionalActionsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Only Indirect and Direct change the Indirect flag before Create runs with the relation's
        /// host; Default keeps the inherited setting.
        /// </summary>
        public DocumentCatalogAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Accepts the atom only when the base assignment succeeds and the resulting Atom is a
        /// DictAtom; a failed base call skips the type test.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom as DictAtom != null;
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        #region Entries

        #region Get/Set

        public JavaScriptActionElement EntryWC
        {
            // A cached value is returned without a lookup; while the entry is absent the field
            // stays null, so each read repeats the GetElement call.
            get { if (mEntryWC == null) mEntryWC = GetElement<JavaScriptActionElement>(am.bkh(-420791065), false, null); return mEntryWC; }
            // The cache holds what SetElement returns, not the argument directly.
            set { mEntryWC = base.SetElement<JavaScriptActionElement>(am.bkh(-420791065), false, null, value); }
        }

        public JavaScriptActionElement EntryWS
        {
            get { if (mEntryWS == null) mEntryWS = GetElement<JavaScriptActionElement>(am.bkh(-420791076), false, null); return mEntryWS; }
            set { mEntryWS = base.SetElement<JavaScriptActionElement>(am.bkh(-420791076), false, null, value); }
        }

        public JavaScriptActionElement EntryDS
        {
            get { if (mEntryDS == null) mEntryDS = GetElement<JavaScriptActionElement>(am.bkh(-420791083), false, null); return mEntryDS; }
            set { mEntryDS = base.SetElement<JavaScriptActionElement>(am.bkh(-420791083), false, null, value); }
        }

        public JavaScriptActionElement EntryWP
        {
            get { if (mEntryWP == null) mEntryWP = GetElement<JavaScriptActionElement>(am.bkh(-420791102), false, null); return mEntryWP; }
            set { mEntryWP = base.SetElement<JavaScriptActionElement>(am.bkh(-420791102), false, null, value); }
        }

        public JavaScriptActionElement EntryDP
        {
            get { if (mEntryDP == null) mEntryDP = GetElement<JavaScriptActionElement>(am.bkh(-420771006), false, null); return mEntryDP; }
            set { mEntryDP = base.SetElement<JavaScriptActionElement>(am.bkh(-420771006), false, null, value); }
        }
        #endregion


        #endregion

        #region GetEntryVersion(add new to the end)

        /// <summary>
        /// The base result wins unless it is Default; then each of the five keys maps to PDF14, and
        /// any other key keeps Default.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Default) return version;
            if (entry == am.bkh(-420791065)) return PDFVersion.PDF14;
            if (entry == am.bkh(-420791076)) return PDFVersion.PDF14;
            if (entry == am.bkh(-420791083)) return PDFVersion.PDF14;
            if (entry == am.bkh(-420791102)) return PDFVersion.PDF14;
            if (entry == am.bkh(-420771006)) return PDFVersion.PDF14;
            return version;
        }
        #endregion

        public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
        {
            try
            {
                // A declined Start returns early, but finally still calls Finish and clears
                // ValidationContext.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set only after base.Validate returns; the finally block clears it again,
                // including after an exception.
                ValidationContext = validation;
                #region Required

                #endregion

                #region Other

                //WC
                validation.Start(am.bkh(-420791065));
                var WC = EntryWC;
                // Absent actions are skipped; present ones validate themselves against the same
                // validation object, nested between this element's Start and Finish.
                if (WC != null) WC.Validate(validation);

                //WS
                validation.Start(am.bkh(-420791076));
                var WS = EntryWS;
                if (WS != null) WS.Validate(validation);

                //DS
                validation.Start(am.bkh(-420791083));
                var DS = EntryDS;
                if (DS != null) DS.Validate(validation);

                //WP
                validation.Start(am.bkh(-420791102));
                var WP = EntryWP;
                if (WP != null) WP.Validate(validation);

                //DP
                validation.Start(am.bkh(-420771006));
                var DP = EntryDP;
                if (DP != null) DP.Validate(validation);

                #endregion
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// The base cache is cleared first, then the five entry fields, so every getter reloads
        /// from the dictionary on its next read.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryWC = null;
            mEntryWS = null;
            mEntryDS = null;
            mEntryWP = null;
            mEntryDP = null;
        }
    }
}
