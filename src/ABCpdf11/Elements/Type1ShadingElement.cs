/*
 * Wraps a shading dictionary whose ShadingType must be 1, exposing Domain, Matrix and Function as
 * cached wrappers that are built on first read and reset by ClearCache. Validate checks each entry
 * in turn after calling validation.Start with its name: ShadingType must be 1, Domain must hold
 * four numbers and Matrix six when present, and Function is required, with each function in it
 * validated. While the array entries are read, their cached wrapper carries the current
 * ValidationContext, and a finally block removes it again.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Type 1 Shadings define varying colors blended over an area
    /// </summary>
    public class Type1ShadingElement : ShadingElement
    {
        #region Utility
        /// <summary>
        /// Construct empty element
        /// </summary>
        public Type1ShadingElement()
        {
        }

        /// <summary>
        /// Construct from atom
        /// </summary>
        /// <param name="atom">atom to use</param>
        /// <param name="host">object container</param>
        public Type1ShadingElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false Assign means the atom cannot serve as this element's dictionary, so the
            // constructor throws ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(Helpers.Resources.AssignException);
        }

        /// <summary>
        /// Construct from object whose direct description is suitable
        /// </summary>
        /// <param name="obj">object to use</param>
        public Type1ShadingElement(IndirectObject obj)
            : this()
        {
            // An object whose direct content cannot be assigned makes construction fail in the
            // same way.
            if (!Assign(obj))
                throw new ArgumentException(Helpers.Resources.AssignException);
        }

        /// <summary>
        /// Construct from host
        /// </summary>
        /// <param name="relation">relation to use</param>
        /// <param name="options">indirection options</param>
        public Type1ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves Indirect as the parameterless constructor left it; only Indirect and
            // Direct override it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Creation happens in the relation's host, so a null relation throws here.
            Create(relation.Host);
        }

        /// <summary>
        /// Return a copy of the Type1Shading
        /// </summary>
        /// <returns>A copy of the Type1Shading</returns>
        public override object Clone()
        {
            // The copy keeps the current Indirect setting.
            return Element.Clone(this, Indirect);
        }

        /// <inheritdoc/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These two names are appended after the base's required entries.
            entries.AddRange(new string[]
            { 
                /*ShadingType-required fields*/ /*10.0*/ "ShadingType", /*Function-required fields*/ /*10.0*/ "Function"
            });
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retVal = base.GetEntryVersion(entry);
            // A base version above PDF10 is returned unchanged; the four listed entries otherwise
            // resolve to PDF10.
            if (retVal != PDFVersion.PDF10) return retVal;
            switch (entry)
            {
                case /*ShadingType-added field*/ /*10.0*/ "ShadingType": return PDFVersion.PDF10;
                case /*Domain-added field*/ /*10.0*/ "Domain": return PDFVersion.PDF10;
                case /*Matrix-added field*/ /*10.0*/ "Matrix": return PDFVersion.PDF10;
                case /*Function-added field*/ /*10.0*/ "Function": return PDFVersion.PDF10;
            };
            return retVal;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still passes through finally, so Finish always pairs with
                // this Start.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                /*ShadingType*/ /*Type10*/ validation.Start("ShadingType");
                /*Get-constant*/ /*Type10*/
                System.Nullable<int> newVal0 = EntryShadingType;
                if (newVal0 == null)
                    validation.ReportMissingRequiredEntry();
                // ShadingType is required and must equal 1; for example a value of 2 is reported
                // as the text "2".
                if (newVal0 != null && /*ExpType-constant*/ /*Type10*/ newVal0.GetValueOrDefault() != 1)
                {
                    validation.ReportIncorrectEntryValue(newVal0.ToString());
                }
                /*Domain*/ /*Real4*/ validation.Start("Domain");
                /*Get-constant*/ /*CompleteReal4*/
                System.Collections.Generic.IList<double> newVal1 = EntryDomain;
                if (newVal1 != null)
                {
                    int length1 = newVal1.Count;
                    // Domain is optional, but a present array must hold exactly four numbers; an
                    // array of two reports the expected count 4 against the actual 2.
                    if (length1 != /*Value1-constant*/ /*CompleteReal4*/ 4)
                        validation.ReportIncorrectNumberOfEntries(4, length1);
                    try
                    {
                        // The getter has just filled mEntryDomain, so the field is non-null
                        // whenever newVal1 is; the context is attached only while components are
                        // read.
                        mEntryDomain.ValidationContext = ValidationContext;
                        for (int i1 = 0; i1 < length1; i1++)
                        {
                            var comp1 = newVal1[i1];
                        }
                    }
                    finally
                    {
                        // Cleared in finally so the array does not keep this validation context
                        // after the loop, even if a read throws.
                        mEntryDomain.ValidationContext = null;
                    }
                }
                /*Matrix*/ /*Real6*/ validation.Start("Matrix");
                /*Get-constant*/ /*CompleteReal6*/
                System.Collections.Generic.IList<double> newVal2 = EntryMatrix;
                if (newVal2 != null)
                {
                    int length2 = newVal2.Count;
                    // When present, Matrix must hold exactly six numbers; a five-number array
                    // reports 6 against 5.
                    if (length2 != /*Value1-constant*/ /*CompleteReal6*/ 6)
                        validation.ReportIncorrectNumberOfEntries(6, length2);
                    try
                    {
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (int i2 = 0; i2 < length2; i2++)
                        {
                            var comp2 = newVal2[i2];
                        }
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }
                /*Function*/ /*Function10*/ validation.Start("Function");
                /*Get-constant*/ /*Function10*/
                var newVal3 = EntryFunction;
                // Function is required, so only a missing entry is reported here; an empty array
                // has a count of zero, validates no functions and raises no report.
                if (newVal3 == null)
                    validation.ReportMissingRequiredEntry();
                if (newVal3 != null)
                {
                    int length3 = newVal3.Count;
                    try
                    {
                        mEntryFunction.ValidationContext = ValidationContext;
                        for (int i3 = 0; i3 < length3; i3++)
                        {
                            var comp3 = newVal3[i3];
                            // Null components are skipped; each non-null function runs its own
                            // validation under the array's context.
                            if (comp3 != null)
                                comp3.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryFunction.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any entry is recorded against this element and does not
                // propagate.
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
        /// Get or set the Domain entry.
        /// </summary>
        public IList<double> EntryDomain
        {
            get
            {
                // The wrapper is built once and reused until ClearCache or the setter replaces it.
                if (mEntryDomain == null)
                {
#pragma warning disable
                    mEntryDomain = GetAtomicArrayElement<double>(/*Domain-get*/ /*10.0*/ "Domain", false, AtomicTypes.Numbers);
#pragma warning restore
                }
                return mEntryDomain;
            }
            // The current cached wrapper is handed to SetAtomicArrayElement along with the new
            // value, and the cache takes its result.
            set { mEntryDomain = SetAtomicArrayElement<double>(/*Domain-get/set*/ /*10.0*/ "Domain", AtomicTypes.Numbers, mEntryDomain, value); }
        }

        /// <summary>
        /// Get or set the Matrix entry.
        /// </summary>
        public IList<double> EntryMatrix
        {
            get
            {
                if (mEntryMatrix == null)
                {
#pragma warning disable
                    // Built lazily like Domain, as an array of numbers.
                    mEntryMatrix = GetAtomicArrayElement<double>(/*Matrix-get*/ /*10.0*/ "Matrix", false, AtomicTypes.Numbers);
#pragma warning restore
                }
                return mEntryMatrix;
            }
            set { mEntryMatrix = SetAtomicArrayElement<double>(/*Matrix-get/set*/ /*10.0*/ "Matrix", AtomicTypes.Numbers, mEntryMatrix, value); }
        }

        /// <summary>
        /// Get or set the Function entry
        /// </summary>
        public ArrayElement<FunctionElement> EntryFunction
        {
            get
            {
                if (mEntryFunction == null)
                {
                    // The autodetect factory picks the concrete function type for each item in the
                    // Function array.
                    mEntryFunction = GetArrayElement<FunctionElement>(/*Function-get*/ /*10.0*/ "Function", false, true, false, ElementFactories.AutodetectFactory);
                }
                return mEntryFunction;
            }
            // The cache is replaced by the array SetArrayElement returns.
            set { mEntryFunction = SetArrayElement<FunctionElement>(/*Function-get/set*/ /*10.0*/ "Function", false, true, false, ElementFactories.AutodetectFactory, value); }
        }

        #endregion

        #region Internal
        /// <summary>
        /// Clear cached info
        /// </summary>
        public override void ClearCache()
        {
            // Base caches first, then the three wrappers here, so the next getter call rebuilds
            // each one from the dictionary.
            base.ClearCache();
            mEntryDomain = null;
            mEntryMatrix = null;
            mEntryFunction = null;
        }

        /// <summary>
        /// Cached Domain wrapper; Validate sets and clears its ValidationContext, and it is hidden
        /// from debugger variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDomain;

        /// <summary>
        /// Cached Matrix wrapper, handled the same way as Domain.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix;

        /// <summary>
        /// Cached Function array wrapper, filled lazily and reset by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;
        #endregion
    }
}
