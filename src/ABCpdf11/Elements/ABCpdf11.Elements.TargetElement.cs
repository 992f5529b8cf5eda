using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// Target element.
    /// </summary>
    public class TargetElement : Element {
        #region -   Construction   -

        /// <summary>
        /// Initializes a new instance of <c>TargetElement</c>.
        /// </summary>
        public TargetElement() {
        }

        /// <summary>
        /// Initializes a new instance of <c>TargetElement</c>.
        /// </summary>
        /// <param name="atom">An indirect dictionary atom.</param>
        /// <param name="host">The indirect object that holds the atom.</param>
        public TargetElement(Atom atom, IndirectObject host) : this() {
            // The constructor throws when Assign fails, and that includes atoms that are not
            // dictionaries.
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of <c>TargetElement</c>.
        /// </summary>
        /// <param name="obj">An indirect dictionary object.</param>
        public TargetElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Initializes a new instance of TargetElement.
        /// </summary>
        /// <param name="relation">Element that resides in the document in which we should create the new element.</param>
        /// <param name="options">How the new element should be linked in the PDF structure.</param>
        public TargetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only the explicit options change the flag. The parameterless constructor sets
            // nothing, so Default leaves the base class's setting.
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            // A null relation throws before Create is reached.
            Create(relation.Host);
        }

        #endregion
        #region -   Assignment   -

        /// <summary>
        /// Update the assigned value using the specified dictionary atom.
        /// <para>Assignment should always succeed.  It will be hooked or not based on whether
        /// a valid indirect object is supplied.</para>
        /// </summary>
        /// <param name="atom">Dictionary atom.</param>
        /// <param name="host">Indirect object that owns the dictionary atom.</param>
        /// <returns>True if the element was assigned successfully.</returns>
        public override bool Assign(Atom atom, IndirectObject host) {
            // The base is checked first. A non-dictionary atom then fails even if the base
            // accepted it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion
        #region -   Clone   -

        /// <summary>
        /// Clone the element.
        /// </summary>
        /// <returns>New element.</returns>
        public override Object Clone() {
          // The clone keeps the Indirect setting.
          return Element.Clone<TargetElement>(this, this.Indirect);
        }

        #endregion

        #region -   Entry Summary   -

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // These keys are appended after the base's required entries. They are the same keys
            // used by EntryR, EntryN, EntryP and EntryA.
            entries.AddRange(new string[]{am.bkh(-420750981), am.bkh(-420743424), am.bkh(-420773322), am.bkh(-420750951)});
        }

        /// <summary>
        /// Get the PDF version in which an entry was introduced.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base class's answer takes priority, and keys unknown to both stay Unspecified.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unspecified) {
                return version;
            }
            /* PDF Version time! */
            if (entry == am.bkh(-420750981)/* R */
                || entry == am.bkh(-420743424)/* N */
                || entry == am.bkh(-420773322)/* P */
                || entry == am.bkh(-420750951)/* A */
                || entry == am.bkh(-420746848)/* T */) {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        #endregion
        #region -   Validation   -

        /// <summary>
        /// Validate the element.
        /// </summary>
        /// <param name="validation">Validator.</param>
        public override void Validate(Validation validation) {
            try {
                // Even on this early return, the finally block calls Finish and clears
                // ValidationContext.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;

                /* R */
                validation.Start(am.bkh(-420750981));
                var r = this.EntryR;
                // A missing R is reported once, and the value check below is skipped for null.
                if (r == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // R is accepted as one of two names. Any other non-null value is reported as
                // incorrect.
                if (r != am.bkh(-420773322) && r != am.bkh(-420743548) && r != null) {
                    validation.ReportIncorrectEntryValue(r);
                }

                /* N */
                validation.Start(am.bkh(-420743424));
                var n = this.EntryN;

                /* P */
                validation.Start(am.bkh(-420773322));
                var p = this.EntryP;
                if (p != null && p.Atom is NumAtom) {
                    var num = ((NumAtom)p.Atom).Num;
                }
                if (p != null && p.Atom is StringAtom) {
                    var text = ((StringAtom)p.Atom).Text;
                }

                /* A */
                validation.Start(am.bkh(-420750951));
                var a = this.EntryA;
                if (a != null && a.Atom is NumAtom) {
                    var num2 = ((NumAtom)a.Atom).Num;
                }
                if (a != null && a.Atom is StringAtom) {
                    var text2 = ((StringAtom)a.Atom).Text;
                }

                /* T */
                validation.Start(am.bkh(-420746848));
                var t = this.EntryT;
                // The nested target is validated through its own Validate. Each level checks its
                // own T, so a chain of targets is walked level by level.
                if (t != null) {
                    t.Validate(validation);
                }
            } catch (Exception ex) {
                // Exceptions are reported against this target and not rethrown.
                validation.ReportException(this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        /* Entries */

        #region -   R   -

        /// <summary>
        /// R, required.<br />
        /// (Required) The target reference type. A reference of type
        /// P points to a namespace object from the namespace tree; a reference of type A refers to
        /// an attribute object associated with a parent structure element. In both cases, the
        /// reference may have an integer array index I.
        /// </summary>
        public string EntryR {
            get {
                // The name is returned as stored. Allowed values are checked only in Validate.
                return GetName(am.bkh(-420750981)/* R */);
            }
            set {
                SetName(am.bkh(-420750981)/* R */, value);
            }
        }

        #endregion
        #region -   N   -

        /// <summary>
        /// N.<br />
        /// (Optional) An ASCII value denoting a namespace prefix used for the namespace name.
        /// </summary>
        public string EntryN {
            get {
                return GetString(am.bkh(-420743424)/* N */);
            }
            set {
                SetString(am.bkh(-420743424)/* N */, value);
            }
        }

        #endregion
        #region -   P   -

        /// <summary>
        /// P.<br />
        /// (Required if R is Parent, otherwise prohibited) An ASCII string or integer value that
        /// specifies the index of a namespace object in the namespace tree with which the
        /// structure element's namespace is associated.
        /// </summary>
        public Element EntryP {
            get {
                if (mEntryP == null) {
                    // The raw entry is read, and it may be a reference.
                    Atom atom = this.DictAtom[am.bkh(-420773322)/* P */];
                    // The entry is resolved only to test its type. The element below wraps the
                    // original atom, so an entry stored by reference stays a reference.
                    Atom atom2 = this.Host.Resolve(atom);
                    // Only numeric or string values give an element. Any other type, or an absent
                    // entry, gives null. That null is not cached, so the dictionary is read again
                    // on the next call.
                    if (atom2 != null) {
                        if (atom2 is NumAtom) {
                            mEntryP = new Element(atom, this.Host);
                        }
                        else if (atom2 is StringAtom) {
                            mEntryP = new Element(atom, this.Host);
                        }
                    }
                }
                return mEntryP;
            }
            set {
                // Every non-null value is stored through SetElement with AutodetectFactory,
                // whatever its atom type.
                if (value != null && value.Atom is NumAtom) {
                    mEntryP = SetElement<Element>(am.bkh(-420773322)/* P */, false, ElementFactories.AutodetectFactory, value);
                } else if (value != null && value.Atom is StringAtom) {
                    mEntryP = SetElement<Element>(am.bkh(-420773322)/* P */, false, ElementFactories.AutodetectFactory, value);
                } else if (value != null) {
                    mEntryP = SetElement<Element>(am.bkh(-420773322)/* P */, false, ElementFactories.AutodetectFactory, value);
                } else {
                    // Null is passed through with no factory. The cache then holds whatever
                    // SetElement returns for null.
                    mEntryP = SetElement<Element>(am.bkh(-420773322)/* P */, false, null, null);
                }
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryP;

        #endregion
        #region -   A   -

        /// <summary>
        /// A.<br />
        /// (Required if R is Parent, otherwise prohibited) An integer array index into the array
        /// of attribute objects that denote attributes conforming to the structure type of the
        /// structure element's parent.
        /// </summary>
        public Element EntryA {
            get {
                if (mEntryA == null) {
                    // This uses the same lookup as EntryP. The type is tested on the resolved
                    // value, but the unresolved atom is wrapped.
                    Atom atom = this.DictAtom[am.bkh(-420750951)/* A */];
                    Atom atom2 = this.Host.Resolve(atom);
                    if (atom2 != null) {
                        // Only NumAtom and StringAtom values are exposed. Other types read as null
                        // and are not cached.
                        if (atom2 is NumAtom) {
                            mEntryA = new Element(atom, this.Host);
                        }
                        else if (atom2 is StringAtom) {
                            mEntryA = new Element(atom, this.Host);
                        }
                    }
                }
                return mEntryA;
            }
            set {
                // Every non-null value is stored through AutodetectFactory, whatever its type.
                if (value != null && value.Atom is NumAtom) {
                    mEntryA = SetElement<Element>(am.bkh(-420750951)/* A */, false, ElementFactories.AutodetectFactory, value);
                } else if (value != null && value.Atom is StringAtom) {
                    mEntryA = SetElement<Element>(am.bkh(-420750951)/* A */, false, ElementFactories.AutodetectFactory, value);
                } else if (value != null) {
                    mEntryA = SetElement<Element>(am.bkh(-420750951)/* A */, false, ElementFactories.AutodetectFactory, value);
                } else {
                    // Null is stored without a factory.
                    mEntryA = SetElement<Element>(am.bkh(-420750951)/* A */, false, null, null);
                }
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryA;

        #endregion
        #region -   T   -

        /// <summary>
        /// T.<br />
        /// (Required if R is Next, otherwise prohibited) A target reference dictionary for the
        /// structure element's direct child in the structure tree. The syntax is recursive and
        /// the T entry may contain additional target reference dictionaries, up to a maximum
        /// depth of 7. There is one target reference dictionary for each level between the
        /// present structure element and next structure element for which namespace or
        /// attribute information is specified.
        /// </summary>
        public TargetElement EntryT {
            get {
                if (mEntryT == null) {
                    // The nested entry is read as another TargetElement, which makes the structure
                    // recursive. Each level caches only its own child.
                    mEntryT = GetElement<TargetElement>(am.bkh(-420746848)/* T */, false, null);
                }
                return mEntryT;
            }
            set {
                // The setter replaces the cached child with the result of SetElement.
                mEntryT = SetElement<TargetElement>(am.bkh(-420746848)/* T */, false, null, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected TargetElement mEntryT;

        #endregion

        /// <summary>
        /// Clear any cached values.
        /// </summary>
        public override void ClearCache() {
            // The three cached entries are cleared after the base cache, so nested targets and the
            // P and A wrappers are rebuilt from the dictionary on the next read.
            base.ClearCache();
            mEntryP = null;
            mEntryA = null;
            mEntryT = null;
        }
    }
}
