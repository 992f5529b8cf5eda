/*
 * Wraps a dictionary element that holds a required string entry, an optional name entry checked
 * against one allowed name, and an optional child element under a third key. Assign accepts only
 * dictionary atoms, so the atom and object constructors throw ArgumentException for anything else.
 * Validate checks the entries in key order. It records the child's reference as seen rather than
 * validating the child itself, and the getter caches that child until ClearCache runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
#pragma warning disable 1591 //warning CS1591: Missing XML comment
namespace WebAlvetor.ABCpdf13.Elements {
    ///<summary>
    /// This type supports the ABCpdf software and is not intended to be used directly from your code.
    ///</summary>
    public class RichMediaCommandElement : Element {
        /// <summary>
        /// Unlike the annotation element, this constructor leaves Indirect at the base default.
        /// </summary>
        public RichMediaCommandElement()
            : base() {
        }
        public RichMediaCommandElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public RichMediaCommandElement(IndirectObject obj)
            : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Because of the short-circuit, the DictAtom test runs only after base.Assign succeeds. An
        /// atom of any other kind makes Assign return false, and the constructors then throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<RichMediaCommandElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Only the string entry behind EntryC is required. The type and child keys are
            // version-tagged but optional.
            entries.AddRange(new string[] {
                am.bkh(-420743548),
            });
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            // Listed keys give PDF17Extension3 when the base gives zero. For example, a key
            // outside the three, with a base result of 0, returns 0.
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420743548) || entry == am.bkh(-420750951))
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
                    // A missing type is allowed. Only a present type that differs from the one
                    // accepted name is reported.
                    if (item != am.bkh(-420793938) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
                validation.Start(am.bkh(-420743548));
                {
                    var item = EntryC;
                    if (item == null)
                        validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420750951));
                {
                    var item = EntryA;
                    // The child is not checked in depth. Only its Ref is passed to Seen, and only
                    // while the context set above is present.
                    if (item != null) {
                        if (ValidationContext != null)
                            ValidationContext.Seen(item.Ref);
                    }
                }
            } catch (Exception ex) {
                // Any exception from reading or checking an entry is reported against this element
                // instead of propagating, and the remaining entries are skipped.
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
        public string EntryC {
            get { return GetString(am.bkh(-420743548)); }
            set { SetString(am.bkh(-420743548), value); }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryA;
        /// <summary>
        /// Typed as plain Element, so no particular subtype is imposed on the child when it is read
        /// or set.
        /// </summary>
        public Element EntryA {
            get {
                if (mEntryA == null)
                    mEntryA = GetElement<Element>(am.bkh(-420750951), false, null);
                return mEntryA;
            }
            set {
                mEntryA = SetElement<Element>(am.bkh(-420750951), false, null, value);
            }
        }
        /// <summary>
        /// Clears only the cached child. The name and string entries are read from the dictionary
        /// on each access and need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryA = null;
        }
    }
}
#pragma warning restore 1591
