using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Represents /Usage Application dictionary
    /// </summary>
	public class UsageApplicationElement : Element
	{
        /// <summary>
        /// Lazily built wrapper for the OCGs array, reset by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
        /// <summary>
        /// Lazily built list view of the Category name array, reset by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryCategory;
        /// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UsageApplicationElement class.
		/// <para>Add element to <see cref="Doc" /> to save memory.</para>
        /// </summary>
        public UsageApplicationElement() : base() { }
		/// <summary>
        /// Initializes element from atom, requires ABCpdf11.Atoms.DictAtom. The element is valid only if the atom is defined.
        /// </summary>
        public UsageApplicationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
        /// Adopts IndirectObject instance, the argument must contain ABCpdf11.Atoms.DictAtom.
        /// </summary>
        public UsageApplicationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UsageApplicationElement class and initializes direct/indirect state to the one defined by relation's state.
        /// </summary>
        /// <param name="relation">Element defining Indirect state of the new instance.</param>
        /// <param name="options">Specifies where Atom should be created when created element does not have the Atom.</param>
        public UsageApplicationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct leave the Indirect state unchanged.
            if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host);
        }
        /// <summary>
        /// Only a dictionary atom is accepted; other atom types make Assign return false.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        /// <summary>
        /// Creates an independent copy of this element. The new element is always indirect.
        /// </summary>
        /// <returns>ABCpdf11.Elements.UsageApplicationElement representation of ABCpdf11.Atoms.Atom type.</returns>
        public override System.Object Clone() { return Element.Clone<UsageApplicationElement>(this, Indirect); }
        /// <summary>
        /// Two keys are required here; the OCGs array stays optional.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420805173), am.bkh(-420796693) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion __result;
            __result = base.GetEntryVersion(entry);
            if (__result != PDFVersion.General) return __result;
            if (entry == am.bkh(-420805173)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420796465)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420796693)) { return PDFVersion.PDF10; }
            else { return PDFVersion.General; }
        }
        /// <summary>
        /// Validates as much of the element as possible. To validate the structure as 
        /// a whole, begin this process with the document's root element.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // The event name must be one of three fixed values; a null value is reported as
                // missing and not also as incorrect.
                validation.Start(am.bkh(-420805173));
                { string a_ = EntryEvent; if (a_ == null) validation.ReportMissingRequiredEntry(); if (a_ != am.bkh(-420745245) && a_ != am.bkh(-420783963) && a_ != am.bkh(-420796602) && a_ != null) validation.ReportIncorrectEntryValue(a_); }
                // An absent OCGs array is not reported, since the entry is optional; each non-null
                // group is validated in turn.
                validation.Start(am.bkh(-420796465));
                { ArrayElement<OptionalContentGroupElement> a_ = EntryOCGs; if (a_ != null) { mEntryOCGs.ValidationContext = ValidationContext; try { for (int i_ = 0, count_ = a_.Count; i_ < count_; i_++) { OptionalContentGroupElement b_ = a_[i_]; if (b_ != null) b_.Validate(validation); } } finally { mEntryOCGs.ValidationContext = null; } } }
                // A missing Category is reported, but the items themselves are only read, not
                // checked against any set of names.
                validation.Start(am.bkh(-420796693));
                { System.Collections.Generic.IList<string> a_ = EntryCategory; if (a_ == null) validation.ReportMissingRequiredEntry(); if (a_ != null) { mEntryCategory.ValidationContext = ValidationContext; try { for (int i_ = 0, count_ = a_.Count; i_ < count_; i_++) { string b_ = a_[i_]; } } finally { mEntryCategory.ValidationContext = null; } } }
            }
            catch (System.Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        /// <summary>
        /// Directly accesses /Event item (System.String representation of PDF /Name name atom).
        /// </summary>
        public string EntryEvent
        {
            get { return GetName(am.bkh(-420805173)); }
            set { SetName(am.bkh(-420805173), value); }
        }
        /// <summary>
        /// Directly accesses /OCGs item, provides access to individual array elements (ABCpdf11.Elements.ArrayElement&lt;ABCpdf11.Elements.OptionalContentGroupElement&gt; representation of PDF /Array array atom).
        /// </summary>
        public ArrayElement<OptionalContentGroupElement> EntryOCGs
        {
            get { if (mEntryOCGs == null) mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420796465), false, false, false, null); return mEntryOCGs; }
            set { mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420796465), false, false, false, null, value); }
        }
        /// <summary>
        /// Directly accesses /Category item, provides access to individual array elements (System.Collections.Generic.IList&lt;System.String&gt; representation of PDF /Name name atom).
        /// </summary>
        public IList<string> EntryCategory
        {
            get { if (mEntryCategory == null) mEntryCategory = GetAtomicArrayElement<string>(am.bkh(-420796693), false, AtomicTypes.Names); return mEntryCategory; }
            // The current cached list is passed in so the setter can reuse or replace it, and the
            // result becomes the new cache.
            set { mEntryCategory = SetAtomicArrayElement<string>(am.bkh(-420796693), AtomicTypes.Names, mEntryCategory, value); }
        }
        /// <summary>
        /// Both cached array views are dropped so later reads reflect the underlying atom.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryOCGs = null;
            mEntryCategory = null;
        }
    }
}
