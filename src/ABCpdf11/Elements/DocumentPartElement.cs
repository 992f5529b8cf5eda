/*
 * Models a document-part dictionary linked to a parent DocumentPartElement, holding an array of
 * further entries, pointing at a start page and an end page, and optionally carrying a DPM element
 * and an array of file specifications. Every entry except Type is cached in a protected field
 * after its first successful lookup, and ClearCache empties those fields. GetRequiredEntries lists
 * four entries as required, and GetEntryVersion assigns PDF20 to all seven keys. Validate walks
 * the entries in order, recursing into linked elements and reporting parent and page links that
 * lack a Ref.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class DocumentPartElement : Element
    {
        /// <summary>
        /// Indirect is the default for every instance; the relation constructor can still override
        /// it.
        /// </summary>
        public DocumentPartElement() { Indirect = true; }

        public DocumentPartElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public DocumentPartElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public DocumentPartElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Requires both a successful base assignment and a DictAtom; the type test runs only when
        /// the base call succeeds.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom as DictAtom != null;
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Keeps the base list and appends four keys, so callers see the inherited and the local
        /// required entries together.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new []
            {
                am.bkh(-420760770),//PDF20 Parent
                am.bkh(-420791215),//PDF20 DParts
                am.bkh(-420791230),//PDF20 Start
                am.bkh(-420790850),//PDF20 End
            });
        }

        #region Entries

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentPartElement mEntryParent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDParts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryStart;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryEnd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDPM;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;

        #region Get/Set

        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }

        public DocumentPartElement EntryParent
        {
            // Parent, DParts, Start and End are fetched with true as the second argument, matching
            // the four keys listed in GetRequiredEntries; DPM and AF pass false.
            get { if (mEntryParent == null) mEntryParent = GetElement<DocumentPartElement>(am.bkh(-420760770), true, null); return mEntryParent; }
            set { mEntryParent = base.SetElement<DocumentPartElement>(am.bkh(-420760770), true, null, value); }
        }

        public ArrayElement<Element> EntryDParts
        {
            // Array items are produced by ElementFactories.AutodetectFactory and exposed only as
            // Element, while EntryAF uses the file-specification factory to give a typed array.
            get { if (mEntryDParts == null) mEntryDParts = GetArrayElement<Element>(am.bkh(-420791215), true, false, false, ElementFactories.AutodetectFactory); return mEntryDParts; }
            set { mEntryDParts = base.SetArrayElement<Element>(am.bkh(-420791215), true, false, false, ElementFactories.AutodetectFactory, value); }
        }

        public PageObjectElement EntryStart
        {
            get { if (mEntryStart == null) mEntryStart = GetElement<PageObjectElement>(am.bkh(-420791230), true, null); return mEntryStart; }
            set { mEntryStart = base.SetElement<PageObjectElement>(am.bkh(-420791230), true, null, value); }
        }

        public PageObjectElement EntryEnd
        {
            get { if (mEntryEnd == null) mEntryEnd = GetElement<PageObjectElement>(am.bkh(-420790850), true, null); return mEntryEnd; }
            set { mEntryEnd = base.SetElement<PageObjectElement>(am.bkh(-420790850), true, null, value); }
        }

        public Element EntryDPM
        {
            get { if (mEntryDPM == null) mEntryDPM = GetElement<Element>(am.bkh(-420790860), false, null); return mEntryDPM; }
            set { mEntryDPM = base.SetElement<Element>(am.bkh(-420790860), false, null, value); }
        }

        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get { if (mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory); return mEntryAF; }
            // The setter stores the value returned by SetArrayElement in the cache field.
            set { mEntryAF = base.SetArrayElement<FileSpecificationElement>(am.bkh(-420743499), false, false, false, ElementFactories.FileSpecificationFactory, value); }
        }
        #endregion


        #endregion

        #region GetEntryVersion(add new to the end)

        /// <summary>
        /// All seven keys map to PDF20 once the base returns Default; any other key keeps Default.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Default) return version;
            if (entry == am.bkh(-420760090)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420760770)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420791215)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420791230)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420790850)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420790860)) return PDFVersion.PDF20;
            if (entry == am.bkh(-420743499)) return PDFVersion.PDF20;
            return version;
        }
        #endregion

        public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
        {
            try
            {
                // A declined Start still reaches finally, so Finish pairs with it even on an early
                // return.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after the base pass and read back below in the Ref checks; the finally block
                // clears it.
                ValidationContext = validation;

                #region Other

                //Type
                validation.Start(am.bkh(-420760090));
                string Type = EntryType;
                if (Type != am.bkh(-420790878) && Type != null) validation.ReportIncorrectEntryValue(Type);

                //Parent
                validation.Start(am.bkh(-420760770));
                var Parent = EntryParent;
                // A missing Parent is reported as a missing required entry; a present one with no
                // Ref is reported as not indirect and is still validated.
                if (Parent == null) validation.ReportMissingRequiredEntry();
                if (Parent != null)
                {
                    if (Parent.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    Parent.Validate(validation);
                }

                //DParts
                validation.Start(am.bkh(-420791215));
                var DParts = EntryDParts;
                if (DParts != null)
                {
                    // Count is read once before the loop; the array gets this element's context
                    // for the loop and loses it in finally, even when an item's validation throws.
                    int count = DParts.Count;
                    try
                    {
                        DParts.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i)
                        {
                            var DParts_i = DParts[i];
                            // Null items are skipped rather than reported.
                            if (DParts_i != null) DParts_i.Validate(validation);
                        }
                    }
                    finally { DParts.ValidationContext = null; }
                }

                //Start
                validation.Start(am.bkh(-420791230));
                var Start = EntryStart;
                if (Start != null)
                {
                    // Start and End follow the same rule as Parent: a page with no Ref is reported
                    // as not indirect and then validated anyway.
                    if (Start.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    Start.Validate(validation);
                }

                //End
                validation.Start(am.bkh(-420790850));
                var End = EntryEnd;
                if (End != null)
                {
                    if (End.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    End.Validate(validation);
                }

                //DPM
                validation.Start(am.bkh(-420790860));
                var DPM = EntryDPM;
                if (DPM != null)
                {
                    // DPM is validated only as a plain Element, with no type or indirect checks.
                    DPM.Validate(validation);
                }

                //AF
                validation.Start(am.bkh(-420743499));
                var AF = EntryAF;
                if (AF != null)
                {
                    int count = AF.Count;
                    try
                    {
                        // Same context hand-off as DParts, so each file specification is validated
                        // while the array carries this element's context.
                        AF.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i)
                        {
                            var AF_i = AF[i];
                            if (AF_i != null) AF_i.Validate(validation);
                        }
                    }
                    finally { AF.ValidationContext = null; }
                }

                #endregion
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// Clears the six cached entry fields after the base cache, so later reads fetch fresh
        /// values; EntryType has no field to clear.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryParent = null;
            mEntryDParts = null;
            mEntryStart = null;
            mEntryEnd = null;
            mEntryDPM = null;
            mEntryAF = null;
        }
    }
}
