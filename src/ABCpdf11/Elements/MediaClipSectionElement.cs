using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// A media clip section dictionary.
    /// </summary>
    public class MediaClipSectionElement
        : MediaClipElement {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaClipSectionElement mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAlt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE;

        /// <summary>
        /// Instantiates an MediaClipSectionElement bound to atom.
        ///</summary>
        public MediaClipSectionElement() {
        }
        /// <summary>
        /// Instantiates an MediaClipSectionElement bound to atom.
        /// </summary>
        /// <param name="atom">Atom bound to this element.</param>
        /// <param name="host">Indirect object that atom is part of.</param>
        public MediaClipSectionElement(Atom atom, IndirectObject host)
            : this() {
            // Binding goes through the inherited Assign, so a non-dictionary atom makes this
            // constructor throw.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Instantiates an MediaClipSectionElement bound to obj.
        /// </summary>
        /// <param name="obj">IndirectObject this element is bound to.</param>
        public MediaClipSectionElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Instantiates an MediaClipSectionElement and creates a new indirect object.
        /// </summary>
        /// <param name="relation">Existing element.</param>
        /// <param name="options">Specify if object will be indirect.</param>
        public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>Returns a clone of this object.</returns>
        public override object Clone() {
            // Clones as this subclass type, so the copy keeps the section entries and accessors.
            return Element.Clone<MediaClipSectionElement>(this, Indirect);
        }

        /// <summary>
        /// Returns a list of mandatory entries associated with this element.
        /// </summary>
        /// <param name="entries">List that entries will be appended to.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Appends S again after the base, which has already added it, so the list can hold S
            // twice; D is the extra mandatory entry.
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420743909) });
        }

        /// <summary>
        /// Returns the minimum PDF version required by this entry.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Returns a required minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // Entries already known to the base keep its version; this list repeats the base names
            // and adds the section entries.
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) return v;
            if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420750033)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743909)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420797955)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420798076)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420745700)) v = PDFVersion.PDF10;
            return v;
        }

        /// <summary>
        /// Validates file / element against specification or Adobe.
        /// </summary>
        /// <param name="validation">Validation rules to apply.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                // The base validation already checks Type and a wider set of S values; the
                // narrower checks below run afterwards, so an S value can be reported twice.
                base.Validate(validation);

                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                var entryType2 = EntryType;
                if (entryType2 != am.bkh(-420797973) && entryType2 != null)
                    validation.ReportIncorrectEntryValue(entryType2);

                validation.Start(am.bkh(-420750033));
                var entryS3 = EntryS;
                if (entryS3 == null) validation.ReportMissingRequiredEntry();
                // Only one subtype is accepted for a section, a stricter rule than the base class
                // applies.
                if (entryS3 != am.bkh(-420793578) && entryS3 != null)
                    validation.ReportIncorrectEntryValue(entryS3);

                validation.Start(am.bkh(-420743909));
                var entryD4 = EntryD;
                // A missing D is reported, and validation of a present D recurses into another
                // section element, or into a data clip element when D is one.
                if (entryD4 == null) validation.ReportMissingRequiredEntry();
                if (entryD4 != null && entryD4.EntryS == am.bkh(-420793578)) entryD4.Validate(validation);
                else if (entryD4 != null) Element.FromAtom<MediaClipDataElement>(null, DictAtom[am.bkh(-420743909)], Host, null)?.Validate(validation);
                validation.Start(am.bkh(-420797955));
                var entryAlt5 = EntryAlt;
                if (entryAlt5 != null) {
                    var n = entryAlt5.Count;

                    try {
                        // The array gets the context only while its items are read, and it is
                        // reset in finally even if reading an item throws.
                        mEntryAlt.ValidationContext = ValidationContext;
                        for (var i = 0; i < n; i++) {
                            // Each item is read so that a conversion failure reaches the outer
                            // handler; the values are not checked further.
                            var x = entryAlt5[i];
                        }
                    } finally {
                        mEntryAlt.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420798076));
                var entryMH6 = EntryMH;
                if (entryMH6 != null) entryMH6.Validate(validation);
                validation.Start(am.bkh(-420745700));
                var entryBE7 = EntryBE;
                if (entryBE7 != null) entryBE7.Validate(validation);
                return;
            } catch (Exception x) {
                validation.ReportException(this, x);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Properties 

        public MediaClipSectionElement EntryD {
            get {
                // Cached on first read; ClearCache must drop the cache, or a later read would
                // return a stale wrapper after the underlying atom changes.
                if (mEntryD == null) mEntryD = GetElement<MediaClipSectionElement>(am.bkh(-420743909), false, null);
                return mEntryD;
            }
            set {
                mEntryD = SetElement<MediaClipSectionElement>(am.bkh(-420743909), false, null, value);
            }
        }

        public IList<string> EntryAlt {
            get {
                // Read as strings, not names; the same type is passed to the setter so that both
                // directions stay consistent.
                if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>(am.bkh(-420797955), false, AtomicTypes.Strings);
                return mEntryAlt;
            }
            set {
                // The old cached wrapper is passed in so the setter can reuse it or replace it.
                mEntryAlt = SetAtomicArrayElement<string>(am.bkh(-420797955), AtomicTypes.Strings, mEntryAlt, value);
            }
        }

        public Element EntryMH {
            get {
                if (mEntryMH == null) mEntryMH = GetElement<Element>(am.bkh(-420798076), false, null);
                return mEntryMH;
            }
            set {
                mEntryMH = SetElement<Element>(am.bkh(-420798076), false, null, value);
            }
        }

        public Element EntryBE {
            get {
                if (mEntryBE == null) mEntryBE = GetElement<Element>(am.bkh(-420745700), false, null);
                return mEntryBE;
            }
            set {
                mEntryBE = SetElement<Element>(am.bkh(-420745700), false, null, value);
            }
        }

        #endregion

        /// <summary>
        /// Clears the element cache.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // Every cached child wrapper is dropped so that the next access rereads the
            // dictionary.
            mEntryD = null;
            mEntryAlt = null;
            mEntryMH = null;
            mEntryBE = null;
        }
    }
}
