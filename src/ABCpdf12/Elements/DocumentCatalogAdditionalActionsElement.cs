using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Handlers.Names;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a dictionary of document catalog additional actions.
    /// </summary>
    public class DocumentCatalogAdditionalActionsElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the DocumentCatalogAdditionalActionsElement
        /// class.
        /// </summary>
        public DocumentCatalogAdditionalActionsElement()
            : base()
        {    
        }
        
        /// <summary>
        /// Initializes a new instance of the DocumentCatalogAdditionalActionsElement 
        /// class in the context of a host object.
        /// </summary>
        /// <param name="atom">
        /// The basic PDF object, referenced by this element.
        /// </param>
        /// <param name="host">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentCatalogAdditionalActionsElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign here also requires the atom to be a dictionary, so an array or scalar atom
            // makes this constructor throw.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, host, atom));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentCatalogAdditionalActionsElement class in 
        /// the context of a host object.
        /// </summary>
        /// <param name="obj">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentCatalogAdditionalActionsElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, this, "DocumentCatalogAdditionalActionsElement"));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentCatalogAdditionalActionsElement class in 
        /// the context of a host element.
        /// </summary>
        /// <param name="relation">
        /// The host element relative to which the new element is created.
        /// </param>
        /// <param name="options">
        /// Specifies whether an indirect or direct element should be used. The
        /// default allows ABCpdf to decide.
        /// </param>
        public DocumentCatalogAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Create runs after the Indirect flag is settled, so the new dictionary is made direct
            // or indirect as chosen.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns an atom and host object to this element.
        /// </summary>
        /// <param name="atom">
        /// The atom to assign.
        /// </param>
        /// <param name="host">
        /// The host object.
        /// </param>
        /// <returns>
        /// Returns true if the assignment succeeded and the atom is a dictionary.
        /// </returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first; the dictionary test then rejects any other atom kind
            // even when the base accepted it.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }
        /// <summary>
        /// Creates a memberwise copy of this object.
        /// </summary>
        /// <returns>
        /// Returns a copy of this element.
        /// </returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// The PDF version with which the specified entry was introduced.
        /// </summary>
        /// <param name="entry">
        /// The entry name.
        /// </param>
        /// <returns>
        /// Returns the PDF version.
        /// </returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first; only entries it reports as Unknown fall through to the
            // catalog action names below.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unknown)
            {
                return entryVersion;
            }
            // All five trigger entries, for close, save, after save, print and after print, were
            // introduced in PDF 1.4.
            switch (entry)
            {
                case DocumentCatalogAdditionalActionsNames.WC:
                    entryVersion = PDFVersion.PDF14;
                    break;
                case DocumentCatalogAdditionalActionsNames.WS:
                    entryVersion = PDFVersion.PDF14;
                    break;
                case DocumentCatalogAdditionalActionsNames.DS:
                    entryVersion = PDFVersion.PDF14;
                    break;
                case DocumentCatalogAdditionalActionsNames.WP:
                    entryVersion = PDFVersion.PDF14;
                    break;
                case DocumentCatalogAdditionalActionsNames.DP:
                    entryVersion = PDFVersion.PDF14;
                    break;
            }
            // Any entry not listed stays Unknown.
            return entryVersion;
        }
        /// <summary>
        /// Validates the element for PDF/X conformance.
        /// </summary>
        /// <param name="validation">
        /// The context and state of the current validation.
        /// </param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated again; Finish in
                // the finally block still runs.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only for the duration of this call and cleared in the
                // finally block.
                ValidationContext = validation;
                // Each Start call selects the entry that later reports are filed under, so it must
                // come before reading that entry.
                validation.Start(DocumentCatalogAdditionalActionsNames.WC);
                JavaScriptActionElement tmp0 = EntryWC;
                // Each action is optional; a missing one is skipped, and a present one is
                // validated by its own rules.
                if (tmp0 != null)
                {
                    tmp0.Validate(validation);
                }
                validation.Start(DocumentCatalogAdditionalActionsNames.WS);
                JavaScriptActionElement tmp1 = EntryWS;
                if (tmp1 != null)
                {
                    tmp1.Validate(validation);
                }
                validation.Start(DocumentCatalogAdditionalActionsNames.DS);
                JavaScriptActionElement tmp2 = EntryDS;
                if (tmp2 != null)
                {
                    tmp2.Validate(validation);
                }
                validation.Start(DocumentCatalogAdditionalActionsNames.WP);
                JavaScriptActionElement tmp3 = EntryWP;
                if (tmp3 != null)
                {
                    tmp3.Validate(validation);
                }
                validation.Start(DocumentCatalogAdditionalActionsNames.DP);
                JavaScriptActionElement tmp4 = EntryDP;
                if (tmp4 != null)
                {
                    tmp4.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported as a validation finding instead
                // of escaping to the caller.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Cleared before Finish so no later validation sees a stale context, even after an
                // exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed before the 
        /// document is closed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryWC;
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed before the 
        /// document is saved.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryWS;
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed after the 
        /// document is saved.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryDS;
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed before the 
        /// document is printed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryWP;
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed after the 
        /// document is printed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryDP;
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed before the 
        /// document is closed.
        /// </summary>
        public JavaScriptActionElement EntryWC
        {
            get
            {
                // The action is read from the dictionary once and cached; ClearCache drops it so
                // the next read picks up changes made through the atom.
                if (mEntryWC == null)
                {
                    mEntryWC = GetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.WC, false, null);
                }
                return mEntryWC;
            }
            set
            {
                // The setter stores the element that SetElement returns, so the cache and the
                // dictionary entry stay in step.
                mEntryWC = SetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.WC, false, null, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed before the 
        /// document is saved.
        /// </summary>
        public JavaScriptActionElement EntryWS
        {
            get
            {
                if (mEntryWS == null)
                {
                    mEntryWS = GetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.WS, false, null);
                }
                return mEntryWS;
            }
            set
            {
                mEntryWS = SetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.WS, false, null, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed after the 
        /// document is saved.
        /// </summary>
        public JavaScriptActionElement EntryDS
        {
            get
            {
                if (mEntryDS == null)
                {
                    mEntryDS = GetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.DS, false, null);
                }
                return mEntryDS;
            }
            set
            {
                mEntryDS = SetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.DS, false, null, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed before the 
        /// document is printed.
        /// </summary>
        public JavaScriptActionElement EntryWP
        {
            get
            {
                if (mEntryWP == null)
                {
                    mEntryWP = GetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.WP, false, null);
                }
                return mEntryWP;
            }
            set
            {
                mEntryWP = SetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.WP, false, null, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.4) A JavaScript action to be performed after the 
        /// document is printed.
        /// </summary>
        public JavaScriptActionElement EntryDP
        {
            get
            {
                if (mEntryDP == null)
                {
                    mEntryDP = GetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.DP, false, null);
                }
                return mEntryDP;
            }
            set
            {
                mEntryDP = SetElement<JavaScriptActionElement>(DocumentCatalogAdditionalActionsNames.DP, false, null, value);
            }
        }
        /// <summary>
        /// Clears the internal cache of all directly owned elements.
        /// </summary>
        public override void ClearCache()
        {
            // All five cached actions are dropped, so each getter rereads its entry on next
            // access.
            base.ClearCache();
            mEntryWC = null;
            mEntryWS = null;
            mEntryDS = null;
            mEntryWP = null;
            mEntryDP = null;
        }
    }
}
