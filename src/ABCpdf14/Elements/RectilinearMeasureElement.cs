/*
 * Represents a measure dictionary and exposes its entries as typed properties that Validate
 * checks. The R and CYX entries are read from the dictionary on every access. The array entries
 * are wrapped once by their getters and kept in protected fields until a setter replaces them or
 * ClearCache drops them. Validate walks the entries in a fixed order. It reports a wrong Type or
 * Subtype, missing X, D or A arrays, and an O array of the wrong length, and it validates every
 * non-null number-format item it finds. GetEntryVersion extends the base class's answers for the
 * same keys.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    public class RectilinearMeasureElement : MeasureElement {
        /// <summary>
        /// Adds no setup of its own, so the base constructor decides whether a new instance is
        /// indirect, and the relation constructor below may override that.
        /// </summary>
        public RectilinearMeasureElement() : base() {
        }

        /// <summary>
        /// Wraps an existing atom inside its host object; when Assign rejects the pair,
        /// construction fails with ArgumentException instead of leaving an unbound element.
        /// </summary>
        public RectilinearMeasureElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Same as the atom constructor, but binds to a whole indirect object.
        /// </summary>
        public RectilinearMeasureElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Builds a new dictionary in relation's host document. Indirect and Direct force the
        /// storage kind before Create runs, while Default keeps whatever the base constructor
        /// chose.
        /// </summary>
        public RectilinearMeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() {
            // Passes the current Indirect flag so the copy is stored the same way as the original.
            return Element.Clone<RectilinearMeasureElement>(this, Indirect);
        }

        /// <summary>
        /// R, X, D and A are added here beyond the base list; Y, needed only where the y scale
        /// differs from the x scale, is optional, as Validate treats it.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[] {
                am.bkh(-420750981),
                am.bkh(-420743901),
                am.bkh(-420743909),
                am.bkh(-420750951)
            });
        }

        /// <summary>
        /// Returns the base class's answer whenever it is known. Otherwise each key listed below
        /// maps to PDF10, and any other key keeps the Unknown that base returned.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;

            if (entry == am.bkh(-420783086))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420760090))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420772616))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420750981))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743901))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783078))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743909))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420750951))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420746848))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420750033))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420747089))
                version = PDFVersion.PDF10;

            return version;
        }

        /// <summary>
        /// Reports each problem to validation instead of throwing, and any exception during the
        /// walk is caught and reported against this element. When Start(this) returns false the
        /// call ends early, but the finally block still clears ValidationContext and calls Finish,
        /// so every Start(this) is matched by one Finish.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                // Kept for the rest of the walk so the array wrappers below can report through it;
                // it is cleared again in the finally block.
                ValidationContext = validation;

                // Each Start with a key comes before that entry's checks, and the reports after it
                // take no key, so they refer to the entry just started.
                validation.Start(am.bkh(-420760090));
                string entryType = EntryType;
                // A missing Type passes; only a present value that differs from the expected one
                // is reported.
                if (entryType != am.bkh(-420795654) && entryType != null) validation.ReportIncorrectEntryValue(entryType);

                validation.Start(am.bkh(-420772616));
                string entrySubtype = EntrySubtype;
                if (entrySubtype != am.bkh(-420793625) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);

                validation.Start(am.bkh(-420750981));
                // R is checked only for presence; its text is not inspected.
                if (EntryR == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420743901));
                ArrayElement<NumberFormatElement> entryX = EntryX;
                if (entryX == null) validation.ReportMissingRequiredEntry();
                if (entryX != null) {
                    int count = entryX.Count;

                    // mEntryX is the field the EntryX getter just filled, so it is non-null
                    // whenever entryX is. The try/finally lends it the validation context only for
                    // the loop, so an item that throws still leaves the wrapper detached.
                    try {
                        mEntryX.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            NumberFormatElement item = entryX[index];
                            // Null items are skipped rather than reported, and every other item
                            // validates itself against the same validation object.
                            if (item != null) item.Validate(validation);
                        }
                    } finally {
                        mEntryX.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420783078));
                ArrayElement<NumberFormatElement> entryY = EntryY;
                // When present, Y's items get the same per-item checks as X, but its absence is
                // never reported.
                if (entryY != null) {
                    int count = entryY.Count;

                    try {
                        mEntryY.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            NumberFormatElement item = entryY[index];
                            if (item != null) item.Validate(validation);
                        }
                    } finally {
                        mEntryY.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420743909));
                ArrayElement<NumberFormatElement> entryD = EntryD;
                if (entryD == null) validation.ReportMissingRequiredEntry();
                if (entryD != null) {
                    int count = entryD.Count;

                    try {
                        mEntryD.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            NumberFormatElement item = entryD[index];
                            if (item != null) item.Validate(validation);
                        }
                    } finally {
                        mEntryD.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420750951));
                ArrayElement<NumberFormatElement> entryA = EntryA;
                if (entryA == null) validation.ReportMissingRequiredEntry();
                if (entryA != null) {
                    int count = entryA.Count;

                    try {
                        mEntryA.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            NumberFormatElement item = entryA[index];
                            if (item != null) item.Validate(validation);
                        }
                    } finally {
                        mEntryA.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420746848));
                ArrayElement<NumberFormatElement> entryT = EntryT;
                // T and S, like Y, raise no report when absent; only their non-null items are
                // validated.
                if (entryT != null) {
                    int count = entryT.Count;

                    try {
                        mEntryT.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            NumberFormatElement item = entryT[index];
                            if (item != null) item.Validate(validation);
                        }
                    } finally {
                        mEntryT.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420750033));
                ArrayElement<NumberFormatElement> entryS = EntryS;
                if (entryS != null) {
                    int count = entryS.Count;

                    try {
                        mEntryS.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            NumberFormatElement item = entryS[index];
                            if (item != null) item.Validate(validation);
                        }
                    } finally {
                        mEntryS.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420747089));
                IList<double> entryO = EntryO;
                if (entryO != null) {
                    int count = entryO.Count;
                    // O must hold exactly two numbers; for example, a three-element O is reported
                    // as expected 2, found 3. The numbers themselves get no range check.
                    if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);

                    try {
                        mEntryO.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            double item = entryO[index];
                        }
                    } finally {
                        mEntryO.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420783086));
                // CYX is read but not checked, so any number or its absence passes.
                double? entryCYX = EntryCYX;
            } catch (Exception exception) {
                // Turns any failure during the walk into a report against this element, so
                // Validate itself does not throw from here.
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Entry R from PDF specification.
        /// Required(At least one of the entries R or D shall be specified.)
        /// </summary>
        public string EntryR {
            // Read straight from the dictionary on every access and never cached, so ClearCache
            // has nothing to reset for it.
            get { return GetString(am.bkh(-420750981)); }
            set { SetString(am.bkh(-420750981), value); }
        }

        /// <summary>
        /// Entry X from PDF specification.
        /// Required(If the Type entry is Measure and the Subtype entry is RL.)
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryX;
        /// <summary>
        /// The getter wraps the array once and caches it in mEntryX. The setter caches whatever
        /// SetArrayElement returns, so later reads get the wrapper the setter produced.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryX {
            get {
                if (mEntryX == null) mEntryX = GetArrayElement<NumberFormatElement>(am.bkh(-420743901), false, false, false, null);
                return mEntryX;
            }
            set {
                mEntryX = SetArrayElement(am.bkh(-420743901), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry Y from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryY;
        /// <summary>
        /// Same lazy caching as EntryX, under its own key and field.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryY {
            get {
                if (mEntryY == null) mEntryY = GetArrayElement<NumberFormatElement>(am.bkh(-420783078), false, false, false, null);
                return mEntryY;
            }
            set {
                mEntryY = SetArrayElement(am.bkh(-420783078), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry D from PDF specification.
        /// Required(At least one of the entries R or D shall be specified.)
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryD;
        /// <summary>
        /// Same lazy caching as EntryX, under its own key and field.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryD {
            get {
                if (mEntryD == null) mEntryD = GetArrayElement<NumberFormatElement>(am.bkh(-420743909), false, false, false, null);
                return mEntryD;
            }
            set {
                mEntryD = SetArrayElement(am.bkh(-420743909), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry A from PDF specification.
        /// Required.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryA;
        /// <summary>
        /// Same lazy caching as EntryX, under its own key and field.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryA {
            get {
                if (mEntryA == null) mEntryA = GetArrayElement<NumberFormatElement>(am.bkh(-420750951), false, false, false, null);
                return mEntryA;
            }
            set {
                mEntryA = SetArrayElement(am.bkh(-420750951), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry T from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryT;
        /// <summary>
        /// Same lazy caching as EntryX, under its own key and field.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryT {
            get {
                if (mEntryT == null) mEntryT = GetArrayElement<NumberFormatElement>(am.bkh(-420746848), false, false, false, null);
                return mEntryT;
            }
            set {
                mEntryT = SetArrayElement(am.bkh(-420746848), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry S from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NumberFormatElement> mEntryS;
        /// <summary>
        /// Same lazy caching as EntryX, under its own key and field.
        /// </summary>
        public ArrayElement<NumberFormatElement> EntryS {
            get {
                if (mEntryS == null) mEntryS = GetArrayElement<NumberFormatElement>(am.bkh(-420750033), false, false, false, null);
                return mEntryS;
            }
            set {
                mEntryS = SetArrayElement(am.bkh(-420750033), false, false, false, null, value);
            }
        }

        /// <summary>
        /// Entry O from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryO;
        /// <summary>
        /// A number array rather than an element array. The setter hands the current wrapper,
        /// mEntryO, to SetAtomicArrayElement together with the new list and caches the result.
        /// </summary>
        public IList<double> EntryO {
            get {
                if (mEntryO == null) mEntryO = GetAtomicArrayElement<double>(am.bkh(-420747089), false, AtomicTypes.Numbers);
                return mEntryO;
            }
            set {
                mEntryO = SetAtomicArrayElement<double>(am.bkh(-420747089), AtomicTypes.Numbers, mEntryO, value);
            }
        }

        /// <summary>
        /// Entry CYX from PDF specification.
        /// </summary>
        public double? EntryCYX {
            // Nullable, so null means GetReal found no value; it is not cached.
            get { return GetReal(am.bkh(-420783086)); }
            set { SetReal(am.bkh(-420783086), value); }
        }

        /// <summary>
        /// Runs the base reset first, then drops every cached array wrapper so the next getter call
        /// rebuilds it from the dictionary. R and CYX need no reset because they are never cached.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryX = null;
            mEntryY = null;
            mEntryD = null;
            mEntryA = null;
            mEntryT = null;
            mEntryS = null;
            mEntryO = null;
        }
    }
}
