using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {
    
#if (ABCPDF_PUBLIC)
    public 
#else
    internal
#endif
    class MediaScreenParametersMhBeElement : Element {

        #region Object Model

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryB;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FloatingWindowParametersElement mEntryF;

        public MediaScreenParametersMhBeElement() {
        }

        public MediaScreenParametersMhBeElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MediaScreenParametersMhBeElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MediaScreenParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { Keys.F });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) {
                return v;
            }
            switch (entry) {
                case Keys.W: return PDFVersion.PDF10;
                case Keys.B: return PDFVersion.PDF10;
                case Keys.O: return PDFVersion.PDF10;
                case Keys.M: return PDFVersion.PDF10;
                case Keys.F: return PDFVersion.PDF10;
            }
            return v;
        }

        /// <include file='Documentation.xml' path='//Member[@name="M:Validate.Validate_WebAlvetor_ABCpdf13_Validation"]/*' />
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(Keys.W);
                Int32? eW = EntryW;
                validation.Start(Keys.B);
                IList<double> eB = EntryB;
                if (eB != null) {
                    int Length = eB.Count;
                    if (Length != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, Length);
                    }
                    try {
                        mEntryB.ValidationContext = ValidationContext;
                        for (int i = 0; i < Length; i++) {
                            double bi = eB[i];
                            {
                                if (bi < 0) {
                                    validation.ReportIncorrectEntryValue(bi.ToString());
                                }
                            }
                            {
                                if (bi > 1) {
                                    validation.ReportIncorrectEntryValue(bi.ToString());
                                }
                            }
                        }
                    } finally {
                        mEntryB.ValidationContext = null;
                    }
                }
                validation.Start(Keys.O);
                Double? eO = EntryO;
                {
                    double oEpsilon = 0;
                    if (eO < oEpsilon) {
                        validation.ReportIncorrectEntryValue(eO.ToString());
                    }
                }
                {
                    double oEpsilon = 1;
                    if (eO > oEpsilon) {
                        validation.ReportIncorrectEntryValue(eO.ToString());
                    }
                }
                validation.Start(Keys.M);
                Int32? eM = EntryM;
                validation.Start(Keys.F);
                FloatingWindowParametersElement eF = EntryF;
                if (eF != null) {
                    eF.Validate(validation);
                }
            } catch (Exception vex) {
                validation.ReportException(this, vex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public Int32? EntryW {
            get {
                return GetNum(Keys.W);
            }
            set {
                SetNum(Keys.W, value);
            }
        }

        public IList<double> EntryB {
            get {
                if (mEntryB == null) {
                    mEntryB = GetAtomicArrayElement<double>(Keys.B, false, AtomicTypes.Numbers);
                }
                return mEntryB;
            }
            set {
                mEntryB = SetAtomicArrayElement<double>(Keys.B, AtomicTypes.Numbers, mEntryB, value);
            }
        }

        public Double? EntryO {
            get {
                return GetReal(Keys.O);
            }
            set {
                SetReal(Keys.O, value);
            }
        }

        public Int32? EntryM {
            get {
                return GetNum(Keys.M);
            }
            set {
                SetNum(Keys.M, value);
            }
        }

        public FloatingWindowParametersElement EntryF {
            get {
                if (mEntryF == null) {
                    mEntryF = GetElement<FloatingWindowParametersElement>(Keys.F, false, null);
                }
                return mEntryF;
            }
            set {
                mEntryF = SetElement<FloatingWindowParametersElement>(Keys.F, false, null, value);
            }
        }

        public override void ClearCache() {
            base.ClearCache();
            mEntryB = null;
            mEntryF = null;
        }

        #endregion
    }
}
