using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Element class for circle annotations(12.5.6.8).
    /// </summary>
    public class CircleAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Cached wrappers for sub-dictionaries and the IC array; ClearCache nulls them so they are
        /// rebuilt from the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD;

        #region Constructors
        /// <summary>
        /// Creates the element.
        /// </summary>
        public CircleAnnotationElement()
        {
            // Circle annotations default to indirect; only CreationOptions.Direct changes that.
            Indirect = true; // It must be possible to pass items of this type to Annots.
        }
        #endregion

        #region Creation
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="obj">An indirect object to supply the generation number and document host.</param>
        /// <para>S.12.5.6.8 Table 179</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CircleAnnotationElement(IndirectObject obj) 
            : this()
        {
            if(!Assign(obj)) throw new ArgumentException(Localize.Mr("--AQN0Rc3fGCS11oUVjbtQUbaD"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="atom">An atom to contain the dictionary.</param>
        /// <param name="host">An object to supply the generation number.</param>
        /// <para>S.12.5.6.8 Table 179</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CircleAnnotationElement(Atom atom, IndirectObject host) 
            : this()
        {
            if(!Assign(atom, host)) throw new ArgumentException(Localize.Mr("--AQN0Rc3OoJsTZldpvABI/DzE"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="relation">An element to obtain context from.</param>
        /// <param name="options">Creation options.</param>
        /// <exception cref="System.ArgumentException">Construction failed.</exception><para>S.12.5.6.8 Table 179</para>
        public CircleAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Clones the element.
        /// </summary>
        public override object Clone()
        {
            return Clone<CircleAnnotationElement>(this, Indirect);
        }
        #endregion
        #region Entry lookup
        /// <summary>
        /// Adds the required entries to <paramref name="entries" />.
        /// </summary>
        /// <param name="entries">Required entries.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is added to the base class's required entries, and Validate reports it when
            // it is missing.
            entries.AddRange(new string[] {"Subtype"});
        }
        /// <summary>
        /// Returns the PDF version for the element entry.
        /// </summary>
        /// <param name="entry">A dictionary key.</param>
        public override Atoms.PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retval = base.GetEntryVersion(entry);
            // The base class answers first; this table applies only to keys the base reports as
            // Unknown.
            if (retval != PDFVersion.Unknown) return retval;
            switch (entry)
            {
                case "Subtype": retval = PDFVersion.PDF10; break;
                case "BS": retval = PDFVersion.PDF10; break;
                // IC needs PDF 1.4, BE and RD need 1.5, and IT needs 1.6.
                case "IC": retval = PDFVersion.PDF14; break;
                case "BE": retval = PDFVersion.PDF15; break;
                case "RD": retval = PDFVersion.PDF15; break;
                case "IT": retval = PDFVersion.PDF16; break;
            }
            return retval;
        }
        #endregion
        #region Entries
        /// <summary>
        /// Gets or sets the bs entry.
        /// </summary>
        /// <para>S.12.5.6.8 Table 179</para>
        /// <para>S.12.5.6.8 Table 178</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public BorderStyleElement EntryBS
        {
            get
            {
                if(mEntryBS == null)
                {
                    // The border style wrapper is created on first read and cached; null means no
                    // BS entry.
                    mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
                }
                return mEntryBS;
            }
            set
            {
                mEntryBS = SetElement<BorderStyleElement>("BS", false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the array of values(IC, optional) entry.
        /// </summary>
        /// <para>S.12.5.6.8 Table 179</para>
        /// <para>S.12.5.6.8 Table 178</para>
        public IList<double> EntryIC
        {
            get
            {
                if(mEntryIC == null)
                {
                    // IC is read as a list of numbers and cached until ClearCache or a set
                    // replaces it.
                    mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
                }
                return mEntryIC;
            }
            set
            {
                mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value);
            }
        }
        /// <summary>
        /// Gets or sets the be entry.
        /// </summary>
        /// <para>S.12.5.6.8 Table 179</para>
        /// <para>S.12.5.6.4 Table 167</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public BorderEffectElement EntryBE
        {
            get
            {
                if(mEntryBE == null)
                {
                    mEntryBE = GetElement<BorderEffectElement>("BE", false, null);
                }
                return mEntryBE;
            }
            set
            {
                mEntryBE = SetElement<BorderEffectElement>("BE", false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the rd entry.
        /// </summary>
        /// <para>S.12.5.6.8 Table 179</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public RectangleElement EntryRD
        {
            get
            {
                if(mEntryRD == null)
                {
                    mEntryRD = GetElement<RectangleElement>("RD", false, null);
                }
                return mEntryRD;
            }
            set
            {
                mEntryRD = SetElement<RectangleElement>("RD", false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the name of the IT entry.
        /// Valid values are <c>null</c> (not set), IT <b>Circle</b> and <b>CircleDimension</b>.
        /// </summary>
        /// <para>S.12.5.6.8 Table 179</para>
        /// <remarks>The default value is <c>"Circle"</c>.</remarks>
        public override string EntryIT
        {
            get
            {
                // The override reads IT straight from this dictionary; absence gives null, not the
                // documented default of Circle.
                return GetName("IT");
            }
            set
            {
                SetName("IT", value);
            }
        }
        #endregion
        #region Validation
        #region VerifyGeneral
        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">Validation results.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Subtype");
                string __EntrySubtype = EntrySubtype;//req Name
                // A missing Subtype is reported as missing and nothing else; the check below skips
                // null.
                if (__EntrySubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Any Subtype other than Circle is reported as an incorrect value.
                if (__EntrySubtype != Names.V_Circle && __EntrySubtype != null)
                {
                    validation.ReportIncorrectEntryValue(__EntrySubtype);
                }

                validation.Start("BS");
                BorderStyleElement __EntryBS = EntryBS;//Elementopt
                // Nested dictionaries are validated only when present.
                if (__EntryBS != null) __EntryBS.Validate(validation);

                validation.Start("IC");
                IList<double> __EntryIC = EntryIC;//Arrayopt
                if (__EntryIC != null)
                {
                    double val__EntryIC;
                    int __n1__EntryIC = __EntryIC.Count;
                    try
                    {
                        // The IC wrapper carries the validation context only for this loop and is
                        // reset in finally.
                        mEntryIC.ValidationContext = ValidationContext;
                        for (int i__EntryIC = 0; i__EntryIC < __n1__EntryIC; i__EntryIC += 1)
                        {
                            val__EntryIC = __EntryIC[i__EntryIC];
                            // Each component must lie in the range 0 to 1; for example 0.5 passes,
                            // while -0.2 and 1.3 are both reported.
                            if (val__EntryIC < 0)
                            {
                                validation.ReportIncorrectEntryValue(val__EntryIC.ToString());
                            }
                            if (val__EntryIC > 1)
                            {
                                validation.ReportIncorrectEntryValue(val__EntryIC.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryIC.ValidationContext = null;
                    }
                }

                validation.Start("BE");
                BorderEffectElement __EntryBE = EntryBE;//Elementopt
                if (__EntryBE != null) __EntryBE.Validate(validation);

                validation.Start("RD");
                RectangleElement __EntryRD = EntryRD;//Elementopt
                if (__EntryRD != null) __EntryRD.Validate(validation);

                validation.Start("IT");
                // IT is only read; its value is not compared with Circle or CircleDimension.
                string __EntryIT = EntryIT;//Name

            }
            catch (Exception x)
            {
                // Exceptions are recorded as results, and the finally block still clears the
                // context.
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #endregion
        #region Clear Cache
        /// <summary>
        /// Clears cached elements and arrays.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing the cache lets later reads pick up changes made straight to the dictionary.
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryRD = null;
        }
        #endregion
    }
}
