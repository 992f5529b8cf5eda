using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.CodeComments;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// This element specifies the set of process colorants that are mixed to produce the components of the DeviceN color space, along with the color space that interprets the components.
    /// </summary>
    public class DeviceNProcessElement : Element {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryColorSpace;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryComponents;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DeviceNProcessElement() {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceNProcessElement(Atom atom, IndirectObject host)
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
        public DeviceNProcessElement(IndirectObject obj)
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
        public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default)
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
        /// Copies a {WebAlvetor.ABCpdf11.ABCpdf11.Elements.DeviceNProcessElement}.
        /// </summary>
        /// <return>A copy of the {WebAlvetor.ABCpdf11.ABCpdf11.Elements.DeviceNProcessElement}.</return>
        public override object Clone() {
            return Element.Clone<DeviceNProcessElement>(this, this.Indirect);
        } // method: Clone

        /// <summary>
        /// Gets the collection of required entries.
        /// </summary>
        /// <param name="entries">The entries.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // ColorSpace and Components are the two required entries, and Validate reports either
            // one when it is missing.
            entries.AddRange(new string[] { am.bkh(-420759576), am.bkh(-420791372) });
        } // method

        /// <summary>
        /// Gets the version associated with an entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The associated version of the entry.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base version wins when it is known; the two entries here fall back to the same
            // version.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) {
                return v;
            }
            if (entry == am.bkh(-420759576)) {
                v = PDFVersion.PDF10;
            } else if (entry == am.bkh(-420791372)) {
                v = PDFVersion.PDF10;
            }
            return v;
        }

        /// <summary>
        /// Validates the {WebAlvetor.ABCpdf11.Elements.DeviceNProcessElement}.
        /// </summary>
        /// <param name="validation">The validation environment.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                this.ValidationContext = validation;

                // mandatory ColorSpace
                validation.Start(am.bkh(-420759576));
                var colorSpaceValue = this.EntryColorSpace;
                if (colorSpaceValue == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (colorSpaceValue != null) {
                    // The process colour space is validated recursively when present.
                    colorSpaceValue.Validate(validation);
                }

                // mandatory Components
                validation.Start(am.bkh(-420791372));
                var componentsValue = this.EntryComponents;
                if (componentsValue == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (componentsValue != null) {
                    var componentsValueCount = componentsValue.Count;
                    try {
                        // The context is lent to the components wrapper only while its items are
                        // read and is always cleared in the inner finally.
                        mEntryComponents.ValidationContext = this.ValidationContext;
                        for (int componentsValueIndex = 0; componentsValueIndex < componentsValueCount; ++componentsValueIndex) {
                            // Items are read only so that a read failure is reported; names are
                            // not checked against anything.
                            var componentsValueItem = componentsValue[componentsValueIndex];
                        }
                    } finally {
                        mEntryComponents.ValidationContext = null;
                    }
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
        /// The {WebAlvetor.ABCpdf11.Atoms.ArrayAtom} corresponding to the ColorSpace entry.
        /// </summary>
        public ColorSpaceElement EntryColorSpace {
            get {
                if (this.mEntryColorSpace == null) {
                    // The colour space wrapper is built through the colour space factory once and
                    // cached until ClearCache.
                    this.mEntryColorSpace = this.GetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory);
                }
                return this.mEntryColorSpace;
            }
            set { this.mEntryColorSpace = this.SetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value); }
        }

        /// <summary>
        /// The [@System.Collections.Generic.IList`1{System.String}] corresponding to the Components entry.
        /// </summary>
        public IList<string> EntryComponents {
            get {
                if (this.mEntryComponents == null) {
                    this.mEntryComponents = this.GetAtomicArrayElement<string>(am.bkh(-420791372), false, AtomicTypes.Names);
                }
                return this.mEntryComponents;
            }
            set {
                // The current cached wrapper is passed in and the returned one cached, so a later
                // read reflects the new list.
                this.mEntryComponents = this.SetAtomicArrayElement<string>(am.bkh(-420791372), AtomicTypes.Names, this.mEntryComponents, value);
            }
        }

        /// <summary>
        /// Both cached wrappers are dropped so the next read rebuilds them from the current atoms.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            this.mEntryColorSpace = null;
            this.mEntryComponents = null;
        }
    } // class: DeviceNProcessElement

} // namespace: WebAlvetor.ABCpdf11.Elements
