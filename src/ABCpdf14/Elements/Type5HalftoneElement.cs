using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Type 5 Halftone.
    /// </summary>
    public class Type5HalftoneElement : HalftoneElement
    {
        #region Object Model
        /// <summary>
        /// Cached wrapper for the Default sub-halftone; ClearCache resets it to null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected HalftoneElement mEntryDefault;

        /// <summary>
        /// Initializes a new instance of the Type5HalftoneElement class.
        /// </summary>
        public Type5HalftoneElement()
        {
            // this element may contain any entry
            AnyEntryOK = true;
        }

        /// <summary>
        /// Initializes a new instance of the Type5HalftoneElement class.
        /// </summary>
        /// <param name="atom">The root atom of the Type5HalftoneElement</param>
        /// <param name="host">Host IndirectObject</param>
        public Type5HalftoneElement(Atom atom, IndirectObject host) : this()
        {
            // Unlike the shading and function classes, this class neither overrides Assign nor
            // forces Indirect.
            if (!Assign(atom, host))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type5HalftoneElement class.
        /// </summary>
        /// <param name="obj">Host IndirectObject which will become the root atom of this element.</param>
        public Type5HalftoneElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(XRef.InvalidAtomType);
        }

        /// <summary>
        /// Initializes a new instance of the Type5HalftoneElement class.
        /// Create a Type5HalftoneElement and add it to the document as an internal object.
        /// </summary>
        /// <param name="relation">Acts as host to the new element.</param>
        /// <param name="options">Use these options to control how the element is created.</param>
        public Type5HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // No Create override appears in this class, so the inherited Create builds the object.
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
            // Default is required, while HalftoneName is optional and so not listed.
            entries.AddRange(new String[] {
                "HalftoneType",
                "Default"});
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
                // Type and the three halftone keys are counted as PDF10; colorant keys keep
                // whatever version the base class reports.
                case "Default": result = PDFVersion.PDF10; break;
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
                String key;
                String halftoneName;
                int? halftoneType;
                HalftoneElement defaultHalftone;
                HalftoneElement colorantHalftone;

                validation.Start("Type");
                {
                    String reqValue = "Halftone";
                    String type = EntryType;
                    // A missing Type is allowed; only a value present and not equal to Halftone is
                    // reported.
                    if (type != null && type != reqValue) validation.ReportIncorrectEntryValue(type);
                }

                validation.Start("HalftoneType");
                halftoneType = EntryHalftoneType;
                if (!halftoneType.HasValue) validation.ReportMissingRequiredEntry();
                // A HalftoneType other than 5, for example 1, is reported as "1".
                if (halftoneType.HasValue && halftoneType != 5) validation.ReportIncorrectEntryValue(halftoneType.ToString());

                validation.Start("HalftoneName");
                // The name is only read, so any string or an absent name passes.
                halftoneName = EntryHalftoneName;

                validation.Start("Default");
                defaultHalftone = EntryDefault;
                if (defaultHalftone == null) validation.ReportMissingRequiredEntry();
                // The Default halftone is validated with the same context, so one shared halftone
                // is checked only once.
                if (defaultHalftone != null) defaultHalftone.Validate(validation);

                //validate any unknown entries that are included in this dictionary
                {
                    // Every dictionary key gets its own Start, so reports for colorant halftones
                    // are tied to their key name.
                    foreach (KeyValuePair<String, Atom> entry in DictAtom)
                    {
                        validation.Start(entry.Key);
                        key = entry.Key;
                        // The four known keys are already handled above and are left out here so
                        // they are not validated twice.
                        if (key != "Type" && key != "HalftoneType" && key != "HalftoneName" && key != "Default")
                        {
                            // Values that do not resolve to a halftone come back null and are
                            // skipped without any report.
                            colorantHalftone = Element.FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory, entry.Value, Host, entry.Key);
                            if (colorantHalftone != null) colorantHalftone.Validate(validation);
                        }
                    }
                }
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
        public HalftoneElement EntryDefault { get
            {
                // The false argument means reading an absent Default returns null rather than
                // creating one.
                if (mEntryDefault == null) mEntryDefault = GetElement<HalftoneElement>("Default", false, ElementFactories.AutodetectFactory);
                return mEntryDefault;
            } set
            {
                mEntryDefault = SetElement<HalftoneElement>("Default", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Clears element-level entry cache. Any changes made without use of Element-type API
        /// will not be seen until element-level cache is cleared.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryDefault = null;
        }
        #endregion
    }
}
