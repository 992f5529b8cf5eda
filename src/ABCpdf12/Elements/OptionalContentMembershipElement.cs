/*
 * Wraps a PDF optional content membership dictionary, which ties visibility to a set of groups
 * (OCGs), a policy name (P) and a visibility expression (VE). The OCGs and VE arrays are wrapped
 * on first access and cached in fields until ClearCache. Type and P are read straight from the
 * dictionary on every access. Validate checks Type, then each group in OCGs, then P against four
 * allowed policy names, then each VE item, and sends all reports to the caller's Validation
 * object. VE items are typed only as Element and are built through
 * ElementFactories.AutodetectFactory, whereas OCGs items are always group elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

    public partial class OptionalContentMembershipElement : Element {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryVE;

        /// <summary>
        /// Unlike the group element, this constructor leaves Indirect at the base class's setting.
        /// </summary>
        public OptionalContentMembershipElement() { }

        public OptionalContentMembershipElement(Atom atom, IndirectObject host) : this() {
            // If Assign returns false, construction stops with an ArgumentException named after
            // the constructor.
            if (!Assign(atom, host))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentMembershipElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentMembershipElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // With the Default option, Indirect keeps the base setting; only the two explicit
            // options change it before the dictionary is created in the relation's host.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        /// <summary>
        /// Only dictionary atoms are accepted, so the atom-based constructors throw for any other
        /// kind.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
        public override object Clone() => Element.Clone<OptionalContentMembershipElement>(this, Indirect);


        // Configuration Methods 
        ////////////////////////

        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            // Only Type is required here; OCGs, P and VE are all optional.
            entries.AddRange(new string[] { "Type" });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var version = base.GetEntryVersion(entry);
            // A version the base already knows takes precedence; the switch is consulted only when
            // the base returns PDF00.
            if (version != PDFVersion.PDF00)
                return version;
            switch (entry) {

                case "Type":    // required; name; must be OCMD
                    return PDFVersion.PDF10;


                case "OCGs":    // optional; dictionary or array
                    return PDFVersion.PDF10;


                case "P":       // optional; name
                    return PDFVersion.PDF10;


                case "VE":      // optional; array
                    // VE is the one entry here that needs PDF 1.6; every other listed entry maps
                    // to PDF 1.0.
                    return PDFVersion.PDF16;


                default:
                return version;
            }
        }


        /*
        Setup and Clean up Methods
        */

        public override void ClearCache() {
            base.ClearCache();

            // The next EntryOCGs or EntryVE read rebuilds its wrapper from the dictionary.
            mEntryOCGs = null;
            mEntryVE = null;
        }

        public override void Validate(Validation validation) {
            try {
                // An early return still reaches the finally block, so Finish is called and the
                // context is cleared.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                //	Type, name, required
                validation.Start("Type");
                string Type = EntryType;
                if (Type == null)
                    validation.ReportMissingRequiredEntry();
                // A missing Type produces one missing-entry report, and a wrong Type produces one
                // incorrect-value report, but never both.
                if (Type != EntryTypeConstant && Type != null)
                    validation.ReportIncorrectEntryValue(Type);

                //	OCGs, dictionary or array, optional
                validation.Start("OCGs");
                ArrayElement<OptionalContentGroupElement> ValueOCGs = EntryOCGs;
                if (ValueOCGs != null) {
                    int element_count = ValueOCGs.Count;
                    try {
                        // mEntryOCGs refers to the same object as ValueOCGs because the getter has
                        // just cached it; the array carries this element's context only while its
                        // items are checked.
                        mEntryOCGs.ValidationContext = this.ValidationContext;
                        // The count is read once before the loop, and null items are skipped
                        // rather than reported.
                        for (int i = 0; i < element_count; ++i) {
                            OptionalContentGroupElement element = ValueOCGs[i];
                            if (element != null) {
                                if (element != null)
                                    element.Validate(validation);
                            }
                        }
                    } finally {
                        // Clearing the context in finally means a throwing group validation cannot
                        // leave the array holding a stale context.
                        mEntryOCGs.ValidationContext = null;
                    }
                }

                //	P, name, optional
                validation.Start("P");
                string P = EntryP;
                // A missing P is not an error, but a present value must equal one of the four
                // policy constants or it is reported once.
                if (P != P_AllOn && P != P_AnyOn && P != P_AllOff && P != P_AnyOff && P != null)
                    validation.ReportIncorrectEntryValue(P);

                //	VE, array, optional
                validation.Start("VE");
                ArrayElement<Element> ValueVE = EntryVE;
                if (ValueVE != null) {
                    int element_count = ValueVE.Count;
                    try {
                        // VE follows the same pattern as OCGs: its wrapper holds the context
                        // during the loop and loses it in finally.
                        mEntryVE.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < element_count; ++i) {
                            Element element = ValueVE[i];
                            if (element != null) {
                                element.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryVE.ValidationContext = null;
                    }
                }
            } catch (Exception ex) {
                // Any exception, including one from a nested group or VE item, is recorded against
                // this membership element.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType { // Required
            get => GetName("Type");
            set => SetName("Type", value);
        }

        public ArrayElement<OptionalContentGroupElement> EntryOCGs { // Optional
            get {
                if (mEntryOCGs == null)
                    mEntryOCGs = GetArrayElement<OptionalContentGroupElement>("OCGs", false, true, true);
                return mEntryOCGs;
            }
            set => mEntryOCGs = SetArrayElement<OptionalContentGroupElement>("OCGs", false, true, true, value);
        }

        public string EntryP { // Optional
            get => GetName("P");
            set => SetName("P", value);
        }

        public ArrayElement<Element> EntryVE { // Optional
            get {
                if (mEntryVE == null)
                    mEntryVE = GetArrayElement<Element>("VE", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryVE;
            }
            // The setter caches the wrapper that SetArrayElement returns.
            set => mEntryVE = SetArrayElement<Element>("VE", false, false, false, ElementFactories.AutodetectFactory, value);
        }

    }
}
