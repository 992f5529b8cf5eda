using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A Cal RGB color space attributes element.
    /// Used to hold the attributes for a Cal rgb color space.
    /// </summary>
    public class CalRGBColorSpaceAttributesElement : Element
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
        /// Hold the Gamma element cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryGamma = null;

        /// <summary>
        /// Hold the Matrix element cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix = null;

        /// <summary>
        /// Create a new CalRGBColorSpaceAttributesElement element.
        /// </summary>
        public CalRGBColorSpaceAttributesElement() 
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
        public CalRGBColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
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
        public CalRGBColorSpaceAttributesElement(IndirectObject obj) : this()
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
        public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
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
            return (
                base.Assign(atom, host) &&
                Atom is DictAtom
            );
        }
        /// <summary>
        /// Clone keeps the current Indirect setting, so a direct dictionary is copied as a direct
        /// one.
        /// </summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only WhitePoint is required; BlackPoint, Gamma and Matrix are optional.
            entries.AddRange(new string[] {
                am.bkh(-420746597), // WhitePoint
            });
        }

        /// <summary>
        /// A version known to the base class wins; otherwise each listed entry needs PDF 1.0, and
        /// unknown entries return zero.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;
            if (entry == am.bkh(-420746597)) // WhitePoint
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420746616)) // BlackPoint
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420772113)) // Gamma
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420760978)) // Matrix
                return PDFVersion.PDF10;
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
                // Start returns false when this element should be skipped, and Finish is still
                // called by the finally block.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420746597)); // WhitePoint
                IList<double> a = EntryWhitePoint;
                if (a == null) validation.ReportMissingRequiredEntry();
                if (a != null)
                {
                    int numEntries = a.Count;
                    // A wrong count is reported, but every value present is still checked.
                    if (numEntries != 3)
                        validation.ReportIncorrectNumberOfEntries(3, numEntries);
                    try
                    {
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for (int i = 0; i < numEntries; ++i)
                        {
                            double val = a[i];
                            // WhitePoint values must be strictly positive, so zero is reported.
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
                            // BlackPoint allows zero; only negatives are reported.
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
                // Unlike CalGray, Gamma here is an array of three numbers, one per component.
                IList<double> c = EntryGamma;
                if (c != null)
                {
                    int numEntries = c.Count;
                    if (numEntries != 3)
                        validation.ReportIncorrectNumberOfEntries(3, numEntries);
                    try
                    {
                        mEntryGamma.ValidationContext = ValidationContext;
                        // Gamma values are read but no range is checked; reading them still lets
                        // conversion errors be reported under this context.
                        for (int i = 0; i < numEntries; ++i)
                        {
                            double val = c[i];
                        }
                    }
                    finally
                    {
                        mEntryGamma.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420760978)); // Matrix
                IList<double> d = EntryMatrix;
                if (d != null)
                {
                    int numEntries = d.Count;
                    // Matrix must hold nine numbers, a three by three matrix; for example eight
                    // values report (9, 8).
                    if (numEntries != 9)
                        validation.ReportIncorrectNumberOfEntries(9, numEntries);
                    try
                    {
                        mEntryMatrix.ValidationContext = ValidationContext;
                        // Matrix values are read but only their count is checked.
                        for (int i = 0; i < numEntries; ++i)
                        {
                            double val = d[i];
                        }
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during validation is reported against this element rather than
                // escaping to the caller.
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
                // Each array wrapper is created on first read and cached until ClearCache.
                if (mEntryWhitePoint == null)
                {
                    mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkh(-420746597), false, AtomicTypes.Numbers);
                }
                return mEntryWhitePoint;
            }
            set
            {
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
        /// <code> /Gamma[] </code>
        public IList<double> EntryGamma
        {
            get
            {
                if (mEntryGamma == null)
                {
                    mEntryGamma = GetAtomicArrayElement<double>(am.bkh(-420772113), false, AtomicTypes.Numbers);
                }
                return mEntryGamma;
            }
            set
            {
                mEntryGamma = SetAtomicArrayElement<double>(am.bkh(-420772113), AtomicTypes.Numbers, mEntryGamma, value);
            }
        }

        /// <summary>.
        /// </summary>
        /// <code> /Matrix[] </code>
        public IList<double> EntryMatrix
        {
            get
            {
                if (mEntryMatrix == null)
                {
                    mEntryMatrix = GetAtomicArrayElement<double>(am.bkh(-420760978), false, AtomicTypes.Numbers);
                }
                return mEntryMatrix;
            }
            set
            {
                mEntryMatrix = SetAtomicArrayElement<double>(am.bkh(-420760978), AtomicTypes.Numbers, mEntryMatrix, value);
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
            // All four array caches are dropped so the next read rebuilds them from the
            // dictionary.
            base.ClearCache();
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
            mEntryGamma = null;
            mEntryMatrix = null;
        }
    }
}
