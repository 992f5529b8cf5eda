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
    class MinimumScreenSizeElement : Element {

        #region Object Model

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryV;

        public MinimumScreenSizeElement() {
        }

        public MinimumScreenSizeElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MinimumScreenSizeElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MinimumScreenSizeElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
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
            entries.AddRange(new string[] { Keys.V });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) {
                return v;
            }
            switch (entry) {
                case Keys.Type: return PDFVersion.PDF10;
                case Keys.V: return PDFVersion.PDF10;
                case Keys.M: return PDFVersion.PDF10;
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
                validation.Start(Keys.Type);
                string eType = EntryType;
                if ((eType != ValueTypes.MinScreenSize) && (eType != null)) {
                    validation.ReportIncorrectEntryValue(eType);
                }
                validation.Start(Keys.V);
                IList<int> eV = EntryV;
                if (eV == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (eV != null) {
                    int Length = eV.Count;
                    if (Length != 2) {
                        validation.ReportIncorrectNumberOfEntries(2, Length);
                    }
                    try {
                        mEntryV.ValidationContext = ValidationContext;
                        for (int i = 0; i < Length; i++) {
                            int vi = eV[i];
                            {
                                if (vi < 0) {
                                    validation.ReportIncorrectEntryValue(vi.ToString());
                                }
                            }
                        }
                    } finally {
                        mEntryV.ValidationContext = null;
                    }
                }
                validation.Start(Keys.M);
                Int32? eM = EntryM;
            } catch (Exception vex) {
                validation.ReportException(this, vex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType {
            get {
                return GetName(Keys.Type);
            }
            set {
                SetName(Keys.Type, value);
            }
        }

        public IList<int> EntryV {
            get {
                if (mEntryV == null) {
                    mEntryV = GetAtomicArrayElement<int>(Keys.V, false, AtomicTypes.Numbers);
                }
                return mEntryV;
            }
            set {
                mEntryV = SetAtomicArrayElement<int>(Keys.V, AtomicTypes.Numbers, mEntryV, value);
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

        public override void ClearCache() {
            base.ClearCache();
            mEntryV = null;
        }

        #endregion
    }
}
