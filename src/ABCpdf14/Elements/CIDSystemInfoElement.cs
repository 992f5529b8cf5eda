/*
 * Wraps a PDF CIDSystemInfo dictionary with three entries: Registry and Ordering as strings and
 * Supplement as an integer. Assign accepts only dictionary atoms, so the constructors that bind
 * existing data throw ArgumentException for anything else. Validate only checks that each entry is
 * present. GetEntryVersion maps all three keys to PDF10 once the base class returns None.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    public class CIDSystemInfoElement : Element {

        #region Constructors

        /// <summary>
        /// Unlike CIDFontElement, this constructor leaves Indirect as the base class sets it, so
        /// the Element-based constructor changes it only for the Indirect or Direct options.
        /// </summary>
        public CIDSystemInfoElement() { }

        public CIDSystemInfoElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException();
            }
        }

        public CIDSystemInfoElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException();
            }
        }

        public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        #endregion

        #region Assignment

        /// <summary>
        /// The base must accept the atom first, and &amp;&amp; short-circuits, so the dictionary
        /// test runs only after base.Assign succeeds. An array atom, for example, yields false, and
        /// the constructors then throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        #endregion

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Registry", "Ordering", "Supplement" });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
                return result;

            switch (entry) {
                case "Registry":
                case "Ordering":
                case "Supplement":
                    result = PDFVersion.PDF10;
                    break;
            }

            return result;
        }

        #region Validation

        /// <summary>
        /// An exception in any check is recorded through ReportException, and the finally block
        /// still clears ValidationContext and calls Finish.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Registry");
                {
                    var val = EntryRegistry;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                }

                validation.Start("Ordering");
                {
                    var val = EntryOrdering;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                }

                validation.Start("Supplement");
                {
                    // A null Supplement counts as missing; no range or value check applies to any
                    // of the three entries.
                    var val = EntrySupplement;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                }
            }
            catch (Exception ex) {
                validation.ReportException(this, ex);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        public string EntryRegistry {
            get {
                return GetString("Registry");
            }
            set {
                SetString("Registry", value);
            }
        }

        public string EntryOrdering {
            get {
                return GetString("Ordering");
            }
            set {
                SetString("Ordering", value);
            }
        }

        public int? EntrySupplement {
            get {
                return GetNum("Supplement");
            }
            set {
                SetNum("Supplement", value);
            }
        }

        #endregion

        /// <summary>
        /// This element keeps no cached wrappers of its own, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
