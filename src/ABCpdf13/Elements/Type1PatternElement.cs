/*
 * Wraps a tiling pattern that must be backed by a stream object: Create builds a new StreamObject,
 * and Assign rejects any other kind of object. Numeric entries go through the base typed getters.
 * The bounding box, resources and matrix are cached as elements in three fields, which ClearCache
 * resets. Validate checks the stream first and then each key in turn. GetEntryVersion asks the
 * base class, then the stream, and only then its own list.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Provides structural support to work with PDF's Type1 pattern streams.
    /// </summary>
    public class Type1PatternElement : PatternElement
    {
        /// <summary>
        /// Lazily filled caches for EntryBBox, EntryResources and EntryMatrix; Validate relies on
        /// mEntryMatrix having just been filled by the EntryMatrix getter.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix;

        public Type1PatternElement()
        {
            // Patterns start as indirect; only the relation constructor's Direct option turns this
            // off.
            Indirect = true;
        }

        public Type1PatternElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign fails, which here includes an atom whose object is not a stream.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        public Type1PatternElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With Default, Indirect stays true from the parameterless constructor; Direct sets it
            // to false before Create runs.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        protected override void Create(IndirectObject host)
        {
            // Replaces the base creation with a fresh stream in the host's soup, so new patterns
            // pass the stream test in Assign.
            Assign(new StreamObject(host.Soup));
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Succeeds only when the base Assign succeeds and the resulting Object is a
            // StreamObject; the && skips the type test when the base fails.
            return base.Assign(atom, host) && Object is StreamObject;
        }

        public override object Clone()
        {
            return Element.Clone<Type1PatternElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Seven required keys: those behind the pattern, paint and tiling types, the bounding
            // box, both steps and the resources; the matrix key stays optional.
            entries.AddRange(new string[] { am.bkh(-420793102), am.bkh(-420787090), am.bkh(-420787106), am.bkh(-420760973), am.bkh(-420787121), am.bkh(-420786757), am.bkh(-420760626) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // Precedence is the base class, then the stream element, then this list, and the first
            // non-default answer is returned. Eight keys map to PDF10; every other key gets
            // default.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion))
                return version;
            StreamElement stream = this.StreamElement;
            if (stream != null)
            {
                version = stream.GetEntryVersion(entry);
                if (version != default(PDFVersion))
                    return version;
            }
            if (entry == am.bkh(-420793102)
                || entry == am.bkh(-420787090)
                || entry == am.bkh(-420787106)
                || entry == am.bkh(-420760973)
                || entry == am.bkh(-420787121)
                || entry == am.bkh(-420786757)
                || entry == am.bkh(-420760626)
                || entry == am.bkh(-420760978))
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

                // The stream is validated first, and a missing stream is reported before any key
                // is opened.
                StreamElement stream = this.StreamElement;
                if (stream != null)
                    stream.Validate(validation);
                if (stream == null)
                    validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420793102));
                int? patternType = EntryPatternType;
                // Only 1 passes; a value such as 2 is reported as "2".
                if (!patternType.HasValue)
                    validation.ReportMissingRequiredEntry();
                else if (patternType.Value != 1)
                    validation.ReportIncorrectEntryValue(patternType.ToString());

                validation.Start(am.bkh(-420787090));
                // Paint and tiling types are only checked for presence.
                if (!EntryPaintType.HasValue)
                    validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420787106));
                if (!EntryTilingType.HasValue)
                    validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420760973));
                RectangleElement bbox = EntryBBox;
                // A present box is validated further as a rectangle element.
                if (bbox == null)
                    validation.ReportMissingRequiredEntry();
                else
                    bbox.Validate(validation);

                validation.Start(am.bkh(-420787121));
                if (!EntryXStep.HasValue)
                    validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420786757));
                double? yStep = EntryYStep;
                if (!yStep.HasValue)
                    validation.ReportMissingRequiredEntry();
                // The comparison is lifted, so a null step gives false and a missing value gets
                // only the missing report; a present value of 0 or less, such as -10, is reported
                // as "-10".
                if (yStep <= 0d)
                    validation.ReportIncorrectEntryValue(yStep.ToString());

                validation.Start(am.bkh(-420760626));
                ResourceElement resources = EntryResources;
                if (resources == null)
                    validation.ReportMissingRequiredEntry();
                else
                    resources.Validate(validation);

                validation.Start(am.bkh(-420760978));
                IList<double> matrix = EntryMatrix;
                if (matrix != null)
                {
                    int count = matrix.Count;
                    // A wrong length is reported with the expected and actual counts, for example
                    // 6 and 4, but every present item is still read.
                    if (count != 6)
                        validation.ReportIncorrectNumberOfEntries(6, count);
                    try
                    {
                        // Giving the cached wrapper the context lets each item read report bad
                        // values; finally clears it even when a read throws.
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                            _ = matrix[index];
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public StreamElement StreamElement
        {
            // Fetched on every access and never cached.
            get { return GetStreamElement(); }
        }

        public int? EntryPatternType
        {
            get { return GetNum(am.bkh(-420793102)); }
            set { SetNum(am.bkh(-420793102), value); }
        }

        public int? EntryPaintType
        {
            get { return GetNum(am.bkh(-420787090)); }
            set { SetNum(am.bkh(-420787090), value); }
        }

        public int? EntryTilingType
        {
            get { return GetNum(am.bkh(-420787106)); }
            set { SetNum(am.bkh(-420787106), value); }
        }

        public RectangleElement EntryBBox
        {
            get
            {
                // Cached once a read returns a box; with no entry, each call reads again.
                if (mEntryBBox == null)
                    mEntryBBox = GetElement<RectangleElement>(am.bkh(-420760973), false, null);
                return mEntryBBox;
            }
            // The cache takes whatever SetElement returns, so it matches the stored entry.
            set { mEntryBBox = SetElement<RectangleElement>(am.bkh(-420760973), false, null, value); }
        }

        public double? EntryXStep
        {
            get { return GetReal(am.bkh(-420787121)); }
            set { SetReal(am.bkh(-420787121), value); }
        }

        public double? EntryYStep
        {
            get { return GetReal(am.bkh(-420786757)); }
            set { SetReal(am.bkh(-420786757), value); }
        }

        public ResourceElement EntryResources
        {
            get
            {
                // Same caching rule as the bounding box, applied to the resources.
                if (mEntryResources == null)
                    mEntryResources = GetElement<ResourceElement>(am.bkh(-420760626), false, null);
                return mEntryResources;
            }
            set { mEntryResources = SetElement<ResourceElement>(am.bkh(-420760626), false, null, value); }
        }

        public IList<double> EntryMatrix
        {
            get
            {
                // Only numbers are accepted, and the wrapper is cached so Validate can set its
                // context.
                if (mEntryMatrix == null)
                    mEntryMatrix = GetAtomicArrayElement<double>(am.bkh(-420760978), false, AtomicTypes.Numbers);
                return mEntryMatrix;
            }
            // Passes the current cached wrapper, which is null when the getter has not yet run.
            set { mEntryMatrix = SetAtomicArrayElement<double>(am.bkh(-420760978), AtomicTypes.Numbers, mEntryMatrix, value); }
        }

        public override void ClearCache()
        {
            // All three caches are cleared, so later reads rebuild them from the dictionary.
            base.ClearCache();
            mEntryBBox = null;
            mEntryResources = null;
            mEntryMatrix = null;
        }
    }
}
