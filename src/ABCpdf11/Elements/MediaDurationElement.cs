using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// A media duration dictionary.
    /// </summary>
    public class MediaDurationElement
        : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TimespanElement mEntryT;

        /// <summary>
        /// Instantiates an MediaDurationElement bound to atom.
        ///</summary>
        public MediaDurationElement() {
        }
        /// <summary>
        /// Instantiates an MediaDurationElement bound to atom.
        /// </summary>
        /// <param name="atom">Atom bound to this element.</param>
        /// <param name="host">Indirect object that atom is part of.</param>
        public MediaDurationElement(Atom atom, IndirectObject host)
            : this() {
            // Throws when the atom cannot be bound as a dictionary.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Instantiates an MediaDurationElement bound to obj.
        /// </summary>
        /// <param name="obj">IndirectObject this element is bound to.</param>
        public MediaDurationElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Instantiates an MediaDurationElement and creates a new indirect object.
        /// </summary>
        /// <param name="relation">Existing element.</param>
        /// <param name="options">Specify if object will be indirect.</param>
        public MediaDurationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an atom and indirect owner to this element.
        /// </summary>
        /// <param name="atom">Atom this element will wrap.</param>
        /// <param name="host">Indirect object ownering atom.</param>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Only dictionary atoms are accepted.
            return (base.Assign(atom, host)) && (Atom is DictAtom);
        }

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>Returns a clone of this object.</returns>
        public override object Clone() {
            return Element.Clone<MediaDurationElement>(this, Indirect);
        }

        /// <summary>
        /// Returns a list of mandatory entries associated with this element.
        /// </summary>
        /// <param name="entries">List that entries will be appended to.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // S and T are listed as required, yet Validate reports only a missing S; an absent T
            // is not flagged there.
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420746848) });
        }

        /// <summary>
        /// Returns the minimum PDF version required by this entry.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Returns a required minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) return v;
            // The base class takes precedence; the names below default to PDF10 only when it
            // returns Default.
            if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420750033)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420746848)) v = PDFVersion.PDF10;
            return v;
        }

        /// <summary>
        /// Validates file / element against specification or Adobe.
        /// </summary>
        /// <param name="validation">Validation rules to apply.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                var entryType2 = EntryType;
                if (entryType2 != am.bkh(-420793606) && entryType2 != null)
                    validation.ReportIncorrectEntryValue(entryType2);

                validation.Start(am.bkh(-420750033));
                var entryS3 = EntryS;
                // A missing S is reported, and the null is then excluded from the value check.
                if (entryS3 == null) validation.ReportMissingRequiredEntry();
                // S must be one of three names, one of which is the same name used as the T key.
                if (entryS3 != am.bkh(-420743416) && entryS3 != am.bkh(-420757864) && entryS3 != am.bkh(-420746848) && entryS3 != null)
                    validation.ReportIncorrectEntryValue(entryS3);

                validation.Start(am.bkh(-420746848));
                var entryT4 = EntryT;
                // T is validated only when present; its absence is not reported here.
                if (entryT4 != null) entryT4.Validate(validation);
                return;
            } catch (Exception x) {
                validation.ReportException(this, x);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Properties 

        /// <summary>
        /// Type
        /// </summary>
        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }

        /// <summary>
        /// Required
        /// </summary>
        public string EntryS {
            get { return GetName(am.bkh(-420750033)); }
            set { SetName(am.bkh(-420750033), value); }
        }

        public TimespanElement EntryT {
            get {
                // Cached until ClearCache runs, so writes made directly to the dictionary are not
                // seen through this property.
                if (mEntryT == null) mEntryT = GetElement<TimespanElement>(am.bkh(-420746848), false, null);
                return mEntryT;
            }
            set {
                mEntryT = SetElement<TimespanElement>(am.bkh(-420746848), false, null, value);
            }
        }

        #endregion

        /// <summary>
        /// Clears the element cache.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // The timespan cache is dropped so that the next read rewraps the current entry.
            mEntryT = null;
        }
    }
}
