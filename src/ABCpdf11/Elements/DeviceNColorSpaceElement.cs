using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.CodeComments;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// The DeviceN color space's color component names are arbitrary, but should be chosen to be descriptive of the process colorant used for each component. A DeviceN color space can be used with any number of process or spot colorants and it expresses the relationship between the set of colorants and the selected alternate color space.
    /// </summary>
    public class DeviceNColorSpaceElement : ColorSpaceElement {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private AtomicArrayElement<string> mEntryNames;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DeviceNColorSpaceElement() {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceNColorSpaceElement(Atom atom, IndirectObject host)
            : this() {
            if (!this.Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeviceNColorSpaceElement(IndirectObject obj)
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
        public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Gets the version associated with an entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The associated version of the entry.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) {
                return v;
            }
            // Every entry not known to the base maps to the same version, because the DeviceN form
            // as a whole has that requirement.
            v = PDFVersion.PDF13;
            return v;
        }

        /// <summary>
        /// Validates the {WebAlvetor.ABCpdf11.Elements.DeviceNColorSpaceElement}.
        /// </summary>
        /// <param name="validation">The validation environment.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                this.ValidationContext = validation;

                // mandatory Names
                validation.Start(am.bkh(-420772438));
                // The names sit at position 1 of the colour space array, not in a dictionary.
                var namesValue = this.EntryNames;
                if (namesValue == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (namesValue != null) {
                    var nameValueCount = namesValue.Count;
                    // Each name is read only so that a failing element surfaces as a reported
                    // exception; the names are not compared to anything.
                    for (int nameValueIndex = 0; nameValueIndex < nameValueCount; ++nameValueIndex) {
                        var nameValue = namesValue[nameValueIndex];
                    }
                }

                // mandatory AlternateSpace
                validation.Start(am.bkh(-420791785));
                // The alternate space is validated recursively only when present; absence is
                // reported as a missing required entry.
                var alternateColorSpaceValue = this.EntryAlternateColorSpace;
                if (alternateColorSpaceValue == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (alternateColorSpaceValue != null) {
                    alternateColorSpaceValue.Validate(validation);
                }

                // mandatory TintTransform
                validation.Start(am.bkh(-420791683));
                var tintTransformValue = this.EntryTintTransform;
                if (tintTransformValue == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (tintTransformValue != null) {
                    tintTransformValue.Validate(validation);
                }

                // optional Attributes
                validation.Start(am.bkh(-420746503));
                var attributesValue = this.EntryAttributes;
                if (attributesValue != null) {
                    attributesValue.Validate(validation);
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
        /// The [@System.Collections.Generic.IList`1] corresponding to the Names entry.
        /// </summary>
        public IList<string> EntryNames {
            get {
                if (this.mEntryNames == null) {
                    // The names wrapper is built once over array slot 1 and marked to hold name
                    // atoms; later reads reuse the cached wrapper.
                    this.mEntryNames = new AtomicArrayElement<string>(this.ArrayAtom[1], this.Host);
                    if (mEntryNames != null) this.mEntryNames.AtomicTypes = AtomicTypes.Names;
                }
                return this.mEntryNames;
            }
            set {
                // When no wrapper exists yet, reading EntryNames builds one; slot 1 is replaced
                // with a new empty array only if that read still gives null.
                if (this.mEntryNames == null && this.EntryNames == null) {
                    this.ArrayAtom[1] = new ArrayAtom();
                }
                if (this.EntryNames == null) {
                    return;
                }

                // The existing list is emptied and refilled in place, so a null value leaves an
                // empty names array rather than removing the entry.
                var items = value != null ? value.ToList() : null;
                mEntryNames.Clear();
                if (items != null) {
                    foreach (var item in items) {
                        mEntryNames.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.ArrayAtom} corresponding to the AlternateSpace entry.
        /// </summary>
        public ColorSpaceElement EntryAlternateColorSpace {
            // The alternate space is at array slot 2 and the tint transform at slot 3; both are
            // read fresh each time and are not cached.
            get { return this.GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory); }
            set { this.SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Elements.FunctionElement} corresponding to the TintTransform entry.
        /// </summary>
        public FunctionElement EntryTintTransform {
            get { return this.GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory); }
            set { this.SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.ArrayAtom} containing the DeviceN color space element
        /// </summary>
        public DeviceNColorSpaceAttributesElement EntryAttributes {
            get {
                // The attributes dictionary is the optional fifth array element, so an array of
                // four or fewer entries has none.
                if (this.ArrayAtom.Count <= 4) {
                    return null;
                }
                return this.GetElement<DeviceNColorSpaceAttributesElement>(4, false, null);
            }
            set {
                if (value == null) {
                    // Clearing the attributes trims the array back to four elements, so anything
                    // after slot 3 is removed as well.
                    while (this.ArrayAtom.Count > 4) {
                        this.ArrayAtom.RemoveAt(this.ArrayAtom.Count - 1);
                    }
                } else {
                    // The array is padded with null atoms up to four elements first so that slot 4
                    // can be written.
                    while (this.ArrayAtom.Count < 4) {
                        this.ArrayAtom.Add(new NullAtom());
                    }
                    this.SetElement<DeviceNColorSpaceAttributesElement>(4, false, null, value);
                }
            }
        }

        /// <summary>
        /// The cached names wrapper is dropped so the next read rebuilds it from the current array.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            this.mEntryNames = null;
        }
    } // class: DeviceNColorSpaceElement

} // namespace: WebAlvetor.ABCpdf11.Elements
