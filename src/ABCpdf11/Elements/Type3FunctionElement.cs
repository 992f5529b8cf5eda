/*
 * Wraps a PDF function dictionary of function type 3, which combines an array of sub-functions
 * with numeric bounds and encode arrays. The three array properties fetch their entries once
 * through the base class helpers and cache them until ClearCache. GetRequiredEntries and
 * GetEntryVersion tell the base class about the four keys this type adds. Validate checks that the
 * type number is 3 and that all three arrays exist, then validates each non-null sub-function in
 * turn. Unlike the font element, the parameterless constructor leaves Indirect at its inherited
 * default.
 */
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf11.Elements
{
    public class Type3FunctionElement : FunctionElement
    {
        /// <summary>
        /// Cached sub-function array. During Validate it holds ValidationContext while its items
        /// are read and validated.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunctions;

        /// <summary>
        /// Cached numeric arrays for the bounds and encode entries, filled lazily by their getters
        /// and cleared by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBounds;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryEncode;

        /// <summary>
        /// Does not set Indirect, so Default creation keeps whatever the base class chose.
        /// </summary>
        public Type3FunctionElement()
        {
        }

        /// <summary>
        /// Binds to an existing atom and throws ArgumentException if Assign rejects it.
        /// </summary>
        public Type3FunctionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public Type3FunctionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Indirect changes only for the Indirect and Direct options. relation must be non-null,
        /// since its Host decides where the function is created.
        /// </summary>
        public Type3FunctionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone<Type3FunctionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Adds the function-type key and the keys of the three arrays to the base list.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{am.bkh(-420793201), am.bkh(-420786733), am.bkh(-420795521), am.bkh(-420787266)});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-default base answer takes precedence. Otherwise all four keys this class adds
            // map to PDF10, and unknown keys give default(PDFVersion).
            var version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion))
            {
                return version;
            }

            if (entry == am.bkh(-420793201))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420786733))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420795521))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420787266))
            {
                version = PDFVersion.PDF10;
            }

            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // A declined Start returns early, yet finally still clears ValidationContext and
                // calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                ValidationContext = validation;
                ArrayElement<FunctionElement> functions;
                IList<double> bounds;
                IList<double> encode;
                validation.Start(am.bkh(-420793201));
                var entryFunctionType = EntryFunctionType;
                if (!entryFunctionType.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }

                // The value check runs only on a present entry. A FunctionType of 2 reports the
                // text "2" as the incorrect value.
                if (entryFunctionType.HasValue && entryFunctionType.GetValueOrDefault() != 3)
                {
                    validation.ReportIncorrectEntryValue(entryFunctionType.ToString());
                }

                validation.Start(am.bkh(-420786733));
                functions = EntryFunctions;
                if (functions == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                // functions is the cached mEntryFunctions returned by the getter, so the field is
                // non-null inside the try.
                if (functions != null)
                {
                    int count = functions.Count;
                    try
                    {
                        mEntryFunctions.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = functions[i];
                            // Null items are skipped. Each present sub-function is validated with
                            // the same validation object.
                            if (item != null)
                            {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        // Cleared even when an item's validation throws, before the outer catch
                        // reports the exception.
                        mEntryFunctions.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420795521));
                bounds = EntryBounds;
                if (bounds == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (bounds != null)
                {
                    // No length rule is checked for bounds or encode. Reading each item with the
                    // array's ValidationContext set is the whole check.
                    int count = bounds.Count;
                    try
                    {
                        mEntryBounds.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = bounds[i];
                        }
                    }
                    finally
                    {
                        mEntryBounds.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420787266));
                encode = EntryEncode;
                if (encode == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (encode != null)
                {
                    int count = encode.Count;
                    try
                    {
                        mEntryEncode.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = encode[i];
                        }
                    }
                    finally
                    {
                        mEntryEncode.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any check are reported against this function instead of
                // propagating.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Lazy cached getter whose items come from the autodetecting factory. A null result is not
        /// cached, so an absent entry is looked up again on each read.
        /// </summary>
        public ArrayElement<FunctionElement> EntryFunctions
        {
            get
            {
                if (mEntryFunctions == null)
                {
                    mEntryFunctions = GetArrayElement<FunctionElement>(am.bkh(-420786733), false, false, false, ElementFactories.AutodetectFactory);
                }

                return mEntryFunctions;
            }

            set {
                mEntryFunctions = SetArrayElement<FunctionElement>(am.bkh(-420786733), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Numeric-only atomic array, cached like the others. The setter hands the old cache to
        /// SetAtomicArrayElement and keeps what it returns.
        /// </summary>
        public IList<double> EntryBounds
        {
            get
            {
                if (mEntryBounds == null)
                {
                    mEntryBounds = GetAtomicArrayElement<double>(am.bkh(-420795521), false, AtomicTypes.Numbers);
                }

                return mEntryBounds;
            }

            set {
                mEntryBounds = SetAtomicArrayElement<double>(am.bkh(-420795521), AtomicTypes.Numbers, mEntryBounds, value);
            }
        }

        public IList<double> EntryEncode
        {
            get
            {
                if (mEntryEncode == null)
                {
                    mEntryEncode = GetAtomicArrayElement<double>(am.bkh(-420787266), false, AtomicTypes.Numbers);
                }

                return mEntryEncode;
            }

            set {
                mEntryEncode = SetAtomicArrayElement<double>(am.bkh(-420787266), AtomicTypes.Numbers, mEntryEncode, value);
            }
        }

        /// <summary>
        /// Resets the three caches after the base cache, so later reads rebuild them from the
        /// dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryFunctions = null;
            mEntryBounds = null;
            mEntryEncode = null;
        }
    }
}
