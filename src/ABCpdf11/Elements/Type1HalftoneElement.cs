/*
 * Wraps a halftone dictionary whose HalftoneType must be 1, exposing its entries as typed
 * properties and checking them through Validate. Scalar entries are read and written directly
 * against the dictionary on each access, while SpotFunction and TransferFunction are wrapped once
 * and cached in protected fields until ClearCache resets them. Validate walks the entries in a
 * fixed order, calling validation.Start with each entry name before reporting on it, so every
 * report lands against that entry. GetRequiredEntries and GetEntryVersion extend the base lists
 * with this dictionary's entry names.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Type 1 Halftones define gray-level parameters
    /// </summary>
    public class Type1HalftoneElement : HalftoneElement
    {
        #region Utility
        /// <summary>
        /// Construct empty element
        /// </summary>
        public Type1HalftoneElement()
        {
        }

        /// <summary>
        /// Construct from atom
        /// </summary>
        /// <param name="atom">atom to use</param>
        /// <param name="host">object container</param>
        public Type1HalftoneElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returning false means the atom could not be taken as this element's
            // dictionary, so construction fails instead of leaving a half-bound element.
            if (!Assign(atom, host))
                throw new ArgumentException(Helpers.Resources.AssignException);
        }

        /// <summary>
        /// Construct from object whose direct description is suitable
        /// </summary>
        /// <param name="obj">object to use</param>
        public Type1HalftoneElement(IndirectObject obj)
            : this()
        {
            // Same rule as the atom constructor: an object whose direct content cannot be assigned
            // makes the constructor throw.
            if (!Assign(obj))
                throw new ArgumentException(Helpers.Resources.AssignException);
        }

        /// <summary>
        /// Construct from host
        /// </summary>
        /// <param name="relation">relation to use</param>
        /// <param name="options">indirection options</param>
        public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct change the setting; Default leaves whatever the
            // parameterless constructor set, which here is nothing explicit.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // The new dictionary is created in the relation's host, so relation must not be null
            // or this line throws a NullReferenceException.
            Create(relation.Host);
        }

        /// <summary>
        /// Return a copy of the Type1Halftone
        /// </summary>
        /// <returns>A copy of the Type1Halftone</returns>
        public override object Clone()
        {
            // The copy keeps this element's current Indirect setting.
            return Element.Clone(this, Indirect);
        }

        /// <inheritdoc/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries go first and these four are appended; AddRange does no de-duplication,
            // so a name the base already listed would appear twice.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            { 
                /*HalftonType-required fields*/ /*10.0*/ "HalftoneType", /*Frequency-required fields*/ /*10.0*/ "Frequency", /*Angle-required fields*/ /*10.0*/ "Angle", /*SpotFunction-required fields*/ /*10.0*/ "SpotFunction"
            });
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retVal = base.GetEntryVersion(entry);
            // A version above PDF10 from the base wins outright; every case below maps to PDF10,
            // so for a listed entry such as Angle the result is PDF10 unless the base rated it
            // higher.
            if (retVal != PDFVersion.PDF10) return retVal;
            switch (entry)
            {
                case /*Type-added field*/ /*10.0*/ "Type": return PDFVersion.PDF10;
                case /*HalftoneType-added field*/ /*10.0*/ "HalftoneType": return PDFVersion.PDF10;
                case /*HalftoneName-added field*/ /*10.0*/ "HalftoneName": return PDFVersion.PDF10;
                case /*Frequency-added field*/ /*10.0*/ "Frequency": return PDFVersion.PDF10;
                case /*Angle-added field*/ /*10.0*/ "Angle": return PDFVersion.PDF10;
                case /*SpotFunction-added field*/ /*10.0*/ "SpotFunction": return PDFVersion.PDF10;
                case /*AccurateScreens-added field*/ /*10.0*/ "AccurateScreens": return PDFVersion.PDF10;
                case /*TransferFunction-added field*/ /*10.0*/ "TransferFunction": return PDFVersion.PDF10;
            };
            return retVal;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start returns early, but the finally block still runs, so Finish is
                // paired with Start and ValidationContext is cleared in every path.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set only after base.Validate, so the base's own checks do not see this context;
                // it is reset to null in finally.
                ValidationContext = validation;
                /*Type*/ /*Type10*/ validation.Start("Type");
                string newVal0 = /*Type-constant*/ /*Type10*/ EntryType;
                switch (newVal0)
                {
                    case /*Value1-constant*/ /*Type10*/ "Halftone":
                        break;
                    default:
                        // A missing Type is allowed; only a present value other than Halftone is
                        // reported, for example a Type of Pattern reports the text Pattern.
                        if (newVal0 != null)
                            validation.ReportIncorrectEntryValue(newVal0);
                        break;
                }
                /*HalftoneType*/ /*HalftoneType10*/ validation.Start("HalftoneType");
                /*Get-constant*/ /*Int10*/
                System.Nullable<int> newVal1 = EntryHalftoneType;
                // HalftoneType is required: absence is reported as missing, and a present value
                // other than 1, such as 5, is reported with its text "5".
                if (newVal1 == null)
                    validation.ReportMissingRequiredEntry();
                if (newVal1 != null && /*ExpType-constant*/ /*Int10*/ newVal1.GetValueOrDefault() != 1)
                {
                    validation.ReportIncorrectEntryValue(newVal1.ToString());
                }
                /*HalftoneName*/ /*NameString10*/ validation.Start("HalftoneName");
                /*Get-constant*/ /*NameString10*/ string newVal2 = EntryHalftoneName;
                /*Frequency*/ /*Real10*/ validation.Start("Frequency");
                /*Get-constant*/ /*Real10*/
                System.Nullable
                <double> newVal3 = EntryFrequency;
                // Frequency is only checked for presence; no range is applied to its value.
                if (newVal3 == null)
                    validation.ReportMissingRequiredEntry();
                /*Angle*/ /*Real10*/ validation.Start("Angle");
                /*Get-constant*/ /*Real10*/
                System.Nullable
                <double> newVal4 = EntryAngle;
                // Angle, like Frequency, is only checked for presence.
                if (newVal4 == null)
                    validation.ReportMissingRequiredEntry();
                /*SpotFunction*/ /*SpotFunction10*/ validation.Start("SpotFunction");
                /*Get-constant*/ /*SpotFunction10*/ var newVal6 = EntrySpotFunction;
                // Only a SpotFunction given as a name is compared against the predefined names
                // below; a function-valued entry skips the switch and is validated as an element
                // further down.
                if (newVal6 != null && newVal6.Atom is NameAtom)
                {
                    var atom6 = ((NameAtom)newVal6.Atom).Text;
                    switch (atom6)
                    {
                        case /*Value1-constant*/ /*Type11*/ "SimpleDot":
                            break;
                        case /*Value2-constant*/ /*Type11*/ "InvertedSimpleDot":
                            break;
                        case /*Value3-constant*/ /*Type11*/ "DoubleDot":
                            break;
                        case /*Value4-constant*/ /*Type11*/ "InvertedDoubleDot":
                            break;
                        case /*Value5-constant*/ /*Type11*/ "CosineDot":
                            break;
                        case /*Value6-constant*/ /*Type11*/ "Double":
                            break;
                        case /*Value7-constant*/ /*Type11*/ "InvertedDouble":
                            break;
                        case /*Value8-constant*/ /*Type11*/ "Line":
                            break;
                        case /*Value9-constant*/ /*Type11*/ "LineX":
                            break;
                        case /*Value10-constant*/ /*Type11*/ "LineY":
                            break;
                        case /*Value11-constant*/ /*Type11*/ "Round":
                            break;
                        case /*Value12-constant*/ /*Type11*/ "Ellipse":
                            break;
                        case /*Value13-constant*/ /*Type11*/ "EllipseA":
                            break;
                        case /*Value14-constant*/ /*Type11*/ "InvertedEllipseA":
                            break;
                        case /*Value15-constant*/ /*Type11*/ "EllipseB":
                            break;
                        case /*Value16-constant*/ /*Type11*/ "EllipseC":
                            break;
                        case /*Value17-constant*/ /*Type11*/ "InvertedEllipseC":
                            break;
                        case /*Value18-constant*/ /*Type11*/ "Square":
                            break;
                        case /*Value19-constant*/ /*Type11*/ "Cross":
                            break;
                        case /*Value20-constant*/ /*Type11*/ "Rhomboid":
                            break;
                        case /*Value21-constant*/ /*Type11*/ "Diamond":
                            break;
                        default:
                            // Any other name, for example Euclidean, is reported as an incorrect
                            // value with that text.
                            if (atom6 != null)
                                validation.ReportIncorrectEntryValue(atom6);
                            break;
                    }
                }
                // Runs for both the name and the function form, after the name check, so the
                // element's own rules are applied in either case.
                if (newVal6 != null)
                    newVal6.Validate(validation);
                /*AccurateScreens*/ /*Bool10*/ validation.Start("AccurateScreens");
                /*Get-constant*/ /*Bool10*/
                System.Nullable<bool> newVal7 = EntryAccurateScreens;
                /*TransferFunction*/ /*TransferFunction10*/ validation.Start("TransferFunction");
                /*Get-constant*/ /*TransferFunction10*/ var newVal9 = EntryTransferFunction;
                // TransferFunction accepts one name, Identity; any other name is reported, while a
                // function-valued entry goes straight to element validation.
                if (newVal9 != null && newVal9.Atom is NameAtom)
                {
                    var atom9 = ((NameAtom)newVal9.Atom).Text;
                    switch (atom9)
                    {
                        case /*Value1-constant*/ /*Type12*/ "Identity":
                            break;
                        default:
                            if (atom9 != null)
                                validation.ReportIncorrectEntryValue(atom9);
                            break;
                    }
                }
                if (newVal9 != null)
                    newVal9.Validate(validation);
            }
            catch (Exception ex)
            {
                // Exceptions from any entry are recorded against this element rather than thrown,
                // so the caller's validation run carries on.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Entries

        /// <summary>
        /// Get or set the HalftoneName entry
        /// </summary>
        public string EntryHalftoneName
        {
            // Reads the dictionary on each access; nothing is cached for this entry.
            get { return GetString(/*HalftoneName-get/set*/ /*10.0*/ "HalftoneName"); }
            set { SetString(/*HalftoneName-get/set*/ /*10.0*/ "HalftoneName", value); }
        }

        /// <summary>
        /// Get or set the Frequency entry
        /// </summary>
        public System.Nullable<double> EntryFrequency
        {
            // Null when Frequency is absent, which is how Validate detects a missing required
            // entry.
            get { return GetReal(/*Frequency-get/set*/ /*10.0*/ "Frequency"); }
            set { SetReal(/*Frequency-get/set*/ /*10.0*/ "Frequency", value); }
        }

        /// <summary>
        /// Get or set the Angle entry
        /// </summary>
        public System.Nullable<double> EntryAngle
        {
            get { return GetReal(/*Angle-get/set*/ /*10.0*/ "Angle"); }
            set { SetReal(/*Angle-get/set*/ /*10.0*/ "Angle", value); }
        }

        /// <summary>
        /// Get or set the SpotFunction entry.
        /// </summary>
        public Element EntrySpotFunction
        {
            // The cache is filled only when the entry resolves to something; while it is absent
            // the field stays null and every get re-reads the dictionary.
            get
            {
                if (mEntrySpotFunction == null)
                {
                    var atom = DictAtom[/*SpotFunction-get*/ /*10.0*/ "SpotFunction"];
                    // The raw atom is resolved through the host so the decision below is made on
                    // the underlying value rather than on its raw form.
                    var resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        if (resolved is NameAtom)
                        {
                            // A name value is wrapped as a plain Element around the unresolved
                            // atom, since it is not a function dictionary or stream.
                            mEntrySpotFunction = new Element(atom, Host);
                        }
                        else
                        {
#pragma warning disable
                            // Any non-name value is wrapped as a FunctionElement, with the
                            // autodetect factory choosing the concrete function type.
                            mEntrySpotFunction = GetElement<FunctionElement>(/*SpotFunction-get*/ /*10.0*/ "SpotFunction", false, ElementFactories.AutodetectFactory);
#pragma warning restore
                        }
                    }
                }
                return mEntrySpotFunction;
            }
            set
            {
                // Names are checked first, so a name element is stored as a plain Element even
                // when it is passed in through a FunctionElement reference.
                if (value != null && value.Atom is NameAtom)
                    mEntrySpotFunction = SetElement<Element>(/*SpotFunction-get/set*/ /*10.0*/ "SpotFunction", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement)
#pragma warning disable
                    mEntrySpotFunction = SetElement<FunctionElement>(/*SpotFunction-get/set*/ /*10.0*/ "SpotFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
#pragma warning restore
                else if (value != null)
                    mEntrySpotFunction = SetElement<Element>(/*SpotFunction-get/set*/ /*10.0*/ "SpotFunction", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntrySpotFunction = SetElement<Element>(/*SpotFunction-get/set*/ /*10.0*/ "SpotFunction", false, null, null);
            }
        }

        /// <summary>
        /// Get or set the AccurateScreens entry
        /// </summary>
        public System.Nullable<bool> EntryAccurateScreens
        {
            get { return GetBool(/*AccurateScreens-get/set*/ /*10.0*/ "AccurateScreens"); }
            set { SetBool(/*AccurateScreens-get/set*/ /*10.0*/ "AccurateScreens", value); }
        }

        /// <summary>
        /// Get or set the TransferFunction entry.
        /// </summary>
        public Element EntryTransferFunction
        {
            get
            {
                // Same lazy pattern as SpotFunction: the cache stays null until the entry resolves
                // to a value.
                if (mEntryTransferFunction == null)
                {
                    var atom = DictAtom[/*TransferFunction-get*/ /*10.0*/ "TransferFunction"];
                    var resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        if (resolved is NameAtom)
                        {
                            // A name such as Identity is wrapped around the unresolved atom as a
                            // plain Element.
                            mEntryTransferFunction = new Element(atom, Host);
                        }
                        else
                        {
#pragma warning disable
                            // Non-name values are treated as functions and typed by the autodetect
                            // factory.
                            mEntryTransferFunction = GetElement<FunctionElement>(/*TransferFunction-get*/ /*10.0*/ "TransferFunction", false, ElementFactories.AutodetectFactory);
#pragma warning restore
                        }
                    }
                }
                return mEntryTransferFunction;
            }
            set
            {
                // Mirrors the SpotFunction setter: name first, then FunctionElement, then any
                // other element, then null.
                if (value != null && value.Atom is NameAtom)
                    mEntryTransferFunction = SetElement<Element>(/*TransferFunction-get/set*/ /*10.0*/ "TransferFunction", false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement)
#pragma warning disable
                    mEntryTransferFunction = SetElement<FunctionElement>(/*TransferFunction-get/set*/ /*10.0*/ "TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
#pragma warning restore
                else if (value != null)
                    mEntryTransferFunction = SetElement<Element>(/*TransferFunction-get/set*/ /*10.0*/ "TransferFunction", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryTransferFunction = SetElement<Element>(/*TransferFunction-get/set*/ /*10.0*/ "TransferFunction", false, null, null);
            }
        }

        #endregion

        #region Internal
        /// <summary>
        /// Clear cached info
        /// </summary>
        public override void ClearCache()
        {
            // Base caches are cleared first, then the two wrappers here; without this, later reads
            // would keep returning wrappers built from the dictionary as it was before it changed.
            base.ClearCache();
            mEntrySpotFunction = null;
            mEntryTransferFunction = null;
        }

        /// <summary>
        /// Cached SpotFunction wrapper, filled by its getter and setter and cleared by ClearCache;
        /// hidden from debugger variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntrySpotFunction;
        /// <summary>
        /// Cached TransferFunction wrapper under the same rules as the SpotFunction cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryTransferFunction;
        #endregion
    }
}
