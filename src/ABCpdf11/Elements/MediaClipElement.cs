using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// A media clip dictionary.
    /// </summary>
    public class MediaClipElement
        : Element {

        /// <summary>
        /// Instantiates an MediaClipElement bound to atom.
        ///</summary>
        public MediaClipElement() {
        }
        /// <summary>
        /// Instantiates an MediaClipElement bound to atom.
        /// </summary>
        /// <param name="atom">Atom bound to this element.</param>
        /// <param name="host">Indirect object that atom is part of.</param>
        public MediaClipElement(Atom atom, IndirectObject host)
            : this() {
            // Throws when the atom cannot be bound, so a constructed instance always wraps a
            // dictionary atom.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Instantiates an MediaClipElement bound to obj.
        /// </summary>
        /// <param name="obj">IndirectObject this element is bound to.</param>
        public MediaClipElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Instantiates an MediaClipElement and creates a new indirect object.
        /// </summary>
        /// <param name="relation">Existing element.</param>
        /// <param name="options">Specify if object will be indirect.</param>
        public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default)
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
            // Returns false for any atom that is not a dictionary, even if the base accepted it.
            return (base.Assign(atom, host)) && (Atom is DictAtom);
        }

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>Returns a clone of this object.</returns>
        public override object Clone() {
            return Element.Clone<MediaClipElement>(this, Indirect);
        }

        /// <summary>
        /// Returns a list of mandatory entries associated with this element.
        /// </summary>
        /// <param name="entries">List that entries will be appended to.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Only the S entry is mandatory here; subclasses append their own required entries
            // after calling this.
            entries.AddRange(new string[] { am.bkh(-420750033) });
        }

        /// <summary>
        /// Returns the minimum PDF version required by this entry.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Returns a required minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base class takes precedence; the names below map to PDF10 only when it returns
            // Default.
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) return v;
            if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420750033)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743424)) v = PDFVersion.PDF10;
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
                // A missing Type is allowed; only a present value that differs from the expected
                // name is reported.
                if (entryType2 != am.bkh(-420797973) && entryType2 != null)
                    validation.ReportIncorrectEntryValue(entryType2);

                validation.Start(am.bkh(-420750033));
                var entryS3 = EntryS;
                // A missing S is reported but checking continues, and the null is then excluded
                // from the value test below.
                if (entryS3 == null) validation.ReportMissingRequiredEntry();
                // Two subtype names are accepted here; a subclass may narrow this set.
                if (entryS3 != am.bkh(-420793576) && entryS3 != am.bkh(-420793578) && entryS3 != null)
                    validation.ReportIncorrectEntryValue(entryS3);

                validation.Start(am.bkh(-420743424));
                // Read only so that a bad string surfaces through the exception handler; no rule
                // is checked on its value.
                var entryN4 = EntryN;
                return;
            } catch (Exception x) {
                validation.ReportException(this, x);
            } finally {
                // Cleared in finally so that an exception or early return never leaves a stale
                // validation context behind.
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

        /// <summary>
        /// Specifies a text string that describes the media clip. A conforming reader should display than
        /// string instead of the file name to the user
        /// </summary>
        public string EntryN {
            get { return GetString(am.bkh(-420743424)); }
            set { SetString(am.bkh(-420743424), value); }
        }

        #endregion

        /// <summary>
        /// Clears the element cache.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
