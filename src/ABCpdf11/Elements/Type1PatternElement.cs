using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Type 1 Patterns describe tiling patterns that are replicated to fill areas
    /// </summary>
    public class Type1PatternElement : PatternElement
    {
        #region Utility
        /// <summary>
        /// Construct reference
        /// </summary>
        public Type1PatternElement()
        {
            // Tiling patterns default to indirect because they are stored as streams; a Direct
            // option in the relation constructor can still override this.
            Indirect = true;
        }

        /// <summary>
        /// Construct from atom
        /// </summary>
        /// <param name="atom">atom to use</param>
        /// <param name="host">object container</param>
        public Type1PatternElement(Atom atom, IndirectObject host)
            : this()
        {
            // This Assign override also rejects non-stream objects, so a plain dictionary atom
            // makes this constructor throw.
            if (!Assign(atom, host))
                throw new ArgumentException(Helpers.Resources.AssignException);
        }

        /// <summary>
        /// Construct from object representing dictionary
        /// </summary>
        /// <param name="obj">object to use</param>
        public Type1PatternElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(Helpers.Resources.AssignException);
        }

        /// <summary>
        /// Construct from host
        /// </summary>
        /// <param name="relation">element to use</param>
        /// <param name="options">indirection options</param>
        public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect starts as true from the default constructor, so Default keeps the pattern
            // indirect.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Creation helper - make from host
        /// </summary>
        /// <param name="host">object container</param>
        protected override void Create(IndirectObject host)
        {
            // A pattern is always created as a new stream object in the host's soup, never as a
            // bare dictionary.
            Assign(new StreamObject(host.Soup));
        }

        /// <inheritdoc/>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Binding succeeds only when the base accepts the atom and the result is a stream,
            // since pattern content lives in the stream data.
            return (base.Assign(atom, host) && Object is StreamObject);
        }

        /// <summary>
        /// Return a copy of the Type1Pattern
        /// </summary>
        /// <returns>A copy of the Type1Pattern</returns>
        public override object Clone()
        {
            // The copy keeps the current Indirect setting, which is true unless changed.
            return Element.Clone(this, Indirect);
        }

        /// <inheritdoc/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These seven keys are all required in addition to whatever the base pattern and
            // stream require.
            entries.AddRange(new string[]
            { 
                /*PatternType-required fields*/ /*10.0*/ "PatternType", /*PaintType-required fields*/ /*10.0*/ "PaintType", /*TilingType-required fields*/ /*10.0*/ "TilingType", /*BBox-required fields*/ /*10.0*/ "BBox", /*XStep-required fields*/ /*10.0*/ "XStep", /*YStep-required fields*/ /*10.0*/ "YStep", /*Resources-required fields*/ /*10.0*/ "Resources"
            });
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions above PDF 1.0 are returned first, then stream dictionary keys, so
            // stream entries such as filters get their own version.
            PDFVersion retVal = base.GetEntryVersion(entry);
            if (retVal != PDFVersion.PDF10) return retVal;
            // Without a stream, only the base and local tables are consulted.
            var stml = this.StreamElement; if (stml != null) { retVal = stml.GetEntryVersion(entry); if (retVal != PDFVersion.PDF10) return retVal; }
            switch (entry)
            {
                case /*PatternType-added field*/ /*10.0*/ "PatternType": return PDFVersion.PDF10;
                case /*PaintType-added field*/ /*10.0*/ "PaintType": return PDFVersion.PDF10;
                case /*TilingType-added field*/ /*10.0*/ "TilingType": return PDFVersion.PDF10;
                case /*BBox-added field*/ /*10.0*/ "BBox": return PDFVersion.PDF10;
                case /*XStep-added field*/ /*10.0*/ "XStep": return PDFVersion.PDF10;
                case /*YStep-added field*/ /*10.0*/ "YStep": return PDFVersion.PDF10;
                case /*Resources-added field*/ /*10.0*/ "Resources": return PDFVersion.PDF10;
                case /*Matrix-added field*/ /*10.0*/ "Matrix": return PDFVersion.PDF10;
            };
            // Unlisted keys return PDF10 from the fallbacks above.
            return retVal;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start skips the element but still reaches Finish in the finally block.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                /*Stream*/
                var stml = StreamElement;
                // The stream's own entries are validated before the pattern keys.
                if (stml != null) (stml as Element).Validate(validation);
                /*Stream*/

                if (stml == null) validation.ReportMissingRequiredEntry();
                /*PatternType*/ /*Type10*/ validation.Start("PatternType");
                /*Get-constant*/ /*Type10*/
                System.Nullable<int> newVal0 = EntryPatternType;
                if (newVal0 == null)
                    validation.ReportMissingRequiredEntry();
                // Only PatternType 1 belongs to this class; a value of 2 is reported as incorrect.
                if (newVal0 != null && /*ExpType-constant*/ /*Type10*/ newVal0.GetValueOrDefault() != 1)
                {
                    validation.ReportIncorrectEntryValue(newVal0.ToString());
                }
                /*PaintType*/ /*Type10*/ validation.Start("PaintType");
                /*Get-constant*/ /*Type10*/
                System.Nullable<int> newVal1 = EntryPaintType;
                // PaintType and TilingType must be present, but any integer passes here.
                if (newVal1 == null)
                    validation.ReportMissingRequiredEntry();
                /*TilingType*/ /*Type10*/ validation.Start("TilingType");
                /*Get-constant*/ /*Type10*/
                System.Nullable<int> newVal2 = EntryTilingType;
                if (newVal2 == null)
                    validation.ReportMissingRequiredEntry();
                /*BBox*/ /*Rectangle10*/ validation.Start("BBox");
                /*Get-constant*/ /*Rectangle10*/ var newVal3 = EntryBBox;
                if (newVal3 == null)
                    validation.ReportMissingRequiredEntry();
                // BBox is checked as a rectangle in its own Validate after the presence test.
                if (newVal3 != null)
                    newVal3.Validate(validation);
                /*XStep*/ /*Real10*/ validation.Start("XStep");
                /*Get-constant*/ /*Real10*/
                System.Nullable
                <double> newVal4 = EntryXStep;
                // XStep is only required to exist; YStep below is also required to be positive.
                if (newVal4 == null)
                    validation.ReportMissingRequiredEntry();
                /*YStep*/ /*Real10*/ validation.Start("YStep");
                /*Get-constant*/ /*Real10*/
                System.Nullable
                <double> newVal5 = EntryYStep;
                if (newVal5 == null)
                    validation.ReportMissingRequiredEntry();
                if (newVal5 != null)
                {
                    // Zero and negatives fail, so a YStep of 0 or -10 is reported and 12.5 passes;
                    // the second null test is always true here.
                    if ((/*Get-constant*/ /*Real10*/ newVal5) <= /*Value1-constant*/ /*Real10*/ 0 && newVal5 != null)
                        validation.ReportIncorrectEntryValue(newVal5.ToString());
                }
                /*Resources*/ /*Resource10*/ validation.Start("Resources");
                /*Get-constant*/ /*Resource10*/ var newVal6 = EntryResources;
                if (newVal6 == null)
                    validation.ReportMissingRequiredEntry();
                // Resources must be present, and its contents are validated recursively.
                if (newVal6 != null)
                    newVal6.Validate(validation);
                /*Matrix*/ /*Real6*/ validation.Start("Matrix");
                /*Get-constant*/ /*CompleteReal6*/
                System.Collections.Generic.IList<double> newVal7 = EntryMatrix;
                // Matrix is optional; when present it must hold exactly six numbers, so a
                // four-number array is reported as 6 expected, 4 found.
                if (newVal7 != null)
                {
                    int length7 = newVal7.Count;
                    if (length7 != /*Value1-constant*/ /*CompleteReal6*/ 6)
                        validation.ReportIncorrectNumberOfEntries(6, length7);
                    try
                    {
                        // The getter just filled mEntryMatrix, so it is not null when newVal7 is
                        // not null; its context is reset in finally even if reading throws.
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (int i7 = 0; i7 < length7; i7++)
                        {
                            var comp7 = newVal7[i7];
                        }
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions become validation reports so one bad entry does not stop the caller's
                // validation run.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish so getters outside validation do not report
                // into a finished run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Entries
        /// <summary>
        /// Gets the Stream backing the element.
        /// </summary>
        public StreamElement StreamElement { get { return GetStreamElement(); } }

        /// <summary>
        /// Get or set the PatternType entry
        /// </summary>
        public System.Nullable<int> EntryPatternType
        {
            get { return GetNum(/*PatternType-get/set*/ /*10.0*/ "PatternType"); }
            set { SetNum(/*PatternType-get/set*/ /*10.0*/ "PatternType", value); }
        }

        /// <summary>
        /// Get or set the PaintType entry
        /// </summary>
        public System.Nullable<int> EntryPaintType
        {
            get { return GetNum(/*PaintType-get/set*/ /*10.0*/ "PaintType"); }
            set { SetNum(/*PaintType-get/set*/ /*10.0*/ "PaintType", value); }
        }

        /// <summary>
        /// Get or set the TilingType entry
        /// </summary>
        public System.Nullable<int> EntryTilingType
        {
            get { return GetNum(/*TilingType-get/set*/ /*10.0*/ "TilingType"); }
            set { SetNum(/*TilingType-get/set*/ /*10.0*/ "TilingType", value); }
        }

        /// <summary>
        /// Get or set the BBox entry.
        /// </summary>
        public RectangleElement EntryBBox
        {
            get
            {
                // Null results are not cached, so a missing BBox is looked up again each time.
                if (mEntryBBox == null)
                {
#pragma warning disable
                    mEntryBBox = GetElement<RectangleElement>(/*BBox-get*/ /*10.0*/ "BBox", false, null);
#pragma warning restore
                }
                return mEntryBBox;
            }
            // The cache is replaced with what SetElement returns, so later reads see the stored
            // element, not necessarily the passed object.
            set { mEntryBBox = SetElement<RectangleElement>(/*BBox-get/set*/ /*10.0*/ "BBox", false, null, value); }
        }

        /// <summary>
        /// Get or set the XStep entry
        /// </summary>
        public System.Nullable<double> EntryXStep
        {
            get { return GetReal(/*XStep-get/set*/ /*10.0*/ "XStep"); }
            set { SetReal(/*XStep-get/set*/ /*10.0*/ "XStep", value); }
        }

        /// <summary>
        /// Get or set the YStep entry
        /// </summary>
        public System.Nullable<double> EntryYStep
        {
            get { return GetReal(/*YStep-get/set*/ /*10.0*/ "YStep"); }
            set { SetReal(/*YStep-get/set*/ /*10.0*/ "YStep", value); }
        }

        /// <summary>
        /// Get or set the Resources entry.
        /// </summary>
        public ResourceElement EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
#pragma warning disable
                    mEntryResources = GetElement<ResourceElement>(/*Resources-get*/ /*10.0*/ "Resources", false, null);
#pragma warning restore
                }
                return mEntryResources;
            }
            set { mEntryResources = SetElement<ResourceElement>(/*Resources-get/set*/ /*10.0*/ "Resources", false, null, value); }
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
                    mEntryMatrix = GetAtomicArrayElement<double>(/*Matrix-get*/ /*10.0*/ "Matrix", false, AtomicTypes.Numbers);
#pragma warning restore
                }
                return mEntryMatrix;
            }
            // The current cached array is passed in so the setter can update it in place or
            // replace it; reads afterwards use the new cache.
            set { mEntryMatrix = SetAtomicArrayElement<double>(/*Matrix-get/set*/ /*10.0*/ "Matrix", AtomicTypes.Numbers, mEntryMatrix, value); }
        }

        #endregion

        #region Internal
        /// <summary>
        /// Clear cached info
        /// </summary>
        public override void ClearCache()
        {
            // All three cached wrappers must be dropped, or getters return values from before the
            // dictionary changed.
            base.ClearCache();
            mEntryBBox = null;
            mEntryResources = null;
            mEntryMatrix = null;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix;
        #endregion
    }
}
