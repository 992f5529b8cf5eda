using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A CalGray Color space element.
    /// </summary>
    public class CalGrayColorSpaceElement : ColorSpaceElement
    {
        /// <summary>
        /// Create a new CalGrayColorSpaceElement element.
        /// </summary>
        public CalGrayColorSpaceElement() 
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
        public CalGrayColorSpaceElement(Atom atom, IndirectObject host) : this()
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
        public CalGrayColorSpaceElement(IndirectObject obj) : this()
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
        public CalGrayColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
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

        /// <summary>
        /// Every entry unknown to the base class needs PDF 1.1 for this colour space.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;
            return PDFVersion.PDF11;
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
                // full, including its own required WhitePoint.
                validation.Start(am.bkh(-420746503)); // Attributes
                CalGrayColorSpaceAttributesElement a = EntryAttributes;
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
        public CalGrayColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                // Attributes are held by position, element 1 of the colour space array, not under
                // a dictionary key.
                return GetElement<CalGrayColorSpaceAttributesElement>(1, false, null);
            }
            set
            {
                SetElement<CalGrayColorSpaceAttributesElement>(1, false, null, value);
            }
        }
        #endregion
    }
}
