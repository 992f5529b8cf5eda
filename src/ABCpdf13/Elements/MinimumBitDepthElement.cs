using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {
#if (ABCPDF_PUBLIC)
    public 
#else
    internal
#endif
    class MinimumBitDepthElement : Element {

        #region Object Model

        public MinimumBitDepthElement() {
        }

        public MinimumBitDepthElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MinimumBitDepthElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MinimumBitDepthElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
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
                if ((eType != ValueTypes.MinBitDepth) && (eType != null)) {
                    validation.ReportIncorrectEntryValue(eType);
                }
                validation.Start(Keys.V);
                Int32? eV = EntryV;
                if (eV == null) {
                    validation.ReportMissingRequiredEntry();
                }
                {
                    int oEpsilon = 1;
                    if (eV < oEpsilon) {
                        validation.ReportIncorrectEntryValue(eV.ToString());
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

        public Int32? EntryV {
            get {
                return GetNum(Keys.V);
            }
            set {
                SetNum(Keys.V, value);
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
        }

        #endregion
    }
}
