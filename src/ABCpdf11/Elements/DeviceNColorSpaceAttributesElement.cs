using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.CodeComments;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// The DeviceN colour space color space attributes element describes the colour space.
    /// </summary>
    public class DeviceNColorSpaceAttributesElement : Element {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorants;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DeviceNProcessElement mEntryProcess;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DeviceNMixingHintsElement mEntryMixingHints;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DeviceNColorSpaceAttributesElement() {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host)
            : this() {
            // A non-dictionary atom or a base rejection makes Assign fail and turns into an
            // ArgumentException here.
            if (!this.Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceNColorSpaceAttributesElement(IndirectObject obj)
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
        public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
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
        /// Copies a {WebAlvetor.ABCpdf11.ABCpdf11.Elements.DeviceNColorSpaceAttributesElement}.
        /// </summary>
        /// <return>A copy of the {WebAlvetor.ABCpdf11.ABCpdf11.Elements.DeviceNColorSpaceAttributesElement}.</return>
        public override object Clone() {
            return Element.Clone<DeviceNColorSpaceAttributesElement>(this, this.Indirect);
        } // method: Clone

        /// <summary>
        /// Gets the collection of required entries.
        /// </summary>
        /// <param name="entries">The entries.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Colorants and Process are optional, as Validate treats them, so nothing is added.
        } // method

        /// <summary>
        /// Gets the version associated with an entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The associated version of the entry.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // Base-known entries take the base version; the entries below are answered only when
            // the base returns None.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) {
                return v;
            }
            if (entry == am.bkh(-420772616)) {
                v = PDFVersion.PDF16;
            } else if (entry == am.bkh(-420791596)) {
                v = PDFVersion.PDF10;
            } else if (entry == am.bkh(-420791612)) {
                v = PDFVersion.PDF16;
            }
            else if (entry == am.bkh(-420791754)) {
                v = PDFVersion.PDF16;
            }
            return v;
        }

        /// <summary>
        /// Validates the {WebAlvetor.ABCpdf11.Elements.DeviceNColorSpaceAttributesElement}.
        /// </summary>
        /// <param name="validation">The validation environment.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                this.ValidationContext = validation;

                // optional -Subtype-  
                validation.Start(am.bkh(-420772616));
                var subtypeValue = this.EntrySubtype;
                // Subtype is optional; a present value is accepted only if it equals one of the
                // two allowed names.
                if (subtypeValue != null && subtypeValue != am.bkh(-420758786) && subtypeValue != am.bkh(-420791772)) {
                    validation.ReportIncorrectEntryValue(subtypeValue);
                }

                // optional -Colorants-
                validation.Start(am.bkh(-420791596));
                var colorantsValue = this.EntryColorants;
                if (colorantsValue != null) {
                    // Each colorant is validated on its own; null values are skipped rather than
                    // reported.
                    foreach (KeyValuePair<string, ColorSpaceElement> colorant in colorantsValue) {
                        if (colorant.Value != null) {
                            colorant.Value.Validate(validation);
                        }
                    }
                }

                // optional -Process-
                validation.Start(am.bkh(-420791612));
                var processValue = this.EntryProcess;
                if (processValue != null) {
                    // Process and MixingHints are validated recursively only when present.
                    processValue.Validate(validation);
                }

                // optional -MixingHints-
                validation.Start(am.bkh(-420791754));
                var mixingHintsValue = this.EntryMixingHints;
                if (mixingHintsValue != null) {
                    mixingHintsValue.Validate(validation);
                }
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                // important to clear otherwise call stack gets corrupt
                this.ValidationContext = null;
                validation.Finish(this);
            }
        } // method: Validate

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.NameAtom} corresponding to the Subtype entry.
        /// </summary>
        public string EntrySubtype {
            get { return this.GetName(am.bkh(-420772616)); }
            set { this.SetName(am.bkh(-420772616), value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Elements.DictElement} corresponding to the Colorants entry.
        /// </summary>
        public DictElement<ColorSpaceElement> EntryColorants {
            get {
                // The colorant dictionary is looked up once and cached; ClearCache must be called
                // if the underlying atom changes.
                if (this.mEntryColorants == null) {
                    this.mEntryColorants = this.GetDictElement<ColorSpaceElement>(am.bkh(-420791596), false, ElementFactories.ColorSpaceFactory);
                }
                return this.mEntryColorants;
            }
            // The setter stores whatever wrapper SetDictElement returns, so the cache follows the
            // written value.
            set { this.mEntryColorants = this.SetDictElement<ColorSpaceElement>(am.bkh(-420791596), false, ElementFactories.ColorSpaceFactory, value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Elements.DeviceNProcessElement} corresponding to the Process entry.
        /// </summary>
        public DeviceNProcessElement EntryProcess {
            get {
                if (this.mEntryProcess == null) {
                    this.mEntryProcess = this.GetElement<DeviceNProcessElement>(am.bkh(-420791612), false);
                }
                return this.mEntryProcess;
            }
            set { this.mEntryProcess = this.SetElement<DeviceNProcessElement>(am.bkh(-420791612), false, value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Elements.DeviceNMixingHintsElement} corresponding to the MixingHints entry.
        /// </summary>
        public DeviceNMixingHintsElement EntryMixingHints {
            get {
                if (this.mEntryMixingHints == null) {
                    this.mEntryMixingHints = this.GetElement<DeviceNMixingHintsElement>(am.bkh(-420791754), false);
                }
                return this.mEntryMixingHints;
            }
            set { this.mEntryMixingHints = this.SetElement<DeviceNMixingHintsElement>(am.bkh(-420791754), false, value); }
        }

        /// <summary>
        /// All three cached wrappers are dropped so that the next read rebuilds them from the
        /// current atoms.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            this.mEntryColorants = null;
            this.mEntryProcess = null;
            this.mEntryMixingHints = null;
        }
    } // class: DeviceNColorSpaceAttributesElement

} // namespace: WebAlvetor.ABCpdf11.Elements
