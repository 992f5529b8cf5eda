using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Wraps a collection field dictionary that describes one metadata column of a portfolio
    /// schema.
    /// </summary>
    public class CollectionFieldElement: Element {
        #region Construction
        public CollectionFieldElement(): base() { }
        public CollectionFieldElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
        public CollectionFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
        public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() { return Element.Clone(this, Indirect); }
        #endregion
        /// <summary>
        /// Subtype and N are added to the base list of required entries; Validate reports each when
        /// missing.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420743424) }); //"Subtype" "N" 
        }
        public const string kEntryType = "Type";
        public const string kEntrySubtype = "Subtype";
        public const string kEntryN = "N";
        public const string kEntryO = "O";
        public const string kEntryV = "V";
        public const string kEntryE = "E";

        #region Entry access
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;

            if (entry == am.bkh(-420760090)) { //"Type"
                return PDFVersion.PDF10;
            } else if (entry == am.bkh(-420772616)) { //"Subtype"
                return PDFVersion.PDF10;
            } else if (entry == am.bkh(-420743424)) { //"N"
                return PDFVersion.PDF10;
            } else if (entry == am.bkh(-420747089)) { //"O"
                return PDFVersion.PDF10;
            } else if (entry == am.bkh(-420746856)) { //"V"
                return PDFVersion.PDF10;
            } else if (entry == am.bkh(-420743893)) { //"E"
                return PDFVersion.PDF10;
            }

            return ver;
        }

        #region Validation
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090)); //"Type"
                {
                    var EntryType = this.EntryType;
                    if (EntryType != am.bkh(-420745432) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType); //"CollectionField"
                }

                validation.Start(am.bkh(-420772616)); //"Subtype"
                {
                    var EntrySubtype = this.EntrySubtype;
                    // A missing Subtype is reported as a missing required entry, and no value
                    // check follows because the value is null.
                    if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
                    if (EntrySubtype != null) {
                        bool valid;
                        // Switches on length and then first letter so only the one candidate name
                        // of that length is compared; any length not listed is invalid.
                        switch (EntrySubtype.Length) {
                            // Every single-letter name in this set is accepted without a further
                            // string comparison.
                            case 1:
                                switch (EntrySubtype[0]) {
                                    case 'D':
                                    case 'F':
                                    case 'N':
                                    case 'S':
                                        valid = true;
                                        break;
                                    default:
                                        valid = false;
                                        break;
                                }
                                break;
                            case 4:
                                switch (EntrySubtype[0]) {
                                    case 'D': valid = EntrySubtype == am.bkh(-420745454);
                                        break;
                                    case 'S': valid = EntrySubtype == am.bkh(-420745463);
                                        break;
                                    default: valid = false;
                                        break;
                                }
                                break;
                            case 7: valid = EntrySubtype == am.bkh(-420745468);
                                break;
                            case 12: valid = EntrySubtype == am.bkh(-420745354);
                                break;
                            case 14: valid = EntrySubtype == am.bkh(-420745371);
                                break;
                            default: valid = false;
                                break;
                        }
                        if (!valid) validation.ReportIncorrectEntryValue(EntrySubtype);
                    }
                }

                validation.Start(am.bkh(-420743424)); //"N"
                {
                    var EntryN = this.EntryN;
                    // Only presence of N is checked; an empty string still passes.
                    if (EntryN == null) validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkh(-420747089)); //"O"
                {
                    // O, V and E are read so a wrongly typed value shows up during validation, but
                    // no range is enforced, so an O outside the schema count is not reported.
                    var EntryO = this.EntryO;
                }

                validation.Start(am.bkh(-420746856)); //"V"
                {
                    var EntryV = this.EntryV;
                }

                validation.Start(am.bkh(-420743893)); //"E"
                {
                    var EntryE = this.EntryE;
                }

            } catch (Exception exception) { // shouldn't throw (other than host null), but just in case
                validation.ReportException(this, exception); 
            } finally {
                ValidationContext = null;
                validation.Finish(this); 
            }
        }
        #endregion

        #region Entry definitions

        /// <summary>
        /// (Optional) The type of PDF object that this dictionary describes; if present,
        /// must be CollectionField for a collection field dictionary.
        /// </summary>
        public string EntryType {
            get {
                return GetName(am.bkh(-420760090)); //"Type"
            }
            set {
                SetName(am.bkh(-420760090), value);
            }
        }

        /// <summary>
        /// (Optional) The preferred form of the collection field; valid values are S (string), D (date), or N
        /// (number). If absent, the value S (string) is implied.
        /// </summary>
        public string EntrySubtype {
            get {
                return GetName(am.bkh(-420772616)); //"Subtype"
            }
            set {
                SetName(am.bkh(-420772616), value);
            }
        }

        /// <summary>
        /// (Required) The user-visible field/column name.
        /// </summary>
        public string EntryN {
            get {
                return GetString(am.bkh(-420743424)); //"N"
            }
            set {
                SetString(am.bkh(-420743424), value);
            }
        }

        /// <summary>
        /// (Optional) The order in which the collection schema dictionary’s keys should be displayed by default.
        /// This integer number will be the 0-relative position of the value where these fields should be sorted
        /// in the list of an array that has been sorted by this entry. Legal values are in the range 0 - (#FC -1),
        /// where #FC is the number of collection schema dictionaries. In-order duplicate entries follow the
        /// order they were found in D and are moved as a block. Out of order duplicate entries are permitted in
        /// D and moved as a block when sorted. If an entry doesn’t have a field with a matching schema key,
        /// the N entry is the sort value.
        /// </summary>
        public Nullable<int> EntryO {
            get {
                return GetNum(am.bkh(-420747089)); //"O"
            }
            set {
                SetNum(am.bkh(-420747089), value);
            }
        }

        /// <summary>
        /// (Optional) Whether this field is the default sort key (true) or not (false, the default).
        /// </summary>
        public Nullable<bool> EntryV {
            get {
                return GetBool(am.bkh(-420746856)); //V
            }
            set {
                SetBool(am.bkh(-420746856), value);
            }
        }

        /// <summary>
        /// (Optional) Whether this field is editable (true) or not (false, the default).
        /// </summary>
        public Nullable<bool> EntryE {
            get {
                return GetBool(am.bkh(-420743893)); //"E"
            }
            set {
                SetBool(am.bkh(-420743893), value);
            }
        }
        #endregion Entry definitions
        #endregion Entry access

        /// <summary>
        /// No entries are cached here, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
