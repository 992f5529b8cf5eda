/*
 * Wraps a dictionary element that carries a type name, a subtype name checked against four allowed
 * values, an optional child element and an array of instance elements. New instances are indirect
 * by default, and Assign admits only dictionary atoms. Validate walks the entries in order. It
 * records the child's reference as seen and validates each non-null member of the array with the
 * same Validation, giving the array this element's validation context only while the loop runs.
 * Children are fetched lazily and cached until ClearCache runs or a setter replaces them.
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
    public class RichMediaConfigElement : Element {
        /// <summary>
        /// Every constructor chains here, so instances are indirect unless created with
        /// CreationOptions.Direct.
        /// </summary>
        public RichMediaConfigElement()
            : base() {
            Indirect = true;
        }
        public RichMediaConfigElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public RichMediaConfigElement(IndirectObject obj)
            : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default)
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
            return Clone<RichMediaConfigElement>(this, Indirect);
        }
        /// <summary>
        /// This type adds no required keys of its own. All four keys here map to PDF17Extension3
        /// when the base returns zero.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420772616) || entry == am.bkh(-420805212) || entry == am.bkh(-420782480))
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
                    // A present type must equal the single accepted name; a missing type passes.
                    if (item != am.bkh(-420790664) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
                validation.Start(am.bkh(-420772616));
                {
                    var item = EntrySubtype;
                    // A present subtype is accepted only if it equals one of four names; a missing
                    // subtype passes without a report.
                    if (item != am.bkh(-420804686) && item != am.bkh(-420782496) && item != am.bkh(-420744059) && item != am.bkh(-420782500) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
                validation.Start(am.bkh(-420805212));
                {
                    var item = EntryName;
                    if (item != null) {
                        if (ValidationContext != null)
                            ValidationContext.Seen(item.Ref);
                    }
                }
                validation.Start(am.bkh(-420782480));
                {
                    var item = EntryInstances;
                    // Count is read once before the loop, and null members are skipped rather than
                    // reported.
                    if (item != null) {
                        var i = 0;
                        var i1 = item.Count;
                        try {
                            // The getter has just filled mEntryInstances, so this field refers to
                            // the same array as item. The array holds this element's context only
                            // for the loop and loses it in finally, even if a member's Validate
                            // throws.
                            mEntryInstances.ValidationContext = ValidationContext;
                            while (i < i1) {
                                var item1 = item[i];
                                if (item1 != null)
                                    item1.Validate(validation);
                                ++i;
                            }
                        } finally {
                            mEntryInstances.ValidationContext = null;
                        }
                    }
                }
            } catch (Exception ex) {
                // An exception from any member stops the remaining checks and is reported against
                // this element, not the member.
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
        public string EntrySubtype {
            get { return GetName(am.bkh(-420772616)); }
            set { SetName(am.bkh(-420772616), value); }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryName;
        /// <summary>
        /// Typed as plain Element. Validation only records its reference and does not check its
        /// contents.
        /// </summary>
        public Element EntryName {
            get {
                if (mEntryName == null)
                    mEntryName = GetElement<Element>(am.bkh(-420805212), false, null);
                return mEntryName;
            }
            set {
                mEntryName = SetElement<Element>(am.bkh(-420805212), false, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<RichMediaInstanceElement> mEntryInstances;
        public ArrayElement<RichMediaInstanceElement> EntryInstances {
            get {
                // The getter and the setter pass the same key and the same three flags, so keep
                // them matched when changing either one.
                if (mEntryInstances == null)
                    mEntryInstances = GetArrayElement<RichMediaInstanceElement>(am.bkh(-420782480), true, false, false, null);
                return mEntryInstances;
            }
            set {
                mEntryInstances = SetArrayElement<RichMediaInstanceElement>(am.bkh(-420782480), true, false, false, null, value);
            }
        }
        /// <summary>
        /// Resets both lazily read children. The type and subtype names are read fresh on each
        /// access.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryName = null;
            mEntryInstances = null;
        }
    }
}
#pragma warning restore 1591
