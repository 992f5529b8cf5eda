using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Handlers.Names;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents an action that goes to a document part.
    /// </summary>
    public class DocumentPartGoToActionElement : ActionElement
    {
        /// <summary>
        /// Initializes a new instance of the DocumentPartGoToActionElement
        /// class.
        /// </summary>
        public DocumentPartGoToActionElement()
            : base()
        {    
        }
        
        /// <summary>
        /// Initializes a new instance of the DocumentPartGoToActionElement 
        /// class in the context of a host object.
        /// </summary>
        /// <param name="atom">
        /// The basic PDF object, referenced by this element.
        /// </param>
        /// <param name="host">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentPartGoToActionElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign failure throws instead of leaving the element unbound.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, host, atom));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentPartGoToActionElement class in 
        /// the context of a host object.
        /// </summary>
        /// <param name="obj">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentPartGoToActionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, this, "DocumentPartGoToActionElement"));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentPartGoToActionElement class in 
        /// the context of a host element.
        /// </summary>
        /// <param name="relation">
        /// The host element relative to which the new element is created.
        /// </param>
        /// <param name="options">
        /// Specifies whether an indirect or direct element should be used. The
        /// default allows ABCpdf to decide.
        /// </param>
        public DocumentPartGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit Indirect or Direct choices override the Indirect flag; Default leaves
            // the base setting.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Create runs after the Indirect flag is settled.
            Create(relation.Host);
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
        /// Gets the names of required entries.
        /// </summary>
        /// <param name="entries">
        /// A non-null list where the entry names are added.
        /// </param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base action entries are added first; this class adds S and DP as required.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { ActionNames.S, DocumentPartGoToActionNames.DP });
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
            // The base action class answers first; S and DP fall through here only if it reports
            // them Unknown.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unknown)
            {
                return entryVersion;
            }
            switch (entry)
            {
                case ActionNames.S:
                    entryVersion = PDFVersion.PDF20;
                    break;
                case DocumentPartGoToActionNames.DP:
                    entryVersion = PDFVersion.PDF20;
                    break;
            }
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
                validation.Start(ActionNames.S);
                string tmp0 = EntryS;
                // A missing S is reported once as missing; the value test below lets null through
                // so it is not reported twice.
                if (tmp0 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(tmp0 == "GoToDp" || tmp0 == null))
                {
                    validation.ReportIncorrectEntryValue(tmp0);
                }
                validation.Start(DocumentPartGoToActionNames.DP);
                DocumentPartElement tmp1 = EntryDp;
                // DP is required, and when present must be an indirect object whose own rules are
                // then validated.
                if (tmp1 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (tmp1 != null)
                {
                    if (tmp1.Ref == null && this.ValidationContext != null)
                    {
                        this.ValidationContext.ReportNotIndirectObject();
                    }
                    tmp1.Validate(validation);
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
        /// Required; (PDF 2.0) Document part dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentPartElement mEntryDp;
        /// <summary>
        /// Required; (PDF 2.0) Document part dictionary.
        /// </summary>
        public DocumentPartElement EntryDp
        {
            get
            {
                // Cached after the first read; ClearCache drops it so a later read sees changes
                // made through the atom.
                if (mEntryDp == null)
                {
                    // The true argument matches the indirect reference that Validate demands for
                    // DP.
                    mEntryDp = GetElement<DocumentPartElement>(DocumentPartGoToActionNames.DP, true, null);
                }
                return mEntryDp;
            }
            set
            {
                mEntryDp = SetElement<DocumentPartElement>(DocumentPartGoToActionNames.DP, true, null, value);
            }
        }
        /// <summary>
        /// Clears the internal cache of all directly owned elements.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached part makes the next read of EntryDp reread the dictionary.
            mEntryDp = null;
        }
    }
}
