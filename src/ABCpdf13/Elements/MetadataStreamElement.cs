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
    class MetadataStreamElement : Element {
        #region Object Model

        public MetadataStreamElement() {
            Indirect = true;
        }

        public MetadataStreamElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MetadataStreamElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        protected override void Create(IndirectObject host) {
            Assign(new StreamObject(host.Soup));
        }

        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && (Object is StreamObject);
        }

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { Keys.Type, Keys.Subtype });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) {
                return v;
            }
            {
                StreamElement sobj = StreamElement;
                if (sobj != null) {
                    v = sobj.GetEntryVersion(entry);
                    if (v != PDFVersion.Default) {
                        return v;
                    }
                }
            }
            switch (entry) {
                case Keys.Type: return PDFVersion.PDF10;
                case Keys.Subtype: return PDFVersion.PDF10;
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
                StreamElement sobj = StreamElement;
                if (sobj != null) {
                    sobj.Validate(validation);
                }
                if (sobj == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(Keys.Type);
                string eType = EntryType;
                if (eType == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if ((eType != ValueTypes.Metadata) && (eType != null)) {
                    validation.ReportIncorrectEntryValue(eType);
                }
                validation.Start(Keys.Subtype);
                string eSubtype = EntrySubtype;
                if (eSubtype == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if ((eSubtype != ValueTypes.XML) && (eSubtype != null)) {
                    validation.ReportIncorrectEntryValue(eSubtype);
                }
            } catch (Exception vex) {
                validation.ReportException(this, vex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public StreamElement StreamElement {
            get {
                return GetStreamElement();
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

        public string EntrySubtype {
            get {
                return GetName(Keys.Subtype);
            }
            set {
                SetName(Keys.Subtype, value);
            }
        }

        public override void ClearCache() {
            base.ClearCache();
        }

        #endregion
    }
}
