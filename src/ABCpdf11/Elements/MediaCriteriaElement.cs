/*
 * Wraps one PDF dictionary and exposes its entries as typed properties, checks each entry in
 * Validate, and reports the minimum PDF version for each entry name. Boolean, number and name
 * entries are read and written straight through the dictionary on every access. Element and array
 * entries are cached in the protected fields on their first read, and ClearCache drops those
 * caches. Validate reads the entries in a fixed order, opening each with validation.Start, and
 * recurses into nested elements and into every item of the V array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// A media criteria dictionary.
    /// </summary>
    public class MediaCriteriaElement
        : Element {
        /// <summary>
        /// Cache for EntryD; it is filled on the first get, replaced by the set, and cleared by
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryZ;
        /// <summary>
        /// Cache for EntryV, whose items are SoftwareIdentifierElement instances that Validate
        /// checks one by one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<SoftwareIdentifierElement> mEntryV;
        /// <summary>
        /// Cache for EntryP; it holds names, whereas mEntryL below holds strings.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryL;

        /// <summary>
        /// Instantiates an MediaCriteriaElement bound to atom.
        ///</summary>
        public MediaCriteriaElement() {
        }
        /// <summary>
        /// Instantiates an MediaCriteriaElement bound to atom.
        /// </summary>
        /// <param name="atom">Atom bound to this element.</param>
        /// <param name="host">Indirect object that atom is part of.</param>
        public MediaCriteriaElement(Atom atom, IndirectObject host)
            : this() {
            // Binding fails, and this throws, when the base cannot bind or when the atom is not a
            // dictionary.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Instantiates an MediaCriteriaElement bound to obj.
        /// </summary>
        /// <param name="obj">IndirectObject this element is bound to.</param>
        public MediaCriteriaElement(IndirectObject obj)
            : this() {
            // Throws when the indirect object cannot be bound as this element.
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Instantiates an MediaCriteriaElement and creates a new indirect object.
        /// </summary>
        /// <param name="relation">Existing element.</param>
        /// <param name="options">Specify if object will be indirect.</param>
        public MediaCriteriaElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // Default leaves Indirect at its initial value, so only the explicit options override
            // it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new object is created in the same host as relation, so relation must not be
            // null.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an atom and indirect owner to this element.
        /// </summary>
        /// <param name="atom">Atom this element will wrap.</param>
        /// <param name="host">Indirect object ownering atom.</param>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Both checks must pass: a successful base bind still yields false when the atom is
            // not a DictAtom.
            return (base.Assign(atom, host)) && (Atom is DictAtom);
        }

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>Returns a clone of this object.</returns>
        public override object Clone() {
            // The clone is given the current Indirect flag, so it keeps the same direct or
            // indirect form.
            return Element.Clone<MediaCriteriaElement>(this, Indirect);
        }

        /// <summary>
        /// Returns the minimum PDF version required by this entry.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Returns a required minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) return v;
            // A null name cannot be switched on by length, so it keeps the base result.
            if (entry == null) return v;
            // Names are sorted first by length, then by character. For example "Z" has length 1
            // and matches case 'Z', so it gets PDF10, while "X" or "AB" match no case and keep the
            // base result.
            switch (entry.Length) {
            case 1:
            switch (entry[0]) {
            case 'A':
            case 'C':
            case 'D':
            case 'L':
            case 'O':
            case 'P':
            case 'R':
            case 'S':
            case 'V':
            case 'Z':
            // Each of these ten single-letter names needs PDF 1.0.
            v = PDFVersion.PDF10;
            break;
            }
            break;

            case 4:
            // A name of length four is mapped only when it equals the key that EntryType reads.
            if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
            break;
            }
            return v;
        }

        /// <summary>
        /// Validates file / element against specification or Adobe.
        /// </summary>
        /// <param name="validation">Validation rules to apply.</param>
        public override void Validate(Validation validation) {
            try {
                // A return here still runs the finally block, so Finish is called even when Start
                // declines this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                var entryType2 = EntryType;
                // A missing Type is allowed; only a value that is present and different is
                // reported.
                if (entryType2 != am.bkh(-420793694) && entryType2 != null)
                    validation.ReportIncorrectEntryValue(entryType2);

                // A, C, O, S and R are only read. A read that throws is caught below and reported
                // through ReportException instead of stopping the caller.
                validation.Start(am.bkh(-420750951));
                var entryA3 = EntryA;
                validation.Start(am.bkh(-420743548));
                var entryC4 = EntryC;
                validation.Start(am.bkh(-420747089));
                var entryO5 = EntryO;
                validation.Start(am.bkh(-420750033));
                var entryS6 = EntryS;
                validation.Start(am.bkh(-420750981));
                var entryR7 = EntryR;
                validation.Start(am.bkh(-420743909));
                var entryD8 = EntryD;
                // D and Z are validated recursively only when present; neither is required here.
                if (entryD8 != null) entryD8.Validate(validation);
                validation.Start(am.bkh(-420798000));
                var entryZ9 = EntryZ;
                if (entryZ9 != null) entryZ9.Validate(validation);
                validation.Start(am.bkh(-420746856));
                var entryV10 = EntryV;
                // The getter has just filled mEntryV, so that field is not null inside this block.
                if (entryV10 != null) {
                    SoftwareIdentifierElement x;
                    var n = entryV10.Count;

                    try {
                        // The array carries this element's context while its items are read, and
                        // the finally resets it even if an item throws.
                        mEntryV.ValidationContext = ValidationContext;
                        for (var i = 0; i < n; i++) {
                            x = entryV10[i];
                            // Null items are skipped; every other item validates itself against
                            // the same rules.
                            if (x != null) x.Validate(validation);
                        }
                    } finally {
                        mEntryV.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420773322));
                var entryP11 = EntryP;
                if (entryP11 != null) {
                    var n = entryP11.Count;

                    try {
                        // Items are read only with the context set, so any problem found during
                        // the reads can be reported against this element.
                        mEntryP.ValidationContext = ValidationContext;
                        for (var i = 0; i < n; i++) {
                            var x = entryP11[i];
                        }
                    } finally {
                        mEntryP.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420805267));
                var entryL12 = EntryL;
                if (entryL12 != null) {
                    var n = entryL12.Count;

                    try {
                        mEntryL.ValidationContext = ValidationContext;
                        for (var i = 0; i < n; i++) {
                            var x = entryL12[i];
                        }
                    } finally {
                        mEntryL.ValidationContext = null;
                    }
                }

                return;
            } catch (Exception x) {
                // Any exception from the steps above ends validation of the remaining entries and
                // is reported against this element.
                validation.ReportException(this, x);
            } finally {
                // Clearing the context before Finish keeps later reads, made outside validation,
                // from reporting into it.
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

        public bool? EntryA {
            // Unlike the element properties, this value is not cached, so each get reads the
            // dictionary again.
            get { return GetBool(am.bkh(-420750951)); }
            set { SetBool(am.bkh(-420750951), value); }
        }

        public bool? EntryC {
            get { return GetBool(am.bkh(-420743548)); }
            set { SetBool(am.bkh(-420743548), value); }
        }

        public bool? EntryO {
            get { return GetBool(am.bkh(-420747089)); }
            set { SetBool(am.bkh(-420747089), value); }
        }

        public bool? EntryS {
            get { return GetBool(am.bkh(-420750033)); }
            set { SetBool(am.bkh(-420750033), value); }
        }

        public int? EntryR {
            // The value is read as a number and returned as an int?.
            get { return GetNum(am.bkh(-420750981)); }
            set { SetNum(am.bkh(-420750981), value); }
        }

        public Element EntryD {
            get {
                // The third argument is null, so no factory is passed when the nested element is
                // created.
                if (mEntryD == null) mEntryD = GetElement<Element>(am.bkh(-420743909), false, null);
                return mEntryD;
            }
            set {
                // The field keeps whatever SetElement returns, so later gets return that element
                // and not necessarily the value passed in.
                mEntryD = SetElement<Element>(am.bkh(-420743909), false, null, value);
            }
        }

        public Element EntryZ {
            get {
                if (mEntryZ == null) mEntryZ = GetElement<Element>(am.bkh(-420798000), false, null);
                return mEntryZ;
            }
            set {
                mEntryZ = SetElement<Element>(am.bkh(-420798000), false, null, value);
            }
        }

        public ArrayElement<SoftwareIdentifierElement> EntryV {
            get {
                // The three boolean flags are passed as false for both the get and the set.
                if (mEntryV == null) mEntryV = GetArrayElement<SoftwareIdentifierElement>(am.bkh(-420746856), false, false, false, null);
                return mEntryV;
            }
            set {
                mEntryV = SetArrayElement<SoftwareIdentifierElement>(am.bkh(-420746856), false, false, false, null, value);
            }
        }

        public IList<string> EntryP {
            get {
                if (mEntryP == null) mEntryP = GetAtomicArrayElement<string>(am.bkh(-420773322), false, AtomicTypes.Names);
                return mEntryP;
            }
            set {
                // The current cache is passed in along with the new value, and the result becomes
                // the new cache.
                mEntryP = SetAtomicArrayElement<string>(am.bkh(-420773322), AtomicTypes.Names, mEntryP, value);
            }
        }

        public IList<string> EntryL {
            get {
                // L is read as an array of strings, whereas P is read as an array of names.
                if (mEntryL == null) mEntryL = GetAtomicArrayElement<string>(am.bkh(-420805267), false, AtomicTypes.Strings);
                return mEntryL;
            }
            set {
                mEntryL = SetAtomicArrayElement<string>(am.bkh(-420805267), AtomicTypes.Strings, mEntryL, value);
            }
        }

        #endregion

        /// <summary>
        /// Clears the element cache.
        /// </summary>
        public override void ClearCache() {
            // Once the caches are dropped, the next get of each element or array entry reads it
            // again from the dictionary.
            base.ClearCache();
            mEntryD = null;
            mEntryZ = null;
            mEntryV = null;
            mEntryP = null;
            mEntryL = null;
        }
    }
}
