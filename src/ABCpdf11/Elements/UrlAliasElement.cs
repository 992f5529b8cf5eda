using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Represents /URLAlias dictionary
    /// </summary>
	public class UrlAliasElement : Element
	{
        /// <summary>
        /// Cached wrapper for the array entry, created lazily by the property getter and dropped by
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryC;
        /// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UrlAliasElement class.
		/// <para>Add element to <see cref="Doc" /> to save memory.</para>
        /// </summary>
        public UrlAliasElement() : base() { }
		/// <summary>
        /// Initializes element from atom, requires ABCpdf11.Atoms.DictAtom. The element is valid only if the atom is defined.
        /// </summary>
        public UrlAliasElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
        /// Adopts IndirectObject instance, the argument must contain ABCpdf11.Atoms.DictAtom.
        /// </summary>
        public UrlAliasElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
        /// Creates a new instance of the ABCpdf11.Elements.UrlAliasElement class and initializes direct/indirect state to the one defined by relation's state.
        /// </summary>
        /// <param name="relation">Element defining Indirect state of the new instance.</param>
        /// <param name="options">Specifies where Atom should be created when created element does not have the Atom.</param>
        public UrlAliasElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Options other than Indirect or Direct leave the Indirect state unchanged.
            if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host);
        }
        /// <summary>
        /// Assignment succeeds only when the atom is a dictionary, so the constructors throw for
        /// any other atom type.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        /// <summary>
        /// Creates an independent copy of this element. The new element is always indirect.
        /// </summary>
        /// <returns>ABCpdf11.Elements.UrlAliasElement representation of ABCpdf11.Atoms.Atom type.</returns>
        public override System.Object Clone() { return Element.Clone<UrlAliasElement>(this, Indirect); }
        /// <summary>
        /// Adds only the single required key to the base list; the array entry is optional.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420743917) });
        }
        /// <summary>
        /// Base class results take precedence; unlisted keys report General.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion __result;
            __result = base.GetEntryVersion(entry);
            if (__result != PDFVersion.General) return __result;
            if (entry == am.bkh(-420743917)) { return PDFVersion.PDF10; }
            else if (entry == am.bkh(-420743548)) { return PDFVersion.PDF10; }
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
                // A missing string value is reported but validation continues with the next entry.
                validation.Start(am.bkh(-420743917));
                { string a_ = EntryU; if (a_ == null) validation.ReportMissingRequiredEntry(); }
                // The optional array is walked item by item; null items are skipped, and the
                // cached array wrapper carries the context only for the duration of the loop.
                validation.Start(am.bkh(-420743548));
                { ArrayElement<Element> a_ = EntryC; if (a_ != null) { mEntryC.ValidationContext = ValidationContext; try { for (int i_ = 0, count_ = a_.Count; i_ < count_; i_++) { Element b_ = a_[i_]; if (b_ != null) b_.Validate(validation); } } finally { mEntryC.ValidationContext = null; } } }
            }
            catch (System.Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        /// <summary>
        /// Directly accesses /U item (System.String representation of PDF /Text Metatable text atom).
        /// </summary>
        public string EntryU
        {
            get { return GetString(am.bkh(-420743917)); }
            set { SetString(am.bkh(-420743917), value); }
        }
        /// <summary>
        /// Directly accesses /C item, provides access to individual array elements (ABCpdf11.Elements.ArrayElement&lt;ABCpdf11.Elements.Element&gt; representation of PDF /Array array atom).
        /// </summary>
        public ArrayElement<Element> EntryC
        {
            // The wrapper is built once and reused until ClearCache; items are typed by the
            // autodetect factory.
            get { if (mEntryC == null) mEntryC = GetArrayElement<Element>(am.bkh(-420743548), false, false, false, ElementFactories.AutodetectFactory); return mEntryC; }
            set { mEntryC = SetArrayElement<Element>(am.bkh(-420743548), false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        /// <summary>
        /// Dropping the cached array wrapper forces the next read to rebuild it from the current
        /// atom.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryC = null;
        }
    }
}
