/*
 * Wraps a form field's additional-actions dictionary, whose K, F, V and C entries each hold a
 * JavaScript action. Each action is fetched lazily and cached in a protected field.
 * GetEntryVersion dates all four keys to PDF 1.3 after deferring to the base. Validate visits the
 * four keys in order and validates only the actions that are present. No entry is required, so an
 * empty dictionary produces no reports from this class.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class FormFieldAdditionalActionsElement : Element
    {
        //--- constructors -----------------------
        public FormFieldAdditionalActionsElement()
        {
        }
        public FormFieldAdditionalActionsElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(T._("invalid atom type given"));
        }
        public FormFieldAdditionalActionsElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(T._("invalid type given"));
        }
        /// <summary>
        /// Unlike the font classes, the parameterless constructor does not set Indirect, so
        /// CreationOptions.Default leaves the value Element starts with; only Indirect or Direct
        /// change it here.
        /// </summary>
        public FormFieldAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        //--- assign -----------------------
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Requires a dictionary atom on top of the base checks; otherwise the atom constructor
            // throws ArgumentException.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }
        public override object Clone()
        {
            // Clones as this concrete type and keeps the current Indirect setting.
            return Element.Clone<FormFieldAdditionalActionsElement>(this, this.Indirect);
        }

        //--- version -----------------------
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-zero base version wins; any key other than K, F, V and C keeps the base's
            // zero.
            var result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;

            switch (entry)
            {
                case Names.K: result = PDFVersion.PDF13; break;
                case Names.F: result = PDFVersion.PDF13; break;
                case Names.V: result = PDFVersion.PDF13; break;
                case Names.C: result = PDFVersion.PDF13; break;
            }

            return result;
        }

        //--- validaion -----------------------
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(Names.K);
                var k = this.EntryK;
                // An absent action is skipped. A present one is validated with the same Validation
                // object, so its findings are reported in the same pass.
                if (k != null)
                    k.Validate(validation);

                validation.Start(Names.F);
                var f = this.EntryF;
                if (f != null)
                    f.Validate(validation);

                validation.Start(Names.V);
                var v = this.EntryV;
                if (v != null)
                    v.Validate(validation);

                validation.Start(Names.C);
                var c = this.EntryC;
                if (c != null)
                    c.Validate(validation);
            }
            catch (Exception exception)
            {
                // An exception stops the remaining keys from being checked and is reported against
                // this element.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--- properties -----------------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryK;
        /// <summary>
        /// Returns the cached action if there is one; otherwise it reads K as a
        /// JavaScriptActionElement and caches it. Because null is never stored, an absent key is
        /// looked up again on every read, and EntryF, EntryV and EntryC behave the same way.
        /// </summary>
        public JavaScriptActionElement EntryK
        {
            get { return mEntryK ?? (mEntryK = this.GetElement<JavaScriptActionElement>(Names.K, false)); }
            // Stores SetElement's result so the cache and the dictionary stay in step.
            set { mEntryK = this.SetElement(Names.K, false, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryF;
        public JavaScriptActionElement EntryF
        {
            get { return mEntryF ?? (mEntryF = this.GetElement<JavaScriptActionElement>(Names.F, false)); }
            set { mEntryF = this.SetElement(Names.F, false, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryV;
        public JavaScriptActionElement EntryV
        {
            get { return mEntryV ?? (mEntryV = this.GetElement<JavaScriptActionElement>(Names.V, false)); }
            set { mEntryV = this.SetElement(Names.V, false, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryC;
        public JavaScriptActionElement EntryC
        {
            get { return mEntryC ?? (mEntryC = this.GetElement<JavaScriptActionElement>(Names.C, false)); }
            set { mEntryC = this.SetElement(Names.C, false, value); }
        }

        //--- clear cache -----------------------
        public override void ClearCache()
        {
            // Forgets all four cached actions so the next getter call reads the dictionary again.
            base.ClearCache();
            this.mEntryK = null;
            this.mEntryF = null;
            this.mEntryV = null;
            this.mEntryC = null;
        }
    }
}
