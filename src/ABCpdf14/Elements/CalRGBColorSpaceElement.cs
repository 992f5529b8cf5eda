using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    ///<summary>
    ///Produced automatically from ISO 32000-1:2008 - Attributes of a CalRGB colour space.
    ///</summary>
    public class CalRGBColorSpaceElement : ColorSpaceElement
    {
        /// <summary>
        /// Sets up an empty CalRGBColorSpaceElement.
        /// </summary>
        public CalRGBColorSpaceElement()
        {
        }
        /// <summary>
        /// Sets up a CalRGBColorSpaceElement based on an existing Atom.
        /// </summary>
        /// <param name="atom">The Atom on which this Element will be based. An ArgumentException will be thrown if the Atom cannot be interpreted as this type of Element. Pass <see langword="null"/> to create an empty Element, which may be end up as a direct or indirect Object.</param>
        /// <param name="host">This should almost always be the IndirectObject containing the Atom, and will be required to interpret the Element if it contains any indirect references. If the Atom argument is <see langword="null"/>, this argument determines whether the empty Element will end up as a direct or indirect Object (<see langword="null"/> means direct).</param>
        public CalRGBColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign rejects the Atom, so a constructed element is always assigned.
            if (!Assign(atom, host))
            {
                throw (new ArgumentException(am.bkh(-420744256)));
            }
        }
        /// <summary>
        /// Sets up a CalRGBColorSpaceElement based on an existing IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject on which this Element will be based. An ArgumentException will be thrown if the Atom it contains (as <c>obj.Atom</c>) cannot be interpreted as this type of Element.</param>
        public CalRGBColorSpaceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw (new ArgumentException(am.bkh(-420744436)));
            }
        }
        /// <summary>
        /// Sets up a CalRGBColorSpaceElement based on an existing Element. This will create a new indirect Object
        /// unless the Object containing the Element is direct. It will also throw an ArgumentException
        /// if the Relation contains an invalid Atom for this Element, but since this is almost always
        /// created dynamically after a Resolve operation, this is very unlikely.
        /// </summary>
        /// <param name="relation">The Element from which the Object containing the Element that will host the new one will be taken.</param>
        /// <param name="options">This affects whether the new CalRGBColorSpaceElement will live inside an indirect or direct Object. By default (or when <see cref="CreationOptions.Default"/> or <see cref="CreationOptions.Infer"/> are used) the <paramref name="options"/> argument is ignored and the Element will be created in the same sort of Object as the Element based on which it is being created. If you specify <see cref="CreationOptions.Indirect"/>, it will always be indirect, and if you specify <see cref="CreationOptions.Direct"/>, it will always be direct.</param>
        public CalRGBColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // relation must not be null, since its Host supplies the Object for the new element.
            Create(relation.Host);
        }
        /// <summary>
        /// Determines the minimum PDF version associated with a given entry. This is usually information recorded in the PDF reference, but not readily accessible from code, so will only be available if it has been coded up.
        /// </summary>
        /// <param name="entry">The entry in question.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result;

            // Base versions take precedence over the fixed default below.
            result = base.GetEntryVersion(entry);

            if (result != PDFVersion.Unspecified)
            {
                return result;
            }

            // Every other entry is reported as PDF 1.1, like CalGray.
            return PDFVersion.PDF11;
        }

        /// <summary>
        ///Validate the element against criteria that are either documented or assumed in the PDF specification, and are not necessarily checked programmatically when the Element is populated. This is provided to assist with debugging only, and specific results should not be taken as definitive that a PDF satisfies the PDF reference standard.
        ///</summary>
        ///<param name="validation">Used to hold context, to suppress similar messages etc.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start means this element was already visited.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);

                // now make checks
                ValidationContext = validation;

                //Attributes
                validation.Start(am.bkh(-420746503));
                // The attributes are the dictionary at index 1 of the colour space array.
                CalRGBColorSpaceAttributesElement entryAttributes = EntryAttributes;
                if (entryAttributes == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The nested dictionary shares this Validation object, so repeated visits are
                // suppressed there too.
                if (entryAttributes != null)
                {
                    entryAttributes.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // Exceptions while resolving index 1 are reported rather than thrown.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs even on the early return, keeping Start and Finish paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/Attributes</c> in the text of the PDF specification version 1.7 where it holds for a CalRGBColorSpaceElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public CalRGBColorSpaceAttributesElement EntryAttributes
        {
            get
            {
                // Index 1 is used because the array holds the name first and the attributes
                // dictionary second.
                return GetElement<CalRGBColorSpaceAttributesElement>(1, false, null);
            }
            set
            {
                SetElement<CalRGBColorSpaceAttributesElement>(1, false, null, value);
            }
        }
    }
}
