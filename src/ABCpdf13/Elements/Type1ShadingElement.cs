/*
 * Wraps a shading dictionary and checks it as shading type 1. Domain and matrix are number arrays,
 * and the function entry is an array of FunctionElement. Each is cached in a field that its getter
 * fills on first use and ClearCache resets. Validate checks the type value, the lengths of the two
 * number arrays and each function, setting a cached wrapper's ValidationContext while that
 * wrapper's items are read.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Provides structural support to work with PDF's Type1 shading
    /// dictionaries.
    /// </summary>
    public class Type1ShadingElement : ShadingElement
    {
        /// <summary>
        /// Lazily filled caches for the three array properties; Validate uses each one just after
        /// its getter has filled it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDomain;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;

        public Type1ShadingElement()
        {
        }

        public Type1ShadingElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign rejects the atom, so no half-built element is returned.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        public Type1ShadingElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        public Type1ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the Indirect value already in place; only Indirect or Direct overrides
            // it before Create.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override object Clone()
        {
            // Copies through the shared generic helper, passing this element's Indirect setting.
            return Element.Clone<Type1ShadingElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only two keys are required, the one EntryShadingType is checked under and the
            // function key; domain and matrix are optional.
            entries.AddRange(new string[] { am.bkh(-420793120), am.bkh(-420786761) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base answer wins when it is non-default; otherwise four keys map to PDF10 and
            // every other key returns default.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion))
                return version;
            if (entry == am.bkh(-420793120)
                || entry == am.bkh(-420795434)
                || entry == am.bkh(-420760978)
                || entry == am.bkh(-420786761))
                version = PDFVersion.PDF10;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420793120));
                int? shadingType = EntryShadingType;
                // A missing type is reported as missing, and any value other than 1, such as 2, is
                // reported as "2".
                if (!shadingType.HasValue)
                    validation.ReportMissingRequiredEntry();
                else if (shadingType.Value != 1)
                    validation.ReportIncorrectEntryValue(shadingType.ToString());

                validation.Start(am.bkh(-420795434));
                IList<double> domain = EntryDomain;
                if (domain != null)
                {
                    int count = domain.Count;
                    // An absent domain passes; a present one must hold four numbers, so three
                    // gives a report of 4 and 3, and every item is still read.
                    if (count != 4)
                        validation.ReportIncorrectNumberOfEntries(4, count);
                    try
                    {
                        // The cached wrapper gets the context so each item read can report, and
                        // finally clears it even when a read throws.
                        mEntryDomain.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                            _ = domain[index];
                    }
                    finally
                    {
                        mEntryDomain.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420760978));
                IList<double> matrix = EntryMatrix;
                if (matrix != null)
                {
                    int count = matrix.Count;
                    // Same rule as the domain, but with six numbers expected.
                    if (count != 6)
                        validation.ReportIncorrectNumberOfEntries(6, count);
                    try
                    {
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                            _ = matrix[index];
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420786761));
                ArrayElement<FunctionElement> functions = EntryFunction;
                if (functions == null)
                {
                    // A missing function array is reported; inside a present array, null items are
                    // skipped and the rest are validated in order.
                    validation.ReportMissingRequiredEntry();
                }
                else
                {
                    int count = functions.Count;
                    try
                    {
                        // mEntryFunction was just filled by the EntryFunction getter, and its
                        // context is cleared in finally.
                        mEntryFunction.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            FunctionElement function = functions[index];
                            if (function != null)
                                function.Validate(validation);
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
                // Any exception is reported against this shading instead of reaching the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                // Runs even after the early return, so every Start on this element is matched by a
                // Finish.
                validation.Finish(this);
            }
        }

        public IList<double> EntryDomain
        {
            get
            {
                // Only numbers are accepted; the wrapper is cached so Validate can set its
                // context.
                if (mEntryDomain == null)
                    mEntryDomain = GetAtomicArrayElement<double>(am.bkh(-420795434), false, AtomicTypes.Numbers);
                return mEntryDomain;
            }
            set { mEntryDomain = SetAtomicArrayElement<double>(am.bkh(-420795434), AtomicTypes.Numbers, mEntryDomain, value); }
        }

        public IList<double> EntryMatrix
        {
            get
            {
                if (mEntryMatrix == null)
                    mEntryMatrix = GetAtomicArrayElement<double>(am.bkh(-420760978), false, AtomicTypes.Numbers);
                return mEntryMatrix;
            }
            // Passes the current cached wrapper, which is null when the getter has not yet run.
            set { mEntryMatrix = SetAtomicArrayElement<double>(am.bkh(-420760978), AtomicTypes.Numbers, mEntryMatrix, value); }
        }

        public ArrayElement<FunctionElement> EntryFunction
        {
            get
            {
                // Items are built through the autodetecting factory, and the array wrapper is
                // cached after the first read that finds it.
                if (mEntryFunction == null)
                    mEntryFunction = GetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory);
                return mEntryFunction;
            }
            // The cache takes whatever SetArrayElement returns for the stored array.
            set { mEntryFunction = SetArrayElement<FunctionElement>(am.bkh(-420786761), false, true, false, ElementFactories.AutodetectFactory, value); }
        }

        public override void ClearCache()
        {
            // All three caches are cleared after the base cache, so later reads rebuild them.
            base.ClearCache();
            mEntryDomain = null;
            mEntryMatrix = null;
            mEntryFunction = null;
        }
    }
}
