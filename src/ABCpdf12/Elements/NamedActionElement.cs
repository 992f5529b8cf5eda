/*
 * Models a named action. It adds two required entries to those of ActionElement and dates both to
 * PDF 1.0. Validate checks that EntryS holds one fixed name and that EntryN holds one of four
 * accepted names. EntryN reads and writes a name entry directly, with no cache.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
    public class NamedActionElement : ActionElement {
        /// <summary>
        /// The parameterless constructor does not set Indirect, so the base default applies,
        /// including for the relation constructor with Default options.
        /// </summary>
        public NamedActionElement() {
        }
        public NamedActionElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        public NamedActionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        public NamedActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override object Clone() {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Appends the two keys that Validate reports as missing required entries after the base
        /// class's own required entries.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[2]
            {
                am.bkh(-420750033),
                am.bkh(-420743424)
            });
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            if (entry == am.bkh(-420750033) || entry == am.bkh(-420743424)) {
                return PDFVersion.PDF10;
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
                validation.Start(am.bkh(-420750033));
                string entryS = EntryS;
                // A missing value is reported only as missing; the value check below skips null,
                // so an absent entry never produces two reports.
                if (entryS == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(entryS == am.bkh(-420743955)) && entryS != null) {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(am.bkh(-420743424));
                string entryN = EntryN;
                if (entryN == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // EntryN must equal one of four accepted names; any other non-null name is
                // reported as an incorrect value.
                if (!(entryN == am.bkh(-420797068)) && !(entryN == am.bkh(-420797081)) && !(entryN == am.bkh(-420797098)) && !(entryN == am.bkh(-420797114)) && entryN != null) {
                    validation.ReportIncorrectEntryValue(entryN);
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
        public string EntryN {
            get {
                return GetName(am.bkh(-420743424));
            }
            set {
                SetName(am.bkh(-420743424), value);
            }
        }
        /// <summary>
        /// This class caches no elements of its own, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
