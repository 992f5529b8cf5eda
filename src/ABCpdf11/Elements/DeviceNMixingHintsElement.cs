using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.CodeComments;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// This element specifies extra information about the intended use of the components of a DeviceN color space that may be of use to color management systems. This information may be used to produce more accurate or more pleasing color reproduction.
    /// </summary>
    public class DeviceNMixingHintsElement : Element {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntrySolidities;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryPrintingOrder;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryDotGain;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DeviceNMixingHintsElement() {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceNMixingHintsElement(Atom atom, IndirectObject host)
            : this() {
            // A non-dictionary atom or a base rejection makes Assign fail and raises an
            // ArgumentException.
            if (!this.Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceNMixingHintsElement(IndirectObject obj)
            : this() {
            if (!this.Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="relation">The relation to the object.</param>
        /// <param name="options">Creation options</param>
        public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // Only explicit Indirect and Direct change the indirect flag; other options keep the
            // default.
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Assigns the {WebAlvetor.ABCpdf11.Atoms.Atom} to the element.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <returns>
        /// 	<c>true</c> if the specified atom can be assigned to the instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Copies a {WebAlvetor.ABCpdf11.ABCpdf11.Elements.DeviceNMixingHintsElement}.
        /// </summary>
        /// <return>A copy of the {WebAlvetor.ABCpdf11.ABCpdf11.Elements.DeviceNMixingHintsElement}.</return>
        public override object Clone() {
            return Element.Clone<DeviceNMixingHintsElement>(this, this.Indirect);
        } // method: Clone

        /// <summary>
        /// Gets the collection of required entries.
        /// </summary>
        /// <param name="entries">The entries.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Only PrintingOrder is listed as required here, yet Validate treats it as optional.
            entries.AddRange(new string[] { am.bkh(-420791711) });
        } // method

        /// <summary>
        /// Gets the version associated with an entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The associated version of the entry.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // Entries the base knows keep its version; the three listed entries all map to the
            // same version.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) {
                return v;
            }
            if (entry == am.bkh(-420791723)) {
                v = PDFVersion.PDF10;
            } else if (entry == am.bkh(-420791711)) {
                v = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420791366)) {
                v = PDFVersion.PDF10;
            }
            return v;
        }

        /// <summary>
        /// Validates the {WebAlvetor.ABCpdf11.Elements.DeviceNMixingHintsElement}.
        /// </summary>
        /// <param name="validation">The validation environment.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                this.ValidationContext = validation;

                // optional Solidities
                validation.Start(am.bkh(-420791723));
                var soliditiesValue = this.EntrySolidities;
                if (soliditiesValue != null) {
                    // Solidities and DotGain are held as plain elements, so only generic
                    // validation is applied to them.
                    soliditiesValue.Validate(validation);
                }

                // optional PrintingOrder
                validation.Start(am.bkh(-420791711));
                var printingOrderValue = this.EntryPrintingOrder;
                if (printingOrderValue != null) {
                    var printingOrderValueCount = printingOrderValue.Count;
                    try {
                        // The list wrapper gets this element's context only while its items are
                        // read, and the inner finally always clears it again.
                        mEntryPrintingOrder.ValidationContext = this.ValidationContext;
                        for (int printingOrderValueIndex = 0; printingOrderValueIndex < printingOrderValueCount; ++printingOrderValueIndex) {
                            // Items are read only so that a read failure is reported; their values
                            // are not checked.
                            var printingOrderValueItem = printingOrderValue[printingOrderValueIndex];
                        }
                    } finally {
                        mEntryPrintingOrder.ValidationContext = null;
                    }
                }

                // optional DotGain
                validation.Start(am.bkh(-420791366));
                var dotGainValue = this.EntryDotGain;
                if (dotGainValue != null) {
                    dotGainValue.Validate(validation);
                }
            } catch (Exception e) {
                // Any exception from the entries is reported against this element instead of
                // propagating.
                validation.ReportException(this, e);
            } finally {
                // important to clear otherwise call stack gets corrupt
                this.ValidationContext = null;
                validation.Finish(this);
            }
        } // method: Validate

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.DictAtom} corresponding to the Solidities entry.
        /// </summary>
        public Element EntrySolidities {
            get {
                // The wrapper is looked up once and cached until ClearCache or a set replaces it.
                if (this.mEntrySolidities == null) {
                    this.mEntrySolidities = this.GetElement<Element>(am.bkh(-420791723), false);
                }
                return this.mEntrySolidities;
            }
            set { this.mEntrySolidities = this.SetElement<Element>(am.bkh(-420791723), false, value); }
        }

        /// <summary>
        /// The [@System.Collections.Generic.IList`1{System.String}] corresponding to the PrintingOrder entry.
        /// </summary>
        public IList<string> EntryPrintingOrder {
            get {
                if (this.mEntryPrintingOrder == null) {
                    this.mEntryPrintingOrder = this.GetAtomicArrayElement<string>(am.bkh(-420791711), false, AtomicTypes.Names);
                }
                return this.mEntryPrintingOrder;
            }
            set {
                // The setter passes the current cached wrapper in and caches whatever is returned,
                // so the list and the stored atom stay in step.
                this.mEntryPrintingOrder = this.SetAtomicArrayElement<string>(am.bkh(-420791711), AtomicTypes.Names, this.mEntryPrintingOrder, value);
            }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.DictAtom} corresponding to the DotGain entry.
        /// </summary>
        public Element EntryDotGain {
            get {
                if (this.mEntryDotGain == null) {
                    this.mEntryDotGain = this.GetElement<Element>(am.bkh(-420791366), false);
                }
                return this.mEntryDotGain;
            }
            set { this.mEntryDotGain = this.SetElement<Element>(am.bkh(-420791366), false, value); }
        }

        /// <summary>
        /// All cached wrappers are dropped so the next read rebuilds them from the current atoms.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            this.mEntrySolidities = null;
            this.mEntryPrintingOrder = null;
            this.mEntryDotGain = null;
        }
    } // class: DeviceNMixingHintsElement

} // namespace: WebAlvetor.ABCpdf11.Elements
