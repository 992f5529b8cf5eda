using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning disable 1591 // disable warning for missing xml comment

    #region Object Model

    // PDFRef-32000:2008 7.10.4 Functions - Table 38 - Entries common to all function dictionaries
    public class FunctionElement : Element {

        #region Construction

        /// <summary>
        /// Construct empty <see cref="FunctionElement"/>.
        /// </summary>
        public FunctionElement() {
        }

        /// <summary>
        /// Construct from <see cref="Atom"/> and <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">Underlying <see cref="Atom"/>.</param>
        /// <param name="host">Host <see cref="IndirectObject"/>.</param>
        public FunctionElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Construct from <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj"><see cref="IndirectObject"/>.</param>
        public FunctionElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Construct from <see cref="Element"/>.
        /// </summary>
        /// <param name="relation"><see cref="Element"/> describing the host <see cref="Document"/>.</param>
        /// <param name="options"><see cref="CreationOptions"/> for construction.</param>
        public FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {

            // process creation options
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            // create new object
            Create(relation.Host);
        }
        /// <summary>
        /// A function is accepted only when its atom is a dictionary; any other atom makes Assign
        /// fail and the constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) &&
                (Atom as DictAtom) != null;
        }
        #endregion

        public override object Clone() {
            return Clone<FunctionElement>(this, Indirect);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<Double> mEntryDomain;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<Double> mEntryRange;

        /// <summary>
        /// The three keys here are appended to those of the base class; Validate reports only
        /// FunctionType and Domain as missing.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new [] {
                am.bkh(-420793201),
                am.bkh(-420795434),
                am.bkh(-420795453)
            });
        }

        /// <summary>
        /// All three entries date from PDF 1.0; any other key keeps the base result, which may be
        /// zero.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0)
                return ver;

            if (entry == am.bkh(-420793201))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420795434))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420795453))
                return PDFVersion.PDF10;
            return ver;
        }

        public override void Validate(Validation validation) {
            try {

                // start
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                // validate the object
                ValidationContext = validation;

                // the entries
                // FunctionType: The function type (see below).
                validation.Start(am.bkh(-420793201));
                Int32? functionType = EntryFunctionType;
                // A missing function type is reported but validation carries on, so Domain and
                // Range are still checked.
                if (!functionType.HasValue)
                    validation.ReportMissingRequiredEntry();

                // Domain: An array of 2 × m numbers, where m is the number of input values.
                validation.Start(am.bkh(-420795434));
                IList<Double> domain = EntryDomain;
                if (domain == null)
                    validation.ReportMissingRequiredEntry();
                // The loop reads each Domain item under this context so non-numeric items are
                // reported; the number of items is not checked against 2 × m.
                if (domain != null) {
                    int count = domain.Count;
                    try {
                        // mEntryDomain is non-null here because reading EntryDomain above filled
                        // it whenever domain is non-null.
                        mEntryDomain.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i) {
                            var dummy = domain[i];
                        }
                    } finally {
                        mEntryDomain.ValidationContext = null;
                    }
                }

                // Range: An array of 2 × n numbers, where n is the number of output values.
                validation.Start(am.bkh(-420795453));
                IList<Double> range = EntryRange;
                // Range is optional, so its absence is not reported; only the items of a present
                // array are read.
                if (range != null) {
                    int count = range.Count;
                    try {
                        mEntryRange.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i) {
                            var dummy = range[i];
                        }
                    } finally {
                        mEntryRange.ValidationContext = null;
                    }
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
 
        #region Entries

        /// <summary>
        /// The function type:
        /// 0 = Sampled function.
        /// 2 = Exponential interpolation function.
        /// 3 = Stitching function.
        /// 4 = PostScript calculator function.
        /// </summary>
        public Int32? EntryFunctionType { get { return GetNum(am.bkh(-420793201)); } set { SetNum(am.bkh(-420793201), value); } }

        /// <summary>
        /// An array of 2 × m numbers, where m is the number of input values.
        /// </summary>
        public IList<Double> EntryDomain {
            get {
                if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<Double>(am.bkh(-420795434), false, AtomicTypes.Numbers);
                return mEntryDomain;
            }
            set { mEntryDomain = SetAtomicArrayElement(am.bkh(-420795434), AtomicTypes.Numbers, mEntryDomain, value); }
        }

        /// <summary>
        /// An array of 2 × n numbers, where n is the number of output values.
        /// </summary>
        public IList<Double> EntryRange {
            get {
                if (mEntryRange == null) mEntryRange = GetAtomicArrayElement<Double>(am.bkh(-420795453), false, AtomicTypes.Numbers);
                return mEntryRange;
            }
            set { mEntryRange = SetAtomicArrayElement(am.bkh(-420795453), AtomicTypes.Numbers, mEntryRange, value); }
        }


        #endregion

        #region Cache

        /// <summary>
        /// Only the two cached arrays are reset; the scalar entries are read from the dictionary
        /// each time.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryDomain = null;
            mEntryRange = null;
        }
        #endregion
    }

    #endregion

#pragma warning restore 1591
}
