/*
 * Wraps a PDF widget annotation dictionary and exposes its /H, /MK, /A, /AA, /BS, /Parent and /PMD
 * entries through typed accessors. Sub-element accessors read lazily from the dictionary, keep the
 * result in protected cache fields, and write through on set. ClearCache empties those caches so
 * the next read rebuilds them. GetEntryVersion asks the base annotation first, then the associated
 * field, before using its own table. Validate walks the entries in a fixed order, recursing into
 * each sub-element that is present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
    // See PDF 2.0 spec section 12.5.6.19.
    public class WidgetAnnotationElement : AnnotationElement {
        // PDF 2.0 spec Table 213.
        #region Static
        #endregion
        #region Internals
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AppearanceCharacteristicsElement mEntryMK = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryA = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AnnotationAdditionalActionsElement mEntryAA = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS = null;
        /// <summary>
        /// Cache for EntryParent, the only entry here read with the field factory rather than a
        /// plain or autodetected element.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FieldElement mEntryParent = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PaperMetaDataGenerationParametersElement mEntryPMD = null;
        #endregion

        /// <summary>
        /// New widgets start out indirect. The other constructors chain here, so they inherit this
        /// default unless CreationOptions overrides it.
        /// </summary>
        public WidgetAnnotationElement() {
            Indirect = true;
        }

        /// <summary>
        /// Wraps an existing atom and throws ArgumentException when Assign rejects it.
        /// </summary>
        public WidgetAnnotationElement(Atom atom, IndirectObject host): this() {
            if (!Assign(atom, host))
                throw new ArgumentException(WebAlvetor.ABCpdf12.Localization.XInvalidCtor);
        }

        public WidgetAnnotationElement(IndirectObject obj): this() {
            if (!Assign(obj))
                throw new ArgumentException(WebAlvetor.ABCpdf12.Localization.XInvalidCtor);
        }

        /// <summary>
        /// Creates a new widget in the same host as relation. CreationOptions.Default keeps the
        /// indirect setting from the parameterless constructor.
        /// </summary>
        public WidgetAnnotationElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
            if (options==CreationOptions.Indirect) Indirect = true;
            if (options==CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Clones while keeping the current indirect or direct state.
        /// </summary>
        public override object Clone() {
            return Element.Clone<WidgetAnnotationElement>(this, Indirect);
        }

        /// <summary>
        /// /Subtype is listed as required in addition to whatever the base class requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                "/Subtype"
            });
        }

        /// <summary>
        /// PDF09 acts as "not known yet", so each stage passes the lookup on while it still gets
        /// PDF09. Example: an entry missing from this table but known to the parent field returns
        /// the field's version. If neither the field nor this table knows the entry, the result
        /// stays PDF09.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version=base.GetEntryVersion(entry);
            if (version!=PDFVersion.PDF09) return version;
            FieldElement parentField=FieldElement;
            if (parentField!=null) {
                version=parentField.GetEntryVersion(entry);
                if (version!=PDFVersion.PDF09) return version;
            }

            switch (entry) {
            case "/MK": version=PDFVersion.PDF10; break;
            case "/H":  version=PDFVersion.PDF10; break;

            case "/A":  version=PDFVersion.PDF11; break;

            // PDF 2.0 spec Table 213.
            case "/AA": version=PDFVersion.PDF12; break;
            case "/BS": version=PDFVersion.PDF12; break;

            case "/Subtype": version=PDFVersion.PDF10; break;

            case "/Parent": version=PDFVersion.PDF10; break;
            // /PMD is the one entry here tied to an extension level rather than a base version.
            case "/PMD": version=PDFVersion.PDF17Extension3; break;

            }
            return version;
        }

        /// <summary>
        /// A return after a declined Start still runs the finally block, so Finish is always paired
        /// with Start. ValidationContext is set only for the duration of the checks and is cleared
        /// in the finally block.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                this.ValidationContext=validation;

                // The field reached through FieldElement is validated before this widget's own
                // entries.
                FieldElement fieldParent=FieldElement;
                if (fieldParent!=null) fieldParent.Validate(validation);

                // /Subtype is required and must be exactly /Widget.
                validation.Start("/Subtype");
                string s=EntrySubtype;
                if (s==null)
                    validation.ReportMissingRequiredEntry();
                else if (s!="/Widget")
                    validation.ReportIncorrectEntryValue(s);

                // /H may be absent. If present, it must be one of the five listed names.
                validation.Start("/H");
                s=EntryH;
                if (s!="/N" && s!="/I" && s!="/O" && s!="/P" && s!="/T" && s!=null)
                    validation.ReportIncorrectEntryValue(s);

                validation.Start("/MK");
                AppearanceCharacteristicsElement appCharElem=EntryMK;
                if (appCharElem!=null)
                    appCharElem.Validate(validation);

                validation.Start("/A");
                ActionElement ae=EntryA;
                if (ae!=null)
                    ae.Validate(validation);

                validation.Start("/AA");
                AnnotationAdditionalActionsElement aaae=EntryAA;
                if (aaae!=null)
                    aaae.Validate(validation);

                validation.Start("/BS");
                BorderStyleElement bse=EntryBS;
                if (bse!=null)
                    bse.Validate(validation);

                validation.Start("/Parent");
                FieldElement parentElem=EntryParent;
                // A /Parent with no Ref is a direct object, and it is reported as not indirect. It
                // is still validated after that report.
                if (parentElem!=null) {
                    if (parentElem.Ref==null && ValidationContext!=null)
                        ValidationContext.ReportNotIndirectObject();
                    parentElem.Validate(validation);
                }

                validation.Start("/PMD");
                PaperMetaDataGenerationParametersElement pmdElem=EntryPMD;
                if (pmdElem!=null)
                    pmdElem.Validate(validation);
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                this.ValidationContext=null;
                validation.Finish(this);
            }
        }

        #region Accessors
        #region Accessors: Inherited
        public FieldElement FieldElement { get { return GetFieldElement(); } }
        #endregion
        #region Accessors: Entries
        /// <summary>
        /// No cache: every get reads the name from the dictionary.
        /// </summary>
        public string EntryH {
            get { return GetName("/H"); }
            set { SetName("/H", value); }
        }
        public AppearanceCharacteristicsElement EntryMK {
            get {
                if (mEntryMK==null)
                    mEntryMK=GetElement<AppearanceCharacteristicsElement>("/MK", false, null);
                return mEntryMK;
            }
            set {
                mEntryMK=SetElement<AppearanceCharacteristicsElement>("/MK", false, null, value);
            }
        }
        public ActionElement EntryA {
            get {
                if (mEntryA==null)
                    mEntryA=GetElement<ActionElement>("/A", false, ElementFactories.AutodetectFactory);
                return mEntryA;
            }
            set {
                mEntryA=SetElement<ActionElement>("/A", false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// Each get rebuilds SomeEntriesOK when this widget has a field or an Owner. That widens
        /// the allowed additional-action keys by /K, /F, /L and /V. Without a field or Owner, the
        /// set is left as it was.
        /// </summary>
        public AnnotationAdditionalActionsElement EntryAA {
            get {
                if (mEntryAA==null)
                    mEntryAA=GetElement<AnnotationAdditionalActionsElement>("/AA", false, null);
                AnnotationAdditionalActionsElement aaae=mEntryAA;
                if (aaae!=null && (FieldElement!=null || Owner!=null))
                    aaae.SomeEntriesOK=new HashSet<string>(new string[] { "/K", "/F", "/L", "/V" });
                return aaae;
            }
            set {
                mEntryAA=SetElement<AnnotationAdditionalActionsElement>("/AA", false, null, value);
            }
        }
        public BorderStyleElement EntryBS {
            get {
                if (mEntryBS==null)
                    mEntryBS=GetElement<BorderStyleElement>("/BS", false, null);
                return mEntryBS;
            }
            set {
                mEntryBS=SetElement<BorderStyleElement>("/BS", false, null, value);
            }
        }
        /// <summary>
        /// This is the only accessor here that passes true as the second argument. It builds its
        /// value through FieldElementFromAtom.
        /// </summary>
        public FieldElement EntryParent {
            get {
                if (mEntryParent==null)
                    mEntryParent=GetElement<FieldElement>("/Parent", true, ElementFactories.FieldElementFromAtom);
                return mEntryParent;
            }
            set {
                mEntryParent=SetElement<FieldElement>("/Parent", true, ElementFactories.FieldElementFromAtom, value);
            }
        }
        public PaperMetaDataGenerationParametersElement EntryPMD {
            get {
                if (mEntryPMD==null)
                    mEntryPMD=GetElement<PaperMetaDataGenerationParametersElement>("/PMD", false, null);
                return mEntryPMD;
            }
            set {
                mEntryPMD=SetElement<PaperMetaDataGenerationParametersElement>("/PMD", false, null, value);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Drops every cached sub-element so the next access re-reads the dictionary, for example
        /// after the underlying object has changed.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryMK=null;
            mEntryA=null;
            mEntryAA=null;
            mEntryBS=null;
            mEntryParent=null;
            mEntryPMD=null;
        }

    }
}

#pragma warning restore 1591
