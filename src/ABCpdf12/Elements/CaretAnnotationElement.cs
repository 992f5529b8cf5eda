using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A Caret annotation.
    /// </summary>
    public class CaretAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Hold the RD element cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD = null;

        /// <summary>
        /// Create a new CaretAnnotationElement element.
        /// </summary>
        public CaretAnnotationElement()
            : base()
        {
            // Caret annotations are indirect by default; only CreationOptions.Direct in the
            // relation constructor makes one direct.
            Indirect = true;
        }
        #region Standard Constructors

        /// <summary>
        /// Create a new element from a parsed Atom.
        /// </summary>
        /// <param name="host">The host document.</param>
        /// <param name="atom">The ParsedAtom.</param>
        /// <exception cref="Exception">if atom is not valid.</exception>
        /// <seealso cref="Element.Assign(Atom,IndirectObject)"/>
        public CaretAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Create a new element from a Direct or Indirect object.
        /// </summary>
        /// <param name="obj">The Direct or Indirect object.</param>
        /// <exception cref="Exception">obj is not valid.</exception>
        /// <seealso cref="Element.Assign(IndirectObject)"/>
        public CaretAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Create a new element, to be contained by the specified ICVE.
        /// </summary>
        /// <remarks>
        /// By default, PDF elements are to be created as Indirect objects.
        /// However, some require to be Direct depending on their context -
        /// it may also be specified via an Options property in an element.
        /// </remarks>
        /// <param name="relation">The contained by element.</param>
        /// <param name="options">The create options.</param>
        public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            Create(relation.Host);
        }
        #endregion
        /// <summary>
        /// Clone keeps the current Indirect setting of this annotation.
        /// </summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is added to whatever the markup annotation base class already requires.
            entries.AddRange(new string[] {
                am.bkh(-420772616), // Subtype
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; RD needs PDF 1.5 and IT PDF 1.6, and unknown
            // entries return zero.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;
            if (entry == am.bkh(-420772616)) // Subtype
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420746514)) // RD
                return PDFVersion.PDF15;
            if (entry == am.bkh(-420746521)) // Sy
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420746532)) // IT
                return PDFVersion.PDF16;
            return ver;
        }
        #region Validation

        /// <summary>
        /// Perform validation on this Element.
        /// </summary>
        /// <param name="validation">The validation instance.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should be skipped, and Finish is still
                // called by the finally block.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420772616)); // Subtype
                string s = EntrySubtype;
                if (s == null) validation.ReportMissingRequiredEntry();
                // A missing Subtype is reported once as missing, not also as a wrong value; any
                // present value other than Caret is reported.
                if (s != am.bkh(-420746539) && s != null) validation.ReportIncorrectEntryValue(s); // Caret
                validation.Start(am.bkh(-420746514)); // RD
                RectangleElement a = EntryRD;
                // RD is optional; when present the rectangle is validated as its own element.
                if (a != null) a.Validate(validation);
                validation.Start(am.bkh(-420746521)); // Sy
                string b = EntrySy;
                // Sy is optional; when present only the two listed names are accepted.
                if (b != am.bkh(-420773322) && b != am.bkh(-420746559) && b != null) validation.ReportIncorrectEntryValue(b); // none, P
                validation.Start(am.bkh(-420746532)); // IT
                // IT is read but its value is not checked.
                string c = EntryIT;
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>.
        /// </summary>
        /// <code> /RD[] </code>
        public RectangleElement EntryRD
        {
            get
            {
                // The rectangle wrapper is cached until ClearCache; Sy and IT are names read
                // directly each time.
                if (mEntryRD == null)
                {
                    mEntryRD = GetElement<RectangleElement>(am.bkh(-420746514), false, null);
                }
                return mEntryRD;
            }
            set
            {
                mEntryRD = SetElement<RectangleElement>(am.bkh(-420746514), false, null, value);
            }
        }

        /// <summary>.
        /// Symbol Name.
        /// </summary>
        /// <code> /Sy/none|P </code>
        public string EntrySy
        {
            get
            {
                return GetName(am.bkh(-420746521));
            }
            set
            {
                SetName(am.bkh(-420746521), value);
            }
        }

        /// <summary>.
        /// Intent.
        /// </summary>
        /// <code> /IT </code>
        public override string EntryIT
        {
            get
            {
                return GetName(am.bkh(-420746532));
            }
            set
            {
                SetName(am.bkh(-420746532), value);
            }
        }
        #endregion

        /// <summary>
        /// Clear cached values held within this element.
        /// </summary>
        /// <remarks>
        /// An Element will cache some property values for 
        /// performance. This method will clear these cached
        /// values if required.
        /// </remarks>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only RD is cached in this class; the base clears its own caches.
            mEntryRD = null;
        }
    }
}
