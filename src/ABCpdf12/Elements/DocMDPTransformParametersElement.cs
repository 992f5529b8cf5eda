using System;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Handlers.Names;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents the special documents security transform parameters
    /// dictionary for signatures.
    /// </summary>
    public class DocMDPTransformParametersElement : TransformParametersElement
    {
        /// <summary>
        /// Initializes a new instance of the DocMDPTransformParametersElement
        /// class.
        /// </summary>
        public DocMDPTransformParametersElement()
            : base()
        {    
        }
        
        /// <summary>
        /// Initializes a new instance of the DocMDPTransformParametersElement 
        /// class in the context of a host object.
        /// </summary>
        /// <param name="atom">
        /// The basic PDF object, referenced by this element.
        /// </param>
        /// <param name="host">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocMDPTransformParametersElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false when the atom and host cannot back this element; throwing keeps
            // a half-assigned element from reaching callers.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, host, atom));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocMDPTransformParametersElement class in 
        /// the context of a host object.
        /// </summary>
        /// <param name="obj">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocMDPTransformParametersElement(IndirectObject obj)
            : this()
        {
            // Same rule as the atom-and-host constructor: a failed Assign throws.
            if (!Assign(obj))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, this, "DocMDPTransformParametersElement"));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocMDPTransformParametersElement class in 
        /// the context of a host element.
        /// </summary>
        /// <param name="relation">
        /// The host element relative to which the new element is created.
        /// </param>
        /// <param name="options">
        /// Specifies whether an indirect or direct element should be used. The
        /// default allows ABCpdf to decide.
        /// </param>
        public DocMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit Indirect or Direct choices override the Indirect flag; Default leaves
            // whatever the base constructor set.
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
            // The base class answers first for shared entries such as those of the transform
            // parameters dictionary; only entries it reports as Unknown fall through to this
            // class.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unknown)
            {
                return entryVersion;
            }
            // Type is matched as a literal rather than through the names table, but gets the same
            // PDF 1.0 version as P and V.
            if (entry == "Type")
            {
                entryVersion = PDFVersion.PDF10;
            }
            else
            {
                switch (entry)
                {
                    case DocMDPTransformParametersNames.P:
                        entryVersion = PDFVersion.PDF10;
                        break;
                    case DocMDPTransformParametersNames.V:
                        entryVersion = PDFVersion.PDF10;
                        break;
                }
            }
            // Any entry not listed stays Unknown, which callers can treat as not belonging to this
            // dictionary.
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
                // Start returns false when this element should not be validated again, for example
                // one already visited; Finish in the finally block still runs.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only for the duration of this call and cleared in the
                // finally block, so nested checks can report against it.
                ValidationContext = validation;
                validation.Start("Type");
                string tmp0 = EntryType;
                // A missing Type passes; only a present value other than TransformParams
                // is reported.
                if (!(tmp0 == "TransformParams" || tmp0 == null))
                {
                    validation.ReportIncorrectEntryValue(tmp0);
                }
                validation.Start(DocMDPTransformParametersNames.P);
                int? tmp1 = EntryP;
                // P must lie in the range 1 to 3 when present, so 0 or 4 is reported, while a
                // missing P passes.
                if ((tmp1 != null && tmp1 < 1))
                {
                    validation.ReportIncorrectEntryValue((tmp1).ToString());
                }
                if ((tmp1 != null && tmp1 > 3))
                {
                    validation.ReportIncorrectEntryValue((tmp1).ToString());
                }
                validation.Start(DocMDPTransformParametersNames.V);
                string tmp2 = EntryV;
                // V is compared as a name string, so only the exact values 1.2 and 1.3 pass; a
                // missing V is allowed.
                if (!(tmp2 == "1.2" || tmp2 == "1.3" || tmp2 == null))
                {
                    validation.ReportIncorrectEntryValue(tmp2);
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
        /// (Permissions; Optional) In a document with an Adobe.PPKMS or 
        /// Entrust.PPKEF signature, the level of modification to the document 
        /// that is permitted without invalidating the signature. See Table 242 
        /// for details. Value must be an integer between one and three with a 
        /// default value of 2. Applies to MDP signatures only.
        /// </summary>
        public int? EntryP
        {
            get
            {
                return GetNum(DocMDPTransformParametersNames.P);
            }
            set
            {
                // Setting null goes through SetNum, which is how a caller clears the entry.
                SetNum(DocMDPTransformParametersNames.P, value);
            }
        }
        /// <summary>
        /// (Optional) The version of the transform parameters dictionary. The 1.2 version 
        /// includes the  encryption features.
        /// </summary>
        public string EntryV
        {
            get
            {
                return GetName(DocMDPTransformParametersNames.V);
            }
            set
            {
                SetName(DocMDPTransformParametersNames.V, value);
            }
        }
        /// <summary>
        /// Clears the internal cache of all directly owned elements.
        /// </summary>
        public override void ClearCache()
        {
            // No element-valued entries are cached here, so only the base cache needs clearing.
            base.ClearCache();
        }
    }
}
