/*
 * Wraps a PDF XObject, which is always backed by a stream. New instances create a fresh
 * StreamObject in the host's soup, and Assign rejects anything whose Object is not a StreamObject.
 * Stream dictionary entries are handed to a StreamElement for both version lookup and validation.
 * /Type and the /AF associated-files array are handled here, with /AF cached lazily in mEntryAF
 * and dropped by ClearCache.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Xml;
using WebAlvetor.ABCpdf12.Objects;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
    // See PDF 1.7 spec section 8.8.
    public class XObjectElement : Element {
        #region Static
        /// <summary>
        /// Defaults to indirect, as PDF requires of stream objects.
        /// </summary>
        public XObjectElement() {
            Indirect = true;
        }

        public XObjectElement(Atom atom, IndirectObject host): this() {
            if (!Assign(atom, host))
                throw new ArgumentException(WebAlvetor.ABCpdf12.Localization.XInvalidCtor);
        }

        public XObjectElement(IndirectObject obj): this() {
            if (!Assign(obj))
                throw new ArgumentException(WebAlvetor.ABCpdf12.Localization.XInvalidCtor);
        }

        public XObjectElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
            if (options==CreationOptions.Indirect) Indirect = true;
            if (options==CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Builds a new stream in the host's soup rather than a plain dictionary.
        /// </summary>
        protected override void Create(IndirectObject host) {
            Assign(new StreamObject(host.Soup));
        }

        /// <summary>
        /// Both checks must pass, so a dictionary-only object is rejected even if the base accepts
        /// it.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Object is StreamObject;
        }

        public override object Clone() {
            return Element.Clone<XObjectElement>(this, Indirect);
        }

        /// <summary>
        /// Lookup order is base class, then the stream element, then this table. Example: /AF
        /// returns PDF20 unless an earlier stage already claims it.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version=base.GetEntryVersion(entry);
            if (version!=PDFVersion.PDF09) return version;
            StreamElement streamElement=StreamElement;
            if (streamElement!=null) {
                version=streamElement.GetEntryVersion(entry);
                if (version!=PDFVersion.PDF09) return version;
            }

            switch (entry) {
            case "/Type": version=PDFVersion.PDF10; break;

            case "/AF": version=PDFVersion.PDF20; break;
            }
            return version;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                this.ValidationContext=validation;
                // A missing stream element is reported as a missing required part, before any
                // entry scope is started.
                StreamElement streamElement=StreamElement;
                if (streamElement!=null)
                    streamElement.Validate(validation);
                else
                    validation.ReportMissingRequiredEntry();

                validation.Start("/Type");
                string type=EntryType;
                // /Type is optional. If present, it must be /XObject.
                if (type!=null && type!="/XObject")
                    validation.ReportIncorrectEntryValue(type);

                validation.Start("/AF");
                ArrayElement<FileSpecificationElement> afs=EntryAF;
                if (afs!=null) {
                    int n=afs.Count;
                    try {
                        // The cached array field was filled by the EntryAF read just above, so it
                        // is non-null here. It shares this element's context while its items are
                        // validated. The inner finally clears it even if an item throws.
                        mEntryAF.ValidationContext=ValidationContext;
                        for (int i=0; i<n; i++) {
                            FileSpecificationElement fileSpecificationElement=afs[i];
                            // Null items in the array are skipped instead of being reported.
                            if (fileSpecificationElement!=null)
                                fileSpecificationElement.Validate(validation);
                        }
                    } finally {
                        mEntryAF.ValidationContext=null;
                    }
                }
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                this.ValidationContext=null;
                validation.Finish(this);
            }
        }

        #region Accessors
        #region Accessors: Inherited
        public StreamElement StreamElement { get { return GetStreamElement(); } }
        #endregion
        #region Accessors: Entries
        public string EntryType {
            get { return GetName("/Type"); }
            set { SetName("/Type", value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF=null;
        /// <summary>
        /// The array and its items are built lazily through FileSpecificationFactory on first
        /// access. The setter replaces the cache with what it stores.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF {
            get {
                if (mEntryAF==null)
                    mEntryAF=GetArrayElement<FileSpecificationElement>("/AF", false, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryAF;
            }
            set {
                mEntryAF=SetArrayElement<FileSpecificationElement>("/AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        #endregion
        #endregion

        public override void ClearCache() {
            base.ClearCache();
            mEntryAF=null;
        }
        #endregion
    }
}

#pragma warning restore 1591
