/*
 * Wraps a PDF shading dictionary of shading type 3, with a coordinate array, an optional domain, a
 * function array and an optional array of extend flags. Array entries are fetched lazily through
 * the base class helpers, cached in protected fields and dropped by ClearCache. Validate requires
 * type number 3 and the coordinates and function entries. It also checks lengths: six coordinates,
 * plus two values each for domain and extend when they are present. GetRequiredEntries lists only
 * the three required keys, while GetEntryVersion also knows the two optional ones.
 */
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf11.Elements
{
    public class Type3ShadingElement : ShadingElement
    {
        /// <summary>
        /// Cached coordinate numbers; Validate expects exactly six.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCoords;

        /// <summary>
        /// Cached domain array, optional in Validate but length-checked when present.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDomain;

        /// <summary>
        /// Cached function array; Validate validates each non-null item.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;

        /// <summary>
        /// Cached flags, the only array in this class restricted to boolean atoms.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<bool> mEntryExtend;

        /// <summary>
        /// Leaves Indirect at the base default; only the Indirect or Direct creation options change
        /// it.
        /// </summary>
        public Type3ShadingElement()
        {
        }

        /// <summary>
        /// Throws ArgumentException when Assign cannot bind the atom within its host.
        /// </summary>
        public Type3ShadingElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public Type3ShadingElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// relation must be non-null, because the new shading is created in relation's Host.
        /// </summary>
        public Type3ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            return Element.Clone<Type3ShadingElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Adds the shading type, coordinates and function keys. The domain and extend keys are
            // not listed, matching Validate, which never reports them missing.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{am.bkh(-420793120), am.bkh(-420786796), am.bkh(-420786761)});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // Covers five keys, all PDF10, including the optional domain and extend keys. A
            // non-default base answer takes precedence.
            var version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion))
            {
                return version;
            }

            if (entry == am.bkh(-420793120))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420786796))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420795434))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420786761))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420786815))
            {
                version = PDFVersion.PDF10;
            }

            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return on a declined Start still runs the finally block, so Finish is
                // called.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                ValidationContext = validation;
                IList<double> coords;
                ArrayElement<FunctionElement> functions;
                IList<double> domain;
                IList<bool> extend;
                validation.Start(am.bkh(-420793120));
                var entryShadingType = EntryShadingType;
                if (!entryShadingType.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }

                // Checked only when present. A ShadingType of 2 is reported as the text "2".
                if (entryShadingType.HasValue && entryShadingType.GetValueOrDefault() != 3)
                {
                    validation.ReportIncorrectEntryValue(entryShadingType.ToString());
                }

                validation.Start(am.bkh(-420786796));
                coords = EntryCoords;
                if (coords == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (coords != null)
                {
                    int count = coords.Count;
                    // Wrong counts are reported, but every item is still read. Five coordinates
                    // report (6, 5) and then read items 0 to 4.
                    if (count != 6)
                    {
                        validation.ReportIncorrectNumberOfEntries(6, count);
                    }

                    try
                    {
                        mEntryCoords.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = coords[i];
                        }
                    }
                    finally
                    {
                        mEntryCoords.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420795434));
                domain = EntryDomain;
                // A missing domain is not reported, but a present domain must hold exactly two
                // numbers.
                if (domain != null)
                {
                    int count = domain.Count;
                    if (count != 2)
                    {
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    }

                    try
                    {
                        mEntryDomain.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = domain[i];
                        }
                    }
                    finally
                    {
                        mEntryDomain.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420786761));
                functions = EntryFunction;
                if (functions == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (functions != null)
                {
                    int count = functions.Count;
                    try
                    {
                        mEntryFunction.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = functions[i];
                            // Null items are skipped. Each present function is validated with the
                            // same validation object.
                            if (item != null)
                            {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryFunction.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420786815));
                extend = EntryExtend;
                // Optional like the domain. Three flags would report (2, 3), and all three would
                // still be read.
                if (extend != null)
                {
                    int count = extend.Count;
                    if (count != 2)
                    {
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    }

                    try
                    {
                        mEntryExtend.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = extend[i];
                        }
                    }
                    finally
                    {
                        // Cleared in finally, so an exception while reading an item leaves no
                        // validation attached to the cached array.
                        mEntryExtend.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported against this shading, and finally still clears the
                // context and calls Finish.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public IList<double> EntryCoords
        {
            get
            {
                if (mEntryCoords == null)
                {
                    mEntryCoords = GetAtomicArrayElement<double>(am.bkh(-420786796), false, AtomicTypes.Numbers);
                }

                return mEntryCoords;
            }

            set {
                mEntryCoords = SetAtomicArrayElement<double>(am.bkh(-420786796), AtomicTypes.Numbers, mEntryCoords, value);
            }
        }

        public IList<double> EntryDomain
        {
            get
            {
                if (mEntryDomain == null)
                {
                    mEntryDomain = GetAtomicArrayElement<double>(am.bkh(-420795434), false, AtomicTypes.Numbers);
                }

                return mEntryDomain;
            }

            set {
                mEntryDomain = SetAtomicArrayElement<double>(am.bkh(-420795434), AtomicTypes.Numbers, mEntryDomain, value);
            }
        }

        /// <summary>
        /// Built through the autodetecting factory and cached. It passes true as the third flag,
        /// where the type 3 function element's EntryFunctions passes false.
        /// </summary>
        public ArrayElement<FunctionElement> EntryFunction
        {
            get
            {
                if (mEntryFunction == null)
                {
                    mEntryFunction = GetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory);
                }

                return mEntryFunction;
            }

            set {
                mEntryFunction = SetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Boolean atomic array, cached like the numeric ones. A null getter result is not cached,
        /// so an absent entry is looked up again on each read.
        /// </summary>
        public IList<bool> EntryExtend
        {
            get
            {
                if (mEntryExtend == null)
                {
                    mEntryExtend = GetAtomicArrayElement<bool>(am.bkh(-420786815), false, AtomicTypes.Booleans);
                }

                return mEntryExtend;
            }

            set {
                mEntryExtend = SetAtomicArrayElement<bool>(am.bkh(-420786815), AtomicTypes.Booleans, mEntryExtend, value);
            }
        }

        /// <summary>
        /// Resets all four caches after the base cache, so the next read of each property fetches
        /// it again.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryCoords = null;
            mEntryDomain = null;
            mEntryFunction = null;
            mEntryExtend = null;
        }
    }
}
