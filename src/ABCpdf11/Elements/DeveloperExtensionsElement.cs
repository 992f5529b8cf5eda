using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.CodeComments;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// The developer extensions element identifies an extension to the PDF format used within a document.
    /// </summary>
    public class DeveloperExtensionsElement : Element {

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DeveloperExtensionsElement() {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeveloperExtensionsElement(Atom atom, IndirectObject host)
            : this() {
            // Assign fails when the base rejects the atom or when the assigned atom is not a
            // dictionary, so a wrong object type surfaces here as an ArgumentException.
            if (!this.Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException">Argument could not be assigned.</exception>
        public DeveloperExtensionsElement(IndirectObject obj)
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
        public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // Only the explicit Indirect and Direct options change the indirect flag; any other
            // option keeps whatever the default constructor left in place.
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            // The new object is created against the host of the related element, so relation must
            // not be null.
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
            // The base assignment runs first so that this.Atom is set before its type is tested; a
            // non-dictionary atom makes the whole assignment report false.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Copies a {WebAlvetor.ABCpdf11.Elements.DeveloperExtensionsElement}.
        /// </summary>
        /// <return>A copy of the {WebAlvetor.ABCpdf11.Elements.DeveloperExtensionsElement}.</return>
        public override object Clone() {
            // The copy keeps the same indirect setting as this instance.
            return Element.Clone<DeveloperExtensionsElement>(this, this.Indirect);
        } // method: Clone

        /// <summary>
        /// Gets the collection of required entries.
        /// </summary>
        /// <param name="entries">The entries.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // These two entries are reported as required, matching the two entries that Validate
            // flags when missing.
            entries.AddRange(new string[] { am.bkh(-420791657), am.bkh(-420791675) });
        } // method

        /// <summary>
        /// Gets the version associated with an entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The associated version of the entry.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // Entries known to the base class take its version; this class only answers for
            // entries the base left at None.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) {
                return v;
            }
            if (entry == am.bkh(-420760090)) {
                v = PDFVersion.PDF10;
            } else if (entry == am.bkh(-420791657)) {
                v = PDFVersion.PDF10;
            } else if (entry == am.bkh(-420791675)) {
                v = PDFVersion.PDF10;
            } else if (entry == am.bkh(-420745529)) {
                // The URL entry is the only one here that needs the later version; an entry not
                // listed stays at None.
                v = PDFVersion.PDF20;
            }
            return v;
        }

        /// <summary>
        /// Validates the {WebAlvetor.ABCpdf11.Elements.DeveloperExtensionsElement}.
        /// </summary>
        /// <param name="validation">The validation environment.</param>
        public override void Validate(Validation validation) {
            try {
                // A false start means validation of this element should not go on, for example
                // when it is already being validated.
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                // The context is set only after base validation, and the finally block always
                // clears it again, even on an early return or an exception.
                this.ValidationContext = validation;

                // optional Type
                validation.Start(am.bkh(-420760090));
                var typeValue = this.EntryType;
                // Type is optional, so only a value that is present and different from the single
                // accepted name is reported.
                if (typeValue != null && typeValue != am.bkh(-420791570)) {
                    validation.ReportIncorrectEntryValue(typeValue);
                }

                // mandatory BaseVersion
                validation.Start(am.bkh(-420791657));
                var baseVersionValue = this.EntryBaseVersion;
                if (baseVersionValue == null) {
                    validation.ReportMissingRequiredEntry();
                }

                // mandatory ExtensionLevel
                validation.Start(am.bkh(-420791675));
                var extensionLevelValue = this.EntryExtensionLevel;
                // ExtensionLevel is numeric, so absence shows as a nullable with no value rather
                // than as null.
                if (!extensionLevelValue.HasValue) {
                    validation.ReportMissingRequiredEntry();
                }

                // optional URL
                validation.Start(am.bkh(-420745529));
                // URL is read so that a read failure is caught and reported as an exception, but
                // its value is not checked further.
                var urlValue = this.EntryURL;
            } catch (Exception e) {
                // An exception while reading any entry is reported against this element instead of
                // propagating to the caller.
                validation.ReportException(this, e);
            } finally {
                // important to clear otherwise call stack gets corrupt
                this.ValidationContext = null;
                validation.Finish(this);
            }
        } // method: Validate

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.NameAtom} corresponding to the Type entry.
        /// </summary>
        public string EntryType {
            get { return this.GetName(am.bkh(-420760090)); }
            set { this.SetName(am.bkh(-420760090), value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.NameAtom} corresponding to the BaseVersion entry.
        /// </summary>
        public string EntryBaseVersion {
            get { return this.GetName(am.bkh(-420791657)); }
            set { this.SetName(am.bkh(-420791657), value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.NumAtom} corresponding to the ExtensionLevel entry.
        /// </summary>
        public int? EntryExtensionLevel {
            get { return this.GetNum(am.bkh(-420791675)); }
            set { this.SetNum(am.bkh(-420791675), value); }
        }

        /// <summary>
        /// The {WebAlvetor.ABCpdf11.Atoms.StringAtom} corresponding to the URL entry.
        /// </summary>
        public string EntryURL {
            get { return this.GetString(am.bkh(-420745529)); }
            set { this.SetString(am.bkh(-420745529), value); }
        }

        /// <summary>
        /// No entries are cached in this class, so clearing only defers to the base.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    } // class: DeveloperExtensionsElement

} // namespace: WebAlvetor.ABCpdf11.Elements
