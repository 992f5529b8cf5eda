using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Type 4 Shading.
    /// </summary>
    public class Type4ShadingElement : ShadingElement
    {
        #region Object Model
        /// <summary>
        /// Cached wrapper for the Decode array; it stays null until first read and is reset by
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDecode;
        /// <summary>
        /// Cached wrapper for the Function array, filled lazily in the same way as Decode.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;

        /// <summary>
        /// Initializes a new instance of the Type4ShadingElement class.
        /// </summary>
        public Type4ShadingElement()
        {
            //must be indirect
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the Type4ShadingElement class.
        /// </summary>
        /// <param name="atom">The root atom of the Type4ShadingElement</param>
        /// <param name="host">Host IndirectObject</param>
        public Type4ShadingElement(Atom atom, IndirectObject host) : this()
        {
            // The chained default constructor has set Indirect first; a non-stream atom makes
            // Assign fail and the constructor throws.
            if (!Assign(atom, host))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type4ShadingElement class.
        /// </summary>
        /// <param name="obj">Host IndirectObject which will become the root atom of this element.</param>
        public Type4ShadingElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type4ShadingElement class.
        /// Create a Type4ShadingElement and add it to the document as an internal object.
        /// </summary>
        /// <param name="relation">Acts as host to the new element.</param>
        /// <param name="options">Use these options to control how the element is created.</param>
        public Type4ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With CreationOptions.Default the element stays indirect, as set by the chained
            // constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Create a new instance of the object of this type and adds it to the document.
        /// </summary>
        /// <param name="host">Specify the document to which it is added as a new internal object.</param>
        protected override void Create(IndirectObject host)
        {
            // Shading types 4 and 5 carry their vertex data in a stream, so the new object is a
            // StreamObject.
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
            // The base assignment must succeed and the root must be a stream; a dictionary-only
            // shading is rejected.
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
            return Element.Clone(this, Indirect);
        }
        #endregion

        #region Validation

        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            // Function is absent from this list, so it is optional; Decode and BitsPerFlag are
            // required.
            entries.AddRange(new String[] {
                "ShadingType",
                "BitsPerCoordinate",
                "BitsPerComponent",
                "Decode",
                "BitsPerFlag"});
        }

        /// <summary>
        /// Gets the PDF version in which an Entry was introduced to the format.
        /// </summary>
        /// <param name="entry">Entry name to get it's first major and minor version.</param>
        /// <returns>First major and minor version of the entry.</returns>
        public override PDFVersion GetEntryVersion(String entry)
        {
            // Base and stream versions take priority; the switch below only handles entries that
            // both report as PDF10.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.PDF10) return result;
            StreamElement stream = StreamElement;
            if (stream != null)
            {
                result = stream.GetEntryVersion(entry);
                if (result != PDFVersion.PDF10) return result;
            }
            //check for optionaly removed entries:
            switch (entry)
            {
                case "ShadingType":
                case "BitsPerCoordinate":
                case "BitsPerComponent":
                case "Decode":
                case "Function":
                // These six entries are all treated as present since PDF 1.0.
                case "BitsPerFlag": result = PDFVersion.PDF10; break;
            }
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
    			// A false result means this element has already been visited, so it is skipped to
    			// avoid validating it twice or looping.
    			if (!validation.Start(this)) return;
                base.Validate(validation);
    			ValidationContext = validation;
                StreamElement stream;
                int? shadingType;

                stream = StreamElement;
                if (stream != null) stream.Validate(validation);
                if (stream == null) validation.ReportMissingRequiredEntry();


                validation.Start("ShadingType");
                shadingType = EntryShadingType;
                if (!shadingType.HasValue) validation.ReportMissingRequiredEntry();
                // A ShadingType of, say, 5 on this class is reported as an incorrect value, "5".
                if (shadingType.HasValue && shadingType != 4) validation.ReportIncorrectEntryValue(shadingType.ToString());

                validation.Start("BitsPerCoordinate");
                if (!EntryBitsPerCoordinate.HasValue) validation.ReportMissingRequiredEntry();

                validation.Start("BitsPerComponent");
                if (!EntryBitsPerComponent.HasValue) validation.ReportMissingRequiredEntry();

                validation.Start("Decode");
                {
                    IList<double> decode = EntryDecode;
                    if (decode == null) validation.ReportMissingRequiredEntry();
                    if (decode != null)
                    {
                        int i;
                        int count = decode.Count;
                        try
                        {
                            // The array wrapper borrows this element's context so that anything it
                            // reports is tied to this shading.
                            mEntryDecode.ValidationContext = ValidationContext;
                            for (i = 0; i < count; i++)
                            {
                                // Reading each item only forces conversion of the entries; no
                                // range is checked against the bit depths.
                                double? value = decode[i];
                            }
                        }
                        finally { mEntryDecode.ValidationContext = null; }
                    }
                }

                validation.Start("Function");
                {
                    ArrayElement<FunctionElement> functions = EntryFunction;
                    // A missing Function array is allowed and reports nothing.
                    if (functions != null)
                    {
                        int count = functions.Count;
                        try
                        {
                            int i;
                            mEntryFunction.ValidationContext = ValidationContext;
                            for (i = 0; i < count; i++)
                            {
                                FunctionElement function = functions[i];
                                // Null slots are skipped, and each function uses the same
                                // Validation so repeated functions are checked only once.
                                if (function != null) function.Validate(validation);
                            }
                        }
                        finally { mEntryFunction.ValidationContext = null; }
                    }
                }

                // BitsPerFlag is checked only for being present; its value is not compared to any
                // allowed set.
                validation.Start("BitsPerFlag");
                if (!EntryBitsPerFlag.HasValue) validation.ReportMissingRequiredEntry();
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                //return current validation context back to "who was there" when we got here
                ValidationContext = null;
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
        public int? EntryBitsPerCoordinate { get { return GetNum("BitsPerCoordinate"); } set { SetNum("BitsPerCoordinate", value); } }
        public int? EntryBitsPerComponent { get { return GetNum("BitsPerComponent"); } set { SetNum("BitsPerComponent", value); } }
        public IList<double> EntryDecode { get
            {
                // The second argument is false, so reading an absent Decode returns null instead
                // of creating the array.
                if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>("Decode", false, AtomicTypes.Numbers);
                return mEntryDecode;
            } set
            {
                // The old wrapper is passed in so the setter can reuse or replace it, and the
                // cache is updated to the result.
                mEntryDecode = SetAtomicArrayElement<double>("Decode", AtomicTypes.Numbers, mEntryDecode, value);
            }
        }
        public ArrayElement<FunctionElement> EntryFunction { get
            {
                // AutodetectFactory chooses the FunctionElement subclass for each item from its
                // own content.
                if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
                return mEntryFunction;
            } set
            {
                mEntryFunction = SetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory, value);
            }
        }
        public int? EntryBitsPerFlag { get { return GetNum("BitsPerFlag"); } set { SetNum("BitsPerFlag", value); } }

        /// <summary>
        /// Clears element-level entry cache. Any changes made without use of Element-type API
        /// will not be seen until element-level cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            // Only the cached wrappers are dropped; the next read rebuilds them from the
            // dictionary.
            base.ClearCache();
            mEntryDecode = null;
            mEntryFunction = null;
        }
        #endregion
    }
}
