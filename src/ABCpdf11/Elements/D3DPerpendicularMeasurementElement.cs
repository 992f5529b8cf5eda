/*
 * Exposes a perpendicular 3D measurement object as typed properties, one per named entry, and
 * checks that object for problems. Array entries and the S entry are wrapped on first read and
 * cached in the m-prefixed fields until ClearCache drops them. String and number entries are read
 * and written directly on every access. Validate goes through the entries in a fixed order,
 * calling Start on the Validation object before reporting on each key. While it runs, it lends its
 * ValidationContext to the cached array wrappers and clears it again in finally blocks.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Each entry keeps the same getter and setter pattern, so a new entry needs its own property,
    /// plus a ClearCache line if it is cached, plus handling in GetRequiredEntries, GetEntryVersion
    /// and Validate.
    /// </summary>
    public class D3DPerpendicularMeasurementElement : D3DMeasurementElement
    {
        #region Constructors
        /// <summary>
        /// Leaves the instance unbound; the other constructors chain here first and then bind it
        /// through Assign or Create.
        /// </summary>
        public D3DPerpendicularMeasurementElement()
        {
        }

        public D3DPerpendicularMeasurementElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false when the atom and host do not fit together, and the constructor
            // turns that into an exception so no unbound instance is returned.
            if (!Assign(atom, host))
                throw new ArgumentException("Malformed atom/host");
        }

        public D3DPerpendicularMeasurementElement(IndirectObject obj) : this()
        {
            // Throws ArgumentException when Assign rejects the object, as the message says for an
            // object of another element type.
            if (!Assign(obj))
                throw new ArgumentException("IndirectObject does not reference an instance of this Element type.");
        }

        /// <summary>
        /// A null relation throws NullReferenceException at relation.Host, before anything is
        /// created.
        /// </summary>
        public D3DPerpendicularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With Default, neither branch runs, so Indirect keeps whatever value the base class
            // starts with.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            // The new element is created in the relation's host rather than taking the relation
            // itself.
            Create(relation.Host);
        }
        #endregion

        public override object Clone()
        {
            // Passes this instance's current Indirect flag to the shared Clone helper.
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries go first and these nine are appended after them; AddRange does not
            // remove a key the base list already holds.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                "Subtype", "AP", "A1", "A2", "D1", "TP", "TY", "V", "U"
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base answer wins; this table is consulted only when the base returns PDFUnknown.
            // For example, "C" gives PDF17Extension3 here, while a key not listed below stays
            // PDFUnknown.
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFUnknown) return version;
            switch (entry)
            {
                case "Type":
                case "Subtype":
                case "AP":
                case "A1":
                case "N1":
                case "A2":
                case "N2":
                case "D1":
                case "TP":
                case "TY":
                case "TS":
                case "C":
                case "V":
                case "U":
                case "P":
                case "UT":
                case "S":
                    version = PDFVersion.PDF17Extension3;
                    break;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // If Start declines, the early return still runs the finally block, so Finish is
                // called and ValidationContext is cleared.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                // Stored on the element so that array wrappers and the S check can report into
                // this same validation run.
                ValidationContext = validation;

                // Each Start sets which key the following reports are attached to, so a report
                // must come after the Start for its key.
                validation.Start("Type");
                var EntryType = this.EntryType;
                // Type is optional: a missing value is not reported, and only a present value that
                // differs from the expected literal is flagged.
                if (EntryType != "TypeValue" && EntryType != null)
                    validation.ReportIncorrectEntryValue(EntryType);
                validation.Start("Subtype");
                var EntrySubtype = this.EntrySubtype;
                // A missing Subtype gets one missing-entry report; the non-null condition on the
                // next check stops a second report.
                if (EntrySubtype == null)
                    validation.ReportMissingRequiredEntry();
                if (EntrySubtype != "SubtypeValue" && EntrySubtype != null)
                    validation.ReportIncorrectEntryValue(EntrySubtype);
                validation.Start("AP");
                // Reading EntryAP fills mEntryAP, which is why the wrapper can be given the
                // context below without a null check.
                var EntryAP = this.EntryAP;
                if (EntryAP == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryAP != null)
                {
                    var __EntryAP = EntryAP.Count;
                    try
                    {
                        // The wrapper gets the context only for the loop, and finally removes it
                        // even if reading an item throws.
                        mEntryAP.ValidationContext = ValidationContext;
                        for (var i = 0; i < __EntryAP; i++)
                        {
                            var item_EntryAP = EntryAP[i];
                        }
                    }
                    finally
                    {
                        mEntryAP.ValidationContext = null;
                    }
                }
                validation.Start("A1");
                var EntryA1 = this.EntryA1;
                if (EntryA1 == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryA1 != null)
                {
                    var __EntryA1 = EntryA1.Count;
                    try
                    {
                        mEntryA1.ValidationContext = ValidationContext;
                        for (var i = 0; i < __EntryA1; i++)
                        {
                            var item_EntryA1 = EntryA1[i];
                        }
                    }
                    finally
                    {
                        mEntryA1.ValidationContext = null;
                    }
                }
                validation.Start("N1");
                // N1 is read but not checked, so it may be absent.
                var EntryN1 = this.EntryN1;
                validation.Start("A2");
                var EntryA2 = this.EntryA2;
                if (EntryA2 == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryA2 != null)
                {
                    var __EntryA2 = EntryA2.Count;
                    try
                    {
                        mEntryA2.ValidationContext = ValidationContext;
                        for (var i = 0; i < __EntryA2; i++)
                        {
                            var item_EntryA2 = EntryA2[i];
                        }
                    }
                    finally
                    {
                        mEntryA2.ValidationContext = null;
                    }
                }
                validation.Start("N2");
                var EntryN2 = this.EntryN2;
                validation.Start("D1");
                var EntryD1 = this.EntryD1;
                if (EntryD1 == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryD1 != null)
                {
                    var __EntryD1 = EntryD1.Count;
                    try
                    {
                        mEntryD1.ValidationContext = ValidationContext;
                        for (var i = 0; i < __EntryD1; i++)
                        {
                            var item_EntryD1 = EntryD1[i];
                        }
                    }
                    finally
                    {
                        mEntryD1.ValidationContext = null;
                    }
                }
                validation.Start("TP");
                var EntryTP = this.EntryTP;
                if (EntryTP == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryTP != null)
                {
                    var __EntryTP = EntryTP.Count;
                    try
                    {
                        mEntryTP.ValidationContext = ValidationContext;
                        for (var i = 0; i < __EntryTP; i++)
                        {
                            var item_EntryTP = EntryTP[i];
                        }
                    }
                    finally
                    {
                        mEntryTP.ValidationContext = null;
                    }
                }
                validation.Start("TY");
                var EntryTY = this.EntryTY;
                if (EntryTY == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryTY != null)
                {
                    var __EntryTY = EntryTY.Count;
                    try
                    {
                        mEntryTY.ValidationContext = ValidationContext;
                        for (var i = 0; i < __EntryTY; i++)
                        {
                            var item_EntryTY = EntryTY[i];
                        }
                    }
                    finally
                    {
                        mEntryTY.ValidationContext = null;
                    }
                }
                validation.Start("TS");
                var EntryTS = this.EntryTS;
                validation.Start("C");
                var EntryC = this.EntryC;
                if (EntryC != null)
                {
                    var __EntryC = EntryC.Count;
                    // C must hold exactly three numbers. A wrong count is reported, but each item
                    // is still range-checked. For example, [0.2, 1.5] gives a count report (3
                    // expected, 2 found) and a value report for 1.5.
                    if (__EntryC != 3)
                        validation.ReportIncorrectNumberOfEntries(3, __EntryC);
                    try
                    {
                        mEntryC.ValidationContext = ValidationContext;
                        for (var i = 0; i < __EntryC; i++)
                        {
                            var item_EntryC = EntryC[i];
                            // Each component must lie in the inclusive range 0 to 1, so 0.0 and
                            // 1.0 both pass.
                            if (item_EntryC < 0.0) validation.ReportIncorrectEntryValue(item_EntryC.ToString());
                            if (item_EntryC > 1.0) validation.ReportIncorrectEntryValue(item_EntryC.ToString());
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                validation.Start("V");
                var EntryV = this.EntryV;
                // V and U are required, and each is reported when its getter yields null; their
                // values are not checked further.
                if (EntryV == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start("U");
                var EntryU = this.EntryU;
                if (EntryU == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start("P");
                var EntryP = this.EntryP;
                validation.Start("UT");
                var EntryUT = this.EntryUT;
                validation.Start("S");
                var EntryS = this.EntryS;
                if (EntryS != null)
                {
                    // S is expected to be an indirect reference, and a direct one is reported. It
                    // is validated with the same Validation object either way.
                    if (EntryS.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    EntryS.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // An exception from any check is recorded against this element instead of
                // propagating to the caller.
                validation.ReportException(this, e);
            }
            finally
            {
                // Clearing the context keeps later property reads outside validation from
                // reporting into a finished run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Direct Element Access

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryAP;
        public IList<double> EntryAP
        {
            // The wrapper is created on the first read and reused after that; the setter swaps the
            // cached wrapper for whatever SetAtomicArrayElement returns.
            get { if (mEntryAP == null) mEntryAP = GetAtomicArrayElement<double>("AP", false, AtomicTypes.Numbers); return mEntryAP; }
            set { mEntryAP = SetAtomicArrayElement<double>("AP", AtomicTypes.Numbers, mEntryAP, value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;
        public IList<double> EntryA1
        {
            get { if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>("A1", false, AtomicTypes.Numbers); return mEntryA1; }
            set { mEntryA1 = SetAtomicArrayElement<double>("A1", AtomicTypes.Numbers, mEntryA1, value); }
        }

        public string EntryN1
        {
            // String entries have no cache, so every get and set goes straight to the underlying
            // entry.
            get { return GetString("N1"); }
            set { SetString("N1", value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA2;
        public IList<double> EntryA2
        {
            get { if (mEntryA2 == null) mEntryA2 = GetAtomicArrayElement<double>("A2", false, AtomicTypes.Numbers); return mEntryA2; }
            set { mEntryA2 = SetAtomicArrayElement<double>("A2", AtomicTypes.Numbers, mEntryA2, value); }
        }

        public string EntryN2
        {
            get { return GetString("N2"); }
            set { SetString("N2", value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryD1;
        public IList<double> EntryD1
        {
            get { if (mEntryD1 == null) mEntryD1 = GetAtomicArrayElement<double>("D1", false, AtomicTypes.Numbers); return mEntryD1; }
            set { mEntryD1 = SetAtomicArrayElement<double>("D1", AtomicTypes.Numbers, mEntryD1, value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;
        public IList<double> EntryTP
        {
            get { if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>("TP", false, AtomicTypes.Numbers); return mEntryTP; }
            set { mEntryTP = SetAtomicArrayElement<double>("TP", AtomicTypes.Numbers, mEntryTP, value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTY;
        public IList<double> EntryTY
        {
            get { if (mEntryTY == null) mEntryTY = GetAtomicArrayElement<double>("TY", false, AtomicTypes.Numbers); return mEntryTY; }
            set { mEntryTY = SetAtomicArrayElement<double>("TY", AtomicTypes.Numbers, mEntryTY, value); }
        }

        public double? EntryTS
        {
            // Nullable, so an absent TS can be told apart from a zero value.
            get { return GetReal("TS"); }
            set { SetReal("TS", value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        public IList<double> EntryC
        {
            get { if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers); return mEntryC; }
            set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
        }

        public double? EntryV
        {
            get { return GetReal("V"); }
            set { SetReal("V", value); }
        }

        public string EntryU
        {
            get { return GetString("U"); }
            set { SetString("U", value); }
        }

        public int? EntryP
        {
            // P is read and written as a nullable integer through GetNum and SetNum.
            get { return GetNum("P"); }
            set { SetNum("P", value); }
        }

        public string EntryUT
        {
            get { return GetString("UT"); }
            set { SetString("UT", value); }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;
        public ProjectionAnnotationElement EntryS
        {
            // Cached like the arrays but passes true to GetElement, and Validate expects this
            // entry to be an indirect reference.
            get { if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>("S", true, null); return mEntryS; }
            set { mEntryS = SetElement<ProjectionAnnotationElement>("S", true, null, value); }
        }

        public override void ClearCache()
        {
            // Base cache is cleared first. Each cached field is then reset so the next property
            // read wraps the current underlying entry again.
            base.ClearCache();
            mEntryAP = null;
            mEntryA1 = null;
            mEntryA2 = null;
            mEntryD1 = null;
            mEntryTP = null;
            mEntryTY = null;
            mEntryC = null;
            mEntryS = null;
        }
        #endregion
    }
}
