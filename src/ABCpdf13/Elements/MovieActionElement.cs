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
    class MovieActionElement : ActionElement {

        #region Object Model

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MovieAnnotationElement mEntryAnnotation;

        public MovieActionElement() {
        }

        public MovieActionElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MovieActionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Element.TypedCreationError);
            }
        }

        public MovieActionElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { Keys.S });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Default) {
                return v;
            }
            switch (entry) {
                case Keys.S: return PDFVersion.PDF10;
                case Keys.Annotation: return PDFVersion.PDF10;
                case Keys.T: return PDFVersion.PDF10;
                case Keys.Operation: return PDFVersion.PDF10;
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
                validation.Start(Keys.S);
                string eS = EntryS;
                if (eS == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if ((eS != Keys.Movie) && (eS != null)) {
                    validation.ReportIncorrectEntryValue(eS);
                }
                validation.Start(Keys.Annotation);
                MovieAnnotationElement eAnnotation = EntryAnnotation;
                if (eAnnotation != null) {
                    if (eAnnotation.Ref == null && ValidationContext != null) {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    eAnnotation.Validate(validation);
                }
                validation.Start(Keys.T);
                string eT = EntryT;
                validation.Start(Keys.Operation);
                string eOperation = EntryOperation;
                if ((eOperation != ValueTypes.Play) && (eOperation != ValueTypes.Stop) && (eOperation != ValueTypes.Pause) && (eOperation != ValueTypes.Resume) && (eOperation != null)) {
                    validation.ReportIncorrectEntryValue(eOperation);
                }
            } catch (Exception vex) {
                validation.ReportException(this, vex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public MovieAnnotationElement EntryAnnotation {
            get {
                if (mEntryAnnotation == null) {
                    mEntryAnnotation = GetElement<MovieAnnotationElement>(Keys.Annotation, true, null);
                }
                return mEntryAnnotation;
            }
            set {
                mEntryAnnotation = SetElement<MovieAnnotationElement>(Keys.Annotation, true, null, value);
            }
        }

        public string EntryT {
            get {
                return GetString(Keys.T);
            }
            set {
                SetString(Keys.T, value);
            }
        }

        public string EntryOperation {
            get {
                return GetName(Keys.Operation);
            }
            set {
                SetName(Keys.Operation, value);
            }
        }

        public override void ClearCache() {
            base.ClearCache();
            mEntryAnnotation = null;
        }

        #endregion
    }
}
