using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Defines the PageObjectAdditionalActionsElement class.
    /// </summary>
    public class PageObjectAdditionalActionsElement : Element
    {
        /// <summary>
        /// Creates a new PageObjectAdditionalActionsElement. The element is not added to the Doc until it is needed.
        /// </summary>
        public PageObjectAdditionalActionsElement()
        {
        }

        /// <summary>
        /// Creates a new PageObjectAdditionalActionsElement encapsulating the supplied Atom.
        /// </summary>
        /// <param name="atom">The atom to encapsulate.</param>
        /// <param name="host">The IndirectObject host of the Element.</param>
        public PageObjectAdditionalActionsElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
        {
            // Assign is virtual, so a non-dictionary atom is rejected by the override below.
            if (!this.Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Creates a new PageObjectAdditionalActionsElement encapsulating the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to encapsulate.</param>
        public PageObjectAdditionalActionsElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
        {
            if (!this.Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Creates a PageObjectAdditionalActionsElement from a relation. This can be an indirect reference, an action or stream.
        /// </summary>
        /// <param name="relation">The element to construct from.</param>
        /// <param name="options">
        /// If this is CreationOptions.Indirect, the new PageObjectAdditionalActionsElement will be portably created underneath the relation.
        /// </param>
        public PageObjectAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct override the flag; Default keeps the base choice.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }

        /// <summary>
        /// These actions live in a dictionary, so any other atom is refused.
        /// </summary>
        public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
        {
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Clones the element. 
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            return Clone<PageObjectAdditionalActionsElement>(this, this.Indirect);
        }

        /// <summary>
        /// Returns the PDF version the specified entry was introduced.
        /// </summary>
        /// <returns>The PDF version the specified entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Undefined) return ver;
            // Both action entries report PDF 1.2 rather than 1.0, so documents using them need at
            // least that version.
            if (entry == am.bkh(-420747089)) ver = PDFVersion.PDF12;
            else if (entry == am.bkh(-420743548)) ver = PDFVersion.PDF12;
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // The finally block clears the context and calls Finish even when Start returns
                // false.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420747089));
                {
                    // Reading the property resolves and caches the action before it validates
                    // itself.
                    WebAlvetor.ABCpdf11.Elements.ActionElement tmpval = this.EntryO;
                    if (tmpval != null) tmpval.Validate(validation);
                }
                validation.Start(am.bkh(-420743548));
                {
                    WebAlvetor.ABCpdf11.Elements.ActionElement tmpval = this.EntryC;
                    if (tmpval != null) tmpval.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // A throwing action is reported against this element and does not stop the rest of
                // document validation.
                validation.ReportException(this, exception);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        static class Factories
        {
            // Element Factories
            internal static Element.Factory Autodetect = ElementFactories.AutodetectFactory;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryC;
        public ActionElement EntryO
        {
            get
            {
                // A missing action is not created, so the getter returns null and retries on the
                // next access.
                if (this.mEntryO == null) this.mEntryO = this.GetElement<ActionElement>(am.bkh(-420747089), false, Factories.Autodetect);
                return this.mEntryO;
            }
            set
            {
                // The cache holds the wrapper returned by the set call, keeping it in step with
                // the dictionary.
                this.mEntryO = this.SetElement<ActionElement>(am.bkh(-420747089), false, Factories.Autodetect, value);
            }
        }
        public ActionElement EntryC
        {
            get
            {
                if (this.mEntryC == null) this.mEntryC = this.GetElement<ActionElement>(am.bkh(-420743548), false, Factories.Autodetect);
                return this.mEntryC;
            }
            set
            {
                this.mEntryC = this.SetElement<ActionElement>(am.bkh(-420743548), false, Factories.Autodetect, value);
            }
        }
        /// <summary>
        /// Both cached actions are dropped so they are re-read from the dictionary on next access.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryO = null;
            this.mEntryC = null;
        }
    }
}
