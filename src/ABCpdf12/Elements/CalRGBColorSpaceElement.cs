using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A CalRGB Color space element.
    /// </summary>
    public class CalRGBColorSpaceElement : ColorSpaceElement
    {
        /// <summary>
        /// Create a new CalRGBColorSpaceElement element.
        /// </summary>
        public CalRGBColorSpaceElement() 
            : base() 
        { 
        }
        #region Standard Constructors

        /// <summary>
        /// Create a new element from a parsed Atom.
        /// </summary>
        /// <param name="host">The host document.</param>
        /// <param name="atom">The ParsedAtom.</param>
        /// <exception cref="Exception">if atom is not valid.</exception>
        /// <seealso cref="Element.Assign(Atom,IndirectObject)"/>
        public CalRGBColorSpaceElement(Atom atom, IndirectObject host) : this()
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
        public CalRGBColorSpaceElement(IndirectObject obj) : this()
        {
            // Throws when the object cannot be assigned, so a constructed instance always holds a
            // valid object.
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
        public CalRGBColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            // Indirect is settled first so Create makes the object in the requested form within
            // the host of the relation.
            Create(relation.Host);
        }
        #endregion
        #region Type Properties

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;
            // Every entry unknown to the base class needs only PDF 1.0 for CalRGB, whereas CalGray
            // asks for PDF 1.1.
            return PDFVersion.PDF10;
        }
        #endregion

        #region Validation

        /// <summary>
        /// Perform validation on this Element.
        /// </summary>
        /// <param name="validation">The validation instance.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // The attributes dictionary is required; when it is present it is validated in
                // full, including its own entries.
                validation.Start(am.bkh(-420746503)); // Attributes
                CalRGBColorSpaceAttributesElement a = EntryAttributes;
                if (a == null) validation.ReportMissingRequiredEntry();
                if (a != null) a.Validate(validation);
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
        /// This is a required validation conformance entry.
        /// </summary>
        /// <code> Attributes </code>
        public CalRGBColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                // Attributes are held by position, element 1 of the colour space array, not under
                // a dictionary key.
                return GetElement<CalRGBColorSpaceAttributesElement>(1, false, null);
            }
            set
            {
                SetElement<CalRGBColorSpaceAttributesElement>(1, false, null, value);
            }
        }
        #endregion
    }
}
