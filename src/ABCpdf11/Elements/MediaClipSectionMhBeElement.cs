using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// Media clip section MH / BE dictionary.
    /// </summary>
    public class MediaClipSectionMhBeElement
        : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaOffsetElement mEntryB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaOffsetElement mEntryE;

        /// <summary>
        /// Instantiates an MediaClipSectionMhBeElement bound to atom.
        ///</summary>
        public MediaClipSectionMhBeElement() {
        }
        /// <summary>
        /// Instantiates an MediaClipSectionMhBeElement bound to atom.
        /// </summary>
        /// <param name="atom">Atom bound to this element.</param>
        /// <param name="host">Indirect object that atom is part of.</param>
        public MediaClipSectionMhBeElement(Atom atom, IndirectObject host)
            : this() {
            // Throws when the atom cannot be bound as a dictionary.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Instantiates an MediaClipSectionMhBeElement bound to obj.
        /// </summary>
        /// <param name="obj">IndirectObject this element is bound to.</param>
        public MediaClipSectionMhBeElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Instantiates an MediaClipSectionMhBeElement and creates a new indirect object.
        /// </summary>
        /// <param name="relation">Existing element.</param>
        /// <param name="options">Specify if object will be indirect.</param>
        public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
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
            // A non-dictionary atom fails the bind even when the base accepts it.
            return (base.Assign(atom, host)) && (Atom is DictAtom);
        }

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>Returns a clone of this object.</returns>
        public override object Clone() {
            return Element.Clone<MediaClipSectionMhBeElement>(this, Indirect);
        }

        /// <summary>
        /// Returns the minimum PDF version required by this entry.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Returns a required minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) return v;
            // Only B and E are listed here; any name that the base does not know stays at Default.
            if (entry == am.bkh(-420754515)) v = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743893)) v = PDFVersion.PDF10;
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
                // Both offsets are optional, so nothing is reported when they are absent; present
                // ones are validated recursively.
                validation.Start(am.bkh(-420754515));
                var entryB2 = EntryB;
                if (entryB2 != null) entryB2.Validate(validation);
                validation.Start(am.bkh(-420743893));
                var entryE3 = EntryE;
                if (entryE3 != null) entryE3.Validate(validation);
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
        /// Specifies the beginning of the section to be played. The default is the beginning of the
        /// media.
        /// </summary>
        public MediaOffsetElement EntryB {
            get {
                // The autodetect factory chooses the concrete offset wrapper from the stored
                // object rather than using a fixed type.
                if (mEntryB == null) mEntryB = GetElement<MediaOffsetElement>(am.bkh(-420754515), false, ElementFactories.AutodetectFactory);
                return mEntryB;
            }
            set {
                // The setter must use the same factory as the getter so that the cached wrapper
                // matches what a fresh read would produce.
                mEntryB = SetElement<MediaOffsetElement>(am.bkh(-420754515), false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Specifies the end of the section to be played. The section plays only for this number of
        /// frames; playback ceases at that point. The default is the end of the media.
        /// </summary>
        public MediaOffsetElement EntryE {
            get {
                if (mEntryE == null) mEntryE = GetElement<MediaOffsetElement>(am.bkh(-420743893), false, ElementFactories.AutodetectFactory);
                return mEntryE;
            }
            set {
                mEntryE = SetElement<MediaOffsetElement>(am.bkh(-420743893), false, ElementFactories.AutodetectFactory, value);
            }
        }

        #endregion

        /// <summary>
        /// Clears the element cache.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // Both offset caches are cleared so that a changed dictionary is reread on the next
            // access.
            mEntryB = null;
            mEntryE = null;
        }
    }
}
