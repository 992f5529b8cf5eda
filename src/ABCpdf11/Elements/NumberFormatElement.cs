/*
 * Wraps a PDF number format dictionary, with one property per entry that reads or writes the
 * dictionary directly through the base Element helpers, so no values are cached. Validate marks
 * each entry with validation.Start in a fixed order and reports a missing U or C. It checks the
 * allowed values of Type, F, D and O, and reads the remaining entries so that read failures are
 * reported. GetRequiredEntries names the two required keys, and GetEntryVersion gives every known
 * key PDF 1.0.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    //  Number Format Element

    public class NumberFormatElement : Element {

        #region Setup

        /// <summary>
        /// Leaves Indirect at the base class default; only the relation constructor's options
        /// change it.
        /// </summary>
        public NumberFormatElement(): base(){}

        /// <summary>
        /// Throws ArgumentException unless the atom is a dictionary, as the Assign override below
        /// requires.
        /// </summary>
        public NumberFormatElement(Atom atom, IndirectObject host): this(){
            if (!Assign(atom, host)){
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }

        public NumberFormatElement(IndirectObject obj): this(){
            if (!Assign(obj)){
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// CreationOptions.Indirect or Direct set the storage before Create builds the dictionary
        /// in relation's host; Default leaves it unchanged.
        /// </summary>
        public NumberFormatElement(Element relation, CreationOptions options = CreationOptions.Default): this(){
            if (options == CreationOptions.Indirect){ Indirect = true; }
            if (options == CreationOptions.Direct){ Indirect = false; }
            Create(relation.Host);
        }

        //  Can construct from a DictAtom

        public override bool Assign(Atom atom, IndirectObject host){
            // Rejects every atom that is not a DictAtom, even if the base accepts it.
            return (base.Assign(atom, host) && (Atom as DictAtom) != null);
        }

        //  Clone the object

        public override object Clone(){
            return Element.Clone<NumberFormatElement>(this, Indirect);
        }

        //  Check required entries

        internal override void GetRequiredEntries(List<string> entries){
            base.GetRequiredEntries(entries);

            // U and C are required; every other key is optional.
            entries.AddRange(new string[]{
                "U",
                "C",
            });
        }

        //  Return the version in which an entry was introduced

        public override PDFVersion GetEntryVersion(string entry){
            // The base version takes precedence; otherwise every key of this dictionary needs PDF
            // 1.0.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch (entry){
                case "Type": return PDFVersion.PDF10;
                case "U": return PDFVersion.PDF10;
                case "C": return PDFVersion.PDF10;
                case "F": return PDFVersion.PDF10;
                case "D": return PDFVersion.PDF10;
                case "FD": return PDFVersion.PDF10;
                case "RT": return PDFVersion.PDF10;
                case "RD": return PDFVersion.PDF10;
                case "PS": return PDFVersion.PDF10;
                case "SS": return PDFVersion.PDF10;
                case "O": return PDFVersion.PDF10;
            }

            return PDFVersion.None;
        }

        //  Key validation logic.

        public override void Validate(Validation validation){
            try {
                // Returns early when Start refuses this element, but the finally block still runs
                // Finish.
                if (!validation.Start(this)){ return; }
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Type");

                String v = EntryType;
                // Type is optional; only a missing value or NumberFormat passes.
                if (v != "NumberFormat" && v != null){
                    validation.ReportIncorrectEntryValue(v);
                }

                validation.Start("U");

                if (EntryU == null){
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("C");

                // C is required, so a null value is reported as a missing entry.
                double? c = EntryC;
                if (c == null){
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("F");

                v = EntryF;
                // F must be one of four names or be absent; any other name is reported with its
                // value.
                if (
                    v != "D" &&
                    v != "F" &&
                    v != am.bkh(-420750981) &&
                    v != am.bkh(-420746848) &&
                    v != null
                ){
                    validation.ReportIncorrectEntryValue(v);
                }

                validation.Start("D");

                int? dp = EntryD;
                // The comparison is lifted over the nullable, so a missing D gives false and
                // passes, while a present D of 0 or less, such as 0, is reported as "0".
                if (dp < 1){ validation.ReportIncorrectEntryValue(dp.ToString()); }

                validation.Start("FD");

                // FD, RT, RD, PS and SS have no value rules; they are only read, so a failing read
                // reaches the catch block and is reported.
                bool? fd = EntryFD;

                validation.Start("RT");

                String rt = EntryRT;

                validation.Start("RD");

                String rd = EntryRD;

                validation.Start("PS");

                String ps = EntryPS;

                validation.Start("SS");

                String ss = EntrySS;

                validation.Start("O");

                v = EntryO;
                // O is optional and must be one of two names when present.
                if (
                    v != am.bkh(-420750033) &&
                    v != am.bkh(-420773322) &&
                    v != null
                ){
                    validation.ReportIncorrectEntryValue(v);
                }
            } catch (Exception e){
                // Any exception is reported against this element, and the remaining entries are
                // skipped.
                validation.ReportException(this, e);
            } finally {
                // Cleared in finally whether validation finished, returned early or failed.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region API (Type)

        //  Number Format Element Type

        public string EntryType {
            // Stored as a PDF name.
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        #endregion

        #region API (U)
        //  NumberFormat U

        public string EntryU {
            get { return GetString("U"); }
            set { SetString("U", value); }
        }
        #endregion

        #region API (C)
        //  NumberFormat C

        public double? EntryC {
            // A null value here is what Validate reports as a missing C.
            get { return GetReal("C"); }
            set { SetReal("C", value); }
        }
        #endregion

        #region API (F)
        //  NumberFormat F

        public string EntryF {
            // Read as a name, unlike U, which is a string.
            get { return GetName("F"); }
            set { SetName("F", value); }
        }
        #endregion

        #region API (D)
        //  NumberFormat D

        public int? EntryD {
            // Whole-number entry; Validate rejects values below 1.
            get { return GetNum("D"); }
            set { SetNum("D", value); }
        }
        #endregion

        #region API (FD)
        //  NumberFormat FD

        public bool? EntryFD {
            // Nullable, so an absent entry can read as null.
            get { return GetBool("FD"); }
            set { SetBool("FD", value); }
        }
        #endregion

        #region API (RT)
        //  NumberFormat RT

        public String EntryRT {
            get { return GetString("RT"); }
            set { SetString("RT", value); }
        }
        #endregion

        #region API (RD)
        //  NumberFormat RD

        public String EntryRD {
            get { return GetString("RD"); }
            set { SetString("RD", value); }
        }
        #endregion

        #region API (PS)
        //  NumberFormat PS

        public String EntryPS {
            get { return GetString("PS"); }
            set { SetString("PS", value); }
        }
        #endregion

        #region API (SS)
        //  NumberFormat SS

        public String EntrySS {
            get { return GetString("SS"); }
            set { SetString("SS", value); }
        }
        #endregion

        #region API (O)
        //  NumberFormat O

        public string EntryO {
            get { return GetName("O"); }
            set { SetName("O", value); }
        }
        #endregion

        #region Additional API

        //  Clear element cache

        public override void ClearCache(){
            // Only the base cache is cleared, because this class caches no entry wrappers of its
            // own.
            base.ClearCache();

        }

        #endregion
    }
}
