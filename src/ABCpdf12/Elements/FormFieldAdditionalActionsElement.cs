using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Provides an element wrapper to complete or modify existing structures wherever
    /// element was obtained.  For additional information refer to ISO 3200-1:2008(E) Section 12.6.3.
    /// </summary>
    public class FormFieldAdditionalActionsElement : Element
    {
        #region ** fields
        /// <summary>
        /// Lazily cached wrappers for the four JavaScript action entries. Each is fetched with the
        /// indirect flag set to false and reset to null by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryK;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryF;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryV;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryC;

        #endregion

        #region ** ctor/dtor

        /// <summary>
        /// Initializes a new uninitialized instance.
        /// </summary>
        public FormFieldAdditionalActionsElement()
        {
        }

        /// <summary>
        /// Initializes a new instance with the given assignment values.
        /// </summary>
        /// <param name="atom">An Atom.</param>
        /// <param name="host">An indirect object host.</param>
        public FormFieldAdditionalActionsElement(Atom atom, IndirectObject host)
            : this()
        {
            // Construction fails with an exception unless the atom is accepted as a dictionary.
            if (!this.Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Initializes a new instance with the given indirect object.  The
        /// object is checked for correct type, and exception is raised
        /// on mismatch.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public FormFieldAdditionalActionsElement(IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Initializes a new instance with the containment hierarchy
        /// obtained from given relation, with default or specified creation
        /// options.
        /// </summary>
        /// <param name="relation">An element from a compatible document.</param>
        /// <param name="options">Creation options.</param>
        public FormFieldAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Unlike the font classes, the parameterless constructor here does not set Indirect.
            // With the Default option, the flag keeps the base class's initial value.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            this.Create(relation.Host);
        }

        #endregion

        #region ** Element interface

        /// <summary>
        /// Initializes an element and its containment hierarchy to wrap given atom.
        /// This method will return false, if atom type is incompatible.  If specified
        /// atom is null, then a new atom is created, and all sub structures are initialized
        /// to or created recursively to default values. In this case the host argument
        /// must not be null.
        /// </summary>
        /// <param name="atom">An atom or null</param>
        /// <param name="host">A host or null if atom is not null.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Any atom that is not a dictionary is rejected after the base assignment has run.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Makes a deep copy of this object and its underlying structures.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        /// <summary>
        /// All four action keys return PDF13. The base class's own version is checked first and
        /// takes precedence.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion vers = base.GetEntryVersion(entry);
            if (vers != 0)
                return vers;
            if (entry == am.bkh(-420755886))
                vers = PDFVersion.PDF13;
            else if (entry == am.bkh(-420757864))
                vers = PDFVersion.PDF13;
            else if (entry == am.bkh(-420746856))
                vers = PDFVersion.PDF13;
            else if (entry == am.bkh(-420743548))
                vers = PDFVersion.PDF13;
            return vers;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // A false result from Start skips all entry checks, but Finish still runs in the
                // finally block.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                // Each action is optional. It is validated only when present, and the Start before
                // it names the key for any report it raises.
                validation.Start(am.bkh(-420755886));
                JavaScriptActionElement entryK = this.EntryK;
                if (entryK != null)
                    entryK.Validate(validation);
                validation.Start(am.bkh(-420757864));
                JavaScriptActionElement entryF = this.EntryF;
                if (entryF != null)
                    entryF.Validate(validation);
                validation.Start(am.bkh(-420746856));
                JavaScriptActionElement entryV = this.EntryV;
                if (entryV != null)
                    entryV.Validate(validation);
                validation.Start(am.bkh(-420743548));
                JavaScriptActionElement entryC = this.EntryC;
                if (entryC != null)
                    entryC.Validate(validation);
            }
            catch (Exception ex)
            {
                // An exception is reported rather than thrown, so one broken action does not stop
                // validation of the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish, so it is never left set after this call.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region ** Entries

        /// <summary>
        /// Optional[PDF1.3]. (Optional; PDF 1.3) A JavaScript action (see 12.6.4.16, "JavaScript Actions") to be
        /// performed when the user modifies a character in a text field or combo box or modifies the selection
        /// in a scrolling list box. This action may check the added text for validity and reject or modify it.
        /// </summary>
        public JavaScriptActionElement EntryK { get { if (mEntryK == null) mEntryK = base.GetElement<JavaScriptActionElement>(am.bkh(-420755886), false, null); return mEntryK; } set { mEntryK = base.SetElement<JavaScriptActionElement>(am.bkh(-420755886), false, null, value); } }
        /// <summary>
        /// Optional[PDF1.3]. (Optional; PDF 1.3) A JavaScript action (see 12.6.4.16, "JavaScript Actions") to be
        /// performed before the field is formatted to display its current value (see 12.7.4.3, "Variable Text").
        /// This action may modify the field's value before formatting.
        /// </summary>
        public JavaScriptActionElement EntryF { get { if (mEntryF == null) mEntryF = base.GetElement<JavaScriptActionElement>(am.bkh(-420757864), false, null); return mEntryF; } set { mEntryF = base.SetElement<JavaScriptActionElement>(am.bkh(-420757864), false, null, value); } }
        /// <summary>
        /// Optional[PDF1.3]. (Optional; PDF 1.3) A JavaScript action (see 12.6.4.16, "JavaScript Actions") to be
        /// performed when the field’s value is changed. This action may check the new value for validity.
        /// </summary>
        public JavaScriptActionElement EntryV { get { if (mEntryV == null) mEntryV = base.GetElement<JavaScriptActionElement>(am.bkh(-420746856), false, null); return mEntryV; } set { mEntryV = base.SetElement<JavaScriptActionElement>(am.bkh(-420746856), false, null, value); } }
        /// <summary>
        /// Optional[PDF1.3]. (Optional; PDF 1.3) A JavaScript action (see 12.6.4.16, "JavaScript Actions") to be
        /// performed to recalculate the value of this field when that of another field changes.
        /// </summary>
        public JavaScriptActionElement EntryC { get { if (mEntryC == null) mEntryC = base.GetElement<JavaScriptActionElement>(am.bkh(-420743548), false, null); return mEntryC; } set { mEntryC = base.SetElement<JavaScriptActionElement>(am.bkh(-420743548), false, null, value); } }
        #endregion

        #region ** Cached Entries
        /// <summary>
        /// Internal.Clears the underlying element's cache.
        /// </summary>
        public override void ClearCache()
        {
            // Drops the cached action wrappers, so that changes made to the dictionary through
            // other paths are seen on the next access.
            base.ClearCache();
            this.mEntryK = null;
            this.mEntryF = null;
            this.mEntryV = null;
            this.mEntryC = null;
        }
        #endregion
    }
}
