/*
 * Wraps a PDF dictionary holding a type name, a base-version name, an integer extension level and
 * an optional string, each exposed through a get/set property on its key. GetRequiredEntries adds
 * the base-version and extension-level keys. GetEntryVersion uses its own table only when the base
 * class has no answer. Validate reports a missing base version or extension level and a type value
 * other than the one expected. Nothing is cached here, so ClearCache only defers to the base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.References;

namespace WebAlvetor.ABCpdf13.Elements {
    public class DeveloperExtensionsElement : Element {
        public DeveloperExtensionsElement() {
        }

        public DeveloperExtensionsElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public DeveloperExtensionsElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// Only dictionary atoms are accepted; the wrapping constructors throw ArgumentException
        /// when this returns false.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// The copy keeps this element's current Indirect setting.
        /// </summary>
        public override object Clone() {
            return Clone<DeveloperExtensionsElement>(this, Indirect);
        }

        /// <summary>
        /// Appends the two keys read by EntryBaseVersion and EntryExtensionLevel after whatever the
        /// base class lists.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                am.bkh(-420791657),
                am.bkh(-420791675)
            });
        }

        /// <summary>
        /// A non-default base result wins. Otherwise three keys map to PDF 1.0 and the key read by
        /// EntryURL maps to PDF 2.0. Any other key returns default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != default(PDFVersion)) {
                return result;
            }
            if (entry == am.bkh(-420760090)) {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420791657)) {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420791675)) {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420745529)) {
                result = PDFVersion.PDF20;
            }
            return result;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                // The Report calls below take no key, so each check is preceded by the Start call
                // for the key it concerns.
                validation.Start(am.bkh(-420760090));
                string entryType = EntryType;
                // An absent type passes; only a present value that differs from the expected name
                // is reported.
                if (entryType != am.bkh(-420791570) && entryType != null) {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkh(-420791657));
                if (EntryBaseVersion == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420791675));
                if (EntryExtensionLevel == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420745529));
                // The value is read and discarded. Because the read runs inside the try, a failure
                // while getting it is reported through ReportException.
                _ = EntryURL;
            }
            catch(Exception exception) {
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }

        public string EntryBaseVersion {
            get { return GetName(am.bkh(-420791657)); }
            set { SetName(am.bkh(-420791657), value); }
        }

        public int? EntryExtensionLevel {
            get { return GetNum(am.bkh(-420791675)); }
            set { SetNum(am.bkh(-420791675), value); }
        }

        public string EntryURL {
            get { return GetString(am.bkh(-420745529)); }
            set { SetString(am.bkh(-420745529), value); }
        }


        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
