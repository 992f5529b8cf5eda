using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// Media Clip Data Dictionary
    /// </summary>
    public class MediaClipDataMhBeElement
        : Element {

        /// <summary>
        /// Instantiates an MediaClipDataMhBeElement bound to atom.
        ///</summary>
        public MediaClipDataMhBeElement() {
        }
        /// <summary>
        /// Instantiates an MediaClipDataMhBeElement bound to atom.
        /// </summary>
        /// <param name="atom">Atom bound to this element.</param>
        /// <param name="host">Indirect object that atom is part of.</param>
        public MediaClipDataMhBeElement(Atom atom, IndirectObject host)
            : this() {
            // Throws when the atom cannot be bound, for example when it is not a dictionary, so a
            // constructed instance always wraps a dictionary atom.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Instantiates an MediaClipDataMhBeElement bound to obj.
        /// </summary>
        /// <param name="obj">IndirectObject this element is bound to.</param>
        public MediaClipDataMhBeElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Instantiates an MediaClipDataMhBeElement and creates a new indirect object.
        /// </summary>
        /// <param name="relation">Existing element.</param>
        /// <param name="options">Specify if object will be indirect.</param>
        public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // Default leaves Indirect as the base class decides; only the explicit Indirect and
            // Direct options override it.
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
            // Binding succeeds only when the base accepts the pair and the bound atom is a
            // dictionary; any other atom type makes Assign return false.
            return (base.Assign(atom, host)) && (Atom is DictAtom);
        }

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>Returns a clone of this object.</returns>
        public override object Clone() {
            return Element.Clone<MediaClipDataMhBeElement>(this, Indirect);
        }

        /// <summary>
        /// Returns the minimum PDF version required by this entry.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Returns a required minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // A version known to the base class wins; the entries listed here are consulted only
            // when the base returns Default.
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) return v;
            if (entry == am.bkh(-420797989)) v = PDFVersion.PDF10;
            return v;
        }

        /// <summary>
        /// Validates file / element against specification or Adobe.
        /// </summary>
        /// <param name="validation">Validation rules to apply.</param>
        public override void Validate(Validation validation) {
            try {
                // Start returning false means this element is not checked now, yet the finally
                // block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);

                // The context is set for the duration of the entry checks and always cleared in
                // the finally block, even when an exception is reported.
                ValidationContext = validation;
                validation.Start(am.bkh(-420797989));
                // The read is kept so that a malformed value surfaces as an exception during
                // validation; no value rule is applied to it.
                var entryBU1 = EntryBU;
                return;
            } catch (Exception x) {
                validation.ReportException(this, x);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Properties 

        public string EntryBU {
            get { return GetString(am.bkh(-420797989)); }
            set { SetString(am.bkh(-420797989), value); }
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
