using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Represents /URIAction dictionary
    /// </summary>
	public class UriActionElement : ActionElement
	{
        /// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UriActionElement class.
		/// <para>Add element to <see cref="Doc" /> to save memory.</para>
        /// </summary>
        public UriActionElement() : base() { }
		/// <summary>
        /// Initializes element from atom, requires ABCpdf11.Atoms.DictAtom. The element is valid only if the atom is defined.
        /// </summary>
        public UriActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
        /// Adopts IndirectObject instance, the argument must contain ABCpdf11.Atoms.DictAtom.
        /// </summary>
        public UriActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UriActionElement class and initializes direct/indirect state to the one defined by relation's state.
        /// </summary>
        /// <param name="relation">Element defining Indirect state of the new instance.</param>
        /// <param name="options">Specifies where Atom should be created when created element does not have the Atom.</param>
        public UriActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct leave the Indirect state unchanged, and the
            // atom is created in the relation's host so the new element lives in the same
            // document.
            if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host);
        }
        /// <summary>
        /// Creates an independent copy of this element. The new element is always indirect.
        /// </summary>
        /// <returns>ABCpdf11.Elements.UriActionElement representation of ABCpdf11.Atoms.Atom type.</returns>
        public override System.Object Clone() { return Element.Clone<UriActionElement>(this, Indirect); }
        /// <summary>
        /// Adds this dictionary's required keys after the base class's keys, so the list carries
        /// both the inherited and the local requirements.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420744148) });
        }
        /// <summary>
        /// Base class answers win; only an entry the base reports as General is looked up here, and
        /// any key not listed stays General.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion __result;
            __result = base.GetEntryVersion(entry);
            if (__result != PDFVersion.General) return __result;
            if (entry == am.bkh(-420750033)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420744148)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420786587)) { return PDFVersion.PDF10; }
            else { return PDFVersion.General; }
        }
        /// <summary>
        /// Validates as much of the element as possible. To validate the structure as 
        /// a whole, begin this process with the document's root element.
        /// </summary>
        public override void Validate(Validation validation)
        {
            // Any exception while reading entries is reported against this element rather than
            // thrown, and the finally block always clears the context and calls Finish to keep the
            // validation stack balanced.
            try
            {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines the element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // Each Start(entry) call labels the current stack node, so anything reported next
                // is attributed to this entry in the stack trace.
                validation.Start(am.bkh(-420750033));
                { string a_ = EntryS; if (a_ == null) validation.ReportMissingRequiredEntry(); if (a_ != am.bkh(-420744148) && a_ != null) validation.ReportIncorrectEntryValue(a_); }
                validation.Start(am.bkh(-420744148));
                { string a_ = EntryURI; if (a_ == null) validation.ReportMissingRequiredEntry(); }
                // The value is read only so that a read failure is reported; no value check is
                // done for this optional flag.
                validation.Start(am.bkh(-420786587));
                { bool? a_ = EntryIsMap; }
            }
            catch (System.Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        /// <summary>
        /// Directly accesses /URI item (System.String representation of PDF /Text Metatable text atom).
        /// </summary>
        public string EntryURI
        {
            get { return GetString(am.bkh(-420744148)); }
            set { SetString(am.bkh(-420744148), value); }
        }
        /// <summary>
        /// Directly accesses /IsMap item (System.Nullable`1&lt;System.Boolean&gt; representation of PDF /Boolean boolean atom).
        /// </summary>
        public System.Nullable<bool> EntryIsMap
        {
            get { return GetBool(am.bkh(-420786587)); }
            set { SetBool(am.bkh(-420786587), value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
