/*
 * Wraps one dictionary atom as an outline item and exposes its entries as typed properties, each
 * reading from and writing to that dictionary through the base Element helpers. Entries that hold
 * other objects are wrapped on first read and kept in the protected fields until a setter replaces
 * them or ClearCache drops them. Text and number entries are read fresh on every access. Validate
 * walks the entries in a fixed order and recurses into linked items, the parent, the destination,
 * the action and the structure link. GetRequiredEntries and GetEntryVersion supply the per-key
 * rules that a compliance check uses.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;

#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>Represents a outline entry.</summary>
    public class OutlineItemElement : Element
    {
        #region Factory

        /// <summary>
        /// Cached parent link, typed as Element because the getter may build either an
        /// OutlineElement or an OutlineItemElement depending on the dictionary it finds.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryParent;

        /// <summary>
        /// The four OutlineItemElement links declared here are each filled on first read by their
        /// Entry property, replaced by their setter and reset to null by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryPrev;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryNext;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryFirst;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryLast;

        /// <summary>
        /// Cached destination: a name or string value is held as a plain Element and anything else
        /// as a DestinationElement, so callers must test the runtime type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDest;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryA;

        /// <summary>
        /// Cached structure link, either a StructureElementElement or a StructureTreeRootElement
        /// depending on the type name in the resolved dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntrySE;

        /// <summary>
        /// Cached number-array wrapper behind EntryC; Validate also sets its ValidationContext
        /// while it checks the values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;


        #endregion

        #region Construction

        /// <summary>Initializes a new instance.</summary>
        public OutlineItemElement()
        {
            // Items default to indirect objects; the relation constructor may override this after
            // this body runs, and Clone carries the flag into copies.
            Indirect = true;
        }

        /// <summary>Initializes a new instance wrapping an existing atom.</summary>
        /// <param name="atom">The atom to wrap.</param>
        /// <param name="host">The indirect object that hosts the atom.</param>
        public OutlineItemElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // Assign fails unless the atom is a dictionary, so any other atom type ends in
            // ArgumentException and no half-built item is returned.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(EncodedStrings.Decode(-420744256));
            }
        }

        /// <summary>Initializes a new instance wrapping an existing indirect object.</summary>
        /// <param name="obj">The indirect object to wrap.</param>
        public OutlineItemElement(Objects.IndirectObject obj)
            : this()
        {
            // Same dictionary requirement as the atom constructor, reached through the
            // indirect-object overload of Assign.
            if (!Assign(obj))
            {
                throw new ArgumentException(EncodedStrings.Decode(-420744436));
            }
        }

        /// <summary>Initializes a new instance as part of an existing relationship.</summary>
        /// <param name="relation">The other half of the relationship.</param>
        /// <param name="options">Optional additional behaviors.</param>
        public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // CreationOptions.Default leaves the Indirect value of true set by the parameterless
            // constructor; only the two explicit options change it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Only the relation's Host is used: the new dictionary is created in the same
            // document, but no entry of the relation is set to point at it.
            Create(relation.Host);
        }

        #endregion

        #region Assignment

        /// <summary>Assigns from an existing atom.</summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The indirect object that hosts the atom.</param>
        /// <returns>True if assigned OK.</returns>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Both checks must hold, the base assignment and a dictionary atom, because every
            // Entry accessor here reads through DictAtom.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>Gets a clone of this element.</summary>
        /// <returns>A cloned element.</returns>
        public override object Clone()
        {
            // Passes the current Indirect flag so the copy stays direct or indirect like its
            // source.
            return Clone<OutlineItemElement>(this, Indirect);
        }
        #endregion

        #region Compliance

        /// <summary>Gets the required entries.</summary>
        /// <param name="entries">List to be filled.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base keys come first, then the seven keys read by EntryTitle, EntryParent,
            // EntryPrev, EntryNext, EntryFirst, EntryLast and EntryCount.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] { EncodedStrings.Decode(-420791237), EncodedStrings.Decode(-420760770), EncodedStrings.Decode(-420805408), EncodedStrings.Decode(-420744381), EncodedStrings.Decode(-420796813), EncodedStrings.Decode(-420784120), EncodedStrings.Decode(-420784121) });
        }

        /// <summary>Gets the version of an entry.</summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; the table below is consulted only for keys
            // the base leaves Undefined.
            var baseVersion = base.GetEntryVersion(entry);
            if (baseVersion != PDFVersion.Undefined)
            {
                return baseVersion;
            }

            var version = PDFVersion.Undefined;
            // The seven required keys plus the key EntryDest reads give PDF10. EntryA's key gives
            // PDF11, EntrySE's gives PDF13, and EntryC's and EntryF's give PDF14. For example, the
            // key EntryA reads returns PDF11, and any key not listed returns Undefined.
            if (entry == EncodedStrings.Decode(-420791237)
                || entry == EncodedStrings.Decode(-420760770)
                || entry == EncodedStrings.Decode(-420805408)
                || entry == EncodedStrings.Decode(-420744381)
                || entry == EncodedStrings.Decode(-420796813)
                || entry == EncodedStrings.Decode(-420784120)
                || entry == EncodedStrings.Decode(-420784121)
                || entry == EncodedStrings.Decode(-420798415))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == EncodedStrings.Decode(-420750951))
            {
                version = PDFVersion.PDF11;
            }
            else if (entry == EncodedStrings.Decode(-420784013))
            {
                version = PDFVersion.PDF13;
            }
            else if (entry == EncodedStrings.Decode(-420743548))
            {
                version = PDFVersion.PDF14;
            }
            else if (entry == EncodedStrings.Decode(-420757864))
            {
                version = PDFVersion.PDF14;
            }

            return version;
        }

        /// <summary>Validates the element.</summary>
        /// <param name="validation">Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element the method returns at once, yet the finally
                // block still runs, so Finish follows every call to this method.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                // Set after base.Validate so that the ReportNotIndirectObject calls below reach
                // this validation; the finally block clears it again.
                ValidationContext = validation;

                // Each Start with a key marks the entry being checked before its reports; of the
                // walked entries only the title is reported when absent.
                validation.Start(EncodedStrings.Decode(-420791237));
                if (EntryTitle == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(EncodedStrings.Decode(-420760770));
                var ep = EntryParent;
                if (ep != null)
                {
                    // Linked items may point back at this one, so the recursive walk ends only
                    // where validation.Start declines an element.
                    ep.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420805408));
                var ep1 = EntryPrev;
                if (ep1 != null)
                {
                    // A link without a Ref is held directly rather than as an indirect object and
                    // is reported, but the linked item is still validated afterwards.
                    if (ep1.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    ep1.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420744381));
                var ep2 = EntryNext;
                if (ep2 != null)
                {
                    if (ep2.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    ep2.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420796813));
                var ep3 = EntryFirst;
                if (ep3 != null)
                {
                    if (ep3.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    ep3.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420784120));
                var ep4 = EntryLast;
                if (ep4 != null)
                {
                    if (ep4.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    ep4.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420784121));
                var ep5 = EntryCount;

                validation.Start(EncodedStrings.Decode(-420798415));
                var ep6 = EntryDest;
                if (ep6 != null && ep6.Atom is Atoms.NameAtom)
                {
                    var epNameAtom6 = ep6.Atom as Atoms.NameAtom;
                    var epNameAtom6Text = epNameAtom6.Text;
                }

                if (ep6 != null && ep6.Atom is Atoms.StringAtom)
                {
                    var epStringAtom6 = ep6.Atom as Atoms.StringAtom;
                    var epStringAtom6Text = epStringAtom6.Text;
                }

                // The destination is validated whatever its atom type, after the name and string
                // cases have been looked at.
                if (ep6 != null)
                {
                    ep6.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420750951));
                var ep7 = EntryA;
                if (ep7 != null)
                {
                    ep7.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420784013));
                var ep8 = EntrySE;
                if (ep8 != null)
                {
                    // The structure link is checked the same way as the item links: a Ref-less
                    // value is reported, then validated anyway.
                    if (ep8.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    ep8.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420743548));
                var ep9 = EntryC;
                if (ep9 != null)
                {
                    // The array must hold exactly three numbers, each from 0 to 1. For [0.2, 1.5],
                    // a count of 2 is reported against 3, then 1.5 is reported and 0.2 passes.
                    var count = ep9.Count;
                    if (count != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }

                    try
                    {
                        // mEntryC is the same wrapper that EntryC just returned, since the getter
                        // caches into it; its context is cleared in finally even if a value read
                        // throws.
                        mEntryC.ValidationContext = ValidationContext;
                        for (var i = 0; i < count; i++)
                        {
                            var value = ep9[i];
                            if (value < 0.0)
                            {
                                validation.ReportIncorrectEntryValue(value.ToString());
                            }

                            if (value > 1.0)
                            {
                                validation.ReportIncorrectEntryValue(value.ToString());
                            }
                        }
                    }

                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }

                validation.Start(EncodedStrings.Decode(-420757864));
                var ep10 = EntryF;
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported against this element instead of
                // reaching the caller.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Cleared before Finish so entry reads made after validation do not report into a
                // finished run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries
        /// <summary>
        /// Text entries such as this one are read straight from the dictionary on every access and
        /// are never cached.
        /// </summary>
        public string EntryTitle
        {
            get { return GetString(EncodedStrings.Decode(-420791237)); }
            set { SetString(EncodedStrings.Decode(-420791237), value); }
        }

        public Element EntryParent
        {
            get
            {
                if (mEntryParent == null)
                {
                    // The raw atom is resolved first so that the parent's own dictionary can be
                    // inspected before a wrapper type is chosen.
                    var atom = DictAtom[EncodedStrings.Decode(-420760770)];
                    var obj = Host.Resolve(atom);
                    if (obj != null)
                    {
                        // A parent dictionary with no parent key of its own is taken as the
                        // outline root (OutlineElement), and one that has it is another item. If
                        // resolution gives null, nothing is cached and the next read tries again.
                        if (obj is Atoms.DictAtom && ((Atoms.DictAtom)obj)[EncodedStrings.Decode(-420760770)] == null)
                        {
                            mEntryParent = GetElement<OutlineElement>(EncodedStrings.Decode(-420760770), true);
                        }
                        else
                        {
                            mEntryParent = GetElement<OutlineItemElement>(EncodedStrings.Decode(-420760770), true);
                        }
                    }
                }

                return mEntryParent;
            }
            set
            {
                // The wrapper is picked by runtime type: other Element types go through the
                // autodetect factory, and null removes the entry.
                if (value is OutlineElement)
                {
                    mEntryParent = SetElement<OutlineElement>(EncodedStrings.Decode(-420760770), true, null, value as OutlineElement);
                }
                else if (value is OutlineItemElement)
                {
                    mEntryParent = SetElement<OutlineItemElement>(EncodedStrings.Decode(-420760770), true, null, value as OutlineItemElement);
                }
                else if (value != null)
                {
                    mEntryParent = SetElement<Element>(EncodedStrings.Decode(-420760770), true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryParent = SetElement<Element>(EncodedStrings.Decode(-420760770), false, null, null);
                }
            }
        }

        public OutlineItemElement EntryPrev
        {
            get
            {
                if (mEntryPrev == null)
                {
                    // A missing entry leaves the field null, so every read of an absent link goes
                    // back to the dictionary.
                    mEntryPrev = GetElement<OutlineItemElement>(EncodedStrings.Decode(-420805408), true);
                }

                return mEntryPrev;
            }
            set
            {
                mEntryPrev = SetElement<OutlineItemElement>(EncodedStrings.Decode(-420805408), true, null, value);
            }
        }

        public OutlineItemElement EntryNext
        {
            get
            {
                if (mEntryNext == null)
                {
                    mEntryNext = GetElement<OutlineItemElement>(EncodedStrings.Decode(-420744381), true);
                }

                return mEntryNext;
            }
            set
            {
                mEntryNext = SetElement<OutlineItemElement>(EncodedStrings.Decode(-420744381), true, null, value);
            }
        }

        public OutlineItemElement EntryFirst
        {
            get
            {
                if (mEntryFirst == null)
                {
                    mEntryFirst = GetElement<OutlineItemElement>(EncodedStrings.Decode(-420796813), true);
                }

                return mEntryFirst;
            }
            set
            {
                mEntryFirst = SetElement<OutlineItemElement>(EncodedStrings.Decode(-420796813), true, null, value);
            }
        }

        public OutlineItemElement EntryLast
        {
            get
            {
                if (mEntryLast == null)
                {
                    mEntryLast = GetElement<OutlineItemElement>(EncodedStrings.Decode(-420784120), true);
                }

                return mEntryLast;
            }
            set
            {
                mEntryLast = SetElement<OutlineItemElement>(EncodedStrings.Decode(-420784120), true, null, value);
            }
        }

        public int? EntryCount
        {
            get { return GetNum(EncodedStrings.Decode(-420784121)); }
            set { SetNum(EncodedStrings.Decode(-420784121), value); }
        }

        public Element EntryDest
        {
            get
            {
                if (mEntryDest == null)
                {
                    // The resolved form picks the case, but the name and string branches wrap the
                    // raw atom, which may still be a reference rather than the value itself.
                    var atom = DictAtom[EncodedStrings.Decode(-420798415)];
                    var obj = Host.Resolve(atom);
                    if (obj != null)
                    {
                        if (obj is Atoms.NameAtom)
                        {
                            mEntryDest = new Element(atom, Host);
                        }
                        else if (obj is Atoms.StringAtom)
                        {
                            mEntryDest = new Element(atom, Host);
                        }
                        else
                        {
                            // Anything that is neither a name nor a string, such as an array or
                            // dictionary, is built as a DestinationElement by the autodetect
                            // factory.
                            mEntryDest = GetElement<DestinationElement>(EncodedStrings.Decode(-420798415), false, ElementFactories.AutodetectFactory);
                        }
                    }
                }

                return mEntryDest;
            }
            set
            {
                // Name and string atoms are tested before the DestinationElement check, so a named
                // destination is stored as given whatever wrapper type it arrives in.
                if (value != null && value.Atom is Atoms.NameAtom)
                {
                    mEntryDest = SetElement<Element>(EncodedStrings.Decode(-420798415), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null && value.Atom is Atoms.StringAtom)
                {
                    mEntryDest = SetElement<Element>(EncodedStrings.Decode(-420798415), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is DestinationElement)
                {
                    mEntryDest = SetElement<DestinationElement>(EncodedStrings.Decode(-420798415), false, ElementFactories.AutodetectFactory, value as DestinationElement);
                }
                else if (value != null)
                {
                    mEntryDest = SetElement<Element>(EncodedStrings.Decode(-420798415), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryDest = SetElement<Element>(EncodedStrings.Decode(-420798415), false, null, null);
                }
            }
        }

        public ActionElement EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    // The autodetect factory picks the concrete action wrapper, which is why both
                    // the getter and the setter pass it.
                    mEntryA = GetElement<ActionElement>(EncodedStrings.Decode(-420750951), false, ElementFactories.AutodetectFactory);
                }

                return mEntryA;
            }
            set
            {
                mEntryA = SetElement<ActionElement>(EncodedStrings.Decode(-420750951), false, ElementFactories.AutodetectFactory, value);
            }
        }

        public Element EntrySE
        {
            get
            {
                if (mEntrySE == null)
                {
                    var atom = DictAtom[EncodedStrings.Decode(-420784013)];
                    var obj = Host.Resolve(atom);
                    if (obj != null)
                    {
                        // The expected type name is compared against the name stored under the
                        // type key of the resolved dictionary.
                        var equals = EncodedStrings.Decode(-420746494);
                        // Only a dictionary whose type key holds exactly that name becomes a
                        // StructureTreeRootElement; anything else, including a dictionary without
                        // a type key, becomes a StructureElementElement.
                        if (!(obj is Atoms.DictAtom && ((Atoms.DictAtom)obj)[EncodedStrings.Decode(-420760090)] is Atoms.NameAtom &&
                              ((Atoms.NameAtom)((Atoms.DictAtom)obj)[EncodedStrings.Decode(-420760090)]).Text == equals))
                        {
                            mEntrySE = GetElement<StructureElementElement>(EncodedStrings.Decode(-420784013), true);
                        }
                        else
                        {
                            mEntrySE = GetElement<StructureTreeRootElement>(EncodedStrings.Decode(-420784013), true);
                        }
                    }
                }

                return mEntrySE;
            }
            set
            {
                if (value is StructureElementElement)
                {
                    mEntrySE = SetElement<StructureElementElement>(EncodedStrings.Decode(-420784013), true, null, value as StructureElementElement);
                }
                else if (value is StructureTreeRootElement)
                {
                    mEntrySE = SetElement<StructureTreeRootElement>(EncodedStrings.Decode(-420784013), true, null, value as StructureTreeRootElement);
                }
                else if (value != null)
                {
                    // Element types other than the two structure wrappers fall back to the
                    // autodetect factory, and null removes the entry.
                    mEntrySE = SetElement<Element>(EncodedStrings.Decode(-420784013), true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntrySE = SetElement<Element>(EncodedStrings.Decode(-420784013), false, null, null);
                }
            }
        }

        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    mEntryC = GetAtomicArrayElement<double>(EncodedStrings.Decode(-420743548), false, AtomicTypes.Numbers);
                }

                return mEntryC;
            }
            set
            {
                // The current cached wrapper is passed along with the new values, and whatever
                // comes back becomes the cache.
                mEntryC = SetAtomicArrayElement<double>(EncodedStrings.Decode(-420743548), AtomicTypes.Numbers, mEntryC, value);
            }
        }

        public int? EntryF
        {
            get { return GetNum(EncodedStrings.Decode(-420757864)); }
            set { SetNum(EncodedStrings.Decode(-420757864), value); }
        }
        #endregion

        #region Cache

        /// <summary>Clears the cache for this element.</summary>
        public override void ClearCache()
        {
            // Only the object-valued entries are cached, so only those fields are reset; the next
            // read of each rebuilds its wrapper from the dictionary.
            base.ClearCache();
            mEntryParent = null;
            mEntryPrev = null;
            mEntryNext = null;
            mEntryFirst = null;
            mEntryLast = null;
            mEntryDest = null;
            mEntryA = null;
            mEntrySE = null;
            mEntryC = null;
        }

        #endregion

        #region Implementation
        #endregion
    }
}
