/*
 * Wraps a PDF optional content properties dictionary, which holds the OCGs array listing groups,
 * the required default configuration D and an optional Configs array of other configurations. All
 * three entries are wrapped on first property read and cached until ClearCache. Validate reports a
 * missing OCGs or D, then validates each group, the default configuration and each extra
 * configuration, in that order, within one Validation run. The array wrappers carry this element's
 * ValidationContext only while their own items are being checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

    public class OptionalContentPropertiesElement : Element {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentConfigElement mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentConfigElement> mEntryConfigs;

        /// <summary>
        /// No Indirect default is set here, so new instances take the base class's setting unless
        /// the relation constructor's options change it.
        /// </summary>
        public OptionalContentPropertiesElement() { }

        public OptionalContentPropertiesElement(Atom atom, IndirectObject host) : this() {
            // If Assign fails, for example on a non-dictionary atom, an ArgumentException named
            // after the constructor is thrown.
            if (!Assign(atom, host))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentPropertiesElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentPropertiesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            // Of the relation, only its Host is used, as the place where the empty dictionary is
            // created.
            Create(relation.Host);
        }

        /// <summary>
        /// Binding requires both the base's approval and a dictionary atom.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
        public override object Clone() => Element.Clone<OptionalContentPropertiesElement>(this, Indirect);


        // Configuration Methods 
        ////////////////////////

        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            // OCGs and D are both required, while Configs is not listed.
            entries.AddRange(new string[] { "OCGs", "D" });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var version = base.GetEntryVersion(entry);
            // A non-PDF00 version from the base takes precedence over the table below.
            if (version != PDFVersion.PDF00)
                return version;
            switch (entry) {

                case "OCGs":    // required; array
                            return PDFVersion.PDF10;


                case "D":       // required; optional content configuration dictionary
                    return PDFVersion.PDF10;


                case "Configs"://  optional; array
                    return PDFVersion.PDF10;


                default:
                return version;
            }
        }


        /*
        Setup and Clean up Methods
        */

        public override void ClearCache() {
            base.ClearCache();

            // All three caches are dropped together, so the next read of each property rebuilds it
            // from the dictionary.
            mEntryOCGs = null;
            mEntryD = null;
            mEntryConfigs = null;
        }

        public override void Validate(Validation validation) {
            try {
                // An early return still runs the finally block, so Finish(this) is called once for
                // each entry into this method.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                //	OCGs, array, required
                validation.Start("OCGs");
                ArrayElement<OptionalContentGroupElement> ValueOCGs = EntryOCGs;
                // A missing OCGs is reported and the item loop is skipped, so validation moves on
                // to D without stopping.
                if (ValueOCGs == null)
                    validation.ReportMissingRequiredEntry();
                if (ValueOCGs != null) {
                    int element_count = ValueOCGs.Count;
                    try {
                        // The field and ValueOCGs are the same object here because the getter has
                        // just cached it; the context is set only for the duration of the loop.
                        mEntryOCGs.ValidationContext = this.ValidationContext;
                        // The item count is fixed before the loop starts, and null entries are
                        // passed over without a report.
                        for (int i = 0; i < element_count; ++i) {
                            OptionalContentGroupElement element = ValueOCGs[i];
                            if (element != null) {
                                element.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryOCGs.ValidationContext = null;
                    }
                }

                //	D, dictionary, required
                validation.Start("D");
                OptionalContentConfigElement ValueD = EntryD;
                // The missing-entry report and the nested validation are each guarded on null, so
                // exactly one of them runs for D.
                if (ValueD == null)
                    validation.ReportMissingRequiredEntry();
                if (ValueD != null)
                    ValueD.Validate(validation);

                //	Configs, array, optional
                validation.Start("Configs");
                ArrayElement<OptionalContentConfigElement> ValueConfigs = EntryConfigs;
                // Leaving out Configs is allowed, and an empty array runs the loop zero times and
                // reports nothing.
                if (ValueConfigs != null) {
                    int element_count = ValueConfigs.Count;
                    try {
                        mEntryConfigs.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < element_count; ++i) {
                            OptionalContentConfigElement element = ValueConfigs[i];
                            if (element != null) {
                                element.Validate(validation);
                            }
                        }
                    } finally {
                        // The context is cleared in finally, so it is released even if a
                        // configuration's validation throws.
                        mEntryConfigs.ValidationContext = null;
                    }
                }
            } catch (Exception ex) {
                // An exception from any stage, such as reading D, skips the stages after it and is
                // recorded against this element.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public ArrayElement<OptionalContentGroupElement> EntryOCGs { // Required
            get {
                if (mEntryOCGs == null)
                    mEntryOCGs = GetArrayElement<OptionalContentGroupElement>("OCGs", true, false, false);
                return mEntryOCGs;
            }
            set => mEntryOCGs = SetArrayElement<OptionalContentGroupElement>("OCGs", true, false, false, value);
        }

        public OptionalContentConfigElement EntryD { // Required
            get {
                if (mEntryD == null)
                    mEntryD = GetElement<OptionalContentConfigElement>("D", false);
                return mEntryD;
            }
            set => mEntryD = SetElement<OptionalContentConfigElement>("D", false, value);
        }

        public ArrayElement<OptionalContentConfigElement> EntryConfigs { // Optional
            get {
                if (mEntryConfigs == null)
                    mEntryConfigs = GetArrayElement<OptionalContentConfigElement>("Configs", false, false, false);
                return mEntryConfigs;
            }
            // The setter caches the wrapper that SetArrayElement returns.
            set => mEntryConfigs = SetArrayElement<OptionalContentConfigElement>("Configs", false, false, false, value);
        }

    }
}
