/*
 * Models a namespace dictionary. Assign accepts only dictionary atoms, so the atom-taking
 * constructor throws ArgumentException for anything else. One string entry, read through EntryNS,
 * is required. The schema file specification and a related element are read lazily and cached
 * until ClearCache. All four entries handled here are dated to PDF 2.0. Validate checks the
 * optional type name and the required string, then recurses into the two cached elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
    public class NamespaceElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntrySchema;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryRoleMapNS;

        /// <summary>
        /// New namespaces default to indirect; the relation constructor overrides this only when
        /// Direct is requested.
        /// </summary>
        public NamespaceElement() {
            Indirect = true;
        }
        public NamespaceElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        public NamespaceElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        public NamespaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// The base assignment must succeed and the atom must be a dictionary. Otherwise false is
        /// returned, which makes the wrapping constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Adds the key read by EntryNS, matching the missing-entry check in Validate.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[1]
            {
                am.bkh(-420746837)
            });
        }
        /// <summary>
        /// A base version takes priority. Otherwise the four keys handled here report PDF 2.0, and
        /// unknown keys stay None.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420746837) || entry == am.bkh(-420745250) || entry == am.bkh(-420796751)) {
                return PDFVersion.PDF20;
            }
            return PDFVersion.None;
        }
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string entryType = EntryType;
                // The type entry is optional, but when present it must equal the single accepted
                // name.
                if (!(entryType == am.bkh(-420796767)) && entryType != null) {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkh(-420746837));
                // Only the presence of the namespace string is checked, not its content.
                if (EntryNS == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420745250));
                FileSpecificationElement entrySchema = EntrySchema;
                // The schema and the related element are validated only when present, and each
                // recurses into its own Validate.
                if (entrySchema != null) {
                    entrySchema.Validate(validation);
                }
                validation.Start(am.bkh(-420796751));
                Element entryRoleMapNS = EntryRoleMapNS;
                if (entryRoleMapNS != null) {
                    entryRoleMapNS.Validate(validation);
                }
            }
            catch (Exception e) {
                validation.ReportException(this, e);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType {
            get {
                return GetName(am.bkh(-420760090));
            }
            set {
                SetName(am.bkh(-420760090), value);
            }
        }
        public string EntryNS {
            get {
                return GetString(am.bkh(-420746837));
            }
            set {
                SetString(am.bkh(-420746837), value);
            }
        }
        /// <summary>
        /// Built by the file-specification factory on first read and kept in mEntrySchema;
        /// assigning stores whatever SetElement returns.
        /// </summary>
        public FileSpecificationElement EntrySchema {
            get {
                if (mEntrySchema == null) {
                    mEntrySchema = GetElement<FileSpecificationElement>(am.bkh(-420745250), false, ElementFactories.FileSpecificationFactory);
                }
                return mEntrySchema;
            }
            set {
                mEntrySchema = SetElement(am.bkh(-420745250), false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        /// <summary>
        /// Read with a null factory and cached in the same way as EntrySchema.
        /// </summary>
        public Element EntryRoleMapNS {
            get {
                if (mEntryRoleMapNS == null) {
                    mEntryRoleMapNS = GetElement<Element>(am.bkh(-420796751), true, null);
                }
                return mEntryRoleMapNS;
            }
            set {
                mEntryRoleMapNS = SetElement(am.bkh(-420796751), true, null, value);
            }
        }
        /// <summary>
        /// Dropping both cached elements makes the next property read build them again from the
        /// stored entries instead of returning old objects.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntrySchema = null;
            mEntryRoleMapNS = null;
        }
    }
}
