using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Represents /UserProperty dictionary
    /// </summary>
	public class UserPropertyElement : Element
	{
        /// <summary>
        /// Cached wrapper for the V value, which may be any of several atom kinds.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryV;
        /// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UserPropertyElement class.
		/// <para>Add element to <see cref="Doc" /> to save memory.</para>
        /// </summary>
        public UserPropertyElement() : base() { }
		/// <summary>
        /// Initializes element from atom, requires ABCpdf11.Atoms.DictAtom. The element is valid only if the atom is defined.
        /// </summary>
        public UserPropertyElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
        /// Adopts IndirectObject instance, the argument must contain ABCpdf11.Atoms.DictAtom.
        /// </summary>
        public UserPropertyElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UserPropertyElement class and initializes direct/indirect state to the one defined by relation's state.
        /// </summary>
        /// <param name="relation">Element defining Indirect state of the new instance.</param>
        /// <param name="options">Specifies where Atom should be created when created element does not have the Atom.</param>
        public UserPropertyElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct leave the Indirect state unchanged.
            if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host);
        }
        /// <summary>
        /// Only a dictionary atom is accepted.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        /// <summary>
        /// Creates an independent copy of this element. The new element is always indirect.
        /// </summary>
        /// <returns>ABCpdf11.Elements.UserPropertyElement representation of ABCpdf11.Atoms.Atom type.</returns>
        public override System.Object Clone() { return Element.Clone<UserPropertyElement>(this, Indirect); }
        /// <summary>
        /// N and V are required; F and H are optional and only listed for versioning.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420743424), am.bkh(-420746856) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion __result;
            __result = base.GetEntryVersion(entry);
            if (__result != PDFVersion.General) return __result;
            if (entry == am.bkh(-420743424)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420746856)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420757864)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420745424)) { return PDFVersion.PDF10; }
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
                validation.Start(am.bkh(-420743424));
                { string a_ = EntryN; if (a_ == null) validation.ReportMissingRequiredEntry(); }
                // V is not validated as an element; its reference is only marked as seen, so a
                // later visit of the same object is not validated again through the root.
                validation.Start(am.bkh(-420746856));
                { Element a_ = EntryV; if (a_ == null) validation.ReportMissingRequiredEntry(); if (a_ != null && ValidationContext != null) ValidationContext.Seen(a_.Ref); }
                // The optional F and H entries are read only so that read failures are reported.
                validation.Start(am.bkh(-420757864));
                { string a_ = EntryF; }
                validation.Start(am.bkh(-420745424));
                { bool? a_ = EntryH; }
            }
            catch (System.Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        /// <summary>
        /// Directly accesses /N item (System.String representation of PDF /Text Metatable text atom).
        /// </summary>
        public string EntryN
        {
            get { return GetString(am.bkh(-420743424)); }
            set { SetString(am.bkh(-420743424), value); }
        }
        /// <summary>
        /// Directly accesses /V item (derived from ABCpdf11.Elements.Element representation of PDF /Array, /Dictionary, /Metatable Container Type, /Name, /Number, /Stream or /Text Metatable text atoms).
        /// </summary>
        public Element EntryV
        {
            // Element type is left generic, so the wrapper matches whatever kind of atom V holds.
            get { if (mEntryV == null) mEntryV = GetElement<Element>(am.bkh(-420746856), false, null); return mEntryV; }
            set { mEntryV = SetElement<Element>(am.bkh(-420746856), false, null, value); }
        }
        /// <summary>
        /// Directly accesses /F item (System.String representation of PDF /Text Metatable text atom).
        /// </summary>
        public string EntryF
        {
            get { return GetString(am.bkh(-420757864)); }
            set { SetString(am.bkh(-420757864), value); }
        }
        /// <summary>
        /// Directly accesses /H item (System.Nullable`1&lt;System.Boolean&gt; representation of PDF /Boolean boolean atom).
        /// </summary>
        public System.Nullable<bool> EntryH
        {
            get { return GetBool(am.bkh(-420745424)); }
            set { SetBool(am.bkh(-420745424), value); }
        }
        /// <summary>
        /// Dropping the cached V wrapper makes the next read reflect the current atom.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryV = null;
        }
    }
}
