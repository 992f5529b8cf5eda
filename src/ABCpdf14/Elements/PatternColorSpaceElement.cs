#region Using directives

using System;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Pattern colour space, written either as the name Pattern or as an array [/Pattern
    /// underlying]; both forms are accepted.
    /// </summary>
    public class PatternColorSpaceElement : ColorSpaceElement
    {
        #region Statics

        private static class Statics
        {
            public static Element.Factory Create;
        }
        #endregion

        #region Constructor & Destructor Members

        /// <summary>
        /// Creates a new instance of PatternColorSpaceElement
        /// </summary>
        public PatternColorSpaceElement() : base() {}

        /// <summary>
        /// Creates a new instance of PatternColorSpaceElement
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        public PatternColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }

        /// <summary>
        /// Creates a new instance of PatternColorSpaceElement
        /// </summary>
        /// <param name="obj">Indirect object to associate with this element.</param>
        public PatternColorSpaceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }

        /// <summary>
        /// Creates a new instance of PatternColorSpaceElement
        /// </summary>
        /// <param name="relation">Element to use to locate host document</param>
        /// <param name="options">Determines if a new object should be created for this element</param>
        public PatternColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns this element to an underlying PDF atom and host document.
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        /// <returns>Whether the element was successfully assigned.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Both the bare name form and the array form are accepted, matching the two ways the
            // colour space may be written.
            return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
        }

        /// <summary>
        /// Returns the PDFVersion when the specified entry was introduced into the PDF specification.
        /// </summary>
        /// <param name="entry">Name of entry.</param>
        /// <returns>The PDFVersion when the specified entry was introduced into the PDF specification</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Any entry unknown to the base class is reported as introduced in PDF 1.2.
            return PDFVersion.PDF12;
        }

        /// <summary>
        /// Validates the element
        /// </summary>
        /// <param name="validation">Validation set</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                // The underlying space is element 1 of the array, so the position is used as the
                // entry name.
                validation.Start("[1]");
                var entryUnderlyingColorSpace_ = this.EntryUnderlyingColorSpace;
                if (entryUnderlyingColorSpace_ != null) entryUnderlyingColorSpace_.Validate(validation);
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        #endregion

        #region Public Entry Properties

        /// <summary>
        /// The underlying color space in which the pattern[1].Optional.
        /// </summary>
        public ColorSpaceElement EntryUnderlyingColorSpace
        {
            get
            {
                // The bare name form and a one-element array both have no underlying space, so
                // both return null.
                if (ArrayAtom == null || ArrayAtom.Count <= 1) return null;
                return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory);
            }
            set
            {
                // A bare name cannot carry an underlying space; the array form is required to set
                // one.
                if (ArrayAtom == null && NameAtom != null) throw new ArgumentException("Underlying color space cannot be included with Pattern as a simple name");
                // A one-element array is padded with a null so that index 1 exists for SetElement
                // to overwrite.
                if (ArrayAtom.Count == 1) ArrayAtom.Add(new NullAtom());
                SetElement(1, false, ElementFactories.ColorSpaceFactory, value);
            }
        }
        #endregion
    }
}
