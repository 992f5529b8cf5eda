using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Type 6 Halftone.
    /// </summary>
    public class Type6HalftoneElement : HalftoneElement
    {
        #region Object Model
        /// <summary>
        /// Typed as Element instead of FunctionElement because TransferFunction may hold either a
        /// name or a function.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryTransferFunction;

        /// <summary>
        /// Initializes a new instance of the Type6HalftoneElement class.
        /// </summary>
        public Type6HalftoneElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Type6HalftoneElement class.
        /// </summary>
        /// <param name="atom">The root atom of the Type6HalftoneElement</param>
        /// <param name="host">Host IndirectObject</param>
        public Type6HalftoneElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type6HalftoneElement class.
        /// </summary>
        /// <param name="obj">Host IndirectObject which will become the root atom of this element.</param>
        public Type6HalftoneElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type6HalftoneElement class.
        /// Create a Type6HalftoneElement and add it to the document as an internal object.
        /// </summary>
        /// <param name="relation">Acts as host to the new element.</param>
        /// <param name="options">Use these options to control how the element is created.</param>
        public Type6HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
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
                "HalftoneType",
                "Width",
                "Height"});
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
            //check for optionaly removed entries:
            switch (entry)
            {
                case "Type":
                case "HalftoneType":
                case "HalftoneName":
                case "Width":
                case "Height":
                // All six listed entries count as PDF10 unless the base class reports a later
                // version.
                case "TransferFunction": result = PDFVersion.PDF10; break;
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
                String halftoneName;
                int? halftoneType;
                Element transferFunction;

                validation.Start("Type");
                {
                    String reqValue = "Halftone";
                    String type = EntryType;
                    // An absent Type is accepted; only a value other than Halftone is flagged.
                    if (type != null && type != reqValue) validation.ReportIncorrectEntryValue(type);
                }

                validation.Start("HalftoneType");
                halftoneType = EntryHalftoneType;
                if (!halftoneType.HasValue) validation.ReportMissingRequiredEntry();
                // A HalftoneType other than 6 is reported with its number as text.
                if (halftoneType.HasValue && halftoneType != 6) validation.ReportIncorrectEntryValue(halftoneType.ToString());

                validation.Start("HalftoneName");
                halftoneName = EntryHalftoneName;

                validation.Start("Width");
                // Width and Height are only checked for presence; zero or negative values pass.
                if (!EntryWidth.HasValue) validation.ReportMissingRequiredEntry();

                validation.Start("Height");
                if (!EntryHeight.HasValue) validation.ReportMissingRequiredEntry();

                validation.Start("TransferFunction");
                transferFunction = EntryTransferFunction;
                // A name value is checked by text: only Identity is accepted, so any other name is
                // reported.
                if (transferFunction != null && transferFunction.Atom is NameAtom)
                {
                    String name = ((NameAtom)transferFunction.Atom).Text;
                    if (name != "Identity" && name != null)
                        validation.ReportIncorrectEntryValue(name);
                }
                // Name-valued entries are also passed to Validate, as plain Element wrappers.
                if (transferFunction != null && (object)transferFunction != null) transferFunction.Validate(validation);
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
        public string EntryHalftoneName { get { return GetString("HalftoneName"); } set { SetString("HalftoneName", value); } }
        public int? EntryWidth { get { return GetNum("Width"); } set { SetNum("Width", value); } }
        public int? EntryHeight { get { return GetNum("Height"); } set { SetNum("Height", value); } }
        public Element EntryTransferFunction { get
            {
                if (mEntryTransferFunction == null)
                {
                    // The raw atom is kept for the name case, while the resolved atom decides its
                    // kind, so an indirect reference to a name also counts as a name.
                    Atom subAtom = DictAtom["TransferFunction"];
                    Atom atom = Host.Resolve(subAtom);
                    if (atom != null)
                    {
                        // A name gets a plain Element wrapper, because a function wrapper cannot
                        // hold a name.
                        if (atom is NameAtom) mEntryTransferFunction = new Element(subAtom, Host);
                        else mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory);
                    }
                }
                // A missing entry leaves the cache null, so each read looks up the dictionary
                // again until a value exists.
                return mEntryTransferFunction;
            } set
            {
                // The order of the tests matters: a name value is checked first, then a function,
                // then any other element, and null removes the entry.
                if (value != null && value.Atom is NameAtom) mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement) mEntryTransferFunction = SetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
                else if (value != null) mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
                else mEntryTransferFunction = SetElement<Element>("TransferFunction", false, null, null);
            }
        }

        /// <summary>
        /// Clears element-level entry cache. Any changes made without use of Element-type API
        /// will not be seen until element-level cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The next read then decides again between the name and function forms from the
            // current dictionary.
            mEntryTransferFunction = null;
        }
        #endregion
    }
}
