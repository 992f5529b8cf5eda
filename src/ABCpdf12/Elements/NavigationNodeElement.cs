/*
 * Models one node of a navigation chain stored as a PDF dictionary. It holds two action entries,
 * links to the next and previous nodes, a type name and a nullable real duration. The four
 * element-valued entries are fetched lazily, cached in protected fields and dropped by ClearCache.
 * Validate checks the optional type name, then validates each action and linked node that is
 * present, so validation follows the next and previous links into neighbouring nodes. Every entry
 * handled here is dated to PDF 1.0.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
    public class NavigationNodeElement : Element {
        /// <summary>
        /// Cached action for EntryNA; null until first read or after ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryNA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPA;
        /// <summary>
        /// Cached neighbour nodes; their own Validate runs this same method, so the chain is walked
        /// in both directions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NavigationNodeElement mEntryNext;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NavigationNodeElement mEntryPrev;

        /// <summary>
        /// The parameterless constructor keeps the base Indirect setting, so the relation
        /// constructor with Default options does too.
        /// </summary>
        public NavigationNodeElement() {
        }
        public NavigationNodeElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        public NavigationNodeElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        public NavigationNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// Rejects any atom that is not a dictionary, which makes the atom constructor throw
        /// ArgumentException for it.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420791844) || entry == am.bkh(-420798420) || entry == am.bkh(-420744381) || entry == am.bkh(-420805408) || entry == am.bkh(-420796783)) {
                return PDFVersion.PDF10;
            }
            return PDFVersion.None;
        }
        public override void Validate(Validation validation) {
            try {
                // A false Start ends validation of this node at once; the finally block still
                // clears the context and calls Finish. Recursion along Next and Prev stops at a
                // missing link or where Start returns false.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string entryType = EntryType;
                // The type entry is optional; a present value other than the one accepted name is
                // reported.
                if (!(entryType == am.bkh(-420790307)) && entryType != null) {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkh(-420791844));
                ActionElement entryNA = EntryNA;
                // Each action is validated only when present.
                if (entryNA != null) {
                    entryNA.Validate(validation);
                }
                validation.Start(am.bkh(-420798420));
                ActionElement entryPA = EntryPA;
                if (entryPA != null) {
                    entryPA.Validate(validation);
                }
                validation.Start(am.bkh(-420744381));
                NavigationNodeElement entryNext = EntryNext;
                // Validating Next and Prev recurses into the linked nodes.
                if (entryNext != null) {
                    entryNext.Validate(validation);
                }
                validation.Start(am.bkh(-420805408));
                NavigationNodeElement entryPrev = EntryPrev;
                if (entryPrev != null) {
                    entryPrev.Validate(validation);
                }
                validation.Start(am.bkh(-420796783));
                _ = EntryDur;
            }
            catch (Exception ex) {
                validation.ReportException(this, ex);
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
        /// <summary>
        /// Read with the single-key GetElement overload and cached; the setter goes through the
        /// autodetecting factory.
        /// </summary>
        public ActionElement EntryNA {
            get {
                if (mEntryNA == null) {
                    mEntryNA = GetElement<ActionElement>(am.bkh(-420791844));
                }
                return mEntryNA;
            }
            set {
                mEntryNA = SetElement(am.bkh(-420791844), false, ElementFactories.AutodetectFactory, value);
            }
        }
        public ActionElement EntryPA {
            get {
                if (mEntryPA == null) {
                    mEntryPA = GetElement<ActionElement>(am.bkh(-420798420));
                }
                return mEntryPA;
            }
            set {
                mEntryPA = SetElement(am.bkh(-420798420), false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// The linked node is read with no factory and cached until set again or cleared.
        /// </summary>
        public NavigationNodeElement EntryNext {
            get {
                if (mEntryNext == null) {
                    mEntryNext = GetElement<NavigationNodeElement>(am.bkh(-420744381), false, null);
                }
                return mEntryNext;
            }
            set {
                mEntryNext = SetElement(am.bkh(-420744381), false, null, value);
            }
        }
        public NavigationNodeElement EntryPrev {
            get {
                if (mEntryPrev == null) {
                    mEntryPrev = GetElement<NavigationNodeElement>(am.bkh(-420805408), false, null);
                }
                return mEntryPrev;
            }
            set {
                mEntryPrev = SetElement(am.bkh(-420805408), false, null, value);
            }
        }
        /// <summary>
        /// Duration as a nullable real, read and written directly with no cache.
        /// </summary>
        public double? EntryDur {
            get {
                return GetReal(am.bkh(-420796783));
            }
            set {
                SetReal(am.bkh(-420796783), value);
            }
        }
        /// <summary>
        /// Clears all four cached elements so that later reads rebuild them from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryNA = null;
            mEntryPA = null;
            mEntryNext = null;
            mEntryPrev = null;
        }
    }
}
