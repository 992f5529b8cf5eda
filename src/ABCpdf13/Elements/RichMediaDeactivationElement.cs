/*
 * Wraps a dictionary element with two optional name entries, a type and a condition, each checked
 * against a fixed set of allowed names. Assign admits only dictionary atoms, and the constructors
 * throw ArgumentException when it fails. There are no child elements, so nothing is cached and
 * ClearCache only defers to the base.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
#pragma warning disable 1591 //warning CS1591: Missing XML comment
namespace WebAlvetor.ABCpdf13.Elements {
    ///<summary>
    /// This type supports the ABCpdf software and is not intended to be used directly from your code.
    ///</summary>
    public class RichMediaDeactivationElement : Element {
        public RichMediaDeactivationElement()
            : base() {
        }
        public RichMediaDeactivationElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public RichMediaDeactivationElement(IndirectObject obj)
            : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        public RichMediaDeactivationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<RichMediaDeactivationElement>(this, Indirect);
        }
        /// <summary>
        /// Both keys map to PDF17Extension3 when the base reports zero. For example, a key from
        /// another type, with a base result of 0, returns 0.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420782365))
                result = PDFVersion.PDF17Extension3;
            return result;
        }
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                {
                    var item = EntryType;
                    // A present type must equal the single accepted name; a missing one is not
                    // reported.
                    if (item != am.bkh(-420794080) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
                validation.Start(am.bkh(-420782365));
                {
                    var item = EntryCondition;
                    // The condition must be one of three names when present. An absent condition
                    // is not reported, since this type declares no required entries of its own.
                    if (item != am.bkh(-420805275) && item != am.bkh(-420743732) && item != am.bkh(-420743886) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        /// <summary>
        /// Read through GetName on every access, so a change to the dictionary shows at once
        /// without ClearCache.
        /// </summary>
        public string EntryCondition {
            get { return GetName(am.bkh(-420782365)); }
            set { SetName(am.bkh(-420782365), value); }
        }
        /// <summary>
        /// Nothing to reset here, because neither property caches a value.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
#pragma warning restore 1591
