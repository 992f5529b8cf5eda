using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Represents /UserProperties Attributes dictionary
    /// </summary>
	public class UserPropertiesAttributesElement : AttributesElement
	{
        /// <summary>
        /// Lazily built wrapper for the P array of user properties, reset by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<UserPropertyElement> mEntryP;
        /// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UserPropertiesAttributesElement class.
		/// <para>Add element to <see cref="Doc" /> to save memory.</para>
        /// </summary>
        public UserPropertiesAttributesElement() : base() { }
		/// <summary>
        /// Initializes element from atom, requires ABCpdf11.Atoms.DictAtom. The element is valid only if the atom is defined.
        /// </summary>
        public UserPropertiesAttributesElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
        /// Adopts IndirectObject instance, the argument must contain ABCpdf11.Atoms.DictAtom.
        /// </summary>
        public UserPropertiesAttributesElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UserPropertiesAttributesElement class and initializes direct/indirect state to the one defined by relation's state.
        /// </summary>
        /// <param name="relation">Element defining Indirect state of the new instance.</param>
        /// <param name="options">Specifies where Atom should be created when created element does not have the Atom.</param>
        public UserPropertiesAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct leave the Indirect state unchanged.
            if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host);
        }
        /// <summary>
        /// Creates an independent copy of this element. The new element is always indirect.
        /// </summary>
        /// <returns>ABCpdf11.Elements.UserPropertiesAttributesElement representation of ABCpdf11.Atoms.Atom type.</returns>
        public override System.Object Clone() { return Element.Clone<UserPropertiesAttributesElement>(this, Indirect); }
        /// <summary>
        /// Both keys added here are required on top of whatever the attributes base class requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420747089), am.bkh(-420773322) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion __result;
            __result = base.GetEntryVersion(entry);
            if (__result != PDFVersion.General) return __result;
            if (entry == am.bkh(-420747089)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420773322)) { return PDFVersion.PDF10; }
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
                // The O value must equal one fixed name; null is reported only as missing.
                validation.Start(am.bkh(-420747089));
                { string a_ = EntryO; if (a_ == null) validation.ReportMissingRequiredEntry(); if (a_ != am.bkh(-420793147) && a_ != null) validation.ReportIncorrectEntryValue(a_); }
                // The P array is required; when present each non-null property is validated, with
                // the array wrapper holding the context only during the loop.
                validation.Start(am.bkh(-420773322));
                { ArrayElement<UserPropertyElement> a_ = EntryP; if (a_ == null) validation.ReportMissingRequiredEntry(); if (a_ != null) { mEntryP.ValidationContext = ValidationContext; try { for (int i_ = 0, count_ = a_.Count; i_ < count_; i_++) { UserPropertyElement b_ = a_[i_]; if (b_ != null) b_.Validate(validation); } } finally { mEntryP.ValidationContext = null; } } }
            }
            catch (System.Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        /// <summary>
        /// Directly accesses /P item, provides access to individual array elements (ABCpdf11.Elements.ArrayElement&lt;ABCpdf11.Elements.UserPropertyElement&gt; representation of PDF /Array array atom).
        /// </summary>
        public ArrayElement<UserPropertyElement> EntryP
        {
            get { if (mEntryP == null) mEntryP = GetArrayElement<UserPropertyElement>(am.bkh(-420773322), false, false, false, null); return mEntryP; }
            set { mEntryP = SetArrayElement<UserPropertyElement>(am.bkh(-420773322), false, false, false, null, value); }
        }
        /// <summary>
        /// Clearing the cached P wrapper makes the next read rebuild it from the atom.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryP = null;
        }
    }
}
