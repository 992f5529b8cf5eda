/*
 * Wraps a color-space element whose attributes sit at index 1 rather than under a named key. The
 * element can be built by attaching to an existing atom or indirect object, or by creating a fresh
 * one in another element's host. Validation requires the attributes element to be present and then
 * hands off to that element's own Validate.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using WebAlvetor.ABCpdf14;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    public class LabColorSpaceElement : ColorSpaceElement
    {
        public LabColorSpaceElement()
        {
        }

        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, so a successfully constructed
        /// instance is always attached.
        /// </summary>
        public LabColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public LabColorSpaceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Indirect and Direct force the flag; Default leaves whatever the parameterless path set,
        /// then the element is created in relation's host, so relation must be non-null.
        /// </summary>
        public LabColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                base.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                base.Indirect = false;
            }
            base.Create(relation.Host);
        }

        /// <summary>
        /// A PDF00 result from the base means it has no version for this entry, so every such entry
        /// falls back to PDF10 here.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDF00)
            {
                return version;
            }
            return PDFVersion.PDF10;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block, so ValidationContext is
                // cleared and Finish is called on every path.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                base.ValidationContext = validation;
                validation.Start(am.bkh(-420746503));
                LabColorSpaceAttributesElement entryAttributes = this.EntryAttributes;
                // A missing attributes element is reported against the entry started just above,
                // and nested validation is skipped.
                if (entryAttributes == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryAttributes != null)
                {
                    entryAttributes.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                base.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Not cached, so each get re-reads index 1; the second and third arguments match those
        /// used by the setter.
        /// </summary>
        public LabColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                return base.GetElement<LabColorSpaceAttributesElement>(1, false, null);
            }
            set
            {
                base.SetElement<LabColorSpaceAttributesElement>(1, false, null, value);
            }
        }
    }
}
