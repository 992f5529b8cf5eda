/*
 * Wraps a page's additional-actions dictionary and exposes its two entries, which the summaries
 * describe as the open and close actions, as ActionElement properties. Each action is read once
 * through AutodetectFactory and cached in a field until a setter replaces it or ClearCache drops
 * it. Both keys are given PDF 1.2 as their version. Validate reads each action under the
 * validation context and runs that action's own Validate when the action is present.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    public class PageObjectAdditionalActionsElement : Element
    {
        /// <summary>
        /// Cached open action; null until EntryO is first read, and null again after ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryO;
        /// <summary>
        /// Cached close action, handled the same way as mEntryO.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryC;

        public PageObjectAdditionalActionsElement() : base()
        {
        }
        public PageObjectAdditionalActionsElement(Atom atom, IndirectObject host) : this()
        {
            if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }
        public PageObjectAdditionalActionsElement(IndirectObject obj) : this() { if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
        /// <summary>
        /// Builds a new dictionary in the host of relation; only the explicit Indirect or Direct
        /// option changes Indirect.
        /// </summary>
        public PageObjectAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }
        /// <summary>
        /// Rejects any atom that is not a DictAtom even when the base assignment succeeds.
        /// </summary>
        public override Boolean Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && this.Atom is DictAtom; }
        public override Object Clone() { return Clone(this, Indirect); }
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion result = base.GetEntryVersion(entry); if (result != PDFVersion.Unknown) return result;
            // Both keys need PDF 1.2; any other key returns the base result unchanged.
            if (entry == am.bkh(-420747089)) { result = PDFVersion.PDF12; }
            else if (entry == am.bkh(-420743548)) { result = PDFVersion.PDF12; }
            return result;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still reaches the finally block, so Finish and the context reset
                // always run.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420747089));
                var entryo = EntryO;
                // A missing action is skipped rather than reported; a present action validates
                // itself, so any error inside it is handled by its own Validate.
                if (entryo != null) entryo.Validate(validation);
                validation.Start(am.bkh(-420743548));
                var entryc = EntryC;
                if (entryc != null) entryc.Validate(validation);
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        //  /O
        ///<summary>An action that shall be performed when the page is opened. </summary>
        public ActionElement EntryO { get { if (this.mEntryO == null) this.mEntryO = GetElement<ActionElement>(am.bkh(-420747089), false, ElementFactories.AutodetectFactory); return this.mEntryO; } set { this.mEntryO = SetElement<ActionElement>(am.bkh(-420747089), false, ElementFactories.AutodetectFactory, value); } }
        //  /C
        ///<summary>An action that shall be performed when the page is closed. </summary>
        public ActionElement EntryC { get { if (this.mEntryC == null) this.mEntryC = GetElement<ActionElement>(am.bkh(-420743548), false, ElementFactories.AutodetectFactory); return this.mEntryC; } set { this.mEntryC = SetElement<ActionElement>(am.bkh(-420743548), false, ElementFactories.AutodetectFactory, value); } }
        /// <summary>
        /// Clears both cached actions so the next read of EntryO or EntryC fetches them from the
        /// dictionary again.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryO = null;
            this.mEntryC = null;
        }
    }
}
