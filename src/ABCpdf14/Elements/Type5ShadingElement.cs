using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Type 5 Shading.
    /// </summary>
    public class Type5ShadingElement : ShadingElement
    {
        #region Object Model
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDecode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;

        /// <summary>
        /// Initializes a new instance of the Type5ShadingElement class.
        /// </summary>
        public Type5ShadingElement()
        {
            //must be indirect
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the Type5ShadingElement class.
        /// </summary>
        /// <param name="atom">The root atom of the Type5ShadingElement</param>
        /// <param name="host">Host IndirectObject</param>
        public Type5ShadingElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type5ShadingElement class.
        /// </summary>
        /// <param name="obj">Host IndirectObject which will become the root atom of this element.</param>
        public Type5ShadingElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type5ShadingElement class.
        /// Create a Type5ShadingElement and add it to the document as an internal object.
        /// </summary>
        /// <param name="relation">Acts as host to the new element.</param>
        /// <param name="options">Use these options to control how the element is created.</param>
        public Type5ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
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
            entries.AddRange(new String[] {
                "ShadingType",
                "BitsPerCoordinate",
                "BitsPerComponent",
                "Decode",
                "VerticesPerRow"});
        }

        /// <summary>
        /// Gets the PDF version in which an Entry was introduced to the format.
        /// </summary>
        /// <param name="entry">Entry name to get it's first major and minor version.</param>
        /// <returns>First major and minor version of the entry.</returns>
        public override PDFVersion GetEntryVersion(String entry)
        {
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
                case "VerticesPerRow": result = PDFVersion.PDF10; break;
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
                if (shadingType.HasValue && shadingType != 5) validation.ReportIncorrectEntryValue(shadingType.ToString());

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
                            mEntryDecode.ValidationContext = ValidationContext;
                            for (i = 0; i < count; i++)
                            {
                                double? value = decode[i];
                            }
                        }
                        finally { mEntryDecode.ValidationContext = null; }
                    }
                }

                validation.Start("Function");
                {
                    ArrayElement<FunctionElement> functions = EntryFunction;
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
                                if (function != null) function.Validate(validation);
                            }
                        }
                        finally { mEntryFunction.ValidationContext = null; }
                    }
                }

                validation.Start("VerticesPerRow");
                if (!EntryVerticesPerRow.HasValue) validation.ReportMissingRequiredEntry();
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
                if (mEntryDecode == null) mEntryDecode = GetAtomicArrayElement<double>("Decode", false, AtomicTypes.Numbers);
                return mEntryDecode;
            } set
            {
                mEntryDecode = SetAtomicArrayElement<double>("Decode", AtomicTypes.Numbers, mEntryDecode, value);
            }
        }
        public ArrayElement<FunctionElement> EntryFunction { get
            {
                if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
                return mEntryFunction;
            } set
            {
                mEntryFunction = SetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory, value);
            }
        }
        public int? EntryVerticesPerRow { get { return GetNum("VerticesPerRow"); } set { SetNum("VerticesPerRow", value); } }

        /// <summary>
        /// Clears element-level entry cache. Any changes made without use of Element-type API
        /// will not be seen until element-level cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryDecode = null;
            mEntryFunction = null;
        }
        #endregion
    }
}
