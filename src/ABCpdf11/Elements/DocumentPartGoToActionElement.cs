/*
 * Models an action, built on ActionElement, that targets a DocumentPartElement. It adds one cached
 * entry, EntryDp, lists two keys as required and marks both as PDF20. Validate checks that the
 * inherited EntryS matches one accepted name and that the target part is present and carries a
 * Ref.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class DocumentPartGoToActionElement : ActionElement
    {
        public DocumentPartGoToActionElement() { }

        public DocumentPartGoToActionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public DocumentPartGoToActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public DocumentPartGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Appends the two keys after the base ones, so the inherited required entries are kept.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new []
            {
                am.bkh(-420750033),//PDF20 S
                am.bkh(-420790882),//PDF20 D
            });
        }

        #region Entries

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentPartElement mEntryDp;

        #region Get/Set

        /// <summary>
        /// The property is named Dp but reads the key marked D in GetRequiredEntries; the getter
        /// caches only non-null lookups.
        /// </summary>
        public DocumentPartElement EntryDp
        {
            get { if (mEntryDp == null) mEntryDp = GetElement<DocumentPartElement>(am.bkh(-420790882), true, null); return mEntryDp; }
            set { mEntryDp = base.SetElement<DocumentPartElement>(am.bkh(-420790882), true, null, value); }
        }
        #endregion


        #endregion

        #region GetEntryVersion(add new to the end)

        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            // Besides Default, an Unknown base result also falls through to the local mapping, so
            // only a concrete base version returns early; both local keys map to PDF20.
            if (version != PDFVersion.Default && version != PDFVersion.Unknown) return version;
            if (entry == am.bkh(-420750033)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420790882)) return PDFVersion.PDF20;
            return version;
        }
        #endregion

        public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
        {
            try
            {
                // An early return on a declined Start still runs finally, which calls Finish and
                // clears ValidationContext.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                #region Required

                #endregion

                #region Other

                //S
                validation.Start(am.bkh(-420750033));
                string S = EntryS;
                // A missing S is reported; a present S other than the one accepted name is
                // reported along with its value.
                if (S == null) validation.ReportMissingRequiredEntry();
                if (S != am.bkh(-420744141) && S != null) validation.ReportIncorrectEntryValue(S);

                //D
                validation.Start(am.bkh(-420790882));
                var Dp = EntryDp;
                // A missing target part is reported; a present one must carry a Ref and is
                // validated recursively either way.
                if (Dp == null) validation.ReportMissingRequiredEntry();
                if (Dp != null)
                {
                    if (Dp.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    Dp.Validate(validation);
                }

                #endregion
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        public override void ClearCache()
        {
            // The base cache is cleared first, then the cached part, so the next EntryDp read
            // fetches it again.
            base.ClearCache();
            mEntryDp = null;
        }
    }
}
