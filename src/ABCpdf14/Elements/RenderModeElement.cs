using System;
using System.Collections.Generic;
using System.Diagnostics;
#if !COREFX
using System.Windows;
#endif
using System.Xml.XPath;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Represents PDF alternate rendering mode dictionary.
    /// </summary>
    public class RenderModeElement : Element
    {
        #region Private Element Specific Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryAC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryFC;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public RenderModeElement() : base()
        {
        }

        /// <summary>
        /// Initialises a new instance of this class.
        /// </summary>
        /// <param name="atom">The base Atom.</param>
        /// <param name="host">The host object.</param>
        public RenderModeElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) 
                throw new ArgumentException(MyCore.X("Element<NullAtomOrHost>"));
        }
        
        /// <summary>
        /// Initialises a new instance of this class. The indirect representation is used if the specified object is already defined as indirect.
        /// <seealso cref="ActionElement.ActionElement(IndirectObject)"/>
        /// </summary>
        /// <param name="obj">The indirect object.</param>
        public RenderModeElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) 
                throw new ArgumentException(MyCore.X("Element<NullAtomOrHost>"));
        }
          
        /// <summary>
        /// Initialises a new Element using the specified host object.
        /// </summary>
        /// <param name="relation">An object from which to derive the Doc and Context of the new element.</param>
        /// <param name="options">Options controling whether the Atom is created directly or indirectly within the PDF tree.</param>
        public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an atom and host to this element. The atom should not be Null or an exception will be thrown.
        /// A test on the atom's type will be performed to ensure that it is of the correct Atom type for this object.
        /// If the test passes the atom will be sent to AssignAuto and true is returned, otherwise false.
        /// <seealso cref="Element.AssignAuto"/>, <seealso cref="Element.AssignTest"/>
        /// </summary>
        /// <param name="atom">The atom to be tested.</param>
        /// <param name="host">The host object. If the atom is Null an exception will be thrown.</param>
        /// <returns>True on success, otherwise false.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Clone<RenderModeElement>(this, Indirect);
        }
       
        /// <summary>
        /// Returns a list of required entry names not currently present in this Element.
        /// </summary>
        /// <param name="entries"></param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{("Subtype")});
        }
 
        /// <summary>
        /// Gets the minimum required PDF version for use of the specified dictionary entry.
        /// <seealso cref="Element.GetEntryVersion"/>
        /// </summary>
        /// <param name="entry">The name of the entry for which to obtain the version.</param>
        /// <returns>The PDFVersion of the entry, or PDFVersion.Unknown if the entry is not defined by the PDF specification.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            if (entry == ("Type")) return PDFVersion.PDF10;
            if (entry == ("Subtype")) return PDFVersion.PDF10;
            if (entry == ("AC")) return PDFVersion.PDF10;
            if (entry == ("FC")) return PDFVersion.PDF10;
            if (entry == ("O")) return PDFVersion.PDF10;
            if (entry == ("CV")) return PDFVersion.PDF10;
            return PDFVersion.Unknown;
        }
      
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                base.Validate(validation);
                ValidationContext = validation; // recurse in the correct context

                validation.Start(("Type"));
                string cVal = EntryType;
                if (cVal != ("RenderMode"))
                    if (cVal != null)
                        validation.ReportIncorrectEntryValue(cVal);

                validation.Start(("Subtype"));
                string v = EntrySubtype;
                if (v == null)
                    validation.ReportMissingRequiredEntry();
                if (v != null)
                {
                    switch (v)
                    {
                        case "Comment":
                        case "Hide":
                        case "BoundingBox":
                        case "TypeSpecial":
                        case "HardClipEnd":
                        case "SubClipEndGuid":
                        case "InvisibleTab":
                        case "SubClipBegin":
                        case "Clip":
                        case "SubClipEndAppDefined":
                        case "HardClipEndAppDefined":
                        case "HardClipBeginAppDefinedNotID":
                        case "Serialize":
                        case "SoftClip":
                        case "SubClipEndNotAppDef":
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(v);
                            break;
                    }
                }
    
                validation.Start(("AC"));
                ArrayElement<Element> aVal = EntryAC;
                if (aVal != null)
                {
                    int len = aVal.Count;
                    try
                    {
                        mEntryAC.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; ++n)
                        {
                            Element val = aVal[n];
                            if (val != null)
                                val.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryAC.ValidationContext = null;
                    }
                }
                validation.Start(("FC"));
                Element fcVal = EntryFC;
                if (fcVal != null && fcVal.Atom is NameAtom)
                {
                    string val = ((NameAtom)fcVal.Atom).Text;
                    if (val != ("Multi"))
                        if (val != null)
                            validation.ReportIncorrectEntryValue(val);
                }
                if (fcVal != null && fcVal.GetType().IsGenericType && fcVal.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                {
                    System.Collections.Generic.IList<Element> arr = (System.Collections.Generic.IList<Element>)fcVal;
                    if (arr != null)
                    {
                        for (int n = 0, len = arr.Count; n < len; ++n)
                        {
                            Element val = arr[n];
                            if (val != null)
                                val.Validate(validation);
                        }
                    }
                }
                validation.Start(("O"));
                System.Nullable<double> nVal = EntryO;
                validation.Start(("CV"));
                System.Nullable<double> cnVal = EntryCV;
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

        #region Element Specific members

        /// <summary>
        /// (Optional; PDF 1.6) The type of the PDF configuration dictionary; shall be RenderMode for a 
        /// rendering mode dictionary.  This value is normally detected based on the parent element type.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(("Type"));
            }
            set
            {
                SetName(("Type"), value);
            }
        }
        /// <summary>
        /// (Required; PDF 1.6) The rendering mode; see Table 305 for valid values.
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return GetName(("Subtype"));
            }
            set
            {
                SetName(("Subtype"), value);
            }
        }
        /// <summary>
        /// (Optional, shall be an array or stream sized according to the number of components defined by the current colour space; PDF 1.6) An array of up to ColorantCount (see "Alternate Colour Rendering" section) colour components. When rendered using this configuration, the sole colourant in the annotation shall be this colour . If all colourants in the appearance are part of this colour space, the alternate shall still be specified. The components in AC are interpreted in the colour space defined by FC if that entry is present; otherwise they are in the DeviceGray , DeviceRGB , or DeviceCMYK colour space, as appropriate to the number of colour components.
        /// </summary>
        public ArrayElement<Element> EntryAC
        {
            get
            {
                if (mEntryAC == null) mEntryAC = GetArrayElement<Element>(("AC"), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryAC;
            }
            set
            {
                mEntryAC = SetArrayElement(("AC"), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6) A name or an array of colour space names.  One or more can be supported but only the first matching component in the base document will be used in this configuration.  When rendered using this configuration, the "Shall be rendered in" colour space defined by FC shall be used to substitute the colour space which is current when this configuration is selected for rendering.
        /// </summary>
        public Element EntryFC
        {
            get
            {
                if (mEntryFC == null)
                {
                    Atom a = DictAtom[("FC")];
                    Atom deref = Host.Resolve(a);
                    if (deref != null)
                    {
                        if (deref is NameAtom)
                            mEntryFC = new Element(a, Host);
                        else if (deref is ArrayAtom)
                            mEntryFC = GetArrayElement<Element>(("FC"), false, false, false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryFC;
            }
            set
            {
                if (value != null && value.Atom is NameAtom)
                    mEntryFC = SetElement(("FC"), false, ElementFactories.AutodetectFactory, value);
                else if (value as ArrayElement<Element> != null)
                    mEntryFC = SetArrayElement(("FC"), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                else if (value != null)
                    mEntryFC = SetElement(("FC"), false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryFC = SetElement<Element>(("FC"), false, null, null);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6) A number (but not more than 1.0 or less than 0.0) containing the opacity to be applied to the first colourant in the annotation instead of value in the Contents entry of the annotation dictionary.
        /// </summary>
        public System.Nullable<double> EntryO
        {
            get
            {
                return GetReal(("O"));
            }
            set
            {
                SetReal(("O"), value);
            }
        }
        /// <summary>
        /// (Optional; PDF 1.6) A number (but not more than 1.0 or less than 0.0) containing the opacity to be applied to curves in the annotation instead of value in the CA entry of the annotation dictionary.
        /// </summary>
        public System.Nullable<double> EntryCV
        {
            get
            {
                return GetReal(("CV"));
            }
            set
            {
                SetReal(("CV"), value);
            }
        }
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryAC = null;
            mEntryFC = null;
        }
    }
}
