/*
 * Wraps a PDF dictionary as a typed element for an optional content configuration, where each
 * property reads or writes one dictionary key through the base-class accessors. Constructors
 * either bind an existing atom or object, throwing ArgumentException when Assign rejects it, or
 * create a new object in the host of a related element. Array-valued properties cache their
 * wrapper in a protected field, and ClearCache drops those wrappers so the next read goes back to
 * the dictionary. Validate walks the entries in a fixed order and opens a validation scope for
 * each key. It checks name values against allowed sets and validates every non-null array member.
 * ValidationContext is set on this element, and on each array wrapper, only while that walk runs.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for the Objects type of ElementFactories.OptionalContentConfigFactory.
    /// </summary>
    /// <remarks>
    /// The element represents a configuration directory is a list of all known optional content group
    /// (OCG) dictionaries along with how they can be arranged into a tree.
    /// </remarks>
    public class OptionalContentConfigElement : Element
    {
        /// <summary>
        /// OptionalContentConfigElement constructor
        /// </summary>
        public OptionalContentConfigElement()
        {
        }

        /// <summary>
        /// OptionalContentConfigElement constructor
        /// </summary>
        /// <param name="atom">An Atom</param>
        /// <param name="host">Host object</param>
        public OptionalContentConfigElement(Atom atom, IndirectObject host)
            : this()
        {
            // The Assign override rejects any atom that is not a dictionary, so such an atom makes
            // construction fail here instead of leaving a half-bound element.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// OptionalContentConfigElement constructor
        /// </summary>
        /// <param name="obj">An object</param>
        public OptionalContentConfigElement(IndirectObject obj) : this()
        {
            // A false result from Assign leaves the element without a usable binding, so the
            // constructor throws rather than return it.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// OptionalContentConfigElement constructor
        /// </summary>
        /// <param name="relation">A related element</param>
        /// <param name="options">A CreationOptions value</param>
        public OptionalContentConfigElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            // Default changes neither flag, so Indirect keeps the value the parameterless
            // constructor left, and only an explicit Indirect or Direct option overrides it.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            // The new object is created for the host of relation, so relation must already be
            // bound to a host.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an object to the element
        /// </summary>
        /// <param name="atom">An atom</param>
        /// <param name="host">Host object</param>
        /// <returns>True if successful</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Both tests must pass: even when the base binding succeeds, an atom that is not a
            // DictAtom makes the result false.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Override of Clone().
        /// </summary>
        /// <returns>A new element</returns>
        public override object Clone()
        {
            // Passing Indirect gives the copy the same direct or indirect mode as this element.
            return Clone<OptionalContentConfigElement>(this, Indirect);
        }

        /// <summary>
        /// Determines the PDF version required for an entry to be
        /// properly used.  Depending on the specified entry other versions,
        /// au-delure the version intended for an entry may require this
        /// entry to be at another version as well.
        /// </summary>
        /// <param name="entry">the entry to check</param>
        /// <returns>A PDFVersion</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first, and only a result of Unknown falls through to this
            // class's own keys.
            PDFVersion ver = base.GetEntryVersion(entry);
            // For example, a key the base recognises returns its version here, while a key neither
            // level knows ends up returning Unknown from the last line.
            if (ver != PDFVersion.Unknown) { return ver; }
            if (entry == am.bkh(-420805212)) { return PDFVersion.PDF10; } // EntryName
            if (entry == am.bkh(-420791264)) { return PDFVersion.PDF10; } // EntryCreator
            if (entry == am.bkh(-420796839)) { return PDFVersion.PDF10; } // EntryBaseState
            if (entry == am.bkh(-420794926)) { return PDFVersion.PDF10; } // EntryON
            if (entry == am.bkh(-420794933)) { return PDFVersion.PDF10; } // EntryOFF
            if (entry == am.bkh(-420795116)) { return PDFVersion.PDF10; } // EntryIntent
            if (entry == am.bkh(-420743930)) { return PDFVersion.PDF10; } // EntryAS
            if (entry == am.bkh(-420796486)) { return PDFVersion.PDF10; } // EntryOrder
            if (entry == am.bkh(-420796490)) { return PDFVersion.PDF10; } // EntryListMode
            if (entry == am.bkh(-420796511)) { return PDFVersion.PDF10; } // EntryRBGroups
            // Of the keys listed here, only the one behind EntryLocked needs PDF 1.6; every other
            // key maps to PDF 1.0.
            if (entry == am.bkh(-420796855)) { return PDFVersion.PDF16; } // EntryLocked
            return ver;
        }

        /// <summary>
        /// Validates the element for subtle issues that might prevent
        /// this element from behaving as expected by the specification.
        /// </summary>
        /// <param name="validation">The validation to run</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish(this) is called and
                // ValidationContext is cleared even when Start declines the element.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // This is set after base.Validate so the array wrappers below can borrow it. The
                // outer finally resets it.
                ValidationContext = validation; // so that we can operate on arrays

                validation.Start(am.bkh(-420805212)); // EntryName                                                                                -
                // Name and Creator are only read, not checked; an exception thrown while reading
                // them goes to the outer catch and stops the rest of the walk.
                string name = EntryName;

                validation.Start(am.bkh(-420791264)); // EntryCreator                                                                               -
                string creator = EntryCreator;

                validation.Start(am.bkh(-420796839)); // EntryBaseState                                                                            -
                string basestate = EntryBaseState;
                // A null BaseState counts as absent and is accepted. Otherwise it must equal one
                // of three names, two of which use the same encoded arguments as the EntryON and
                // EntryOFF keys.
                if (basestate != am.bkh(-420794926) && basestate != am.bkh(-420794933) && basestate != am.bkh(-420796528) && basestate != null) // Check enumerable
                {
                    validation.ReportIncorrectEntryValue(basestate);
                }

                validation.Start(am.bkh(-420794926)); // EntryON                                                                                  -
                // The getter fills mEntryON on first read, so whenever on is non-null, mEntryON
                // below refers to the same wrapper.
                ArrayElement<OptionalContentGroupElement> on = EntryON;
                if (on != null)
                {
                    // The count is read once before the loop, so the loop runs over the array as
                    // it was when validation of this entry began.
                    int count = on.Count;
                    try
                    {
                        // The array wrapper gets this element's context while its items are
                        // validated. The inner finally clears it even if an item throws, and that
                        // exception then reaches the outer catch.
                        mEntryON.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            OptionalContentGroupElement oni = on[i];
                            // Null items are skipped without any report, so only members that come
                            // back as wrappers are validated.
                            if (oni != null)
                            {
                                oni.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryON.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420794933)); // EntryOFF                                                                                 -
                // The OFF array is validated the same way as ON: the context is lent to the
                // wrapper, each non-null group is validated, and the context is cleared in
                // finally.
                ArrayElement<OptionalContentGroupElement> off = EntryOFF;
                if (off != null)
                {
                    int count = off.Count;
                    try
                    {
                        mEntryOFF.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            OptionalContentGroupElement offi = off[i];
                            if (offi != null)
                            {
                                offi.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOFF.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420743930)); // EntryAS                                                                                   -
                // The AS array holds usage application elements, and each non-null one is
                // validated in turn under the borrowed context.
                ArrayElement<UsageApplicationElement> @as = EntryAS;
                if (@as != null)
                {
                    int count = @as.Count;
                    try
                    {
                        mEntryAS.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            UsageApplicationElement asi = @as[i];
                            if (asi != null)
                            {
                                asi.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryAS.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420796486)); // EntryOrder                                                                                -
                // Order items come from AutodetectFactory, so each item's own Validate override
                // runs through the Element reference.
                ArrayElement<Element> order = EntryOrder;
                if (order != null)
                {
                    int count = order.Count;
                    try
                    {
                        mEntryOrder.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            Element orderi = order[i];
                            if (orderi != null)
                            {
                                orderi.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOrder.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420796490)); // EntryListMode                                                                             -
                string listmode = EntryListMode;
                // A null ListMode is accepted; any other value must match one of the two allowed
                // names, or it is reported as incorrect.
                if (listmode != am.bkh(-420796419) && listmode != am.bkh(-420796436) && listmode != null) // Check enumerable
                {
                    validation.ReportIncorrectEntryValue(listmode);
                }

                validation.Start(am.bkh(-420796511)); // EntryRBGroups                                                                             -
                // RBGroups also uses AutodetectFactory, so its items are validated
                // polymorphically, like those of Order.
                ArrayElement<Element> rbgroups = EntryRBGroups;
                if (rbgroups != null)
                {
                    int count = rbgroups.Count;
                    try
                    {
                        mEntryRBGroups.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            Element rbgroupsi = rbgroups[i];
                            if (rbgroupsi != null)
                            {
                                rbgroupsi.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryRBGroups.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420796855)); // EntryLocked                                                                               -
                // Locked follows the same array pattern. Its key is the one mapped to PDF 1.6 in
                // GetEntryVersion.
                ArrayElement<OptionalContentGroupElement> locked = EntryLocked;
                if (locked != null)
                {
                    int count = locked.Count;
                    try
                    {
                        mEntryLocked.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            OptionalContentGroupElement lockedi = locked[i];
                            if (lockedi != null)
                            {
                                lockedi.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryLocked.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is reported against this element instead of propagating, and any
                // entries after the failing one are left unchecked.
                validation.ReportException(this, e);
            }
            finally
            {
                // The context is cleared before Finish so that no later call sees a context left
                // over from this run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        #region PDF Entries

        /// <summary>
        /// Name and Creator are read as strings, whereas BaseState goes through the name accessors;
        /// this matches the kind of atom each key is expected to hold.
        /// </summary>
        public string EntryName { get { return GetString(am.bkh(-420805212)); } set { SetString(am.bkh(-420805212), value); } }
        public string EntryCreator { get { return GetString(am.bkh(-420791264)); } set { SetString(am.bkh(-420791264), value); } }
        public string EntryBaseState { get { return GetName(am.bkh(-420796839)); } set { SetName(am.bkh(-420796839), value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryON;
        /// <summary>
        /// The getter caches the wrapper on first read. The setter stores whatever SetArrayElement
        /// returns, so the cache tracks the value just written.
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryON { get { if (mEntryON == null) { mEntryON = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420794926), false, false, false, null); } return mEntryON; } set { mEntryON = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420794926), false, false, false, null, value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOFF;
        public ArrayElement<OptionalContentGroupElement> EntryOFF { get { if (mEntryOFF == null) { mEntryOFF = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420794933), false, false, false, null); } return mEntryOFF; } set { mEntryOFF = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420794933), false, false, false, null, value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryIntent;
        public IList<string> EntryIntent
        {
            get
            {
                // Intent is exposed as a list of strings stored as name atoms, and its wrapper is
                // cached in mEntryIntent like the other arrays.
                if (mEntryIntent == null) { mEntryIntent = GetAtomicArrayElement<string>(am.bkh(-420795116), true, AtomicTypes.Names); }
                return mEntryIntent;
            }
            // The current cached wrapper is passed to SetAtomicArrayElement together with the new
            // list, and the returned wrapper replaces the cache.
            set { mEntryIntent = SetAtomicArrayElement<string>(am.bkh(-420795116), AtomicTypes.Names, mEntryIntent, value); }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<UsageApplicationElement> mEntryAS;
        public ArrayElement<UsageApplicationElement> EntryAS { get { if (mEntryAS == null) { mEntryAS = GetArrayElement<UsageApplicationElement>(am.bkh(-420743930), false, false, false, null); } return mEntryAS; } set { mEntryAS = SetArrayElement<UsageApplicationElement>(am.bkh(-420743930), false, false, false, null, value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryOrder;
        /// <summary>
        /// Unlike ON, OFF, AS and Locked, which pass no factory, Order uses AutodetectFactory, so
        /// its items are typed as plain Element.
        /// </summary>
        public ArrayElement<Element> EntryOrder { get { if (mEntryOrder == null) { mEntryOrder = GetArrayElement<Element>(am.bkh(-420796486), false, false, false, ElementFactories.AutodetectFactory); } return mEntryOrder; } set { mEntryOrder = SetArrayElement<Element>(am.bkh(-420796486), false, false, false, ElementFactories.AutodetectFactory, value); } }
        public string EntryListMode { get { return GetName(am.bkh(-420796490)); } set { SetName(am.bkh(-420796490), value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryRBGroups;
        public ArrayElement<Element> EntryRBGroups { get { if (mEntryRBGroups == null) { mEntryRBGroups = GetArrayElement<Element>(am.bkh(-420796511), false, false, false, ElementFactories.AutodetectFactory); } return mEntryRBGroups; } set { mEntryRBGroups = SetArrayElement<Element>(am.bkh(-420796511), false, false, false, ElementFactories.AutodetectFactory, value); } }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryLocked;
        /// <remarks>
        /// The only supported value is PDF 1.6 [Page 343].
        /// </remarks>
        public ArrayElement<OptionalContentGroupElement> EntryLocked { get { if (mEntryLocked == null) { mEntryLocked = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420796855), false, false, false, null); } return mEntryLocked; } set { mEntryLocked = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420796855), false, false, false, null, value); } }

        #endregion

        /// <summary>
        /// ClearCache
        /// </summary>
        public override void ClearCache()
        {
            // All seven cached wrapper fields are cleared here; the string and name entries are
            // read on each access, so they have no cache. A cached property added later must be
            // reset here too, or it would keep returning a stale wrapper.
            base.ClearCache();
            mEntryON = null;
            mEntryOFF = null;
            mEntryIntent = null;
            mEntryAS = null;
            mEntryOrder = null;
            mEntryRBGroups = null;
            mEntryLocked = null;
        }

    }
}
