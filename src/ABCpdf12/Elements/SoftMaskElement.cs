using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A SoftMaskElement is a wrapper for a Soft Mask dictionary.
    /// As defined in PDF 1.7 (ISO 32000-1:2008) section 11.6.5.2.
    /// </summary>
    public class SoftMaskElement : Element
    {
        /// <summary>
        /// Creates an unconfigured SoftMaskElement.
        /// </summary>
        public SoftMaskElement() : base() { }

        /// <summary>
        /// Creates a SoftMaskElement from an atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        public SoftMaskElement(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            // Assign rejects a non-dictionary atom, and this constructor turns that into an
            // exception.
            if (!Assign(atom, host))
                throw new System.ArgumentException("Can't create \"SoftMaskElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a SoftMaskElement from an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object.</param>
        public SoftMaskElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException("Can't create \"SoftMaskElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a new SoftMaskElement from another Element.
        /// </summary>
        /// <param name="relation">The parent being created for.</param>
        /// <param name="options">The options.</param>
        public SoftMaskElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as set by the parameterless constructor.
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Indirect) Indirect = true;
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #region Element Override(s)

        /// <summary>
        /// Configures this SoftMaskElement using supplied atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The master PDF object.</param>
        /// <returns>Returns true on success.</returns>
        public override bool Assign(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
        {
            return base.Assign(atom, host)
                && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of this element.
        /// The copy will share no linked elements but any elements that this element links to will be shared with the original.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            return Clone<SoftMaskElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S and G are required; Type, BC and TR are optional.
            entries.AddRange(new string[] { "S", "G" });
        }

        /// <summary>
        /// Gets the PDF specification version describing when the given entry
        /// was added to the PDF specification.
        /// </summary>
        /// <param name="entry">Entry to seek.</param>
        /// <returns>PDF specification version where entry was added.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            switch (entry)
            {
                case "Type":
                    return PDFVersion.PDF10;
                case "S":
                    return PDFVersion.PDF10;
                case "G":
                    return PDFVersion.PDF10;
                case "BC":
                    return PDFVersion.PDF10;
                case "TR":
                    return PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Performs PDF compliance validation on this element.
        /// </summary>
        /// <param name="validation">The validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false nothing is checked, but Finish still runs in the
                // finally block.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start("Type");
                // (Optional) 
                switch (EntryType)
                {
                    // An absent Type is accepted, and the only value allowed when present is Mask.
                    case "Mask":
                    case null:
                        break;
                    default: validation.ReportIncorrectEntryValue(EntryType);
                        break;
                }

                validation.Start("S");
                // (Required) The subtype of soft mask to be used.
                switch (EntryS)
                {
                    case null: validation.ReportMissingRequiredEntry();
                        break;
                    // Only Alpha and Luminosity are accepted as the mask subtype.
                    case "Alpha":
                    case "Luminosity":
                        break;
                    default: validation.ReportIncorrectEntryValue(EntryS);
                        break;
                }

                validation.Start("G");
                // (Required) A transparency group XObject to be used as the source of alpha or colour values for deriving the soft mask.
                XObjectElement entry1 = EntryG;
                if (entry1 == null) validation.ReportMissingRequiredEntry();
                if (entry1 != null)
                {
                    // G must be an indirect reference; a direct XObject is reported but still
                    // validated.
                    if (entry1.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entry1.Validate(validation);
                }

                validation.Start("BC");
                // (Optional) An array of component values specifying the colour to be used as the backdrop against which to composite the transparency group XObject G. If this entry is absent, the colour shall be black, as specified by the current colour space.
                IList<double> entry2 = EntryBC;
                if (entry2 != null)
                {
                    int count = entry2.Count;
                    try
                    {
                        // The loop only reads each value, so with the context set, any failure to
                        // read an element as a number is reported through the BC array wrapper.
                        this.mEntryBC.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            // (Optional) An array of component values specifying the colour to be used as the backdrop against which to composite the transparency group XObject G. If this entry is absent, the colour shall be black, as specified by the current colour space.
                            _ = entry2[index];
                        }
                    }
                    finally
                    { this.mEntryBC.ValidationContext = null; }

                }

                validation.Start("TR");
                // (Optional) A function object specifying the transfer function to be used in deriving the mask values.
                Element entry3 = EntryTR;
                // A name-valued TR is checked against Identity here and then validated again below
                // as a plain element.
                if (entry3 != null && (entry3.Atom is NameAtom))
                {
                    // (Optional) A function object specifying the transfer function to be used in deriving the mask values.
                    switch (((NameAtom)entry3.Atom).Text)
                    {
                        case "Identity":
                        case null:
                            break;
                        default: validation.ReportIncorrectEntryValue(((NameAtom)entry3.Atom).Text);
                            break;
                    }

                }
                // The condition repeats the null test, so every non-null TR, name or function,
                // goes on to validation.
                if (entry3 != null && (entry3 != null))
                {
                    entry3.Validate(validation);
                }

            }
            catch (System.Exception ex)
            {
                // Exceptions are reported against this element instead of propagating to the
                // caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;

                validation.Finish(this);
            }
        }
        	#endregion Element Override(s)

        /// <summary>
        /// Gets or sets the Type entry in this element.
        ///  Type: Name
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Gets or sets the S entry in this element.
        ///  Type: Name
        ///  Required: Yes
        ///  Version: PDF10
        /// </summary>
        public string EntryS
        {
            get { return GetName("S"); }
            set { SetName("S", value); }
        }

        /// <summary>
        /// Gets or sets the G entry in this element.
        ///  Type: Stream
        ///  Required: Yes
        ///  Version: PDF10
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected XObjectElement mEntryG;
        public XObjectElement EntryG
        {
            get
            {
                if (mEntryG == null)
                    mEntryG = GetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory);
                return mEntryG;
            }
            set { mEntryG = SetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// Gets or sets the BC entry in this element.
        ///  Type: Array
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBC;
        public IList<double> EntryBC
        {
            get
            {
                if (mEntryBC == null)
                    mEntryBC = GetAtomicArrayElement<double>("BC", false, AtomicTypes.Numbers);
                return mEntryBC;
            }
            // The current cached wrapper is passed in, so the setter can work from the existing
            // array when writing the new values.
            set { mEntryBC = SetAtomicArrayElement<double>("BC", AtomicTypes.Numbers, mEntryBC, value); }
        }

        /// <summary>
        /// Gets or sets the TR entry in this element.
        ///  Type: Element
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryTR;
        public Element EntryTR
        {
            get
            {
                if (mEntryTR == null)
                {
                    Atom mTR = DictAtom["TR"];
                    // The entry is resolved only to test its kind; a name keeps the unresolved
                    // atom, so a reference to a name stays a reference.
                    Atom mR = Host.Resolve(mTR);
                    // An absent or unresolvable TR leaves the cache null, so the next read tries
                    // again.
                    if (mR != null)
                    {
                        if (mR is NameAtom) mEntryTR = new Element(mTR, Host);
                        else mEntryTR = GetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryTR;
            }
            set
            {
                // Names are tested first so an Identity name is stored as a plain element and not
                // forced into a FunctionElement.
                if (value != null && (value.Atom is NameAtom)) mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement) mEntryTR = SetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory, value as FunctionElement);
                else if (value != null) mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
                else mEntryTR = SetElement<Element>("TR", false, null, null);
            }
        }

        /// <summary>
        /// Reset all internal caches.
        /// </summary>
        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "Stores result within Element that calls it")]
        public override void ClearCache()
        {
            base.ClearCache();

            mEntryG = null;
            mEntryBC = null;
            // TR must be reset along with G and BC, since its getter caches either a name wrapper
            // or a function wrapper.
            mEntryTR = null;
        }

    }
}
