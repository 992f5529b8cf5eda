using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Type 4 Function.
    /// </summary>
    public class Type4FunctionElement : FunctionElement
    {
        #region Object Model

        /// <summary>
        /// Initializes a new instance of the Type4FunctionElement class.
        /// </summary>
        public Type4FunctionElement()
        {
            //must be indirect
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the Type4FunctionElement class.
        /// </summary>
        /// <param name="atom">The root atom of the Type4FunctionElement</param>
        /// <param name="host">Host IndirectObject</param>
        public Type4FunctionElement(Atom atom, IndirectObject host) : this()
        {
            // The chained default constructor has already set Indirect, so a failed Assign throws
            // here rather than leaving a half-bound element.
            if (!Assign(atom, host))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type4FunctionElement class.
        /// </summary>
        /// <param name="obj">Host IndirectObject which will become the root atom of this element.</param>
        public Type4FunctionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type4FunctionElement class.
        /// Create a Type4FunctionElement and add it to the document as an internal object.
        /// </summary>
        /// <param name="relation">Acts as host to the new element.</param>
        /// <param name="options">Use these options to control how the element is created.</param>
        public Type4FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves the Indirect value from the chained constructor in place, so only the
            // two explicit options override it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Create must run after Indirect is settled, because the new object is built according
            // to that flag.
            Create(relation.Host);
        }

        /// <summary>
        /// Create a new instance of the object of this type and adds it to the document.
        /// </summary>
        /// <param name="host">Specify the document to which it is added as a new internal object.</param>
        protected override void Create(IndirectObject host)
        {
            // A Type 4 function is always backed by a stream object, since Assign below rejects
            // anything else.
            Assign(new StreamObject(host.Soup));
        }

        /// <summary>
        /// Assigns an Element to an Atom root and Doc root.
        /// </summary>
        /// <param name="atom">Atom root</param>
        /// <param name="host">Atom's parent doc</param>
        /// <returns>Success/failure of the operation</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Binding to a plain dictionary or any other non-stream object returns false, and the
            // constructors turn that into an ArgumentException.
            return (base.Assign(atom, host) && Object is StreamObject);
        }

        /// <summary>
        /// Clones this element into a new parallel document.
        /// </summary>
        /// <returns>New parallel cloned element</returns>
        /// <remarks><para>
        /// The element will be cloned, but anything that it
        /// references will NOT be cloned. For example, if you clone
        /// an Image XObject, you get a new Image XObject that references
        /// all the same data as the original Image XObject.
        /// </para></remarks>
        public override object Clone()
        {
            // Indirect is passed so the clone keeps the same direct or indirect form as this
            // element.
            return Element.Clone(this, Indirect);
        }
        #endregion

        #region Validation

        /// <summary>
        /// The base class adds its own required entries first, then FunctionType is appended, so
        /// the list accumulates down the class chain.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] {
                "FunctionType"});
        }

        /// <summary>
        /// Gets the PDF version in which an Entry was introduced to the format.
        /// </summary>
        /// <param name="entry">Entry name to get it's first major and minor version.</param>
        /// <returns>First major and minor version of the entry.</returns>
        public override PDFVersion GetEntryVersion(String entry)
        {
            // A non-PDF10 answer from the base class wins; only entries the base reports as PDF10
            // are looked up in the stream part.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.PDF10) return result;
            StreamElement seE = StreamElement;
            if (seE != null)
            {
                // Stream entries such as Length or Filter take their version from the stream
                // element.
                result = seE.GetEntryVersion(entry);
                if (result != PDFVersion.PDF10) return result;
            }
            //check for optionaly removed entries:
            if (entry == "FunctionType") result = PDFVersion.PDF10;
            // FunctionType falls through as PDF10, meaning it was present from the first version.
            return result;
        }

        /// <summary>
        /// Validates this element.
        /// </summary>
        /// <param name="validation">Validation object</param>
        public override void Validate(Validation validation)
        {
            try
            {
    			// Start returns false when this element is already being validated or was
    			// validated before, which stops loops through shared references.
    			if (!validation.Start(this)) return;
                base.Validate(validation);
    			// The context is set after the base validation so the base class never sees this
    			// element's context.
    			ValidationContext = validation;
                StreamElement seE;

                seE = StreamElement;
                if (seE != null) seE.Validate(validation);
                // The getter is meant to create the stream part, so null here means no stream
                // could be obtained and is reported as a missing entry.
                if (seE == null) validation.ReportMissingRequiredEntry();


                validation.Start("FunctionType");
                int? functionType;
                functionType = EntryFunctionType;
                if (!functionType.HasValue) validation.ReportMissingRequiredEntry();
                // Any FunctionType other than 4 is reported, for example a value of 2 reports "2".
                if (functionType.HasValue && functionType != 4) validation.ReportIncorrectEntryValue(functionType.ToString());

            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                //return current validation context back to "who was there" when we got here
                ValidationContext = null;
                // Finish runs on every path, including the early return, so Start and Finish calls
                // always stay paired.
                validation.Finish(this);
            }
        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Gets the stream part of this element. The stream part of the element will be created
        /// if it does not exist.
        /// </summary>
        public StreamElement StreamElement { get { return GetStreamElement(); } }

        /// <summary>
        /// Clears element-level entry cache. Any changes made without use of Element-type API
        /// will not be seen until element-level cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }
}
