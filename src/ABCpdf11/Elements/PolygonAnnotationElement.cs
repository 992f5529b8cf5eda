/*
 * Wraps a PDF dictionary for a polygon markup annotation, giving typed access to its Vertices, LE,
 * BS, IC, BE, IT, Measure and Path entries. Most entries are read once through a lazy getter and
 * kept in a protected cache field until ClearCache drops it. Validate runs the base annotation
 * checks first, then walks each entry in turn, reporting missing required entries and bad values
 * to the shared Validation object. GetEntryVersion maps each entry name to the PDF version that
 * introduced it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// A class that wraps a dictionary holding an Polygon annotation.
    /// </summary>
    public class PolygonAnnotationElement : MarkupAnnotationElement
    {
        #region Object

        ///<summary>
        /// Default constructor.
        ///</summary>
        public PolygonAnnotationElement ()
            : base ()
        {
            // Every constructor chains to this one, so each instance starts out indirect; only the
            // relation constructor given CreationOptions.Direct turns this off.
            Indirect = true;
        }

        #endregion

        #region Atom

        public override object Clone()
        {
            // Passes the current Indirect flag so the copy keeps the same direct or indirect
            // setting as the source.
            return Clone<PolygonAnnotationElement>(this, Indirect);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonAnnotationElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (atom must be a dictionary atom object).</exception>
        public PolygonAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // Assign is inherited here; if it rejects the atom or host, construction fails with an
            // ArgumentException carrying the shared Helper.AtomParameters message.
            if (!Assign(atom, host)) throw new ArgumentException(Helper.AtomParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonAnnotationElement"/> class.
        /// </summary>
        /// <param name="obj">The object to assign.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (obj must be a dictionary atom object).</exception>
        public PolygonAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Helper.AtomParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonAnnotationElement"/> class.
        /// </summary>
        /// <param name="relation">The relative document.</param>
        /// <param name="options">Object creation options.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (obj must be a dictionary atom object).</exception>
        public PolygonAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // CreationOptions.Default changes nothing, so the element stays indirect as set by the
            // default constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Builds the new dictionary in the same host document as relation; a null relation
            // throws before anything is created.
            Create(relation.Host);
        }

        #endregion

        #region Validation

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Appends to whatever the base class already listed, so the required set is the markup
            // annotation entries plus these two.
            entries.AddRange(new string[] { "Subtype", "Vertices" });
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // This return still passes through the finally block, so Finish is called even
                // when Start declines the element.
                if (!validation.Start(this)) return;
                // Base checks run before ValidationContext is set, so the inherited entries are
                // validated first.
                base.Validate(validation);
                ValidationContext = validation;

                // Required: Yes
                // Type: Dictionary
                // Inheritable: No

                // Subtype

                validation.Start("Subtype");
                string cc0 = EntrySubtype;
                // A missing Subtype and a wrong one are reported separately: null gives a
                // missing-entry report, and a value such as "Square" gives an incorrect-value
                // report. Only "Polygon" passes.
                if (cc0 == null) validation.ReportMissingRequiredEntry();
                if (cc0 != "Polygon")
                {
                    if (cc0 != null) validation.ReportIncorrectEntryValue(cc0);
                }

                // Vertices

                validation.Start("Vertices");
                IList<double> cc1 = EntryVertices;
                if (cc1 == null) validation.ReportMissingRequiredEntry();
                if (cc1 != null)
                {
                    int cc10 = cc1.Count;
                    try
                    {
                        // Reading EntryVertices above has filled mEntryVertices, so the field is
                        // non-null whenever cc1 is. The same holds for the LE, IC and Path loops
                        // below.
                        mEntryVertices.ValidationContext = ValidationContext;
                        for (int ii = 0; ii < cc10; ii++)
                        {
                            double cc11 = cc1[ii];
                        }
                    }
                    finally
                    {
                        mEntryVertices.ValidationContext = null;
                    }
                }

                // LE

                validation.Start("LE");
                // LE is optional. Each non-null item is validated by its own wrapper, and null
                // items are skipped.
                ArrayElement<Element> cc2 = EntryLE;
                if (cc2 != null)
                {
                    int cc20 = cc2.Count;
                    try
                    {
                        mEntryLE.ValidationContext = ValidationContext;
                        for (int ii = 0; ii < cc20; ii++)
                        {
                            Element cc21 = cc2[ii];
                            if (cc21 != null) cc21.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryLE.ValidationContext = null;
                    }
                }


                //BS

                validation.Start("BS");
                // BS is optional, and when present its own Validate checks its contents.
                BorderStyleElement bsMRF = EntryBS;
                if (bsMRF != null)
                {
                    bsMRF.Validate(validation);
                }

                //IC

                validation.Start("IC");
                IList<double> cc3 = EntryIC;
                if (cc3 != null)
                {
                    // The number of components is not checked here, only the range of each one.
                    int cc30 = cc3.Count;
                    try
                    {
                        mEntryIC.ValidationContext = ValidationContext;
                        for (int ii = 0; ii < cc30; ii++)
                        {
                            double cc31 = cc3[ii];
                            // Each colour component must lie in 0.0 to 1.0. For example, 1.5 is
                            // reported as "1.5" and -0.2 as "-0.2", while 0.0 and 1.0 pass.
                            if (cc31 < 0.0) validation.ReportIncorrectEntryValue(cc31.ToString());
                            if (cc31 > 1.0) validation.ReportIncorrectEntryValue(cc31.ToString());
                        }
                    }
                    finally
                    {
                        mEntryIC.ValidationContext = null;
                    }
                }

                //BE

                validation.Start("BE");
                BorderEffectElement cc4 = EntryBE;
                if (cc4 != null)
                {
                    cc4.Validate(validation);
                }

                //IT

                validation.Start("IT");
                string cc5 = EntryIT;
                // IT may be absent or one of PolygonCloud, PolylineDimension or PolygonDimension;
                // any other name, such as "LineArrow", is reported as incorrect.
                if (cc5 != "PolygonCloud")
                {
                    if (cc5 != "PolylineDimension")
                    {
                        if (cc5 != "PolygonDimension")
                        {
                            if (cc5 != null) validation.ReportIncorrectEntryValue(cc5);
                        }
                    }
                }
                
                //Measure

                validation.Start("Measure");
                // Measure is optional and validated through whatever wrapper its factory produced.
                MeasureElement cc6 = EntryMeasure;
                if (cc6 != null)
                {
                    cc6.Validate(validation);
                }

                //Path

                validation.Start("Path");
                ArrayElement<Element> cc7 = EntryPath;
                if (cc7 != null)
                {
                    int cc70 = cc7.Count;
                    try
                    {
                        mEntryPath.ValidationContext = ValidationContext;
                        for (int ii = 0; ii < cc70; ii++)
                        {
                            Element cc71 = cc7[ii];
                            if (cc71 != null) cc71.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryPath.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any check is recorded against this element instead of
                // escaping, so validation of the rest of the document can go on.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every exit path, including the early return and caught exceptions, so
                // the context never outlives the call and each Start is paired with a Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        

        #endregion

        #region Entries

        #region Vertices

        /// <summary>
        /// Cache behind EntryVertices; it stays null until the first read or write, or after
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryVertices;

        public IList<double> EntryVertices
        {
            get
            {
                if (mEntryVertices != null) return mEntryVertices;
                // Only the first read reaches the dictionary; later reads return the cached
                // wrapper, so changes made directly to the dictionary are not seen until
                // ClearCache.
                mEntryVertices = GetAtomicArrayElement<double>("Vertices", false, AtomicTypes.Numbers);
                return mEntryVertices;
            }
            // The old cached wrapper is handed to SetAtomicArrayElement, and the returned wrapper
            // replaces it in the cache.
            set { mEntryVertices = SetAtomicArrayElement<double>("Vertices", AtomicTypes.Numbers, mEntryVertices, value); }
        }

        #endregion

        #region LE

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryLE;

        public ArrayElement<Element> EntryLE
        {
            get
            {
                if (mEntryLE != null) return mEntryLE;
                // Items are wrapped through ElementFactories.AutodetectFactory, so each one gets
                // the wrapper type that factory picks rather than a fixed type.
                mEntryLE = GetArrayElement<Element>("LE", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryLE;
            }
            set { mEntryLE = SetArrayElement<Element>("LE", false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        
        #endregion

        #region BorderStyleBS

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;

        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS != null) return mEntryBS;
                // Cached like the other entries; the setter stores whatever SetElement returns.
                mEntryBS = (BorderStyleElement) GetElement<BorderStyleElement>("BS", false, null);
                return mEntryBS;
            }
            set { mEntryBS = SetElement<BorderStyleElement>("BS", false, null, value); }
        }

        #endregion

        #region IC

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;

        public IList<double> EntryIC
        {
            get
            {
                if (mEntryIC != null) return mEntryIC;
                // Same lazy caching as Vertices, read as an array of numbers.
                mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
                return mEntryIC;
            }
            set { mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value); }
        }

        #endregion

        #region BE

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE;

        public BorderEffectElement EntryBE
        {
            get
            {
                if (mEntryBE != null) return mEntryBE;
                mEntryBE = (BorderEffectElement) GetElement<BorderEffectElement>("BE", false, null);
                return mEntryBE;
            }
            set { mEntryBE = SetElement<BorderEffectElement>("BE", false, null, value); }
        }

        #endregion

        #region IT

        public string EntryIT
        {
            // IT has no cache field, so each read and write goes straight to the dictionary name,
            // and ClearCache has nothing to reset for it.
            get { return GetName("IT"); }
            set { SetName("IT", value); }
        }

        #endregion

        #region Measure

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;

        public MeasureElement EntryMeasure
        {
            get
            {
                if (mEntryMeasure != null) return mEntryMeasure;
                // MeasureElementFactory picks the concrete MeasureElement wrapper for the stored
                // dictionary.
                mEntryMeasure = (MeasureElement) GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
                return mEntryMeasure;
            }
            set { mEntryMeasure = SetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory, value); }
        }

        #endregion

        #region Path

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryPath;

        public ArrayElement<Element> EntryPath
        {
            get
            {
                if (mEntryPath != null) return mEntryPath;
                // Same autodetecting array access as LE.
                mEntryPath = GetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryPath;
            }
            set { mEntryPath = SetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        #endregion

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A non-zero version from the base class wins, so inherited entries keep the base
            // mapping. Only names the base reports as 0 are looked up here.
            if ((int) version != 0) return version;

            switch (entry)
            {
                case "Subtype":
                case "Vertices":
                case "LE":
                case "BS":
                    // For example, "IC" yields PDF14, "IT" PDF16 and "Path" PDF20. Names not
                    // listed fall through and return the base result of 0.
                    return PDFVersion.PDF10;

                case "IC":
                    return PDFVersion.PDF14;

                case "BE":
                    return PDFVersion.PDF10;

                case "IT":
                    return PDFVersion.PDF16;

                case "Measure":
                    return PDFVersion.PDF17;

                case "Path":
                    return PDFVersion.PDF20;
            }

            return version;
        }

        public override void ClearCache()
        {
            // Clears the base caches and then every cached entry wrapper in this class, so the
            // next getter call rebuilds each one from the current dictionary contents.
            base.ClearCache();
            mEntryVertices = null;
            mEntryLE = null;
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryMeasure = null;
            mEntryPath = null;
        }

        #endregion
    }
}
