using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A Cal gray color space attributes element.
    /// Used to hold the attributes for a Cal gray color space.
    /// </summary>
    public class CalGrayColorSpaceAttributesElement : Element
    {
        /// <summary>
        /// Hold the WhitePoint element cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryWhitePoint = null;

        /// <summary>
        /// Hold the BlackPoint element cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBlackPoint = null;

        /// <summary>
        /// Create a new CalGrayColorSpaceAttributesElement element.
        /// </summary>
        public CalGrayColorSpaceAttributesElement() 
            : base() 
        { 
        }
        #region Standard Constructors

        /// <summary>
        /// Create a new element from a parsed Atom.
        /// </summary>
        /// <param name="host">The host document.</param>
        /// <param name="atom">The ParsedAtom.</param>
        /// <exception cref="Exception">if atom is not valid.</exception>
        /// <seealso cref="Element.Assign(Atom,IndirectObject)"/>
        public CalGrayColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the base assignment fails or the atom is not a dictionary, so a
            // constructed instance always wraps a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Create a new element from a Direct or Indirect object.
        /// </summary>
        /// <param name="obj">The Direct or Indirect object.</param>
        /// <exception cref="Exception">obj is not valid.</exception>
        /// <seealso cref="Element.Assign(IndirectObject)"/>
        public CalGrayColorSpaceAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Create a new element, to be contained by the specified ICVE.
        /// </summary>
        /// <remarks>
        /// By default, PDF elements are to be created as Indirect objects.
        /// However, some require to be Direct depending on their context -
        /// it may also be specified via an Options property in an element.
        /// </remarks>
        /// <param name="relation">The contained by element.</param>
        /// <param name="options">The create options.</param>
        public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves Indirect as the base class set it; only the explicit Indirect or
            // Direct options override it, and this must happen before Create so the new object is
            // made in the chosen form.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            Create(relation.Host);
        }
        #endregion

        /// <summary>
        /// Assign a parsed Atom.
        /// </summary>
        /// <param name="atom">The parsed Atom.</param>
        /// <param name="host">The host document.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base assignment runs first; the dictionary check only passes if it succeeded and
            // left an Atom to test.
            return (
                base.Assign(atom, host) &&
                Atom is DictAtom
            );
        }
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// WhitePoint is the only required entry here; BlackPoint and Gamma are optional and are
        /// only checked when present.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                am.bkh(-420746597), // WhitePoint
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; zero means the base does not know the entry,
            // so the entries of this dictionary are tried next.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;
            if (entry == am.bkh(-420746597)) // WhitePoint
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420746616)) // BlackPoint
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420772113)) // Gamma
                return PDFVersion.PDF10;
            // Unknown entries fall through with the base result, which is zero here.
            return ver;
        }
        #region Validation

        /// <summary>
        /// Perform validation on this Element.
        /// </summary>
        /// <param name="validation">The validation instance.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated again or at all,
                // and Finish is still called by the finally block.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after base validation so that reports made while checking the entries below
                // are tied to this element, and cleared in finally.
                ValidationContext = validation;
                validation.Start(am.bkh(-420746597)); // WhitePoint
                IList<double> a = EntryWhitePoint;
                if (a == null) validation.ReportMissingRequiredEntry();
                if (a != null)
                {
                    int numEntries = a.Count;
                    // A wrong count is reported but the values present are still checked, so a two
                    // element array also gets its values tested.
                    if (numEntries != 3)
                        validation.ReportIncorrectNumberOfEntries(3, numEntries);
                    try
                    {
                        // The cached array wrapper is given the context while its values are read,
                        // and the finally block clears it even if reading throws.
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for (int i = 0; i < numEntries; ++i)
                        {
                            double val = a[i];
                            // WhitePoint values must be strictly positive; zero is reported as
                            // well as negatives.
                            if (val <= 0)
                                validation.ReportIncorrectEntryValue(val.ToString());
                        }
                    }
                    finally
                    {
                        mEntryWhitePoint.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420746616)); // BlackPoint
                IList<double> b = EntryBlackPoint;
                if (b != null)
                {
                    int numEntries = b.Count;
                    if (numEntries != 3)
                        validation.ReportIncorrectNumberOfEntries(3, numEntries);
                    try
                    {
                        mEntryBlackPoint.ValidationContext = ValidationContext;
                        for (int i = 0; i < numEntries; ++i)
                        {
                            double val = b[i];
                            // BlackPoint values may be zero, only negatives are reported, unlike
                            // WhitePoint.
                            if (val < 0)
                                validation.ReportIncorrectEntryValue(val.ToString());
                        }
                    }
                    finally
                    {
                        mEntryBlackPoint.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420772113)); // Gamma
                double? gma = EntryGamma;
                // Gamma is optional, so an absent value (null) is not reported; a present value of
                // zero or less is.
                if (gma.GetValueOrDefault() <= 0 && gma != null)
                    validation.ReportIncorrectEntryValue(gma.ToString());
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
        #endregion

        #region Public Properties

        /// <summary>.
        /// This is a required validation conformance entry.
        /// </summary>
        /// <code> /WhitePoint[] </code>
        public IList<double> EntryWhitePoint
        {
            get
            {
                // The array wrapper is fetched once and cached; ClearCache drops it so the next
                // read reflects the underlying dictionary.
                if (mEntryWhitePoint == null)
                {
                    mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkh(-420746597), false, AtomicTypes.Numbers);
                }
                return mEntryWhitePoint;
            }
            set
            {
                // The setter stores whatever wrapper SetAtomicArrayElement returns, keeping the
                // cache in step with the written entry.
                mEntryWhitePoint = SetAtomicArrayElement<double>(am.bkh(-420746597), AtomicTypes.Numbers, mEntryWhitePoint, value);
            }
        }

        /// <summary>.
        /// </summary>
        /// <code> /BlackPoint[] </code>
        public IList<double> EntryBlackPoint
        {
            get
            {
                if (mEntryBlackPoint == null)
                {
                    mEntryBlackPoint = GetAtomicArrayElement<double>(am.bkh(-420746616), false, AtomicTypes.Numbers);
                }
                return mEntryBlackPoint;
            }
            set
            {
                mEntryBlackPoint = SetAtomicArrayElement<double>(am.bkh(-420746616), AtomicTypes.Numbers, mEntryBlackPoint, value);
            }
        }

        /// <summary>.
        /// </summary>
        /// <code> /Gamma </code>
        public double? EntryGamma
        {
            get
            {
                // Gamma is a single number and is read directly each time, so it has no cache
                // field.
                return GetReal(am.bkh(-420772113));
            }
            set
            {
                SetReal(am.bkh(-420772113), value);
            }
        }
        #endregion

        /// <summary>
        /// Clear cached values held within this element.
        /// </summary>
        /// <remarks>
        /// An Element will cache some property values for 
        /// performance. This method will clear these cached
        /// values if required.
        /// </remarks>
        public override void ClearCache()
        {
            // Both array caches are dropped; Gamma needs no reset because it is never cached.
            base.ClearCache();
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
        }
    }
}
